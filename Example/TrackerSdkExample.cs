/*
 * Runs a tracker session through the second SDK's device wrapper. It connects with a task
 * callback, reads the identity, homes, points, tracks, counts streamed realtime callbacks for a
 * second, takes a sigma measurement and disconnects. Task completions arrive through onTask, which
 * copies the TASK_RESULT the pointer refers to. Only Connect's result is checked, and the using
 * block disposes the device on every exit path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using APIInterfaceWrapper;
using APITrackerWrapper;
using APIDevice = APIInterfaceWrapper.APIDevice;

namespace Example
{
    /// <summary>
    /// `Example tracker-sdk [sdk-folder]`: opens the second tracker SDK (from API_SDK in the working
    /// directory, or from the folder given), connects, prints the tracker's identity, homes it, points
    /// it at a target and tracks, streams realtime data for a second, takes a sigma measurement and
    /// disconnects.
    /// </summary>
    static class TrackerSdkExample
    {
        public static int Run(string[] args)
        {
            CallBackDelegate onTask = (p, _) =>
            {
                var r = Marshal.PtrToStructure<TASK_RESULT>(p);
                Console.WriteLine($"task {(APIDEVICE_TASK)r.iTaskID} ended, success {r.bSuccess}");
            };
            // A second argument selects the SDK folder; without it, the parameterless constructor
            // is used.
            using (var dev = args.Length > 1 ? new APIDevice(args[1]) : new APIDevice())
            {
                // One 256-character buffer serves both the error message and the device string.
                var text = new StringBuilder(256);
                int result = dev.Connect(null, 0, onTask);
                if (result != 0)
                {
                    dev.getAPIErrorMessage(text, result);
                    Console.Error.WriteLine($"tracker-sdk: error {result}: {text}");
                    return 1;
                }
                dev.getDeviceString(text);
                dev.getFirmwareVersion(out uint major, out uint minor);
                dev.getTrackerID(out int id);
                Console.WriteLine($"connected {dev.IsConnected()}: {text}, id {id}, firmware {major}.{minor}, API {dev.GetAPIVersion}");

                dev.Home();
                var target = new TARGET_CARTESIAN { x = 1000, y = 500, z = 200 };
                dev.PointTo(ref target);
                dev.SwitchToTrack();
                dev.getRTData(out REALTIME_INFO rt);
                Console.WriteLine($"mode {rt.Operation_Mode}, position {rt.Current_Position_X:F3} {rt.Current_Position_Y:F3} {rt.Current_Position_Z:F3} mm");

                int records = 0;
                // Only counts; the pointer passed to the callback is not read. Interlocked keeps
                // the count exact if the SDK calls back on another thread.
                CallBackDelegate onData = (p, _) => Interlocked.Increment(ref records);
                dev.SetRealTimeDataCallback(onData);
                dev.StartStreaming(IntPtr.Zero);
                Thread.Sleep(1000);
                dev.StopStreaming();
                dev.RemoveRealTimeCallback();
                Console.WriteLine($"{records} realtime records");

                dev.startSigmaMeasure(500, new HandleRef(null, IntPtr.Zero), 2);
                // Read right after starting the measurement, with no wait; done is returned but
                // not printed.
                dev.getSigmaMeasurement(out D_VECTOR3 point, out bool done, out bool valid, out double avg, out double max, out double rms);
                Console.WriteLine($"sigma point {point.x:F3} {point.y:F3} {point.z:F3} mm, valid {valid}, rms {rms}");
                dev.DisConnect();
                // Keeps both delegates reachable until after DisConnect. Native code holding a
                // delegate does not keep it alive for the garbage collector, and a collected
                // delegate called back from native code would fail.
                GC.KeepAlive(onTask);
                GC.KeepAlive(onData);
            }
            return 0;
        }
    }
}
