// Stand-in for the Unity player: not the engine. It builds the scene in code and calls the scripts' Start,
// FixedUpdate and Update by name, as the engine does, for N frames: `UnityPlayer N`.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using ARTTrackSM;

namespace UnityPlayer
{
    /// <summary>
    /// One ARTTrackSMInterface, three ARTTrackSMSensors glued to HEAD, FLYSTICK1 and FLYSTICK2 with
    /// millimetres mapped to metres, and one ARTTrackSMUnity.
    /// </summary>
    public class Scene
    {
        public readonly ARTTrackSMInterface Interface = new ARTTrackSMInterface();
        public readonly ARTTrackSMSensors[] Sensors = new ARTTrackSMSensors[3];
        public readonly ARTTrackSMUnity Unity = new ARTTrackSMUnity();
        private readonly MonoBehaviour[] scripts;

        public Scene()
        {
            Matrix4x4 mm_to_m = Matrix4x4.identity;
            mm_to_m.m00 = mm_to_m.m11 = mm_to_m.m22 = 0.001f;
            ARTTrackSMSensors.ARTTrackObjectMask[] masks = {
                ARTTrackSMSensors.ARTTrackObjectMask.HEAD,
                ARTTrackSMSensors.ARTTrackObjectMask.FLYSTICK1,
                ARTTrackSMSensors.ARTTrackObjectMask.FLYSTICK2 };
            for (int i = 0; i < masks.Length; i++)
            {
                Sensors[i] = new ARTTrackSMSensors {
                    allobjects_interface = Interface, GluToGameObject = true, mask = masks[i], RealToRV = mm_to_m,
                    DEBUG = masks[i] == ARTTrackSMSensors.ARTTrackObjectMask.FLYSTICK1 };
            }
            scripts = new MonoBehaviour[] { Interface, Sensors[0], Sensors[1], Sensors[2], Unity };
        }

        private void Call(string message)
        {
            foreach (MonoBehaviour script in scripts)
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(script, null);
            }
        }

        public void Start()
        {
            Call("Start");
        }

        /// <summary>
        /// One frame each 20 ms, the engine's default fixed time step.
        /// </summary>
        public void Frame()
        {
            Thread.Sleep(20);
            Call("FixedUpdate");
            Call("Update");
        }
    }

    public static class Player
    {
        /// <summary>
        /// The scripts load C:/dll/arttracksm/ARTTrackSMCPP.dll (one entry without .dll): both are the
        /// libARTTrackSMCPP.so beside the player.
        /// </summary>
        public static void MapNativeLibrary()
        {
            NativeLibrary.SetDllImportResolver(typeof(NativeMethods).Assembly, (name, assembly, path) =>
                name == "C:/dll/arttracksm/ARTTrackSMCPP.dll" || name == "C:/dll/arttracksm/ARTTrackSMCPP"
                    ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libARTTrackSMCPP.so"))
                    : IntPtr.Zero);
        }

        public static int Main(string[] args)
        {
            int frames;
            if (args.Length != 1 || !int.TryParse(args[0], out frames))
            {
                Console.Error.WriteLine("usage: UnityPlayer N (the number of frames to run)");
                return 2;
            }
            MapNativeLibrary();
            Scene scene = new Scene();
            scene.Start();
            for (int f = 1; f <= frames; f++)
            {
                scene.Frame();
                Console.WriteLine("== frame " + f);
                foreach (ARTTrackSMSensors sensor in scene.Sensors)
                {
                    sensor.update_all();
                    Vector3 p = sensor.transform.position;
                    Quaternion r = sensor.transform.rotation;
                    Console.WriteLine(sensor.mask + ": position [" + p.x + "," + p.y + "," + p.z + "] rotation [" + r.x
                        + "," + r.y + "," + r.z + "," + r.w + "] gachette pressed " + sensor.IsGachettePressed()
                        + ", button right pressed " + sensor.IsButtonRightPressed());
                }
            }
            return 0;
        }
    }
}
