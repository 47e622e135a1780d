// The jobs of the libraries ARTTrackSMCS and ARTLibSMClientCSHARP, and the rules of ARTTrackSMCPP they rest on.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;
using SM = ARTTrackSMCS.ARTTrackSMCS;
using Lib = ARTLibSMClientCSHARP.ARTLibSMClientCSHARP;

public class LibraryTests
{
    /// <summary>
    /// The nine values of an identity 3x3 rotation, appended after a body's or flystick's position
    /// and angles.
    /// </summary>
    private const string Identity = " 1 0 0 0 1 0 0 0 1";

    /// <summary>
    /// Removes a named POSIX shared-memory object. It is needed here because this test creates the
    /// object itself, with no tracker process to remove it.
    /// </summary>
    [DllImport("libc")]
    private static extern int shm_unlink(string name);

    [Fact]
    public void ARTTrackSMCS_opens_reads_every_value_of_a_frame_and_closes()
    {
        // One frame with a value in every field. Flystick 2 has quality 0 and no buttons, and
        // flystick 1 holds the trigger and the left button.
        using (new Tracker("marker 11 0.5 1 2 3\n"
            + "body 21 4 5 6 7 8 9 0.5 1.5 2.5 3.5 4.5 5.5 6.5 7.5 8.5\n"
            + "flystick 1 31 0.8 10 11 12 13 14 15" + Identity + " gachette button_left\n"
            + "flystick 2 32 0 -10 -11 -12 0 0 0" + Identity + "\n"))
        {
            float[] one = new float[1], three = new float[3], nine = new float[9];
            double[] sec = new double[1];
            // 1 means the object the tracker created was opened.
            Assert.Equal(1, SM.init_shared_memory());
            Assert.True(SM.get_frame_id() > 0);
            Assert.Equal(1, SM.get_frame_sec(sec));
            Assert.True(sec[0] >= 0);
            Assert.True(SM.is_something_tracked());

            Assert.Equal(1, SM.get_nmarker());
            Assert.Equal(11, SM.get_marker_id(0));
            Assert.Equal(1, SM.get_marker_quality(0, one));
            Assert.Equal(0.5f, one[0]);
            Assert.Equal(1, SM.get_marker_loc(0, three));
            Assert.Equal(new float[] { 1, 2, 3 }, three);

            Assert.Equal(1, SM.get_nbody());
            Assert.Equal(21, SM.get_body_id(0));
            // The return values are not checked here. The buffer contents show what was written.
            SM.get_body_loc(0, three);
            Assert.Equal(new float[] { 4, 5, 6 }, three);
            SM.get_body_ang(0, three);
            Assert.Equal(new float[] { 7, 8, 9 }, three);
            Assert.Equal(1, SM.get_body_rot(0, nine));
            Assert.Equal(new float[] { 0.5f, 1.5f, 2.5f, 3.5f, 4.5f, 5.5f, 6.5f, 7.5f, 8.5f }, nine);

            Assert.Equal(2, SM.get_nflystick());
            Assert.Equal(31, SM.get_flystick_id(0));
            Assert.Equal(32, SM.get_flystick_id(1));
            Assert.True(SM.is_flystick_1_active() && SM.is_flystick_1_tracked());
            Assert.True(SM.is_flystick_2_active());
            // Quality 0 in the frame text leaves flystick 2 active but not tracked.
            Assert.False(SM.is_flystick_2_tracked());
            Assert.Equal(1, SM.get_flystick_1_pos(three));
            Assert.Equal(new float[] { 10, 11, 12 }, three);
            SM.get_flystick_1_ang(three);
            Assert.Equal(new float[] { 13, 14, 15 }, three);
            SM.get_flystick_1_rot(nine);
            Assert.Equal(new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, nine);
            // With the trigger alone giving 1 (see the console test), 3 means the left button adds
            // 2 to the held-button mask.
            Assert.Equal(3L, SM.get_flystick_1_btn_event());
            // The tracker repeats the frame, so depending on which frame is read first, the left
            // button shows as newly pressed or as still down.
            Assert.True(SM.is_flystick_1_button_left_down() || SM.is_flystick_1_button_left_pressed());
            SM.get_flystick_2_pos(three);
            Assert.Equal(new float[] { -10, -11, -12 }, three);
            // Holding no buttons gives a mask of 0 and an inactive button state.
            Assert.Equal(0L, SM.get_flystick_2_btn_event());
            Assert.False(SM.is_flystick_2_button_active());
            Assert.Equal(1, SM.stop_shared_memory());
        }
    }

    [Fact]
    public void ARTLibSMClientCSHARP_opens_gathers_data_and_closes()
    {
        // Two markers are present, and gatherdata must take only the first one.
        using (new Tracker("marker 1 1 100 200 300\nmarker 2 1 9 9 9\nbody 3 10 20 30 40 50 60" + Identity + "\n"))
        {
            double[] marker_sec = new double[4], pos = new double[6];
            Assert.Equal(1, Lib.init_shared_memory());
            Assert.Equal(1, Lib.gatherdata(marker_sec, pos));
            // Only the first three slots are compared, because the fourth slot is the frame time
            // and varies.
            Assert.Equal(new double[] { 100, 200, 300 }, marker_sec[..3]);
            Assert.True(marker_sec[3] >= 0);
            Assert.Equal(new double[] { 10, 20, 30, 40, 50, 60 }, pos);
            Assert.Equal(1, Lib.stop_shared_memory());
        }
    }

    [Fact]
    public void Nothing_open_fails_and_a_created_object_holds_no_frame_yet()
    {
        // sec starts at 7 so the test can prove that a failed get_frame_sec writes nothing.
        double[] sec = { 7 }, marker_sec = new double[4], pos = new double[6];
        // With no object open, every getter returns its sentinel: -1 for ids, 0 for counts and
        // results, and false for flags. stop also returns 0 because nothing is open.
        Assert.Equal(0, SM.init_shared_memory());
        Assert.Equal(-1L, SM.get_frame_id());
        Assert.Equal(0, SM.get_frame_sec(sec));
        Assert.Equal(7, sec[0]);
        Assert.Equal(0, SM.get_nmarker());
        Assert.Equal(-1, SM.get_marker_id(0));
        Assert.False(SM.is_something_tracked());
        Assert.Equal(0, Lib.gatherdata(marker_sec, pos));
        Assert.Equal(0, SM.stop_shared_memory());

        try
        {
            // create_shared_memory makes an empty object. Opening it succeeds, but the frame id
            // stays -1 and gatherdata returns 0 until a frame is written.
            Assert.Equal(1, SM.create_shared_memory());
            Assert.Equal(1, SM.init_shared_memory());
            Assert.Equal(-1L, SM.get_frame_id());
            Assert.Equal(0, SM.get_nflystick());
            Assert.Equal(0, Lib.gatherdata(marker_sec, pos));
            Assert.Equal(1, SM.stop_shared_memory());
        }
        finally
        {
            // The object is removed even when an assertion fails, so later tests again start with
            // no object, as the first half of this test needs.
            shm_unlink("/ARTTrackSM");
        }
    }

    [Fact]
    public void An_index_outside_the_frame_writes_nothing_and_a_missing_marker_gathers_zeros()
    {
        // This frame has no markers and no flystick 1, only a body and flystick 2.
        using (new Tracker("body 5 1 2 3 4 5 6" + Identity + "\nflystick 2 6 1 7 8 9 0 0 0" + Identity + "\n"))
        {
            // The 7s show whether a failed getter wrote into the buffer.
            float[] untouched = { 7, 7, 7 };
            double[] marker_sec = { 9, 9, 9, 9 }, pos = new double[6];
            Assert.Equal(1, SM.init_shared_memory());
            Assert.Equal(-1, SM.get_marker_id(0));
            Assert.Equal(0, SM.get_marker_loc(0, untouched));
            Assert.Equal(-1, SM.get_body_id(1));
            // A negative index gets the same -1 as an index past the end.
            Assert.Equal(-1, SM.get_body_id(-1));
            Assert.Equal(0, SM.get_body_loc(1, untouched));
            // Flystick 1 is absent even though flystick 2 is present, so its getter returns 0.
            Assert.Equal(0, SM.get_flystick_1_pos(untouched));
            Assert.Equal(new float[] { 7, 7, 7 }, untouched);
            // get_flystick_id indexes the flysticks present in the frame, so index 0 is flystick
            // 2's id 6 and index 1 is out of range.
            Assert.Equal(1, SM.get_nflystick());
            Assert.Equal(6, SM.get_flystick_id(0));
            Assert.Equal(-1, SM.get_flystick_id(1));

            // gatherdata still returns 1 without markers, and it writes zeros over the 9s seeded
            // in the marker position.
            Assert.Equal(1, Lib.gatherdata(marker_sec, pos));
            Assert.Equal(new double[] { 0, 0, 0 }, marker_sec[..3]);
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, pos);
            SM.stop_shared_memory();
        }
    }

    [Fact]
    public void Pressed_down_released_and_button_active_follow_successive_frames()
    {
        // Two frames holding the trigger, then two without it. The tracker cycles through the four
        // frames every 60 ms, so frame id n plays block (n - 1) % 4.
        string held = "flystick 1 1 1 0 0 0 0 0 0" + Identity + " gachette\n\n";
        string free = "flystick 1 1 1 0 0 0 0 0 0" + Identity + "\n\n";
        // Each block's trigger state: pressed, down, released, button_active, then the mask held now.
        object[][] expected = {
            new object[] { true, false, false, true, 1L },
            new object[] { false, true, false, true, 1L },
            new object[] { false, false, true, true, 0L },
            new object[] { false, false, false, false, 0L } };
        using (new Tracker(held + held + free + free, 60))
        {
            HashSet<long> seen = new HashSet<long>();
            DateTime deadline = DateTime.Now.AddSeconds(10);
            SM.init_shared_memory();
            while (seen.Count < 4 && DateTime.Now < deadline)
            {
                long id = SM.get_frame_id();
                object[] state = { SM.is_flystick_1_gachette_pressed(), SM.is_flystick_1_gachette_down(),
                    SM.is_flystick_1_gachette_released(), SM.is_flystick_1_button_active(), SM.get_flystick_1_btn_event() };
                // The state is read between two reads of the frame id. If the id changed in
                // between, the values may mix two frames, so the sample is dropped.
                if (id != SM.get_frame_id()) continue;
                // For example, frame id 6 gives (6 - 1) % 4 = 1, the second row: the trigger is
                // still held, so it reads as down and not as pressed.
                Assert.Equal(expected[(id - 1) % 4], state);
                seen.Add((id - 1) % 4);
            }
            SM.stop_shared_memory();
            // All four blocks must have been seen within the 10 s deadline.
            Assert.Equal(4, seen.Count);
        }
    }
}
