/*
 * Declares the P/Invoke entry points into a native library that exposes tracking data through
 * shared memory. The entry points cover startup and shutdown, counts and per-index queries for
 * markers and bodies, pose and button queries for two flysticks, and the frame id and time.
 * Callers here first call init_shared_memory and treat a zero result as failure, then poll the
 * other functions each physics step. Array parameters are output buffers: the managed caller
 * allocates them, the runtime pins the primitive arrays for the call, and the native side writes
 * its results into them in place.
 */
using System;
using System.Runtime.InteropServices;

namespace ARTTrackSM
{
    /// <summary>
    /// Holds only static extern declarations, so it has no state of its own. Each call goes
    /// straight to the library at the absolute path in its attribute; if that file cannot be
    /// loaded, the first call throws DllNotFoundException.
    /// </summary>
    public class NativeMethods
    {
        /// <summary>
        /// ARTTrackSMUnity.Start calls this before any other entry point. It reads a zero return as
        /// failure and makes every later call depend on a non-zero result.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "init_shared_memory")]
        public static extern int init_shared_memory();
        /// <summary>
        /// Returns an int status in the same way as init_shared_memory, so the caller has to check
        /// the value itself.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "stop_shared_memory")]
        public static extern int stop_shared_memory();

        /// <summary>
        /// Gives the number of markers in the current frame. The marker functions below take an
        /// index k_marker from zero up to this count minus one, which is how ARTTrackSMUnity loops
        /// over them.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_nmarker")]
        public static extern int get_nmarker();
        /// <summary>
        /// Maps a zero-based position in the current frame's marker list to the marker's id. The
        /// index is only a loop position, and the returned id is the value that callers log.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_marker_id")]
        public static extern int get_marker_id(int k_marker);
        /// <summary>
        /// The caller supplies the float array that receives the quality value. A managed array
        /// crosses as a bare pointer with no length, so the array must be at least as long as what
        /// the native side writes.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_marker_quality")]
        public static extern int get_marker_quality(int k_marker, float[] marker_quality);
        /// <summary>
        /// Writes the marker position into pos. ARTTrackSMUnity passes a three-element array and
        /// prints it as x, y, z.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_marker_loc")]
        public static extern int get_marker_loc(int k_marker, float[] pos);

        /// <summary>
        /// Gives the number of bodies in the current frame. The get_body_* functions take indexes
        /// from zero up to this count minus one.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_nbody")]
        public static extern int get_nbody();
        /// <summary>
        /// Maps a body index to its id, in the same way get_marker_id does for markers.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_body_id")]
        public static extern int get_body_id(int k_body);
        /// <summary>
        /// Writes the body position into pos. Callers pass three floats and log them as
        /// millimetres.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_body_loc")]
        public static extern int get_body_loc(int k_body, float[] pos);
        /// <summary>
        /// Writes three angles into ang, which callers log as degrees.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_body_ang")]
        public static extern int get_body_ang(int k_body, float[] ang);
        /// <summary>
        /// Output buffer for the rotation. No length is passed, so the caller's array must be large
        /// enough for everything the native side writes.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_body_rot")]
        public static extern int get_body_rot(int k_body, float[] rot);

        /// <summary>
        /// The default marshaling for a bool return reads it as a 4-byte Win32 BOOL, so any
        /// non-zero native value becomes true. The same applies to every bool entry point here.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_tracked")]
        public static extern bool is_flystick_1_tracked();
        /// <summary>
        /// Per-flystick state query that takes no index; flystick 1 and flystick 2 each have their
        /// own fixed entry points.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_active")]
        public static extern bool is_flystick_1_active();
        /// <summary>
        /// ARTTrackSMUnity reads flystick 2's position and angles only when this returns true.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_tracked")]
        public static extern bool is_flystick_2_tracked();
        /// <summary>
        /// ARTTrackSMUnity fetches get_flystick_1_btn_event only when this returns true.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_active")]
        public static extern bool is_flystick_1_button_active();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_active")]
        public static extern bool is_flystick_2_button_active();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_active")]
        public static extern bool is_flystick_2_active();

        /// <summary>
        /// Gives the flystick count, with get_flystick_id mapping an index to an id. Unlike the
        /// body calls, the pose and button calls below use no index.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_nflystick")]
        public static extern int get_nflystick();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_id")]
        public static extern int get_flystick_id(int k_flystick);
        /// <summary>
        /// Writes flystick 1's position into pos; callers pass three floats, logged as millimetres.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_1_pos")]
        public static extern int get_flystick_1_pos(float[] pos);
        /// <summary>
        /// Writes three angles into ang, logged by callers as degrees.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_1_ang")]
        public static extern int get_flystick_1_ang(float[] ang);
        /// <summary>
        /// The rotation buffer follows the same sizing rule as get_body_rot.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_1_rot")]
        public static extern int get_flystick_1_rot(float[] rot);
        /// <summary>
        /// Returns the button event as a 64-bit integer. ARTTrackSMUnity logs it as one raw number
        /// and does not split it into individual buttons.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_1_btn_event")]
        public static extern Int64 get_flystick_1_btn_event();

        // flystick 1

        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_gachette_pressed")]
        public static extern bool is_flystick_1_gachette_pressed();
        /// <summary>
        /// Each button query for this flystick comes in a triple named pressed, released and down.
        /// The triples cover the trigger, three buttons and four move directions, and each is a
        /// separate native call with no arguments.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_gachette_released")]
        public static extern bool is_flystick_1_gachette_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_gachette_down")]
        public static extern bool is_flystick_1_gachette_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_left_pressed")]
        public static extern bool is_flystick_1_button_left_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_left_released")]
        public static extern bool is_flystick_1_button_left_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_left_down")]
        public static extern bool is_flystick_1_button_left_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_middle_pressed")]
        public static extern bool is_flystick_1_button_middle_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_middle_released")]
        public static extern bool is_flystick_1_button_middle_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_middle_down")]
        public static extern bool is_flystick_1_button_middle_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_right_pressed")]
        public static extern bool is_flystick_1_button_right_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_right_released")]
        public static extern bool is_flystick_1_button_right_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_right_down")]
        public static extern bool is_flystick_1_button_right_down();
        /// <summary>
        /// The move_left, move_right, move_up and move_down groups follow the same pressed,
        /// released and down pattern as the buttons above.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_left_pressed")]
        public static extern bool is_flystick_1_button_move_left_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_left_released")]
        public static extern bool is_flystick_1_button_move_left_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_left_down")]
        public static extern bool is_flystick_1_button_move_left_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_right_pressed")]
        public static extern bool is_flystick_1_button_move_right_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_right_released")]
        public static extern bool is_flystick_1_button_move_right_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_right_down")]
        public static extern bool is_flystick_1_button_move_right_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_up_pressed")]
        public static extern bool is_flystick_1_button_move_up_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_up_released")]
        public static extern bool is_flystick_1_button_move_up_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_up_down")]
        public static extern bool is_flystick_1_button_move_up_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_down_pressed")]
        public static extern bool is_flystick_1_button_move_down_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_down_released")]
        public static extern bool is_flystick_1_button_move_down_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_1_button_move_down_down")]
        public static extern bool is_flystick_1_button_move_down_down();

        // flystick 2

        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_2_pos")]
        public static extern int get_flystick_2_pos(float[] pos);
        /// <summary>
        /// Mirrors the flystick 1 pose calls, with the same three-element buffer convention.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_2_ang")]
        public static extern int get_flystick_2_ang(float[] ang);
        /// <summary>
        /// This path has no extension; on Windows the loader appends .dll, so it resolves to the
        /// same library as the other entries.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP", EntryPoint = "get_flystick_2_rot")]
        public static extern int get_flystick_2_rot(float[] rot);
        /// <summary>
        /// Returns a 64-bit event value, in the same way as get_flystick_1_btn_event.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_flystick_2_btn_event")]
        public static extern Int64 get_flystick_2_btn_event();

        /// <summary>
        /// The flystick 2 button triples mirror the flystick 1 set one for one.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_gachette_pressed")]
        public static extern bool is_flystick_2_gachette_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_gachette_released")]
        public static extern bool is_flystick_2_gachette_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_gachette_down")]
        public static extern bool is_flystick_2_gachette_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_left_pressed")]
        public static extern bool is_flystick_2_button_left_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_left_released")]
        public static extern bool is_flystick_2_button_left_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_left_down")]
        public static extern bool is_flystick_2_button_left_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_middle_pressed")]
        public static extern bool is_flystick_2_button_middle_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_middle_released")]
        public static extern bool is_flystick_2_button_middle_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_middle_down")]
        public static extern bool is_flystick_2_button_middle_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_right_pressed")]
        public static extern bool is_flystick_2_button_right_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_right_released")]
        public static extern bool is_flystick_2_button_right_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_right_down")]
        public static extern bool is_flystick_2_button_right_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_left_pressed")]
        public static extern bool is_flystick_2_button_move_left_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_left_released")]
        public static extern bool is_flystick_2_button_move_left_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_left_down")]
        public static extern bool is_flystick_2_button_move_left_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_right_pressed")]
        public static extern bool is_flystick_2_button_move_right_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_right_released")]
        public static extern bool is_flystick_2_button_move_right_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_right_down")]
        public static extern bool is_flystick_2_button_move_right_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_up_pressed")]
        public static extern bool is_flystick_2_button_move_up_pressed();

        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_up_released")]
        public static extern bool is_flystick_2_button_move_up_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_up_down")]
        public static extern bool is_flystick_2_button_move_up_down();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_down_pressed")]
        public static extern bool is_flystick_2_button_move_down_pressed();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_down_released")]
        public static extern bool is_flystick_2_button_move_down_released();
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_flystick_2_button_move_down_down")]
        public static extern bool is_flystick_2_button_move_down_down();

        /// <summary>
        /// ARTTrackSMUnity checks this together with the frame id before reading anything in a
        /// step.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "is_something_tracked")]
        public static extern bool is_something_tracked();

        /// <summary>
        /// Returned as a 64-bit long. ARTTrackSMUnity compares it with the last processed value so
        /// each frame is handled once, and it skips a frame whose id is -1.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_frame_id")]
        public static extern long get_frame_id();
        /// <summary>
        /// Writes the frame time in seconds into sec[0], so the caller allocates a one-element
        /// double array. ARTTrackSMUnity ignores the int return.
        /// </summary>
        [DllImport("C:/dll/arttracksm/ARTTrackSMCPP.dll", EntryPoint = "get_frame_sec")]
        public static extern int get_frame_sec(double[] sec);
    }
}
