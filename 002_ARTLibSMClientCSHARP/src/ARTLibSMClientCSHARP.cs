using System.Linq;
using System.Runtime.InteropServices;

// Class library to access the shared memory in C#, the shared memory is accessed in C++


namespace ARTLibSMClientCSHARP
{
    /// <summary>
    /// Static entry points into the native SharedMemoryCPP library. Call init_shared_memory before
    /// gatherdata and stop_shared_memory before exit; gatherdata fills arrays the caller allocates,
    /// so size them beforehand.
    /// </summary>
    public class ARTLibSMClientCSHARP
    {
        // Methods to use


        // Initialize the shared memory
        [DllImport("ARTTrackSMCPP", EntryPoint = "init_shared_memory")]
        public static extern int init_shared_memory();

        // Close the shared memory, should be called before the program exits
        [DllImport("ARTTrackSMCPP", EntryPoint = "stop_shared_memory")]
        public static extern int stop_shared_memory();

        // Fetches the data from the shared memory
        // IN/OUT: marker_sec[] an array that receives the marker result
        // IN/OUT: pos[] an array that receives the position/orientation result
        [DllImport("ARTTrackSMCPP", EntryPoint = "gatherdata")]
        public static extern int  gatherdata(double[] marker_sec, double[] pos);

    }
}
