// Test helpers: the tracker stand-in playing a frames text of the test's own, and a built program run as a process.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using SM = ARTTrackSMCS.ARTTrackSMCS;

// The tests share one shared-memory object: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Tracker : IDisposable
{
    [DllImport("libc")]
    private static extern int kill(int pid, int signal);

    private readonly Process process;
    private readonly string file = Path.GetTempFileName();

    public Tracker(string frames, int period_ms = 20)
    {
        File.WriteAllText(file, frames);
        process = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "art_tracker"),
            file + " " + period_ms) { RedirectStandardOutput = true });
        DateTime deadline = DateTime.Now.AddSeconds(10);
        while (!(SM.init_shared_memory() == 1 && SM.get_frame_id() > 0))
        {
            Assert.True(DateTime.Now < deadline && !process.HasExited, "the tracker stand-in wrote no frame");
            Thread.Sleep(5);
        }
        SM.stop_shared_memory();
    }

    /// <summary>
    /// SIGTERM, so that the tracker removes the object.
    /// </summary>
    public void Dispose()
    {
        kill(process.Id, 15);
        process.WaitForExit();
        File.Delete(file);
    }
}

public static class Programs
{
    [ModuleInitializer]
    internal static void MapNativeLibrary()
    {
        UnityPlayer.Player.MapNativeLibrary();
    }

    /// <summary>
    /// Runs a program built beside the tests and reads its output until it ends or `until` holds, then stops it.
    /// </summary>
    public static string Run(string program, string args, out int exitCode, Func<string, bool> until = null)
    {
        using Process process = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, program), args)
            { RedirectStandardOutput = true });
        StringBuilder output = new StringBuilder();
        Task read = Task.Run(() =>
        {
            string line;
            while ((until == null || !until(output.ToString())) && (line = process.StandardOutput.ReadLine()) != null)
                output.AppendLine(line);
        });
        read.Wait(TimeSpan.FromSeconds(30));
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        exitCode = process.ExitCode;
        return output.ToString();
    }

    /// <summary>
    /// What Debug.Log and Console write while `run` runs.
    /// </summary>
    public static string Log(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
