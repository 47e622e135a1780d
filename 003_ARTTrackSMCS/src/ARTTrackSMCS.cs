/*
 * Declares a static C# facade over the native library ARTTrackSMCPP. Every member is an extern
 * method bound by P/Invoke to the native export of the same name, so the class holds no state or
 * logic of its own. Data flows one way, from native to managed. Counts, ids and flags come back as
 * return values, while vectors are written by the native side into float or double arrays that the
 * caller allocates and passes in. Any required call order, such as between the create, init and
 * stop entry points, is enforced by the native library, if at all, and not here.
 */
using System.Runtime.InteropServices;


namespace ARTTrackSMCS{
    /// <summary>
    /// The class has only static externs and no fields, so nothing is cached between calls and each
    /// getter reads whatever the native side holds at that moment.
    /// </summary>
    public class ARTTrackSMCS
	{
	/// <summary>
	/// The library name has no extension, so the runtime adds the platform's usual prefix and
	/// suffix when probing for it. A missing library or entry point raises DllNotFoundException or
	/// EntryPointNotFoundException on the first call to that method, not when the class loads.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "create_shared_memory")]
	public static extern int create_shared_memory();

	/// <summary>
	/// No import here sets CallingConvention or CharSet, so all of them use the DllImport defaults,
	/// and the native exports must match that convention.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "init_shared_memory")]
	public static extern int init_shared_memory();

	/// <summary>
	/// The int result is passed straight through without interpretation. The wrapper throws nothing
	/// on a failure code, so any check of the result is left to the caller.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "stop_shared_memory")]
	public static extern int stop_shared_memory();
	

	/* markers */
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_nmarker")]
	public static extern int get_nmarker();
    
	/// <summary>
	/// k_marker is forwarded as is, with no range check here, so checking it against get_nmarker is
	/// left to the caller or the native side.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_marker_id")]
	public static extern int get_marker_id(int k_marker);
	
	/// <summary>
	/// A float[] is blittable, so the marshaler pins it and passes a pointer to its first element.
	/// Values the native code writes land directly in the caller's array. The length is not passed,
	/// so the caller must size the array for what the native side writes.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_marker_quality")]
	public static extern int get_marker_quality(int k_marker, float[] marker_quality);
	
	/// <summary>
	/// Uses the same buffer contract as get_marker_quality: the caller allocates pos, and the int
	/// result is returned unchanged.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_marker_loc")]
	public static extern int get_marker_loc(int k_marker, float[] pos);

	/* bodies */
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_nbody")]
	public static extern int get_nbody();

	/// <summary>
	/// Bodies follow the marker pattern: a count from get_nbody, an index forwarded unchecked, and
	/// caller-allocated arrays filled by the loc, ang and rot getters.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_body_id")]
	public static extern int get_body_id(int k_body);

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_body_loc")]
	public static extern int get_body_loc(int k_body, float[] pos);

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_body_ang")]
	public static extern int get_body_ang(int k_body, float[] ang);
	
	/// <summary>
	/// rot is a caller-allocated array like pos and ang. Its required length is fixed by the native
	/// export, not by this declaration.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_body_rot")]
	public static extern int get_body_rot(int k_body, float[] rot);

	/* flystick 1 */
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_tracked")]
	public static extern bool is_flystick_1_tracked();

	/// <summary>
	/// Boolean returns carry no MarshalAs attribute, so the runtime's default bool marshaling
	/// applies: it reads a 4-byte value and treats any nonzero value as true.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_active")]
	public static extern bool is_flystick_1_active();
	
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_tracked")]
	public static extern bool is_flystick_2_tracked();

	/// <summary>
	/// The button_active queries are separate exports from is_flystick_1_active and
	/// is_flystick_2_active, and this class does not derive one from the other.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_active")]
	public static extern bool is_flystick_1_button_active();
	
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_active")]
	public static extern bool is_flystick_2_button_active();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_active")]
	public static extern bool is_flystick_2_active();


	/// <summary>
	/// get_nflystick and get_flystick_id use the counted, indexed form. The other flystick calls
	/// are fixed to flystick 1 or 2 by their export name and take no index.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_nflystick")]
	public static extern int get_nflystick();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_id")]
	public static extern int get_flystick_id(int k_flystick);

	/// <summary>
	/// Position, angle and rotation fill caller-supplied arrays the same way the body getters do,
	/// with no index, because the export name selects the flystick.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_1_pos")]
	public static extern int get_flystick_1_pos(float[] pos);

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_1_ang")]
	public static extern int get_flystick_1_ang(float[] ang);

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_1_rot")]
	public static extern int get_flystick_1_rot(float[] rot);

	/// <summary>
	/// Returns a C# long, which is 64 bits on every platform, so the native export must return a
	/// 64-bit integer. The value is passed through without decoding.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_1_btn_event")]
	public static extern long get_flystick_1_btn_event();
	
	/// <summary>
	/// The gachette and each button have a pressed, released and down triple. The wrapper only
	/// forwards the query, so how the three states differ is decided by the native side.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_gachette_pressed")]
	public static extern bool is_flystick_1_gachette_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_gachette_released")]
	public static extern bool is_flystick_1_gachette_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_gachette_down")]
	public static extern bool is_flystick_1_gachette_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_left_pressed")]
	public static extern bool is_flystick_1_button_left_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_left_released")]
	public static extern bool is_flystick_1_button_left_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_left_down")]
	public static extern bool is_flystick_1_button_left_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_middle_pressed")]
	public static extern bool is_flystick_1_button_middle_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_middle_released")]
	public static extern bool is_flystick_1_button_middle_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_middle_down")]
	public static extern bool is_flystick_1_button_middle_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_right_pressed")]
	public static extern bool is_flystick_1_button_right_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_right_released")]
	public static extern bool is_flystick_1_button_right_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_right_down")]
	public static extern bool is_flystick_1_button_right_down();


	/// <summary>
	/// The move directions reuse the same triple, which is why the held-state query for the down
	/// direction ends in move_down_down.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_left_pressed")]
	public static extern bool is_flystick_1_button_move_left_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_left_released")]
	public static extern bool is_flystick_1_button_move_left_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_left_down")]
	public static extern bool is_flystick_1_button_move_left_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_right_pressed")]
	public static extern bool is_flystick_1_button_move_right_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_right_released")]
	public static extern bool is_flystick_1_button_move_right_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_right_down")]
	public static extern bool is_flystick_1_button_move_right_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_up_pressed")]
	public static extern bool is_flystick_1_button_move_up_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_up_released")]
	public static extern bool is_flystick_1_button_move_up_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_up_down")]
	public static extern bool is_flystick_1_button_move_up_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_down_pressed")]
	public static extern bool is_flystick_1_button_move_down_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_down_released")]
	public static extern bool is_flystick_1_button_move_down_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_1_button_move_down_down")]
	public static extern bool is_flystick_1_button_move_down_down();

	/* flystick 2 */
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_2_pos")]
	public static extern int get_flystick_2_pos(float[] pos);

	/// <summary>
	/// Flystick 2 mirrors flystick 1 entry for entry, with the same buffer and return conventions.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_2_ang")]
	public static extern int get_flystick_2_ang(float[] ang);

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_2_rot")]
	public static extern int get_flystick_2_rot(float[] rot);

	/// <summary>
	/// Like the flystick 1 event, this is a 64-bit long forwarded undecoded.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_flystick_2_btn_event")]
	public static extern long get_flystick_2_btn_event();
	
   /// <summary>
   /// Uses the same pressed, released and down grouping as flystick 1.
   /// </summary>
   [DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_gachette_pressed")]
	public static extern bool is_flystick_2_gachette_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_gachette_released")]
	public static extern bool is_flystick_2_gachette_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_gachette_down")]
	public static extern bool is_flystick_2_gachette_down();


	/// <summary>
	/// The left, middle and right buttons each have their own three exports. No combined query
	/// exists here, so a caller that needs several states makes one native call per state.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_left_pressed")]
	public static extern bool is_flystick_2_button_left_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_left_released")]
	public static extern bool is_flystick_2_button_left_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_left_down")]
	public static extern bool is_flystick_2_button_left_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_middle_pressed")]
	public static extern bool is_flystick_2_button_middle_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_middle_released")]
	public static extern bool is_flystick_2_button_middle_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_middle_down")]
	public static extern bool is_flystick_2_button_middle_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_right_pressed")]
	public static extern bool is_flystick_2_button_right_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_right_released")]
	public static extern bool is_flystick_2_button_right_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_right_down")]
	public static extern bool is_flystick_2_button_right_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_left_pressed")]
	public static extern bool is_flystick_2_button_move_left_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_left_released")]
	public static extern bool is_flystick_2_button_move_left_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_left_down")]
	public static extern bool is_flystick_2_button_move_left_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_right_pressed")]
	public static extern bool is_flystick_2_button_move_right_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_right_released")]
	public static extern bool is_flystick_2_button_move_right_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_right_down")]
	public static extern bool is_flystick_2_button_move_right_down();


	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_up_pressed")]
	public static extern bool is_flystick_2_button_move_up_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_up_released")]
	public static extern bool is_flystick_2_button_move_up_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_up_down")]
	public static extern bool is_flystick_2_button_move_up_down();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_down_pressed")]
	public static extern bool is_flystick_2_button_move_down_pressed();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_down_released")]
	public static extern bool is_flystick_2_button_move_down_released();

	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_flystick_2_button_move_down_down")]
	public static extern bool is_flystick_2_button_move_down_down();


	/* misc */
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "is_something_tracked")]
	public static extern bool is_something_tracked();

	/// <summary>
	/// The frame id is returned as a 64-bit long, so the native export must return a 64-bit
	/// integer.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_frame_id")]
	public static extern long get_frame_id();

	/// <summary>
	/// Unlike the other buffers this one is double[], so the native side writes 8-byte values. A
	/// float[] cannot be passed to this signature.
	/// </summary>
	[DllImportAttribute("ARTTrackSMCPP", EntryPoint = "get_frame_sec")]
	public static extern int get_frame_sec(double[] sec);
    }	
}
