// The Unity scripts: the player stand-in run as a process, then the rules of ARTTrackSM and the sensors in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ARTTrackSM;
using UnityEngine;
using UnityPlayer;
using Xunit;
using Mask = ARTTrackSMSensors.ARTTrackObjectMask;

public class UnityTests
{
    /// <summary>
    /// The nine values of an identity 3x3 rotation, appended to each body or flystick line.
    /// </summary>
    private const string Identity = " 1 0 0 0 1 0 0 0 1";

    /// <summary>
    /// The line the player printed for a glued object in its last frame.
    /// </summary>
    private static string LastLine(string output, string mask)
    {
        // Last throws if no line for the mask was printed.
        return output.Split('\n').Last(line => line.StartsWith(mask + ": "));
    }

    private static Vector3 LastPosition(string output, string mask)
    {
        // Captures the three comma-separated numbers and parses them with the invariant culture,
        // matching the '.' in the player's output.
        Match m = Regex.Match(LastLine(output, mask), @"position \[([^,]+),([^,]+),([^\]]+)\]");
        Func<int, float> value = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
        return new Vector3 { x = value(1), y = value(2), z = value(3) };
    }

    /// <summary>
    /// Compares to four decimal places, which absorbs the float error of scaling millimetres by
    /// 0.001f.
    /// </summary>
    private static void AssertNear(float[] expected, Vector3 actual)
    {
        Assert.Equal(expected[0], actual.x, 4);
        Assert.Equal(expected[1], actual.y, 4);
        Assert.Equal(expected[2], actual.z, 4);
    }

    [Fact]
    public void The_player_glues_head_and_flysticks_in_metres_and_logs_each_frame()
    {
        string output;
        int exitCode;
        // Body 0 is the head. Its 1000, -2000, 500 mm becomes 1, -2, 0.5 m through the Scene's
        // 0.001 mapping.
        using (new Tracker("body 0 1000 -2000 500 0 90 0" + Identity + "\n"
            + "flystick 1 1 1 250 500 -750 0 0 0" + Identity + " gachette\n"
            + "flystick 2 2 1 -100 200 300 0 0 0" + Identity + "\n"))
        {
            output = Programs.Run("UnityPlayer", "3", out exitCode);
        }
        Assert.Equal(0, exitCode);
        AssertNear(new[] { 1f, -2f, 0.5f }, LastPosition(output, "HEAD"));
        // 90 degrees about y: the Quaternion setter halves the angle to 45 degrees, so y = sin 45°
        // and w = cos 45°, both 0.70710677, while x and z stay 0.
        Assert.Contains("rotation [0,0.70710677,0,0.70710677]", LastLine(output, "HEAD"));
        AssertNear(new[] { 0.25f, 0.5f, -0.75f }, LastPosition(output, "FLYSTICK1"));
        // Flystick 1 holds the trigger in every frame, and the right button is never held.
        Assert.EndsWith("gachette pressed True, button right pressed False", LastLine(output, "FLYSTICK1"));
        AssertNear(new[] { -0.1f, 0.2f, 0.3f }, LastPosition(output, "FLYSTICK2"));
        // Only the FLYSTICK1 sensor has DEBUG set in the Scene, so the raw millimetre log comes
        // from it.
        Assert.Contains("raw pos (mm) [250,500,-750]", output);
        Assert.Matches(@"num frame: \d+, Time \(s\): ", output);
        // The body log puts a line break between the label and the values.
        Assert.Contains("body id 0: pos (mm): \n[1000,-2000,500]", output);
    }

    [Fact]
    public void The_player_logs_both_init_failures_and_updates_nothing_when_no_tracker_runs()
    {
        int exitCode;
        // With no tracker, both scripts log their init failure, yet both frames still run.
        // FLYSTICK1 keeps the default zero position, and no frame data is logged.
        string output = Programs.Run("UnityPlayer", "2", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Contains("Cannot initialize shared memory!", output);
        Assert.Contains("Shared memory init failed!!!", output);
        Assert.Contains("== frame 2", output);
        Assert.Equal(new Vector3(), LastPosition(output, "FLYSTICK1"));
        Assert.DoesNotContain("num frame", output);
    }

    [Fact]
    public void One_event_a_flystick_is_decoded_in_order_and_move_right_presses_are_decoded()
    {
        // Each flystick line is at rest with an identity rotation. Buttons are appended per block.
        string fs1 = "flystick 1 1 1 0 0 0 0 0 0" + Identity, fs2 = "\nflystick 2 2 1 0 0 0 0 0 0" + Identity;
        // Per block: flystick 1's event, then flystick 2's.
        ARTTrackEventCategory[][] expected = {
            new[] { ARTTrackEventCategory.gachette_pressed, ARTTrackEventCategory.no_event },
            new[] { ARTTrackEventCategory.gachette_released, ARTTrackEventCategory.no_event },
            new[] { ARTTrackEventCategory.button_move_right_pressed, ARTTrackEventCategory.button_move_right_pressed },
            new[] { ARTTrackEventCategory.button_move_right_released, ARTTrackEventCategory.button_move_right_released } };
        // Block 1 holds the trigger and right button on flystick 1, block 2 releases them, block 3
        // holds move-right on both, and block 4 releases it. Frames come every 100 ms.
        using (new Tracker(fs1 + " gachette button_right" + fs2 + "\n\n" + fs1 + fs2 + "\n\n"
            + fs1 + " button_move_right" + fs2 + " button_move_right\n\n" + fs1 + fs2 + "\n", 100))
        {
            HashSet<long> seen = new HashSet<long>();
            Programs.Log(() =>
            {
                ARTTrackSMObjects objects = new ARTTrackSMObjects();
                for (int i = 0; i < 10 && seen.Count < 4; i++)
                {
                    long id = NativeMethods.get_frame_id();
                    while (NativeMethods.get_frame_id() == id) Thread.Sleep(1);
                    objects.update_all();
                    // Maps the current frame id to its block, e.g. id 7 gives (7 - 1) % 4 = 2, the
                    // move-right block.
                    long block = (NativeMethods.get_frame_id() - 1) % 4;
                    // Block 1 reports only gachette_pressed although the right button is held too.
                    // Each flystick yields one event per frame, and the trigger comes first.
                    Assert.Equal(expected[block], new[] { objects.get_flystick1_raw_event(), objects.get_flystick2_raw_event() });
                    seen.Add(block);
                }
            });
            Assert.Equal(4, seen.Count);
        }
    }

    [Fact]
    public void Three_bodies_fill_the_two_slots_and_keep_their_count_while_no_new_frame_comes()
    {
        // Three bodies in one frame, with the next frame 2 s away.
        using (new Tracker("body 0 1 1 1 0 0 0" + Identity + "\nbody 1 2 2 2 0 0 0" + Identity + "\nbody 2 3 3 3 0 0 0" + Identity + "\n", 2000))
        {
            ARTTrackSMObjects objects = null;
            bool returned = false;
            Programs.Log(() =>
            {
                objects = new ARTTrackSMObjects();
                objects.update_all();
                // The next frame comes 2 s later: update_all must not wait for it.
                returned = Task.Run(objects.update_all).Wait(500);
            });
            Assert.True(returned);
            Assert.Equal(3, objects.get_nbody());
            // Index 1 is the second body, at 2, 2, 2 in raw millimetres.
            AssertNear(new[] { 2f, 2f, 2f }, objects.get_body_raw_position(1));
        }
    }

    [Fact]
    public void With_ISDELTA_the_glued_position_accumulates_mapped_deltas()
    {
        // The body never moves, so each frame after the first adds a zero delta.
        using (new Tracker("body 0 1000 2000 3000 0 0 0" + Identity + "\n"))
        {
            Scene scene = new Scene();
            ARTTrackSMSensors head = scene.Sensors[0];
            head.ISDELTA = true;
            Programs.Log(() =>
            {
                scene.Start();
                scene.Frame();
                scene.Frame();
                // The delta is now zero: the position stays, where an absolute mapping would give millimetres.
                head.RealToRV = Matrix4x4.identity;
                scene.Frame();
            });
            // The final 1, 2, 3 comes from the millimetre-to-metre mapping. The later switch to
            // identity adds nothing while the deltas stay zero.
            AssertNear(new[] { 1f, 2f, 3f }, head.transform.position);
        }
    }

    [Fact]
    public void A_sensor_logs_its_own_flystick_event_and_another_mask_turns_the_glue_off()
    {
        using (new Tracker("body 0 1 1 1 0 0 0" + Identity + "\nflystick 1 1 1 0 0 0 0 0 0" + Identity
            + "\nflystick 2 2 1 0 0 0 0 0 0" + Identity + " button_right\n"))
        {
            Scene scene = new Scene();
            ARTTrackSMSensors other = scene.Sensors[0], flystick2 = scene.Sensors[2];
            // ALL_FLYSTICKS is a mask that cannot be glued to a single object, which makes the
            // sensor log the error.
            other.mask = Mask.ALL_FLYSTICKS;
            scene.Sensors[1].DEBUG = false;
            flystick2.DEBUG = true;
            string log = Programs.Log(() =>
            {
                scene.Start();
                scene.Frame();
                scene.Frame();
                scene.Frame();
            });
            // The error is logged once over three frames, because the sensor switches its glue off
            // after the first attempt.
            Assert.Single(Regex.Matches(log, Regex.Escape("Cannot Glu GameObject to RV peripheral!!! See mask.")));
            Assert.False(other.GluToGameObject);
            // With the glue off, the head body at 1, 1, 1 mm never moves this object, which stays
            // at the origin.
            AssertNear(new[] { 0f, 0f, 0f }, other.transform.position);
            // DEBUG moved from flystick 1 to flystick 2, so the raw events logged come from
            // flystick 2's held right button.
            Assert.Equal("raw event: Button Right DOWN", log.Split('\n').Last(line => line.StartsWith("raw event: ")));
            Assert.True(flystick2.IsButtonRightPressed());
            Assert.False(flystick2.IsGachettePressed());
        }
    }
}
