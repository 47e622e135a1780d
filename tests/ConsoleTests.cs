// The console program clientSMconsoleCS, run as a process.
using Xunit;

public class ConsoleTests
{
    [Fact]
    public void Prints_each_new_frame_with_markers_bodies_flysticks_and_decoded_buttons()
    {
        // Frame text: "marker id quality x y z", "body id x y z ax ay az" plus a 3x3 rotation, and
        // "flystick n id quality pos ang" plus the rotation and the names of held buttons. A blank
        // line ends a frame.
        string frame = "marker 3 0.5 10 20 30\nbody 4 1 2 3 4 5 6 1 0 0 0 1 0 0 0 1\n"
            + "flystick 1 7 1 100 200 300 10 20 30 1 0 0 0 1 0 0 0 1";
        string output;
        int exitCode;
        // The first frame holds the trigger on flystick 1 and move-right on flystick 2. The second
        // frame repeats the markers, body and flystick 1 without buttons, so the trigger reads as
        // released. Frames come every 50 ms.
        using (new Tracker(frame + " gachette\nflystick 2 9 1 -1 -2 -3 0 0 0 1 0 0 0 1 0 0 0 1 button_move_right\n\n"
            + frame + "\n", 50))
        {
            // Each of these lines ends the frame that holds it.
            output = Programs.Run("clientSMconsoleCS", "", out exitCode,
                o => o.Contains("--> Gachette RELEASED") && o.Contains("--> Move Right"));
        }
        Assert.Contains("1 marker(s) found", output);
        Assert.Contains("marker (id 3, quality 0.5) [10,20,30]", output);
        Assert.Contains("body id 4: pos (mm): [1,2,3], ang (deg): [4,5,6]", output);
        Assert.Contains("Flystick 1 tracked", output);
        Assert.Contains("pos (mm): [100,200,300], ang (deg): [10,20,30]", output);
        Assert.Contains("pos (mm): [-1,-2,-3], ang (deg): [0,0,0]", output);
        // The printed mask is 1 for the trigger alone and 32 for move-right alone, and the decoded
        // event follows on the next line.
        Assert.Contains("Flystick 1 button event: btn=1\n--> Gachette PRESSED", output);
        Assert.Contains("Flystick 2 button event: btn=32\n--> Move Right¨PRESSED", output);
        Assert.Contains("Flystick 1 button event: btn=0\n--> Gachette RELEASED", output);
    }

    [Fact]
    public void Ends_at_once_with_exit_code_0_when_no_tracker_runs()
    {
        int exitCode;
        // With no tracker running, the program exits at once with code 0 and prints nothing.
        string output = Programs.Run("clientSMconsoleCS", "", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Equal("", output);
    }
}
