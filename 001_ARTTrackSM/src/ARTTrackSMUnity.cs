/*
 * Opens the tracker's shared memory once in Start, then in each physics step logs the time of a
 * new frame, every marker, every body, and both flysticks' pose and button events. A frame is
 * processed only if something is tracked and its id is neither -1 nor the last processed id, so
 * repeated steps on the same frame log nothing.
 */
using System;
using UnityEngine;
using ARTTrackSM;

/// <summary>
/// https://cpp.developpez.com/faq/cpp/?page=CPP-CLI-UTILISATEURS-Bibliotheques-dynamiques-librairies-liaison-appel-fonction-portabilite-Windows#DLLGenerateGLUEWinAPI
/// See  NativeMethods and various scripts
/// </summary>
public class ARTTrackSMUnity : MonoBehaviour
{
    /// <summary>
    /// Set once in Start; while false, FixedUpdate does nothing for the life of the component.
    /// </summary>
    private Boolean is_shared_memory_ok;
    /// <summary>
    /// old_frame_id is seeded to -1, so the first valid frame id always differs from it.
    /// </summary>
    private Int64 new_frame_id, old_frame_id;
    /// <summary>
    /// The array must have at least three elements.
    /// </summary>
    private static void WriteVector3DToConsole(float[] vector3D)
    {
        Debug.Log("[" + vector3D[0] + "," + vector3D[1] + "," + vector3D[2] + "]");
    }

    void Start()
    {
        if (NativeMethods.init_shared_memory() == 0)
        {
            Debug.Log("Shared memory init failed!!!");
            is_shared_memory_ok = false;
        }
        else
        {
            is_shared_memory_ok = true;
            old_frame_id = -1;
        }
    }

    /// <summary>
    /// The buffers are allocated fresh each step. The flystick arrays are shared by both flysticks,
    /// which is fine because each flystick is logged before the next overwrites them.
    /// </summary>
    void FixedUpdate()
    {
        double[] sec = new double[1];
        // vecteur 3
        float[] marker_pos = new float[3];
        Int32 nmarker;
        Int32 marker_id;
        Int32 nbody;
        Int32 body_id;
        float[] body_pos = new float[3];
        float[] body_ang = new float[3];
        float[] flystick_pos = new float[3];
        float[] flystick_ang = new float[3];

        if (is_shared_memory_ok)
        {
            new_frame_id = NativeMethods.get_frame_id();
        // Example: frame ids 41, 41, 42 on successive steps log frames 41 and 42 once each.
        if (NativeMethods.is_something_tracked() && (new_frame_id != old_frame_id) && (new_frame_id!= (-1)) )
        {
                NativeMethods.get_frame_sec(sec);
                Debug.Log("num frame: " + new_frame_id + ", Time (s): " + sec[0]);
                nmarker = NativeMethods.get_nmarker();
                Debug.Log(nmarker + " marker(s) found\n");
                // see read_smpn_vrpn_USER.cpp
                for (int k_marker = 0; k_marker < nmarker; ++k_marker)
                {
                    // k_marker is a loop index and marker_id is the value logged.
                    marker_id = NativeMethods.get_marker_id(k_marker);
                    NativeMethods.get_marker_loc(k_marker, marker_pos);
                    Debug.Log("marker id " + marker_id);
                    WriteVector3DToConsole(marker_pos);
                    Debug.Log(string.Empty);
                }
                nbody = NativeMethods.get_nbody();
                Debug.Log(nbody + " body(s) found");
                // see read_smpn_vrpn_USER.cpp
                for (int k_body = 0; k_body < nbody; ++k_body)
                {// see ARTTrackAPI.cs
                    // Bodies follow the same index-to-id pattern as markers.
                    body_id = NativeMethods.get_body_id(k_body);
                    NativeMethods.get_body_loc(k_body, body_pos);
                    NativeMethods.get_body_ang(k_body, body_ang);
                    Debug.Log("body id " + body_id + ": pos (mm): ");
                    WriteVector3DToConsole(body_pos);
                    Debug.Log(", ang (deg): ");
                    WriteVector3DToConsole(body_ang);
                    Debug.Log(string.Empty);
                }
                // Pose is read only when the flystick is tracked.
                if (NativeMethods.is_flystick_1_tracked())
                {
                    NativeMethods.get_flystick_1_pos(flystick_pos);
                    NativeMethods.get_flystick_1_ang(flystick_ang);
                    Debug.Log("Flystick 1 tracked\n");
                    Debug.Log("pos (mm): ");
                    WriteVector3DToConsole(flystick_pos);
                    Debug.Log(", ang (deg): ");
                    WriteVector3DToConsole(flystick_ang);
                    Debug.Log(string.Empty);
                }
                // The button event is checked separately from tracking, so it can be logged for an
                // untracked flystick.
                if (NativeMethods.is_flystick_1_button_active())
                {
                    Debug.Log("Flystick 1 button event: btn=" + NativeMethods.get_flystick_1_btn_event());
                }
                if (NativeMethods.is_flystick_2_tracked())
                {
                    NativeMethods.get_flystick_2_pos(flystick_pos);
                    NativeMethods.get_flystick_2_ang(flystick_ang);
                    Debug.Log("Flystick 2 tracked\n");
                    Debug.Log("pos (mm): ");
                    WriteVector3DToConsole(flystick_pos);
                    Debug.Log(", ang (deg): ");
                    WriteVector3DToConsole(flystick_ang);
                    Debug.Log(string.Empty);
                }
                if (NativeMethods.is_flystick_2_button_active())
                {
                    Debug.Log("Flystick 2 button event: btn=" + NativeMethods.get_flystick_2_btn_event());
                }
                // Updated only after a frame is logged, so a frame skipped because nothing was
                // tracked is checked again on the next step.
                old_frame_id = new_frame_id;
            }
        
        }
    }
}
