/*
 * Copies tracking data from a native shared-memory interface (NativeMethods) into managed objects
 * for Unity code: point markers, rigid bodies and two flysticks. Each object is built from an
 * ARTTrackHead for frame data, an ARTTrackPosition, and, for bodies and flysticks, an
 * ARTTrackRotation; flysticks also carry an ARTTrackEvent. ARTTrackSMObjects owns all of them. Its
 * constructor opens the shared memory and preallocates 100 marker slots, 2 body slots and two
 * flysticks. update_all then refreshes markers, bodies and flysticks in that order whenever the
 * frame id changes, so every getter returns values from the last frame read. Nothing here takes a
 * lock.
 */
using System;
using System.Threading;

using UnityEngine;

namespace ARTTrackSM
{
	/// <summary>
	/// Flystick event kinds. Every button has a down, pressed and released member. no_event is the
	/// first member, so it is value 0 and the default for an uninitialised field of this type.
	/// </summary>
	public enum ARTTrackEventCategory : int
	{
		no_event,
		button_left_down,
		button_left_pressed,
		button_left_released,
		button_middle_down,
		button_middle_pressed,
		button_middle_released,
		button_right_down,
		button_right_pressed,
		button_right_released,
		button_move_left_down,
		button_move_left_pressed,
		button_move_left_released,
		button_move_right_down,
		button_move_right_pressed,
		button_move_right_released,
		button_move_up_down,
		button_move_up_pressed,
		button_move_up_released,
		button_move_down_down,
		button_move_down_pressed,
		button_move_down_released,
		gachette_down,
		gachette_pressed,
		gachette_released
			

	};



	/// <summary>
	/// Fixed capacity limits read by ARTTrackSMObjects when it sizes its marker and body arrays:
	/// 100 markers, 2 bodies and 2 flysticks.
	/// </summary>
	public class Constants
	{

		private int MAX_NMARKERS;
		private int MAX_NBODY;
		private int MAX_NFLYSTICK;


		public Constants()
		{
			MAX_NMARKERS=100;
			MAX_NBODY=2;
			MAX_NFLYSTICK=2;
		}

		public int get_max_marker()
		{
			return MAX_NMARKERS;
		}

		public int get_max_body()
		{
			return MAX_NBODY;
		}

		public int get_max_flystick()
		{
			return MAX_NFLYSTICK;
		}

	}


	/// <summary>
	/// Per-object frame header. It holds the frame time and id from the last refresh, the native
	/// object id, and whether the object was filled from tracker data.
	/// </summary>
	public class ARTTrackHead
	{
		private bool is_tracked_event;
		private long frame_id=-1;
		private int object_id=-1;
		private long num_frame=-1;
		/// <summary>
		/// A one-element array because NativeMethods.get_frame_sec writes the seconds value into a
		/// buffer rather than returning it.
		/// </summary>
		private double[] sec= new double[1];

		/// <summary>
		/// The header reads the current frame time and id as soon as it is built, so a fresh object
		/// reports the frame current at construction rather than -1. object_id stays -1 until an
		/// update sets it.
		/// </summary>
		public ARTTrackHead()
		{
			int ret=NativeMethods.get_frame_sec(sec);
			frame_id=NativeMethods.get_frame_id();
			is_tracked_event=false;
			object_id=-1;
		}

		/// <summary>
		/// Returns the seconds value captured by the last constructor run or update_head_values
		/// call, not a live reading.
		/// </summary>
		public double get_sec()
		{
			return(sec[0]);
		}

		public long get_num_frame()
		{
			return(num_frame);
		}

		public bool is_tracked()
		{
			return(is_tracked_event);
		}

		public long get_frame_id()
		{
			return(frame_id);
		}

		public int get_object_id()
		{
			return(object_id);
		}

		/// <summary>
		/// Refreshes only the time and frame id. The object id and tracked flag are left for the
		/// caller to set, as the update_one_* methods do right after this call.
		/// </summary>
		public void update_head_values()
		{
			int ret=NativeMethods.get_frame_sec(sec);
			frame_id=NativeMethods.get_frame_id();
		}


		public void set_object_id(int oid)
		{
			object_id=oid;
		}


		public void set_is_tracked_event(bool ev)
		{
			is_tracked_event=ev;
		}

	}


	/// <summary>
	/// Holds one raw position as a Vector3.
	/// </summary>
	public class ARTTrackPosition
	{
		private Vector3 raw_position=new Vector3();

		public ARTTrackPosition()
		{
		}


		/// <summary>
		/// Reads only indices 0 to 2, so pos needs at least three elements. A shorter array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void set_raw_position(float[] pos)
		{
			raw_position.x=pos[0];
			raw_position.y=pos[1];
			raw_position.z=pos[2];
		}

		/// <summary>
		/// Vector3 is a struct, so callers get a copy and changing it does not alter the stored
		/// position.
		/// </summary>
		public Vector3 get_raw_position()
		{
			return(raw_position);
		}

	}


	/// <summary>
	/// Holds a rotation in two forms: three Euler angles and a flat 9-element matrix.
	/// </summary>
	public class ARTTrackRotation
	{
		private Vector3 raw_euler_angles=new Vector3();
		/// <summary>
		/// A flat 9-element buffer. The copy methods move all nine values without reshaping them,
		/// so any row or column order comes from NativeMethods.get_body_rot or the flystick rot
		/// calls.
		/// </summary>
		private float[] raw_matrix_rotation=new float[9];


		public ARTTrackRotation()
		{

		}

		public void set_raw_euler_angles(float[] ea)
		{
			raw_euler_angles.x=ea[0];
			raw_euler_angles.y=ea[1];
			raw_euler_angles.z=ea[2];
		}

		public Vector3 get_raw_euler_angles()
		{
			return(raw_euler_angles);
		}

		/// <summary>
		/// Copies exactly nine values, so mr needs at least 9 elements. The source array is not
		/// kept, so the caller may reuse it afterwards.
		/// </summary>
		public void set_raw_matrix_rotation(float[] mr)
		{
			for (int i = 0; i < 9; i++) {
				raw_matrix_rotation [i] = mr [i];
			}
		}

		/// <summary>
		/// Copies into a buffer the caller supplies, which needs room for 9 values. No reference to
		/// the internal array is handed out.
		/// </summary>
		public void get_raw_matrix_rotation(float[] rmr)
		{
			for (int i = 0; i < 9; i++) {
				rmr [i] = raw_matrix_rotation [i];
			}
		}
	}


	/// <summary>
	/// Pairs a flystick event category with a display string. Each setter writes both fields
	/// together, so the two always describe the same event.
	/// </summary>
	public class ARTTrackEvent
	{
		private ARTTrackEventCategory raw_event;
		/// <summary>
		/// Matches the text that set_no_event writes, so a new instance already reads as no_event
		/// with the text "NO EVENT", because raw_event defaults to 0.
		/// </summary>
		private string txt_event="NO EVENT";

		public ARTTrackEvent()
		{
		}

		public void set_no_event()
		{
			raw_event=ARTTrackEventCategory.no_event;
			txt_event="NO EVENT";
		}

		public void set_gachette_down_event()
		{
			raw_event=ARTTrackEventCategory.gachette_down;
			txt_event="Gachette DOWN";
		}

		public void set_gachette_pressed_event()
		{
			raw_event=ARTTrackEventCategory.gachette_pressed;
			txt_event="Gachette PRESSED";
		}

		public void set_gachette_released_event()
		{
			raw_event=ARTTrackEventCategory.gachette_released;
			txt_event="Gachette RELEASED";
		}

		public void set_button_left_down_event()
		{
			raw_event=ARTTrackEventCategory.button_left_down;
			txt_event="Button Left DOWN";
		}

		public void set_button_left_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_left_pressed;
			txt_event="Button Left PRESSED";
		}

		public void set_button_left_released_event()
		{
			raw_event=ARTTrackEventCategory.button_left_released;
			txt_event="Button Left RELEASED";
		}

		public void set_button_middle_down_event()
		{
			raw_event=ARTTrackEventCategory.button_middle_down;
			txt_event="Button Middle DOWN";
		}

		public void set_button_middle_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_middle_pressed;
			txt_event="Button Middle PRESSED";
		}

		public void set_button_middle_released_event()
		{
			raw_event=ARTTrackEventCategory.button_middle_released;
			txt_event="Button Middle RELEASED";
		}

		public void set_button_right_down_event()
		{
			raw_event=ARTTrackEventCategory.button_right_down;
			txt_event="Button Right DOWN";
		}

		public void set_button_right_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_right_pressed;
			txt_event="Button Right PRESSED";
		}

		public void set_button_right_released_event()
		{
			raw_event=ARTTrackEventCategory.button_right_released;
			txt_event="Button Right RELEASED";
		}

		public void set_button_move_left_down_event()
		{
			raw_event=ARTTrackEventCategory.button_move_left_down;
			txt_event="Button Move Left DOWN";
		}

		public void set_button_move_left_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_move_left_pressed;
			txt_event="Button Move Left PRESSED";
		}

		public void set_button_move_left_released_event()
		{
			raw_event=ARTTrackEventCategory.button_move_left_released;
			txt_event="Button Move Left RELEASED";
		}

		public void set_button_move_right_down_event()
		{
			raw_event=ARTTrackEventCategory.button_move_right_down;
			txt_event="Button Move Right DOWN";
		}

		public void set_button_move_right_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_move_right_pressed;
			txt_event="Button Move Right PRESSED";
		}

		public void set_button_move_right_released_event()
		{
			raw_event=ARTTrackEventCategory.button_move_right_released;
			txt_event="Button Move Right RELEASED";
		}

		public void set_button_move_up_down_event()
		{
			raw_event=ARTTrackEventCategory.button_move_up_down;
			txt_event="Button Move Up DOWN";
		}

		public void set_button_move_up_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_move_up_pressed;
			txt_event="Button Move Up PRESSED";
		}

		public void set_button_move_up_released_event()
		{
			raw_event=ARTTrackEventCategory.button_move_up_released;
			txt_event="Button Move Up RELEASED";
		}

		public void set_button_move_down_down_event()
		{
			raw_event=ARTTrackEventCategory.button_move_down_down;
			txt_event="Button Move Down DOWN";
		}

		public void set_button_move_down_pressed_event()
		{
			raw_event=ARTTrackEventCategory.button_move_down_pressed;
			txt_event="Button Move Down PRESSED";
		}

		public void set_button_move_down_released_event()
		{
			raw_event=ARTTrackEventCategory.button_move_down_released;
			txt_event="Button Move Down RELEASED";
		}


		public ARTTrackEventCategory get_event()
		{
			return(raw_event);
		}

		public string get_stringevent()
		{
			return(txt_event);
		}
	}


	/// <summary>
	/// One tracked marker: a header and a position, with no rotation.
	/// </summary>
	public class ARTTrackMarker
	{
		private ARTTrackHead header;
		private ARTTrackPosition position;

		public ARTTrackMarker()
		{
			header=new ARTTrackHead();
			position=new ARTTrackPosition();
		}

		/// <summary>
		/// k is both the slot index and the native marker index. Each call allocates its own
		/// three-float buffer for the location.
		/// </summary>
		public void update_one_marker(int k)
		{
			float[] loc=new float[3];

			// Checks against the count reported at this moment, not the count cached in
			// ARTTrackSMObjects. With 5 markers reported, k=5 fails and k=4 passes.
			if ((k >= 0)&(k<NativeMethods.get_nmarker ())) {
				header.update_head_values ();
				header.set_object_id (NativeMethods.get_marker_id (k));
				header.set_is_tracked_event (true);
				NativeMethods.get_marker_loc (k, loc);
				position.set_raw_position (loc);;

			} else {
				// An out-of-range index only logs. The header and position keep the values from
				// the previous successful update.
				Debug.Log ("Marker error, invalid k, k=" + k + " ,nmarker=" + NativeMethods.get_nmarker ());
			}
		}

	}

	/// <summary>
	/// One rigid body: a header, a position and a rotation given both as Euler angles and as a
	/// 9-value matrix.
	/// </summary>
	public class ARTTrackBody
	{
		private ARTTrackHead header;
		private ARTTrackPosition position;
		private ARTTrackRotation rotation;

		public ARTTrackBody()
		{
			header = new ARTTrackHead ();
			position=new ARTTrackPosition();
			rotation = new ARTTrackRotation ();
		}

		/// <summary>
		/// Reads location, angles and matrix for native body k into fresh buffers of 3, 3 and 9
		/// floats, then copies each into the matching holder.
		/// </summary>
		public void update_one_body(int k){
			float[] loc=new float[3];
			float[] rot=new float[3];
			float[] rot_matrix=new float[9];

			if ((k >= 0)&(k<NativeMethods.get_nbody ())) {
				header.update_head_values ();
				header.set_object_id (NativeMethods.get_body_id (k));
				NativeMethods.get_body_loc (k, loc);
				position.set_raw_position (loc);
				NativeMethods.get_body_ang (k, rot);
				rotation.set_raw_euler_angles (rot);
				NativeMethods.get_body_rot (k, rot_matrix);
				rotation.set_raw_matrix_rotation (rot_matrix);
				// Marked as tracked only after every value has been copied in.
				header.set_is_tracked_event (true);

			} else {
				// On a bad index nothing is overwritten, so the getters keep returning the
				// previous values.
				Debug.Log ("Body error, invalid k, k=" + k + " ,nbody=" + NativeMethods.get_nbody ());
			}
		}

		public Vector3 GetRawPosition()
		{
			return(position.get_raw_position ());
		}

		public Vector3 GetRawEulerAngles()
		{
			return(rotation.get_raw_euler_angles ());
		}


	}


	/// <summary>
	/// One flystick, which adds an ARTTrackEvent to the header, position and rotation. The native
	/// side is addressed by fixed numbers 1 and 2 rather than by an index range.
	/// </summary>
	public class ARTTrackFlystick
	{
		private ARTTrackHead header;
		private ARTTrackPosition position;
		private ARTTrackRotation rotation;
		private ARTTrackEvent ev;

		public ARTTrackFlystick()
		{
			header = new ARTTrackHead ();
			position = new ARTTrackPosition ();
			rotation = new ARTTrackRotation ();
			ev = new ARTTrackEvent ();
		}

		/// <summary>
		/// Unlike the marker and body updates, this method has no early exit. The position and
		/// rotation are overwritten at the end whatever k is.
		/// </summary>
		public void update_one_flystick(int k)
		{
			float[] loc = new float[3];
			float[] rot = new float[3];
			float[] rot_matrix = new float[9];

			// The header and object id are refreshed before k is checked, so they change even when
			// k is later rejected.
			header.update_head_values ();
			header.set_object_id (NativeMethods.get_flystick_id (k));

			// Flystick 1 and 2 read through separate native functions with identical branch
			// structure. Changing the event handling for one means changing both branches.
			if (k == 1) {
				NativeMethods.get_flystick_1_pos (loc);
				NativeMethods.get_flystick_1_ang (rot);
				NativeMethods.get_flystick_1_rot (rot_matrix);
				// Button checks run only while the flystick reports an active button. Otherwise
				// the event drops to no_event.
				if (NativeMethods.is_flystick_1_button_active ()) {
					// The first true check wins, in this order: gachette, then the left, middle
					// and right buttons, then move left, right, up and down, with down, then
					// pressed, then released within each. If the trigger and a button are both
					// down in one frame, only the gachette event is stored.
					if (NativeMethods.is_flystick_1_gachette_down ()) {
						ev.set_gachette_down_event ();
					} else if (NativeMethods.is_flystick_1_gachette_pressed ()) {
						ev.set_gachette_pressed_event ();
					} else if (NativeMethods.is_flystick_1_gachette_released ()) {
						ev.set_gachette_released_event ();
					} else if (NativeMethods.is_flystick_1_button_left_down ()) {
						ev.set_button_left_down_event ();
					} else if (NativeMethods.is_flystick_1_button_left_pressed ()) {
						ev.set_button_left_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_left_released ()) {
						ev.set_button_left_released_event ();
					} else if (NativeMethods.is_flystick_1_button_middle_down ()) {
						ev.set_button_middle_down_event ();
					} else if (NativeMethods.is_flystick_1_button_middle_pressed ()) {
						ev.set_button_middle_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_middle_released ()) {
						ev.set_button_middle_released_event ();
					} else if (NativeMethods.is_flystick_1_button_right_down ()) {
						ev.set_button_right_down_event ();
					} else if (NativeMethods.is_flystick_1_button_right_pressed ()) {
						ev.set_button_right_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_right_released ()) {
						ev.set_button_right_released_event ();
					} else if (NativeMethods.is_flystick_1_button_move_left_down ()) {
						ev.set_button_move_left_down_event ();
					} else if (NativeMethods.is_flystick_1_button_move_left_pressed ()) {
						ev.set_button_move_left_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_move_left_released ()) {
						ev.set_button_move_left_released_event ();
					} else if (NativeMethods.is_flystick_1_button_move_right_down ()) {
						ev.set_button_move_right_down_event ();
					} else if (NativeMethods.is_flystick_1_button_move_right_pressed ()) {
						ev.set_button_move_right_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_move_right_released ()) {
						ev.set_button_move_right_released_event ();
					} else if (NativeMethods.is_flystick_1_button_move_up_down ()) {
						ev.set_button_move_up_down_event ();
					} else if (NativeMethods.is_flystick_1_button_move_up_pressed ()) {
						ev.set_button_move_up_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_move_up_released ()) {
						ev.set_button_move_up_released_event ();
					} else if (NativeMethods.is_flystick_1_button_move_down_down ()) {
						ev.set_button_move_down_down_event ();
					} else if (NativeMethods.is_flystick_1_button_move_down_pressed ()) {
						ev.set_button_move_down_pressed_event ();
					} else if (NativeMethods.is_flystick_1_button_move_down_released ()) {
						ev.set_button_move_down_released_event ();
					} else {
						// No check matched. The log is written and ev keeps whatever event it held
						// from an earlier update.
						Debug.Log ("Flystick 1 event: unmanaged case found!");
					}
				} else {
					ev.set_no_event ();
				}
					
			} else if (k == 2) {
				NativeMethods.get_flystick_2_pos (loc);
				NativeMethods.get_flystick_2_ang (rot);
				NativeMethods.get_flystick_2_rot (rot_matrix);
				if (NativeMethods.is_flystick_2_button_active()) {
					if (NativeMethods.is_flystick_2_gachette_down ()) {
						ev.set_gachette_down_event ();
					} else if (NativeMethods.is_flystick_2_gachette_pressed ()) {
						ev.set_gachette_pressed_event ();
					} else if (NativeMethods.is_flystick_2_gachette_released ()) {
						ev.set_gachette_released_event ();
					} else if (NativeMethods.is_flystick_2_button_left_down ()) {
						ev.set_button_left_down_event ();
					} else if (NativeMethods.is_flystick_2_button_left_pressed ()) {
						ev.set_button_left_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_left_released ()) {
						ev.set_button_left_released_event ();
					} else if (NativeMethods.is_flystick_2_button_middle_down ()) {
						ev.set_button_middle_down_event ();
					} else if (NativeMethods.is_flystick_2_button_middle_pressed ()) {
						ev.set_button_middle_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_middle_released ()) {
						ev.set_button_middle_released_event ();
					} else if (NativeMethods.is_flystick_2_button_right_down ()) {
						ev.set_button_right_down_event ();
					} else if (NativeMethods.is_flystick_2_button_right_pressed ()) {
						ev.set_button_right_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_right_released ()) {
						ev.set_button_right_released_event ();
					} else if (NativeMethods.is_flystick_2_button_move_left_down ()) {
						ev.set_button_move_left_down_event ();
					} else if (NativeMethods.is_flystick_2_button_move_left_pressed ()) {
						ev.set_button_move_left_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_move_left_released ()) {
						ev.set_button_move_left_released_event ();
					} else if (NativeMethods.is_flystick_2_button_move_right_down ()) {
						ev.set_button_move_right_down_event ();
					} else if (NativeMethods.is_flystick_2_button_move_right_pressed ()) {
						ev.set_button_move_right_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_move_right_released ()) {
						ev.set_button_move_right_released_event ();
					} else if (NativeMethods.is_flystick_2_button_move_up_down ()) {
						ev.set_button_move_up_down_event ();
					} else if (NativeMethods.is_flystick_2_button_move_up_pressed ()) {
						ev.set_button_move_up_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_move_up_released ()) {
						ev.set_button_move_up_released_event ();
					} else if (NativeMethods.is_flystick_2_button_move_down_down ()) {
						ev.set_button_move_down_down_event ();
					} else if (NativeMethods.is_flystick_2_button_move_down_pressed ()) {
						ev.set_button_move_down_pressed_event ();
					} else if (NativeMethods.is_flystick_2_button_move_down_released ()) {
						ev.set_button_move_down_released_event ();
					} else {
						Debug.Log ("Flystick 2 event: unmanaged case found!");
					}
				} else {
					ev.set_no_event ();
				}
			} else {
				// For any k other than 1 or 2, loc, rot and rot_matrix are still the zero-filled
				// fresh arrays. The writes below therefore reset the position, angles and matrix
				// to zeros.
				Debug.Log ("Flystick: Wrong k parameter, k=" + k);
			}
				
			// Copies run after the branches so that both flystick paths share one write-back.
			position.set_raw_position (loc);
			rotation.set_raw_euler_angles (rot);
			rotation.set_raw_matrix_rotation (rot_matrix);
		}

		public Vector3 GetRawPosition()
		{
			return(position.get_raw_position ());
		}

		public Vector3 GetRawEulerAngles()
		{
			return(rotation.get_raw_euler_angles ());
		}

		/// <summary>
		/// Returns the event stored by the last update, which may be stale if the last active frame
		/// matched no case.
		/// </summary>
		public ARTTrackEventCategory GetRawEvent()
		{
			return (ev.get_event ());
		}

		public string GetRawEventText()
		{
			return (ev.get_stringevent ());
		}
	}



	/// <summary>
	/// Owner of every tracked object and the only entry point for refreshing them. The per-category
	/// counts hold what the last update read from NativeMethods.
	/// </summary>
	public class ARTTrackSMObjects
	{

		/// <summary>
		/// Bit flags. ALL_BODY is 0x2001, that is HEAD (0x0001) plus BODY2 (0x2000). ALL_FLYSTICKS
		/// is 0x0002|0x0004 = 0x0006. ALL_MARKERS is MARKER_1 through MARKER_10, 0x0008 up to
		/// 0x1000, which OR to 0x1FF8. ALL sets all 16 low bits.
		/// </summary>
		public enum ARTTrackObjectMask : int
		{
			NONE = 0,
			HEAD = 0x0001,
			FLYSTICK1 = 0x0002,
			FLYSTICK2 = 0x0004,
			MARKER_1 = 0x008,
			MARKER_2 = 0x0010,
			MARKER_3 = 0x0020,
			MARKER_4 = 0x0040,
			MARKER_5 = 0x0080,
			MARKER_6 = 0x0100,
			MARKER_7 = 0x0200,
			MARKER_8 = 0x0400,
			MARKER_9 = 0x0800,
			MARKER_10 = 0x1000,
			BODY2 = 0x2000,
			ALL_BODY = 0x2001,
			ALL_FLYSTICKS = 0x0006,
			HEAD_AND_FLYSTICK1 = 0x0003,
			HEAD_AND_FLYSTICK2 = 0x0005,
			ALL_MARKERS = 0x1FF8,
			ALL = 0xFFFF
		}

		/// <summary>
		/// Set once in the constructor. When false, the object arrays and flysticks were never
		/// created, so update_all and the body and flystick getters would hit null references.
		/// ARTTrackSMInterface checks IsSharedMemoryOk before calling update_all.
		/// </summary>
		private bool is_shared_memory_ok;
		private int nmarker;
		private int nbody;
		private int nflystick;
		private Constants max_obj;
		private ARTTrackMarker[] tmarker;
		private ARTTrackBody[] tbody;
		private ARTTrackFlystick flystick1;
		private ARTTrackFlystick flystick2;
		/// <summary>
		/// new_frame_id holds the id read by the current update_all call. old_frame_id holds the
		/// last id fully processed.
		/// </summary>
		private long new_frame_id, old_frame_id;

		/// <summary>
		/// All allocation happens here and only on a successful init. Later updates reuse the same
		/// instances instead of creating new ones.
		/// </summary>
		public ARTTrackSMObjects()
		{
			int r;

			r = NativeMethods.init_shared_memory ();
			// A return of 0 from init_shared_memory is treated as failure.
			if (r == 0) {
				Debug.LogError ("Cannot initialize shared memory!");
				is_shared_memory_ok = false;
			} else {
				Debug.Log("ARTTrackSM: Shared Memory initialized!");

				is_shared_memory_ok = true;
				nmarker = nbody = nflystick = 0;
				// Starts at -1 so the first update_all reads the frame, unless the frame id reported
				// is also -1.
				old_frame_id = -1;

				max_obj=new Constants();
				// Every slot is filled up front, so update_all_markers can index any slot below
				// 100 without a null check.
				tmarker = new ARTTrackMarker[max_obj.get_max_marker ()];
				for (int i = 0; i < max_obj.get_max_marker (); i++) {
					tmarker[i]=new ARTTrackMarker();
				}

				tbody = new ARTTrackBody[max_obj.get_max_body ()];
				for (int i = 0; i < max_obj.get_max_body (); i++) {
					tbody[i]=new ARTTrackBody();
				}

				flystick1 = new ARTTrackFlystick ();
				flystick2 = new ARTTrackFlystick ();
			}
		}

		public void update_all_markers()
		{
			nmarker=NativeMethods.get_nmarker ();
			// Loops over the count reported now, bounded by the 100 allocated slots: markers past
			// the last slot are skipped.
			for (int i = 0; (i < nmarker) && (i < max_obj.get_max_marker ()); i++) {
				tmarker [i].update_one_marker (i);
			}				
		}

		/// <summary>
		/// The branches key on the reported count. For 1, only the flysticks whose active check
		/// passes are refreshed. For 2, both are refreshed unconditionally. For 0 or any other
		/// value, neither is touched and both keep their last values.
		/// </summary>
		public void update_all_flysticks()
		{
			nflystick = NativeMethods.get_nflystick ();
			
			if (nflystick == 1) {
				if (NativeMethods.is_flystick_1_active ()) {
					flystick1.update_one_flystick (1);
				}
				if (NativeMethods.is_flystick_2_active ()) {
					flystick2.update_one_flystick (2);
				}
			} else if (nflystick == 2) {
				flystick1.update_one_flystick (1);
				flystick2.update_one_flystick (2);
			} 
		} 

		public void update_all_bodies()
		{
			nbody = NativeMethods.get_nbody ();
			// tbody holds only 2 slots, so bodies past the second are skipped; nbody keeps the
			// reported count.
			for (int i = 0; (i < nbody) && (i < max_obj.get_max_body ()); i++) {
				tbody [i].update_one_body(i);
			}
		}

		public void update_all()
		{			
			// Returns at once, leaving every value from the last frame read, when the frame id has
			// not changed, so a paused tracker never stalls the calling thread.
			if ((new_frame_id=NativeMethods.get_frame_id ()) == old_frame_id) {
				return;
			}
			update_all_markers ();
			update_all_bodies ();
			update_all_flysticks ();
			// Recorded only after every category is read, so the next call reads only a frame id
			// different from the one just consumed.
			old_frame_id = new_frame_id;
		}


		public int get_nmarker()
		{
			return (nmarker);
		}

		public int get_nbody()
		{
			return (nbody);
		}

		public int get_nflystick()
		{
			return (nflystick);
		}

		/// <summary>
		/// idx_body must be 0 or 1 because tbody has two slots; any other index throws
		/// IndexOutOfRangeException. A slot at or beyond the current nbody returns the last values
		/// written there, or zeros if it was never updated.
		/// </summary>
		public Vector3 get_body_raw_position(int idx_body)
		{
			return(tbody [idx_body].GetRawPosition ());
		}

		public Vector3 get_body_raw_euler_angles(int idx_body)
		{
			return(tbody [idx_body].GetRawEulerAngles ());
		}

		/// <summary>
		/// Returns flystick 1's stored position, which update_all_flysticks may have skipped this
		/// frame. In that case the value is from an earlier frame.
		/// </summary>
		public Vector3 get_flystick1_raw_position()
		{
			return (flystick1.GetRawPosition ());
		}

		public Vector3 get_flystick1_raw_euler_angles()
		{
			return (flystick1.GetRawEulerAngles ());
		}

		public ARTTrackEventCategory get_flystick1_raw_event()
		{
			return(flystick1.GetRawEvent ());
		}

		public string get_flystick1_raw_event_text()
		{
			return(flystick1.GetRawEventText ());
		}


		public Vector3 get_flystick2_raw_position()
		{
			return (flystick2.GetRawPosition ());
		}

		public Vector3 get_flystick2_raw_euler_angles()
		{
			return (flystick2.GetRawEulerAngles ());
		}

		public ARTTrackEventCategory get_flystick2_raw_event()
		{
			return(flystick2.GetRawEvent ());
		}

		public string get_flystick2_raw_event_text()
		{
			return(flystick2.GetRawEventText ());
		}

		/// <summary>
		/// Reports only the outcome of the constructor's init_shared_memory call. It is not
		/// rechecked later.
		/// </summary>
		public bool IsSharedMemoryOk()
		{
			return (is_shared_memory_ok);
		}

	}
	
}
