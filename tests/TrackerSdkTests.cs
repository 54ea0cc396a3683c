/*
 * Tests drive APIInterfaceWrapper's APIDevice against the APIInterface2 library kept under
 * stubs/APIInterface2. The constructor climbs from the test binary's folder until it finds that
 * folder and makes it the process's current directory before creating the device. xUnit builds a
 * new instance per test, so each test gets a fresh device and an empty task list. Connected
 * asserts that Connect returns 0, and Rt polls a REALTIME_INFO. Dispose disconnects and disposes
 * the device, then restores the earlier current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using APIInterfaceWrapper;
using APITrackerWrapper;
using Xunit;
using APIDevice = APIInterfaceWrapper.APIDevice;

namespace Tests
{
    /// <summary>
    /// 001's APIDevice against the APIInterface2 stand-in, run in stubs/APIInterface2 (its API_SDK/ and the
    /// file the constructor checks); the task results the SDK calls back are collected.
    /// </summary>
    public class TrackerSdkTests : IDisposable
    {
        /// <summary>
        /// The current directory is process-wide, so it is saved here for Dispose to restore.
        /// </summary>
        readonly string previous = Environment.CurrentDirectory;
        /// <summary>
        /// Filled by the callback field, and tests read the last entry to see which task finished.
        /// </summary>
        readonly List<TASK_RESULT> tasks = new List<TASK_RESULT>();
        /// <summary>
        /// Held in a field so the delegate handed to native code stays reachable for the whole
        /// test.
        /// </summary>
        readonly CallBackDelegate callback;
        /// <summary>
        /// A shared string buffer of capacity 256 that tests Clear() before each reuse.
        /// </summary>
        readonly StringBuilder text = new StringBuilder(256);
        readonly APIDevice dev;

        public TrackerSdkTests()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "APIInterface2")))
            {
                // TrimEnd drops a trailing '/', so GetDirectoryName yields the parent rather than
                // the same folder.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            Environment.CurrentDirectory = Path.Combine(dir, "stubs", "APIInterface2");
            // Copies the TASK_RESULT the pointer refers to and ignores the second argument.
            callback = (p, _) => tasks.Add(Marshal.PtrToStructure<TASK_RESULT>(p));
            dev = new APIDevice();
        }

        public void Dispose()
        {
            dev.DisConnect();
            dev.Dispose();
            Environment.CurrentDirectory = previous;
        }

        APIDevice Connected(APIDevice device = null)
        {
            // The optional device lets a device built from another folder connect with the same
            // callback.
            Assert.Equal(0, (device ?? dev).Connect(null, 0, callback));
            return device ?? dev;
        }

        REALTIME_INFO Rt()
        {
            Assert.Equal(0, dev.getRTData(out REALTIME_INFO rt));
            return rt;
        }

        [Fact]
        public void SessionGivesTheIdentityUntilDisconnected()
        {
            Assert.False(dev.IsConnected());
            Connected();
            Assert.True(dev.IsConnected());
            // A second Connect on a connected device returns API_ERROR_ALREADY_CONNECTED.
            Assert.Equal(APIGeneric.API_ERROR_ALREADY_CONNECTED, dev.Connect(null, 0, callback));
            Assert.Equal(0, dev.getDIVersion(text));
            Assert.Equal(dev.GetAPIVersion, text.ToString());
            Assert.Equal(0, dev.getFirmwareVersion(out uint major, out uint minor));
            Assert.Equal(0, dev.getFirmwareVersion(text.Clear()));
            // The string firmware version is the two numeric parts joined as "major.minor".
            Assert.Equal(major + "." + minor, text.ToString());
            Assert.Equal(0, dev.getModel(out APIDEVICE_MODEL model));
            Assert.Equal(APIDEVICE_MODEL.APIDEVICE_TRACKER, model);
            Assert.Equal(0, dev.getTrackerType(text.Clear(), out TRACKER_TYPE type));
            Assert.Equal(TRACKER_TYPE.TRACKER_T3, type);
            Assert.Equal(0, dev.getLicenseOwner(text.Clear()));
            Assert.NotEqual("", text.ToString());
            Assert.Equal(0, dev.DisConnect());
            Assert.False(dev.IsConnected());
            // After DisConnect, queries answer API_ERROR_NODEVICE_DETECTED.
            Assert.Equal(APIGeneric.API_ERROR_NODEVICE_DETECTED, dev.getTrackerID(out int id));

            // The fifth argument selects the tracker address, which getTrackerIP returns as four
            // bytes in dotted order.
            Assert.Equal(0, dev.Connect(null, 0, callback, null, "127.0.5.20"));
            var address = new byte[4];
            Assert.Equal(0, dev.getTrackerIP(address));
            Assert.Equal(new byte[] { 127, 0, 5, 20 }, address);
        }

        [Fact]
        public void DeviceMadeFromAnotherFolderDrivesThatFoldersSdk()
        {
            // The Guid keeps each run's folder unique, and the copied DLL is the one
            // APIDevice(folder) loads.
            string folder = Path.Combine(Path.GetTempPath(), "APIInterface2-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine("API_SDK", "APIInterface2.dll"), Path.Combine(folder, "APIInterface2.dll"));
            using (var fromFolder = new APIDevice(folder))
            {
                Connected(fromFolder);
                var point = new TARGET_CARTESIAN { x = 100, y = 0, z = 50 };
                Assert.Equal(0, fromFolder.PointTo(ref point));
                Assert.Equal(0, fromFolder.getRTData(out REALTIME_INFO rt));
                Assert.Equal(50, rt.Current_Position_Z, 3);
                // Connecting the folder's device leaves dev unconnected, so the two keep separate
                // state.
                Assert.False(dev.IsConnected());
                Assert.Equal(0, fromFolder.DisConnect());
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MotionMovesTheTrackerAndReportsItsTasks()
        {
            Connected();
            var to = new TARGET_EXTENDED { Azimuth = 30, Elevation = 10 };
            Assert.Equal(0, dev.JogTo(ref to));
            var by = new TARGET_JOG { Azimuth = 15 };
            Assert.Equal(0, dev.JogBy(ref by));
            // Both targets are passed by ref, and the InPosition flags come back set through them.
            Assert.True(to.InPosition && by.InPosition);
            // The azimuth is 45, which is the JogTo to 30 plus the JogBy of 15.
            Assert.Equal(45, Rt().Current_Position_AZ, 3);
            Assert.Equal(10, Rt().Current_Position_EL, 3);

            var point = new TARGET_CARTESIAN { x = 0, y = 200, z = 0 };
            Assert.Equal(0, dev.PointTo(ref point));
            Assert.Equal(200, Rt().Current_Position_Y, 3);
            var reset = new RESET_CARTESIAN { x = 1, y = 2, z = 3 };
            Assert.Equal(0, dev.RemoteHome(ref reset));
            Assert.Equal(3, Rt().ResetPosition.z, 3);

            Assert.Equal(0, dev.Home());
            Assert.Equal((int)APIDEVICE_TASK.APIDEVICE_HOME, tasks[tasks.Count - 1].iTaskID);
            Assert.Equal(0, dev.getHomePosition(out POLAR_REF home));
            // After Home, the laser distance equals the distance of the home position.
            Assert.Equal(home.Distance, Rt().Laser_Distance, 3);
            Assert.Equal(0, dev.SwitchToTrack());
            Assert.Equal(OPERATION_MODE.OP_Track, Rt().Operation_Mode);
            Assert.Equal(APIGeneric.API_ERROR_INVALIDPARAMETERS, dev.TargetSearch(-1, 5));
            Assert.False(dev.IsTaskSuccessful(out int ret, out bool aborted));
            // No task is running, so there is nothing to abort.
            Assert.Equal(APIGeneric.API_ERROR_NOPROCEDURE_ABORT, dev.AbortTask());
        }

        [Fact]
        public void RealtimeDataComesByCallWhileStreamingCallsBack()
        {
            Connected();
            var point = new TARGET_Cartesian { x = 100, y = 0, z = 50 };
            Assert.Equal(0, dev.PointTo(ref point));
            var streamed = new ManualResetEventSlim();
            REALTIME_INFO_PRO record = default;
            // Copies the REALTIME_INFO_PRO the pointer refers to and signals the waiting test.
            CallBackDelegate onData = (p, _) => { record = Marshal.PtrToStructure<REALTIME_INFO_PRO>(p); streamed.Set(); };
            Assert.Equal(0, dev.SetRealTimeDataCallback(onData));
            Assert.Equal(0, dev.StartStreaming(IntPtr.Zero));
            Assert.True(streamed.Wait(2000));
            Assert.Equal(0, dev.StopStreaming());
            Assert.Equal(0, dev.RemoveRealTimeCallback());
            // Keeps onData reachable until its callback has been removed, because native code
            // holds only a pointer to it.
            GC.KeepAlive(onData);
            Assert.Equal(50, record._Current_Position_Z, 3);
            Assert.Equal(100, Rt().Current_Position_X, 3);
        }

        [Fact]
        public void EnvironmentAndLevellingKeepWhatIsSet()
        {
            Connected();
            Assert.Equal(0, dev.setEnvironment(990, 21.5f, 40, false));
            Assert.Equal(0, dev.setEnvironment(1, 2, 3, true));
            // The temperature stays 21.5 after the second call whose last argument is true.
            Assert.Equal(21.5, Rt().Air_Temperature, 3);
            Assert.Equal(0, dev.ADMAutoSet(true));
            Assert.Equal(0, dev.getADMAutosetStatus(out bool autoset));
            Assert.Equal(0, dev.setSMRADMOffset(0.5f));
            Assert.Equal(0, dev.getSMRADMOffset(out float offset));
            Assert.True(autoset);
            Assert.Equal(0.5f, offset);
            Assert.Equal(0, dev.isLevelSensorAvailable(out bool level));
            Assert.Equal(0, dev.isHumiditySensorAvailable(out bool humidity));
            Assert.True(level && humidity);
            Assert.Equal(0, dev.VirtualLevel());
            Assert.Equal(0, dev.applyVirtualLevel(true, true, new[] { 0.1, 0.2, 0.3 }));
            var levelOffset = new double[3];
            Assert.Equal(0, dev.getVirtualLevelOffset(levelOffset));
            Assert.Equal(new[] { 0.1, 0.2, 0.3 }, levelOffset);

            // BKSightChecking fails with invalid parameters until BKSightOperation has run.
            Assert.Equal(APIGeneric.API_ERROR_INVALIDPARAMETERS, dev.BKSightChecking());
            Assert.Equal(0, dev.BKSightOperation());
            Assert.Equal(0, dev.BKSightChecking());
            Assert.Equal(0, dev.getBKCheckingResult(out D_VECTOR4 angles, out D_VECTOR2 diff, out bool pass));
            Assert.True(pass);
            // The z angle is the x angle plus 180, to six decimals.
            Assert.Equal(angles.x + 180, angles.z, 6);
        }

        [Fact]
        public void MeasurementsRunOnlyWhileTracking()
        {
            Connected();
            var done = new HandleRef(null, IntPtr.Zero);
            // Sigma measurement is refused until the tracker is switched to tracking.
            Assert.Equal(APIGeneric.API_ERROR_NOTIN_TRACKINGMODE, dev.startSigmaMeasure(500, done, 2));
            Assert.Equal(0, dev.SwitchToTrack());
            Assert.Equal(0, dev.startSigmaMeasure(500, done, 2));
            Assert.Equal(0, dev.getSigmaMeasurement(out D_VECTOR3 result, out bool finished, out bool valid, out double avg, out double max, out double rms));
            Assert.True(finished && valid);
            // The sigma result matches the current X position.
            Assert.Equal(Rt().Current_Position_X, result.x, 3);

            Assert.Equal(0, dev.startRateFilterMeasure(100));
            Assert.True(dev.getRateFilterMeasurement(out D_VECTOR4 filtered));
            Assert.Equal(0, dev.startDynaDisMeasure(5));
            Assert.Equal(0, dev.getDataCaptureMode(out TCK_CAPTUREMODE mode));
            Assert.Equal(TCK_CAPTUREMODE.TCK_CAPTURE_DYNAMIC_DISTANCE, mode);
            Assert.True(dev.getMeasurement(out D_VECTOR4 point));
            Assert.Equal(0, dev.stopMeasure());
            // After stopMeasure, no measurement is available.
            Assert.False(dev.getMeasurement(out point));
            // A trigger without a capture process set up returns
            // API_ERROR_NODATACOLLECTIONPROCESS.
            Assert.Equal(APIGeneric.API_ERROR_NODATACOLLECTIONPROCESS, dev.TrackerCommandTrigger());

            var buffer = new GDATCAP_TYPE();
            Assert.Equal(0, dev.TrackerCapturingOperation(TCK_CAPTUREMODE.TCK_CAPTURE_FIFO, ref buffer,
                TCKDATAMASK.TCKDATA_POSITION, 0, 0, 5, 1, 0, done));
            Assert.Equal(0, dev.TrackerCommandTrigger());
            Assert.Equal(0, dev.TrackerFIFOinformation(out APIOTIIGeneric.FIFO_INFO fifo));
            // The capture fills the buffer passed by ref with the five points requested.
            Assert.Equal(5u, buffer.Captured_Points);
            Assert.Equal(point.x, buffer.Position.x, 3);
            Assert.True(fifo.Captured_Points >= 6);
            Assert.Equal(0, dev.startTTL());
            Assert.True(dev.isTTLMode());
            Assert.Equal(0, dev.stopTTL());
        }

        [Fact]
        public void ProbeAndScannerNeedTheirAccessory()
        {
            Connected();
            // Measuring fails with API_ERROR_NOIPSTS until AccSearch has found an accessory.
            Assert.Equal(APIGeneric.API_ERROR_NOIPSTS, dev.AccMeasure());
            Assert.Equal(0, dev.AccSearch());
            Assert.Equal(0, dev.AccMeasure());
            Assert.Equal(0, dev.getAccType(text));
            Assert.Equal(0, dev.getActiveProbeStylus(out F_VECTOR4 tipOffset, out float diameter, text.Clear(), out bool vertical, out uint tipPos));
            Assert.Equal(100, tipOffset.z);
            Assert.Equal(0, dev.getAveragedTipPos(out D_VECTOR3 tip, out D_VECTOR3 deviation, new double[4, 4], out bool fresh));
            // The averaged tip lies 100 below the current Z, matching the stylus tip offset z of
            // 100.
            Assert.Equal(Rt().Current_Position_Z - 100, tip.z, 3);
            Assert.Equal(0, dev.Calibration(RAPIDSCAN_CALIBRATION.TOP3SMRCALIBRATION, 1));

            dev.setScanLineDensity(4);
            Assert.Equal(0, dev.ISScan(false, callback));
            Assert.Equal((int)APIDEVICE_TASK.APIDEVICE_IS_SCAN, tasks[tasks.Count - 1].iTaskID);
            int lines = 0;
            // The loop stops once ScanReady or getNextScanLine returns false. With density 4, each
            // of the three lines carries four points.
            while (dev.ScanReady() && dev.getNextScanLine(out ScanLine line))
            {
                Assert.Equal(4u, line.nPoints);
                lines++;
            }
            Assert.Equal(3, lines);
            Assert.False(dev.isScanning());
        }

        [Fact]
        public void CameraModeD230ComesBackAsD230AndErrorsHaveTexts()
        {
            Connected();
            // Both camera modes are read back unchanged through getIVisionMode.
            foreach (var mode in new[] { INNOVO_CAMERA_MODE.INNOVO_CAMERA_D230_MODE, INNOVO_CAMERA_MODE.MULTI_SMR_ON })
            {
                Assert.Equal(0, dev.EnableCameraMode(mode, new F_VECTOR4()));
                Assert.Equal(0, dev.getIVisionMode(out INNOVO_CAMERA_MODE back));
                Assert.Equal(mode, back);
            }
            // Closing the dialog fails until it has been opened.
            Assert.Equal(APIGeneric.API_ERROR_IVISIONDLG_NOT_OPEN, dev.closeIVisionDlg());
            Assert.Equal(0, dev.openIVisionDlg());
            Assert.Equal(0, dev.closeIVisionDlg());
            Assert.Equal(0, dev.CameraSearch());
            Assert.True(dev.getAPIErrorMessage(text.Clear(), APIGeneric.API_ERROR_NOTIN_TRACKINGMODE));
            Assert.Contains("tracking", text.ToString());
            // An unknown error code such as 12345 yields false.
            Assert.False(dev.getAPIErrorMessage(text.Clear(), 12345));
        }

        [Fact]
        public void DeviceWorksThroughTheInterface()
        {
            // The same device is used through IAPIDevice, whose methods take ref parameters and an
            // IntPtr in place of the wrapper's out parameters.
            IAPIDevice api = dev;
            Assert.Equal(0, api.Connect(null, 0, callback, IntPtr.Zero));
            int id = 0;
            Assert.Equal(0, api.GetTrackerID(ref id));
            Assert.NotEqual(0, id);
            Assert.Equal(0, api.SwitchToTrack());
            Assert.Equal(0, api.StartSigmaMeasure(500, IntPtr.Zero, 2));
            D_VECTOR3 result = default;
            bool finished = false, valid = false;
            double avg = 0, max = 0, rms = 0;
            Assert.Equal(0, api.GetSigmaMeasurement(ref result, ref finished, ref valid, ref avg, ref max, ref rms));
            Assert.True(finished);
            var rt = new REALTIME_INFO();
            Assert.Equal(0, api.GetRTData(ref rt));
            Assert.Equal(OPERATION_MODE.OP_Track, rt.Operation_Mode);
            var diag = new APIOTIIGeneric.TCKDIAGDATA();
            // Diagnostic data answers API_ERROR_FXN_NOTIMPLEMENTED through the interface.
            Assert.Equal(APIGeneric.API_ERROR_FXN_NOTIMPLEMENTED, api.GetRTDiagData(ref diag));
            Assert.Equal(0, api.Disconnect());
            Assert.False(api.IsConnected());
        }
    }
}
