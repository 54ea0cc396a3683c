using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using APITrackerWrapper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a test in stubs/APITrackerSDK, the stand-in SDK's folder (API_SDK/, API_OTII_SDK/, ngtcker.ini),
    /// as the tracker code expects its working directory, and collects the task results the SDK calls back.
    /// </summary>
    public abstract class TrackerSdkFolder : IDisposable
    {
        /// <summary>
        /// Read before the constructor changes the directory, so Dispose can put it back.
        /// </summary>
        readonly string previous = Environment.CurrentDirectory;
        /// <summary>
        /// Shared by every device in a test; results that Ended skips are gone, and results nobody
        /// waits for stay queued.
        /// </summary>
        protected readonly BlockingCollection<TASK_RESULT> Results = new BlockingCollection<TASK_RESULT>();
        /// <summary>
        /// Held in a field, so the delegate handed to Connect stays referenced as long as the
        /// fixture lives.
        /// </summary>
        protected readonly CallBackDelegate Callback;

        protected TrackerSdkFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders until one holds stubs/APITrackerSDK. TrimEnd drops a trailing
            // slash so GetDirectoryName moves up a level: "/a/b/bin/" becomes "/a/b/bin" and then
            // "/a/b".
            while (!Directory.Exists(Path.Combine(dir, "stubs", "APITrackerSDK")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            Environment.CurrentDirectory = Path.Combine(dir, "stubs", "APITrackerSDK");
            // Cleared so a value set by an earlier test does not affect this test's connects.
            Environment.SetEnvironmentVariable("APITRACKER_STANDIN_IP", null);
            Callback = (p, _) => Results.Add(Marshal.PtrToStructure<TASK_RESULT>(p));
        }

        /// <summary>
        /// Skips results whose id differs, so a late result from an earlier task cannot satisfy the
        /// wait. Each take waits up to 2 seconds, so the assertion fails once the queue stays empty
        /// that long.
        /// </summary>
        protected TASK_RESULT Ended(int taskId)
        {
            TASK_RESULT r;
            do
            {
                Assert.True(Results.TryTake(out r, 2000), "no task result for task " + taskId);
            } while (r.iTaskID != taskId);
            return r;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
        }
    }

    public class TrackerWrapperTests : TrackerSdkFolder
    {
        /// <summary>
        /// Both wrappers connect to the same address, and each must return 0.
        /// </summary>
        IAPIDevice[] Connected()
        {
            var devices = new IAPIDevice[] { new APIDevice(), new APIOTIIDevice() };
            foreach (var dev in devices)
            {
                Assert.Equal(0, dev.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1"));
            }
            return devices;
        }

        static REALTIME_INFO Rt(IAPIDevice dev)
        {
            var rt = new REALTIME_INFO();
            Assert.Equal(0, dev.GetRTData(ref rt));
            return rt;
        }

        [Fact]
        public void ConnectsTellsIdentityAndErrorTextsAndDisconnects()
        {
            foreach (var dev in Connected())
            {
                Assert.True(dev.IsConnected());
                var text = new StringBuilder(256);
                var type = TRACKER_TYPE.TRACKER_UNKNOWN;
                uint major = 0, minor = 0;
                Assert.Equal(0, dev.GetTrackerType(text, ref type));
                Assert.NotEqual(TRACKER_TYPE.TRACKER_UNKNOWN, type);
                Assert.Equal(0, dev.GetFirmwareVersion(ref major, ref minor));
                Assert.Equal(1u, major);
                // Clear returns the same StringBuilder, so one 256-capacity buffer is reused for
                // every text query.
                Assert.Equal(0, dev.GetFirmwareVersion(text.Clear()));
                Assert.StartsWith("1.0", text.ToString());
                Assert.True(dev.GetAPIErrorMessage(text.Clear(), APIGeneric.API_ERROR_NODEVICE_DETECTED));
                // The text must equal the ErrorInfo table entry for that same code.
                Assert.Equal(APIGeneric.ErrorInfo[APIGeneric.API_ERROR_NODEVICE_DETECTED], text.ToString());

                Assert.Equal(0, dev.Disconnect());
                Assert.False(dev.IsConnected());
                int id = 0;
                // After Disconnect, queries return API_ERROR_NODEVICE_DETECTED instead of filling
                // in an id.
                Assert.Equal(APIGeneric.API_ERROR_NODEVICE_DETECTED, dev.GetTrackerID(ref id));

                // A tracker at another address than the one asked for does not answer.
                Environment.SetEnvironmentVariable("APITRACKER_STANDIN_IP", "127.0.4.1");
                Assert.Equal(APIGeneric.API_ERROR_NODEVICE_DETECTED, dev.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.2"));
                Assert.False(dev.IsConnected());
                // Reset so the next device in the loop connects normally.
                Environment.SetEnvironmentVariable("APITRACKER_STANDIN_IP", null);
            }
        }

        [Fact]
        public void MovesSwitchesJogsSearchesAbortsAndReportsTasks()
        {
            foreach (var dev in Connected())
            {
                // Home returns 0 while its task is still running. Until Ended sees its result,
                // GetCurrentTask reports it and SwitchToIdle is refused.
                Assert.Equal(0, dev.Home(0));
                Assert.Equal((int)APIDEVICE_TASK.APIDEVICE_HOME, dev.GetCurrentTask());
                Assert.Equal(APIGeneric.API_ERROR_OTHERTASK_ONGOING, dev.SwitchToIdle());
                Assert.True(Ended(3).bSuccess);
                Assert.Equal(OPERATION_MODE.OP_Track, Rt(dev).Operation_Mode);

                // Return values are ignored here; the mode read after each Ended shows the switch
                // happened.
                dev.SwitchToPosition();
                Ended(19);
                Assert.Equal(OPERATION_MODE.OP_Position, Rt(dev).Operation_Mode);
                dev.SwitchToIdle();
                Ended(18);
                Assert.Equal(OPERATION_MODE.OP_Idle, Rt(dev).Operation_Mode);
                dev.TargetSearch(1000f, 19.05f);
                Ended(9);
                Assert.Equal(OPERATION_MODE.OP_Track, Rt(dev).Operation_Mode);

                var to = new TARGET_EXTENDED { Azimuth = 10f, Elevation = 5f };
                // Jog to 10/5 and then by 1/-1 leaves the position at 11/4, which the two realtime
                // reads check.
                dev.JogTo(ref to);
                Ended(5);
                var by = new TARGET_JOG { Azimuth = 1f, Elevation = -1f };
                dev.JogBy(ref by);
                Ended(4);
                // JogBy writes InPosition back into the struct passed by ref.
                Assert.True(by.InPosition);
                Assert.Equal(11f, Rt(dev).Current_Position_AZ);
                Assert.Equal(4f, Rt(dev).Current_Position_EL);

                dev.PowerDisable();
                Ended(23);
                Assert.Equal(0, Rt(dev).pwrStatus);
                dev.PowerEnable();
                Ended(22);

                // AccSearch is left running so AbortTask has something to abort. The aborted task
                // reports bSuccess false, and a second abort with nothing running returns
                // API_ERROR_NOPROCEDURE_ABORT.
                dev.AccSearch();
                Assert.Equal(0, dev.AbortTask());
                Assert.False(Ended(10).bSuccess);
                Assert.Equal(APIGeneric.API_ERROR_NOPROCEDURE_ABORT, dev.AbortTask());
                // After the abort the task counters agree: cur equals total.
                Assert.Equal(0, dev.GetTaskStatus(out int cur, out int total));
                Assert.Equal(total, cur);
                dev.Disconnect();
            }
        }

        [Fact]
        public void ReadsStreamsAndDiagnosesRealtimeData()
        {
            var api = new APIDevice();
            var otii = new APIOTIIDevice();
            foreach (IAPIDevice dev in new IAPIDevice[] { api, otii })
            {
                dev.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1");
                dev.SwitchToTrack();
                Ended(20);
                // Two reads in a row: Time_Stamp and Current_Position_Y grow between them, while X
                // and MatTemp[0] stay fixed.
                REALTIME_INFO first = Rt(dev), next = Rt(dev);
                Assert.True(next.Time_Stamp > first.Time_Stamp);
                Assert.True(next.Current_Position_Y > first.Current_Position_Y);
                Assert.Equal(10f, next.Current_Position_X);
                Assert.Equal(25f, next.MatTemp[0]);
                // Each wrapper asks its own SDK for diagnostics.
                var diag = new APIOTIIGeneric.TCKDIAGDATA();
                // The same APIOTIIGeneric.TCKDIAGDATA type is passed to both wrappers, and its
                // EnvData.y must match the realtime Air_Pressure.
                Assert.Equal(0, dev.GetRTDiagData(ref diag));
                Assert.Equal(Rt(dev).Air_Pressure, diag.EnvData.y);
            }

            // APIOTIIDevice registers the realtime callback with APITrackerOTIIInterface.dll, whose stream it receives.
            var records = new BlockingCollection<float>();
            // The test keeps no reference to this lambda. The forced collection below means
            // records must still arrive after a GC has run.
            otii.SetRealTimeDataCallback((p, _) => records.Add(Marshal.PtrToStructure<APIOTIIGeneric.REALTIME_INFO>(p).Current_Position_Y));
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(0, otii.StartStreaming(IntPtr.Zero));
            // Two records are taken within 2 seconds each, and Y must grow between them.
            Assert.True(records.TryTake(out float y1, 2000));
            Assert.True(records.TryTake(out float y2, 2000));
            Assert.True(y2 > y1);
            Assert.Equal(0, otii.StopStreaming());
            api.Disconnect();
            otii.Disconnect();
        }

        [Fact]
        public void SetsEnvironmentAndReadsSensorsLevelAndBacksight()
        {
            var api = new APIDevice();
            api.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1");
            // The last argument is false, so bWeather reads false afterwards.
            Assert.Equal(0, api.SetEnvironment(700f, 22f, 40f, false));
            REALTIME_INFO rt = Rt(api);
            Assert.Equal(700f, rt.Air_Pressure);
            Assert.Equal(22f, rt.Air_Temperature);
            Assert.False(rt.bWeather);
            bool done = false;
            Assert.Equal(0, api.ADMAutoSet(ref done));
            Assert.True(done);
            // Sets 760/20/50 with the flag true before the loop; the return is not checked.
            api.SetEnvironment(760f, 20f, 50f, true);

            foreach (var dev in new IAPIDevice[] { api, new APIOTIIDevice() })
            {
                // The api device is already connected here, and the return is ignored.
                dev.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1");
                bool adm = false, ifm = false, level = false;
                dev.IsADMAvailable(ref adm);
                dev.IsIFMAvailable(ref ifm);
                dev.IsLevelSensorAvailable(ref level);
                Assert.True(adm && ifm && level);

                dev.VirtualLevel();
                Ended(11);
                Assert.Equal(0f, Rt(dev).Level_X);

                bool frontSight = Rt(dev).bFrontSight;
                dev.BKSightOperation();
                Ended(15);
                Assert.NotEqual(frontSight, Rt(dev).bFrontSight);

                // w starts at 9, so reading 0 afterwards shows GetBKCheckingResult wrote the
                // vector.
                var dv4 = new D_VECTOR4 { w = 9 };
                var dv2 = new D_VECTOR2();
                bool pass = false;
                dev.BKSightChecking();
                Ended(16);
                Assert.Equal(0, dev.GetBKCheckingResult(ref dv4, ref dv2, ref pass));
                Assert.True(pass);
                Assert.Equal(0, dv4.w);
                dev.Disconnect();
            }
        }

        [Fact]
        public void MeasuresSigmaAndRateFilterAndStartsTheCamera()
        {
            var api = new APIDevice();
            api.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1");
            var point = new D_VECTOR3();
            // done and valid start true, so the false read after the first query shows the call
            // wrote them.
            bool done = true, valid = true;
            double average = 0, max = 0, rms = 0;
            Assert.Equal(0, api.StartSigmaMeasure(60000, IntPtr.Zero, 3));
            // Queried right after a start with 60000, the measurement is not finished: the call
            // returns non-zero and done is false.
            Assert.NotEqual(0, api.GetSigmaMeasurement(ref point, ref done, ref valid, ref average, ref max, ref rms));
            Assert.False(done);
            api.StopMeasure();

            foreach (var dev in new IAPIDevice[] { api, new APIOTIIDevice() })
            {
                dev.Connect(null, 0, Callback, IntPtr.Zero, "127.0.4.1");
                // Started with 0, the measurement is finished at the next query, with point.z and
                // average both 20.
                dev.StartSigmaMeasure(0, IntPtr.Zero, 3);
                Assert.Equal(0, dev.GetSigmaMeasurement(ref point, ref done, ref valid, ref average, ref max, ref rms));
                Assert.True(done && valid);
                Assert.Equal(20.0, point.z);
                Assert.Equal(20.0, average);

                var mode = TCK_CAPTUREMODE.TCK_CAPTURE_IDLE;
                Assert.Equal(0, dev.StartRateFilterMeasure(300));
                dev.GetDataCaptureMode(ref mode);
                Assert.Equal(TCK_CAPTUREMODE.TCK_CAPTURE_TEMPORAL_RATEFILTER, mode);

                var camera = INNOVO_CAMERA_MODE.INNOVO_OFF;
                dev.EnableCameraMode(true);
                dev.GetIVisionMode(ref camera);
                Assert.Equal(INNOVO_CAMERA_MODE.SINGLE_SMR_ON, camera);
                // StartCamera(3) must advance the frame counter by exactly 3, for example from 5
                // to 8.
                ushort frames = Rt(dev).usCamFrameCounter;
                Assert.Equal(0, dev.StartCamera(3));
                Assert.Equal(frames + 3, Rt(dev).usCamFrameCounter);
                // Camera mode is switched off again before disconnecting.
                dev.EnableCameraMode(false);
                dev.Disconnect();
            }
        }
    }
}
