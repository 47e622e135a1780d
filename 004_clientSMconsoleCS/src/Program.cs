/*
 * Polls a native motion-tracking library through shared memory and prints each new frame to the
 * console. Main calls init_shared_memory once and exits with code 0 if it returns 0; otherwise it
 * loops forever. On each pass it reads the frame id and, when something is tracked and the id is
 * new and not -1, prints the timestamp, every marker, every body and the pose and button state of
 * both flysticks, then remembers that id. The native functions fill arrays that Main allocates
 * once and reuses, and each pass ends with a 1 ms sleep.
 */
using System;
using System.Runtime.InteropServices;

namespace clientSMconsoleCS
{
    class Program
    {
        /// <summary>
        /// Every DllImport below resolves against this one library name, so renaming or moving the
        /// native library means changing only this constant; the runtime adds the platform's usual
        /// file prefix and extension when probing.
        /// </summary>
        const string LIB_NAME = "ARTTrackSMCPP";

        /// <summary>
        /// Main treats a return of 0 as failure and quits at once; any other value lets the polling
        /// loop start, so this must be called before any getter below.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int init_shared_memory();
        
        [DllImport(LIB_NAME)]
        public static extern int stop_shared_memory();
        
        [DllImport(LIB_NAME)]
        public static extern int get_nmarker();
        
        /// <summary>
        /// Main calls this and the two marker getters after it with k_marker running from 0 to
        /// get_nmarker() - 1 of the same pass.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_marker_id(int k_marker);
        
        /// <summary>
        /// The float[] is marshalled as a pointer to its first element, and blittable arrays are
        /// pinned for the call, so values the native side writes land directly in the managed
        /// array; Main passes a one-element array and reads index 0.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_marker_quality(int k_marker, float[] marker_quality);
        
        /// <summary>
        /// Main passes a three-element array and prints all three entries as the marker position.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_marker_loc(int k_marker, float[] pos);

        /// <summary>
        /// Read once per printed frame and used as the upper bound of the body loop; a result of 0
        /// prints only the count line.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_nbody();
        
        [DllImport(LIB_NAME)]
        public static extern int get_body_id(int k_body);

     
        /// <summary>
        /// Main passes a three-element array and labels its contents as millimetres in the output.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_body_loc(int k_body, float[] pos);
        
        /// <summary>
        /// Main passes a three-element array and labels its contents as degrees in the output.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_body_ang(int k_body, float[] ang);
        

        
        [DllImport(LIB_NAME)]
        public static extern int get_body_rot(int k_body, float[] rot);
        
        /// <summary>
        /// With no MarshalAs attribute, a bool return is marshalled as a 4-byte Win32 BOOL, so any
        /// nonzero native value reads as true here; the same holds for every bool-returning import
        /// below.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_tracked();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_active();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_tracked();
        
        
        /// <summary>
        /// Main uses this to decide whether to print the flystick 1 button block, independently of
        /// whether flystick 1 is tracked.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_active();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_active();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_active();
        
        [DllImport(LIB_NAME)]
        public static extern int get_nflystick();
        
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_id(int k_flystick);
        
        /// <summary>
        /// Filled like get_body_loc: Main passes a three-element array and prints it as the
        /// position in millimetres.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_1_pos(float[] pos);
        
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_1_ang(float[] ang);
        
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_1_rot(float[] rot);
        
        /// <summary>
        /// C# long is always 64-bit; Main prints this value unchanged on the "button event" line
        /// before decoding which button it was.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern long get_flystick_1_btn_event();
        
        /// <summary>
        /// Each button has a pressed, released and down query; Main tests down first, then pressed,
        /// then released, so the order of these checks decides which state is reported when more
        /// than one is true.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_gachette_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_gachette_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_gachette_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_left_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_left_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_left_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_middle_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_middle_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_middle_down();
        
    
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_right_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_right_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_right_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_left_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_left_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_left_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_right_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_right_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_right_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_up_pressed();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_up_released();

        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_up_down();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_down_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_down_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_1_button_move_down_down();

        /// <summary>
        /// Flystick 2 mirrors the flystick 1 functions above, and Main uses them in the same way.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_2_pos(float[] pos);
        
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_2_ang(float[] ang);
        
        [DllImport(LIB_NAME)]
        public static extern int get_flystick_2_rot(float[] rot);
        
        /// <summary>
        /// Printed unchanged on the flystick 2 "button event" line, like get_flystick_1_btn_event.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern long get_flystick_2_btn_event();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_gachette_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_gachette_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_gachette_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_left_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_left_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_left_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_middle_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_middle_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_middle_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_right_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_right_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_right_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_left_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_left_released();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_left_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_right_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_right_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_right_down();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_up_pressed();
        
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_up_released();

        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_up_down();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_down_pressed();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_down_released();
        
        [DllImport(LIB_NAME)]
        public static extern bool is_flystick_2_button_move_down_down();
        
        
        
        
        /// <summary>
        /// The first test in Main's per-pass gate; when it returns false, nothing is printed for
        /// that pass and the last printed frame id is left unchanged.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern bool is_something_tracked();
        
        /// <summary>
        /// Main treats -1 as "no frame available" and compares the rest against the last printed id
        /// to avoid printing the same frame twice.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern long get_frame_id();

        
        /// <summary>
        /// Main passes a one-element array and reads the time in seconds from index 0.
        /// </summary>
        [DllImport(LIB_NAME)]
        public static extern int get_frame_sec(double[] sec);
        
        
        /// <summary>
        /// Writes "[x,y,z]" with no trailing newline so callers can add labels on the same line,
        /// e.g. {1.5, 0, -2} prints "[1.5,0,-2]"; the array needs at least three elements or
        /// indexing throws, and the floats are formatted with the current culture.
        /// </summary>
        static void WriteVector3DToConsole(float[] vector3D)
        {
            Console.Write("["
                + vector3D[0]
                + ","
                + vector3D[1]
                + ","
                + vector3D[2] +"]");
        }
        
        /// <summary>
        /// The only return is 0 when init_shared_memory fails; on success the loop never ends, so
        /// the process runs until it is stopped from outside.
        /// </summary>
        static int Main(string[] args)
        {
            int num_marker;
            int id_marker;
            int num_body;
            int id_body;

            long  num_frame;
            // Starting at -1, the same value that marks "no frame", means the first valid frame id
            // always differs from it: e.g. the first id 42 is printed and stored, and a later poll
            // that still sees 42 is skipped.
            long  last_num_frame=-1;
            // One-element output buffer for get_frame_sec, allocated once and overwritten on each
            // printed frame.
            double[]  timestamp_sec=new double[1];

            // pos and ang are shared by the marker and body loops and overwritten on every call,
            // so each value must be printed before the next getter runs.
            float[]  pos=new float[3];
            float[]  ang=new float[3];
            // Each flystick has its own buffers, so the flystick 1 and flystick 2 blocks never
            // overwrite each other's pose.
            float[]  pos_flystick_1=new float[3];
            float[]  ang_flystick_1=new float[3];
            float[]  pos_flystick_2=new float[3];
            float[]  ang_flystick_2=new float[3];
            // Output buffer for get_marker_quality; only index 0 is read.
            float[]  marker_quality=new float[1];
            

            if (init_shared_memory()==0)
            {
                return 0;
            }
            else
            {
                // Endless polling loop; every data read happens inside it, after initialisation
                // has succeeded.
                while(true==true)
                {
                    num_frame=get_frame_id();
        
                    num_frame=get_frame_id();
        
                    // The && operator short-circuits, so is_something_tracked is called on every
                    // pass, while the frame comparisons matter only when it returns true; all
                    // three conditions must hold for anything to print.
                    if((is_something_tracked()==true)&&(num_frame!=last_num_frame)&&(num_frame!=-1))
                    {
                        // The return value is ignored; only the seconds written into
                        // timestamp_sec[0] are used.
                        get_frame_sec(timestamp_sec);

                        Console.WriteLine("num frame: "+num_frame+", Time (s): "+timestamp_sec[0]);

                        // The count is read once per frame, and each marker index used below must
                        // be below this value.
                        num_marker=get_nmarker();
                        
                        // The embedded "\n" plus WriteLine's own newline leaves a blank line
                        // before the marker list.
                        Console.WriteLine(num_marker+" marker(s) found\n");
                        
                        for (int k_marker=0;k_marker<num_marker;k_marker++)
                        {
                            id_marker=get_marker_id(k_marker);
                            // Quality and location are read for the same k_marker as the id, so
                            // each printed line describes one marker; return codes are not
                            // checked.
                            get_marker_quality(k_marker,marker_quality);
                            get_marker_loc(k_marker,pos);

                            Console.Write("marker (id "+id_marker+", quality "+marker_quality[0]+") ");
                            WriteVector3DToConsole(pos);
                            Console.WriteLine("");
                        }

                        // Bodies follow the same count-then-index pattern as markers, reusing the
                        // shared pos buffer, which is safe because each marker line is already
                        // printed.
                        num_body=get_nbody();
                        Console.WriteLine(num_body+" body(s) found");
                        for (int k_body=0;k_body<num_body;k_body++)
                        {
                            id_body=get_body_id(k_body);
                            get_body_loc(k_body,pos);
                            get_body_ang(k_body,ang);
                            Console.Write("body id " + id_body + ": pos (mm): ");
                            WriteVector3DToConsole(pos);
                            Console.Write(", ang (deg): ");
                            WriteVector3DToConsole(ang);
                            
                            Console.WriteLine("");
                        }

                        // Pose is printed only while flystick 1 is tracked; the button block below
                        // is checked separately, so button output can appear without pose output.
                        if(is_flystick_1_tracked()==true)
                        {
                            get_flystick_1_pos(pos_flystick_1);
                            get_flystick_1_ang(ang_flystick_1);
                            
                            Console.WriteLine("Flystick 1 tracked\n");
                            Console.Write("pos (mm): ");
                            WriteVector3DToConsole(pos_flystick_1);
                            Console.Write(", ang (deg): ");
                            WriteVector3DToConsole(ang_flystick_1);
                            
                            Console.WriteLine("");
                        }
                        
                        // The else-if chain prints exactly one line: the first true state in the
                        // order trigger, left, middle, right, move left, move right, move up, move
                        // down, testing down before pressed before released for each. For example,
                        // if the left button reports both DOWN and PRESSED, only "Button Left
                        // DOWN" appears. If no query is true, the final else prints the
                        // "Unpredicted case" line.
                        if(is_flystick_1_button_active()==true)
                        {
                            // get_flystick_1_btn_event is evaluated inside the string
                            // concatenation, so it runs before any of the state queries in the
                            // chain below.
                            Console.WriteLine("Flystick 1 button event: btn="+get_flystick_1_btn_event());
                            if(is_flystick_1_gachette_down()==true) Console.WriteLine("--> Gachette DOWN");
                            else if(is_flystick_1_gachette_pressed()==true) Console.WriteLine("--> Gachette PRESSED");
                            else if(is_flystick_1_gachette_released()==true) Console.WriteLine("--> Gachette RELEASED");
                            else if(is_flystick_1_button_left_down()==true) Console.WriteLine("--> Button Left DOWN");
                            else if(is_flystick_1_button_left_pressed()==true) Console.WriteLine("--> Button Left¨PRESSED");
                            else if(is_flystick_1_button_left_released()==true) Console.WriteLine("--> Button Left¨RELEASED");
                            else if(is_flystick_1_button_middle_down()==true) Console.WriteLine("--> Button Middle DOWN");
                            else if(is_flystick_1_button_middle_pressed()==true) Console.WriteLine("--> Button middle¨PRESSED");
                            else if(is_flystick_1_button_middle_released()==true) Console.WriteLine("--> Button Middle¨RELEASED");
                            else if(is_flystick_1_button_right_down()==true) Console.WriteLine("--> Button Right DOWN");
                            else if(is_flystick_1_button_right_pressed()==true) Console.WriteLine("--> Button Right¨PRESSED");
                            else if(is_flystick_1_button_right_released()==true) Console.WriteLine("--> Button Right¨RELEASED");
                            else if(is_flystick_1_button_move_left_down()==true) Console.WriteLine("--> Move Left DOWN");
                            else if(is_flystick_1_button_move_left_pressed()==true) Console.WriteLine("--> Move Left¨PRESSED");
                            else if(is_flystick_1_button_move_left_released()==true) Console.WriteLine("--> Move Left¨RELEASED");
                            else if(is_flystick_1_button_move_right_down()==true) Console.WriteLine("--> Move Right DOWN");
                            else if(is_flystick_1_button_move_right_pressed()==true) Console.WriteLine("--> Move Right¨PRESSED");
                            else if(is_flystick_1_button_move_right_released()==true) Console.WriteLine("--> Move Right¨RELEASED");
                            else if(is_flystick_1_button_move_up_down()==true) Console.WriteLine("--> Move Up DOWN");
                            else if(is_flystick_1_button_move_up_pressed()==true) Console.WriteLine("--> Move Up¨PRESSED");
                            else if(is_flystick_1_button_move_up_released()==true) Console.WriteLine("--> Move Up¨RELEASED");
                            else if(is_flystick_1_button_move_down_down()==true) Console.WriteLine("--> Move Down DOWN");
                            else if(is_flystick_1_button_move_down_pressed()==true) Console.WriteLine("--> Move Down¨PRESSED");
                            else if(is_flystick_1_button_move_down_released()==true) Console.WriteLine("--> Move Down¨RELEASED");
                            else Console.WriteLine("!!! Unpredicted case");
                            
                            
                        }

                        // Same pattern as flystick 1, using flystick 2's own buffers and queries.
                        if(is_flystick_2_tracked()==true)
                        {
                            get_flystick_2_pos(pos_flystick_2);
                            get_flystick_2_ang(ang_flystick_2);
                        
                            Console.WriteLine("Flystick 2 tracked\n");
                            Console.Write("pos (mm): ");
                            WriteVector3DToConsole(pos_flystick_2);
                            Console.Write(", ang (deg): ");
                            WriteVector3DToConsole(ang_flystick_2);
                            
                            Console.WriteLine("");
                        }
                        
                        // Same decoding chain and order as the flystick 1 block, applied to
                        // flystick 2.
                        if(is_flystick_2_button_active()==true)
                        {
                            Console.WriteLine("Flystick 2 button event: btn="+get_flystick_2_btn_event());
                            if(is_flystick_2_gachette_down()==true) Console.WriteLine("--> Gachette DOWN");
                            else if(is_flystick_2_gachette_pressed()==true) Console.WriteLine("--> Gachette PRESSED");
                            else if(is_flystick_2_gachette_released()==true) Console.WriteLine("--> Gachette RELEASED");
                            else if(is_flystick_2_button_left_down()==true) Console.WriteLine("--> Button Left DOWN");
                            else if(is_flystick_2_button_left_pressed()==true) Console.WriteLine("--> Button Left¨PRESSED");
                            else if(is_flystick_2_button_left_released()==true) Console.WriteLine("--> Button Left¨RELEASED");
                            else if(is_flystick_2_button_middle_down()==true) Console.WriteLine("--> Button Middle DOWN");
                            else if(is_flystick_2_button_middle_pressed()==true) Console.WriteLine("--> Button middle¨PRESSED");
                            else if(is_flystick_2_button_middle_released()==true) Console.WriteLine("--> Button Middle¨RELEASED");
                            else if(is_flystick_2_button_right_down()==true) Console.WriteLine("--> Button Right DOWN");
                            else if(is_flystick_2_button_right_pressed()==true) Console.WriteLine("--> Button Right¨PRESSED");
                            else if(is_flystick_2_button_right_released()==true) Console.WriteLine("--> Button Right¨RELEASED");
                            else if(is_flystick_2_button_move_left_down()==true) Console.WriteLine("--> Move Left DOWN");
                            else if(is_flystick_2_button_move_left_pressed()==true) Console.WriteLine("--> Move Left¨PRESSED");
                            else if(is_flystick_2_button_move_left_released()==true) Console.WriteLine("--> Move Left¨RELEASED");
                            else if(is_flystick_2_button_move_right_down()==true) Console.WriteLine("--> Move Right DOWN");
                            else if(is_flystick_2_button_move_right_pressed()==true) Console.WriteLine("--> Move Right¨PRESSED");
                            else if(is_flystick_2_button_move_right_released()==true) Console.WriteLine("--> Move Right¨RELEASED");
                            else if(is_flystick_2_button_move_up_down()==true) Console.WriteLine("--> Move Up DOWN");
                            else if(is_flystick_2_button_move_up_pressed()==true) Console.WriteLine("--> Move Up¨PRESSED");
                            else if(is_flystick_2_button_move_up_released()==true) Console.WriteLine("--> Move Up¨RELEASED");
                            else if(is_flystick_2_button_move_down_down()==true) Console.WriteLine("--> Move Down DOWN");
                            else if(is_flystick_2_button_move_down_pressed()==true) Console.WriteLine("--> Move Down¨PRESSED");
                            else if(is_flystick_2_button_move_down_released()==true) Console.WriteLine("--> Move Down¨RELEASED");
                            else Console.WriteLine("!!! Unpredicted case");
                            
                            
                        }
                        
                        
                        // Updated only inside the printing branch, so a frame that arrived while
                        // nothing was tracked is not recorded: if frame 50 is skipped for that
                        // reason and the poll that sees it tracked still reads 50, frame 50 is
                        // printed then.
                        last_num_frame=num_frame;
                    }
                    // Runs on every pass, printed or not, so the loop gives up the CPU between
                    // polls instead of spinning; the real delay follows the OS timer resolution
                    // and may exceed 1 ms.
                    System.Threading.Thread.Sleep(1);
                }
            }
        }
    }
}
