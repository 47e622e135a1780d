// Reads one frame through ARTTrackSMCS, then through ARTLibSMClientCSHARP's gatherdata.
using System;
using SM = ARTTrackSMCS.ARTTrackSMCS;
using Lib = ARTLibSMClientCSHARP.ARTLibSMClientCSHARP;

class Example
{
    /// <summary>
    /// Formats the values as a bracketed, comma-separated list, e.g. { 1, 2, 3 } gives "[1,2,3]".
    /// </summary>
    static string Join(float[] values)
    {
        return "[" + string.Join(",", values) + "]";
    }

    static int Main()
    {
        // A result of 0 means the shared memory could not be opened; the program then ends with
        // exit code 1.
        if (SM.init_shared_memory() == 0)
        {
            Console.WriteLine("ARTTrackSMCS: init failed (is the tracker running?)");
            return 1;
        }
        Console.WriteLine("frame " + SM.get_frame_id() + ": " + SM.get_nmarker() + " marker(s), " + SM.get_nbody()
            + " body(s), " + SM.get_nflystick() + " flystick(s)");
        // The same two buffers serve the body and then flystick 1, so each print shows only the
        // values just read. The && means the angles are read only after the position getter
        // returned 1, and an index outside the frame leaves a buffer unwritten.
        float[] pos = new float[3], ang = new float[3];
        if (SM.get_body_loc(0, pos) == 1 && SM.get_body_ang(0, ang) == 1)
            Console.WriteLine("body id " + SM.get_body_id(0) + ": pos " + Join(pos) + ", ang " + Join(ang));
        if (SM.get_flystick_1_pos(pos) == 1 && SM.get_flystick_1_ang(ang) == 1)
            Console.WriteLine("flystick 1: pos " + Join(pos) + ", ang " + Join(ang) + ", buttons held "
                + SM.get_flystick_1_btn_event() + ", trigger pressed " + SM.is_flystick_1_gachette_pressed()
                + ", down " + SM.is_flystick_1_gachette_down() + ", released " + SM.is_flystick_1_gachette_released());
        // This library is closed before the second one is opened, so each library's init is
        // matched by its own stop.
        SM.stop_shared_memory();

        // gatherdata fills marker_sec with the first marker's x, y, z and then the frame time in
        // seconds, and body with the first body's three position values followed by its three
        // angles.
        double[] marker_sec = new double[4], body = new double[6];
        // If init fails, gatherdata is never called. gatherdata also returns 0 while the shared
        // object holds no frame yet.
        if (Lib.init_shared_memory() == 0 || Lib.gatherdata(marker_sec, body) == 0)
        {
            Console.WriteLine("ARTLibSMClientCSHARP: init or gatherdata failed");
            return 1;
        }
        // Only the first three slots are the marker position, and the fourth is printed separately
        // as the time.
        Console.WriteLine("gatherdata: first marker [" + string.Join(",", new ArraySegment<double>(marker_sec, 0, 3)) + "] at " + marker_sec[3]
            + " s, first body [" + string.Join(",", body) + "]");
        Lib.stop_shared_memory();
        return 0;
    }
}
