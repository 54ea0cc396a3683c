/*
 * Drives the tracker manager, its tasks, the vector library and TrackerConnect end to end through
 * the SDK. Each device test straps its own loopback address by final octet. Most tests follow the
 * same order: strap, create a task through Task (position mode plus a manual environment), restart
 * the data transfer, read back, unstrap. Until polls any condition, Raw reads the realtime block
 * and Distance reads the latest processed laser distance, so assertions compare task output with
 * the device's raw position.
 */
using System;
using System.Threading;
using APITrackerWrapper;
using NordeRio;
using Tracker;
using Xunit;

namespace Tests
{
    /// <summary>The laser-tracker family (008 over 014 and 002) against the stand-in tracker SDK.</summary>
    public class TrackerTests : TrackerSdkFolder
    {
        /// <summary>
        /// Polls every 20 ms and fails once the summed sleeps reach ms, so the default 5000 allows
        /// 250 sleeps. Only the sleeps are counted, not the time the condition takes, so the real
        /// wait can be longer.
        /// </summary>
        static void Until(Func<bool> condition, int ms = 5000)
        {
            for (int waited = 0; !condition(); waited += 20)
            {
                Assert.True(waited < ms, "timed out");
                Thread.Sleep(20);
            }
        }

        static TSimMgrLMS Strapped(int octet)
        {
            var mgr = new TSimMgrLMS();
            // The error text is built even when Strap succeeds; it is only shown if the assertion
            // fails.
            Assert.True(mgr.Strap("127.0.4." + octet), mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
            return mgr;
        }

        /// <summary>A task in position mode (a still target), with a manual environment and the material
        /// temperature from the tracker's sensor or entered as 20 °C.</summary>
        static TSimTaskLMS Task(TSimMgrLMS mgr, double pressure = 750, bool sensorMaterial = false)
        {
            var task = (TSimTaskLMS)mgr.CreateSimTask();
            mgr.SwitchToPosition();
            // Waits until the latest task result carries the switch-position id, so the
            // environment is sent only after the switch is done.
            Until(() => mgr.TaskResult.iTaskID == (int)APIDEVICE_TASK.APIDEVICE_SWITCH_POSITION);
            // Air and humidity are always manual. Material comes from all three material sensors
            // when sensorMaterial is set, otherwise from the manual 20 °C. The coefficient of 10
            // is the ppm/°C the streaming test scales by.
            Assert.True(mgr.TaskEnvironment(new EnvironmentConfig
            {
                ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_HUM_INFO | APIDataTypes.NORMAL_MODE_ON |
                    APIDataTypes.LINEAR_METRIC | APIDataTypes.TEMP_CELSIUS | APIDataTypes.AIR_PRESSURE_METRIC |
                    (sensorMaterial ? APIDataTypes.USE_SENSOR_MAT_INFO | APIDataTypes.USE_SENSOR_MAT_II_INFO | APIDataTypes.USE_SENSOR_MAT_III_INFO
                        : APIDataTypes.USE_MAN_MAT_INFO),
                Man_AirTemperature = 21, Man_AirPressure = pressure, Man_RelativeHumidity = 40,
                Man_MatTemperature = 20, MaterialCoefficient = 10, SlidWindowSize = 4,
            }));
            return task;
        }

        static REALTIME_INFO Raw(TSimMgrLMS mgr)
        {
            var rt = new REALTIME_INFO();
            // GetRTData fills the struct through ref and returns 0 on success.
            Assert.Equal(0, mgr.GetRTData(ref rt));
            return rt;
        }

        static double Distance(CSimTask task)
        {
            var record = new FIFORecord[1];
            // Asks channel 0 for one laser-distance record; Processed holds the value after
            // material scaling and the user frame.
            Assert.True(task.MONgetData(0, APIDataTypes.pLaserDistance, record, 1));
            return record[0].Processed;
        }

        static D_VECTOR3 V(double x, double y, double z) => new D_VECTOR3 { x = x, y = y, z = z };

        static void Near(D_VECTOR3 expected, D_VECTOR3 actual)
        {
            // Compares to 9 decimal places, since the frame math should be exact for unit axes.
            Assert.Equal(expected.x, actual.x, 9);
            Assert.Equal(expected.y, actual.y, 9);
            Assert.Equal(expected.z, actual.z, 9);
        }

        [Fact]
        public void StrapsWithTheSerialOfTheIniAndSaysWhenNoTrackerAnswers()
        {
            TSimMgrLMS mgr = Strapped(3);
            Assert.Equal("STANDIN0001", mgr.GetSerialNumber());
            // The second Unstrap returns false because the port is already released.
            Assert.True(mgr.Unstrap());
            Assert.False(mgr.Unstrap());

            // Names the octet-3 address in APITRACKER_STANDIN_IP while strapping octet 4, which no
            // tracker answers, so Strap fails with a port-initialization error.
            Environment.SetEnvironmentVariable("APITRACKER_STANDIN_IP", "127.0.4.3");
            var absent = new TSimMgrLMS();
            Assert.False(absent.Strap("127.0.4.4"));
            Assert.False(absent.IsPortStrapped);
            Assert.Contains("PortInitialization Error", absent.GetErrorMessage(CSimManager.ErrorMessageNumber));
        }

        [Fact]
        public void HomesSwitchesAndMarksTheWarmUp()
        {
            TSimMgrLMS mgr = Strapped(5);
            // A hot reset must succeed even before any task exists.
            Assert.True(mgr.Reset(ResetType.HOT));   // before any task
            mgr.SetTrackerEnvironmentWhenStartSampling(true);
            TSimTaskLMS task = Task(mgr);
            Assert.Equal(OPERATION_MODE.OP_Position, Raw(mgr).Operation_Mode);
            mgr.Home();
            // Homing ends when the task reports warm-up; the last task result is then the home
            // task, and the tracker is left in track mode.
            Until(() => task.hasWarmUp);
            Assert.Equal((int)APIDEVICE_TASK.APIDEVICE_HOME, mgr.TaskResult.iTaskID);
            Assert.Equal(OPERATION_MODE.OP_Track, Raw(mgr).Operation_Mode);
            mgr.SwitchToPosition();
            Until(() => Raw(mgr).Operation_Mode == OPERATION_MODE.OP_Position);
            mgr.SwitchToTrack();
            Until(() => Raw(mgr).Operation_Mode == OPERATION_MODE.OP_Track);
            mgr.Unstrap();
        }

        [Fact]
        public void MeasuresTheStreamScaledByTheMaterialAndSendsTheEnvironment()
        {
            TSimMgrLMS mgr = Strapped(6);
            TSimTaskLMS task = Task(mgr, 750, true);
            REALTIME_INFO raw = Raw(mgr);
            // With the stream stopped, the realtime block echoes the manual air values just sent.
            Assert.Equal(750f, raw.Air_Pressure);
            Assert.Equal(21f, raw.Air_Temperature);
            Assert.Equal(40f, raw.Air_Humidity);

            mgr.RestartDataTransfer();
            // Channel 0 collects laser distance for two executions, each stored on a commanded
            // trigger, so the two triggers below complete the task.
            Assert.True(task.DCsetup(0, APIDataTypes.pLaserDistance));
            Assert.True(task.EXsetNumberExec(2));
            Assert.True(task.EVsetCommandedStore());
            Assert.True(mgr.StartSimTask());
            mgr.CommandedTrigger();
            mgr.CommandedTrigger();
            Until(() => task.MONgetTaskStatus() == TaskStatusLMS.TASK_COMPLETE);
            var record = new FIFORecord[1];
            Assert.True(task.DRretrieveRecord(record, 1, 0));
            // Device Y is the distance; the tracker's material sensor reads 25 °C, at 10 ppm/°C.
            Assert.Equal(raw.Current_Position_Y * (1 - 10e-6 * 5), record[0].Processed, 2);

            // With the stream stopped after a whole read, the latest reading is the one that freezes.
            mgr.StopDataTransfer();
            // Gives the stopped stream time to settle before the environment is read back.
            Thread.Sleep(50);
            mgr.SetTrackerEnvironmentWhenStartSampling(false);
            Assert.False(task.TrackerEnvironmentFlag);
            raw = Raw(mgr);
            Assert.Equal(750f, raw.Air_Pressure);
            // With the tracker environment off, the manual 750 stays and bWeather is false.
            Assert.False(raw.bWeather);
            mgr.SetTrackerEnvironmentWhenStartSampling(true);
            // Turning it back on makes the tracker's own weather, 760, take over.
            Assert.Equal(760f, Raw(mgr).Air_Pressure);
            Assert.True(Raw(mgr).bWeather);
            // Arguments map to air temperature, air pressure and material temperature, as the
            // asserts below show; a static environment clears bWeather.
            mgr.SetStaticEnvironment(22f, 740f, 23f);
            raw = Raw(mgr);
            Assert.Equal(740f, raw.Air_Pressure);
            Assert.Equal(22f, raw.Air_Temperature);
            Assert.False(raw.bWeather);
            Assert.Equal(23, task.Settings.MatTemperature);

            // A pressure the task takes but the tracker's range (580 to 800) does not falls back to 760.
            Assert.True(mgr.TaskEnvironment(new EnvironmentConfig
            {
                ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_HUM_INFO | APIDataTypes.USE_MAN_MAT_INFO,
                Man_AirTemperature = 21, Man_AirPressure = 500, Man_RelativeHumidity = 40, Man_MatTemperature = 20,
                MaterialCoefficient = 10, SlidWindowSize = 4,
            }));
            // Both the task settings and the tracker fall back together.
            Assert.Equal(760, task.Settings.AirPressure);
            Assert.Equal(760f, Raw(mgr).Air_Pressure);
            mgr.Unstrap();
        }

        [Fact]
        public void SigmaMeasurementGivesThePointInTheUserFrame()
        {
            TSimMgrLMS mgr = Strapped(7);
            TSimTaskLMS task = Task(mgr);
            var frame = new VectorsMathLib.D_MATRIX3 { dvx = V(1, 0, 0), dvy = V(0, 1, 0), dvz = V(0, 0, 1) };
            task.GetCoordinatetTransformVectors(frame, V(1, 2, 3));
            mgr.RestartDataTransfer();
            // The sigma measurement needs the stream running, so this waits for at least one
            // received record.
            Until(() => task.RcvStreamCount > 0);

            mgr.StartSigmaMeasurement(60000, 3);
            D_VECTOR3 point = mgr.GetSigmaMeasurement();
            REALTIME_INFO raw = Raw(mgr);
            // x and y swapped as in the stream; x less the offset IniOrginalOffset keeps (none yet).
            Assert.Equal(raw.Current_Position_Y, point.x, 3);
            // y and z are the device X and Z less the frame offset's 2 and 3.
            Assert.Equal(raw.Current_Position_X - 2, point.y, 3);
            Assert.Equal(raw.Current_Position_Z - 3, point.z, 3);
            mgr.Unstrap();
        }

        [Fact]
        public void AlignmentBuildsTheFrameFromEveryPairOfAxes()
        {
            var lib = new VectorsMathLib();
            D_VECTOR3[] unit = { V(1, 0, 0), V(0, 1, 0), V(0, 0, 1) };
            D_VECTOR3 a = V(5, 6, 7), offset = V(1, 1, 1);
            // All nine axis pairs are tried, equal ones included.
            for (int first = 0; first < 3; first++)
            {
                for (int second = 0; second < 3; second++)
                {
                    // B along the first axis; C against the second and a little off square.
                    D_VECTOR3 b = V(5 + 2 * unit[first].x, 6 + 2 * unit[first].y, 7 + 2 * unit[first].z);
                    // For first X and second Y, b is (7,6,7) and c is (6,3,7), so C lies against Y
                    // and one unit along X.
                    D_VECTOR3 c = V(5 - 3 * unit[second].x + unit[first].x, 6 - 3 * unit[second].y + unit[first].y, 7 - 3 * unit[second].z + unit[first].z);
                    var frame = new VectorsMathLib.D_MATRIX3();
                    // Axis strings come out as "+X" through "+Z" and "-X" through "-Z".
                    bool built = lib.VectorsCalCulateAlignment(ref a, ref b, ref c, ref offset, "+" + "XYZ"[first], "-" + "XYZ"[second], ref frame);
                    // Only distinct axes can build a frame; "+X" with "-X" returns false.
                    Assert.Equal(first != second, built);
                    if (built)
                    {
                        Near(V(1, 0, 0), frame.dvx);
                        Near(V(0, 1, 0), frame.dvy);
                        Near(V(0, 0, 1), frame.dvz);
                        // Since B and C lie along the named axes, the frame is the identity, and
                        // transforming A gives the offset.
                        Near(offset, lib.VectorTransformByMatrix(a, frame));
                    }
                }
            }
        }

        [Fact]
        public void UserFrameMovesTheOriginAndBack()
        {
            TSimMgrLMS mgr = Strapped(8);
            TSimTaskLMS task = Task(mgr);
            REALTIME_INFO raw = Raw(mgr);
            var frame = new VectorsMathLib.D_MATRIX3 { dvx = V(1, 0, 0), dvy = V(0, 1, 0), dvz = V(0, 0, 1) };
            task.GetCoordinatetTransformVectors(frame, V(1000, 10, 20));
            mgr.RestartDataTransfer();
            // Processed distance is device Y less the frame's x offset; a Y of 2500 gives 1500.
            double distance = raw.Current_Position_Y - 1000;
            Until(() => Math.Abs(Distance(task) - distance) < 1e-3);
            Assert.Equal(distance, task.GetCurPoint().x, 3);

            // The offset zeroes the streamed distance, while GetCurPoint still reports the
            // unshifted point.
            task.SetOriginalOffset();
            Until(() => Math.Abs(Distance(task)) < 1e-3);
            Assert.Equal(distance, task.GetCurPoint().x, 3);
            // Removing the offset brings the distance back to the frame value.
            task.RecoverOriginal();
            Until(() => Math.Abs(Distance(task) - distance) < 1e-3);
            mgr.Unstrap();
        }

        [Fact]
        public void TrackerConnectHomesAndStreamsIntoRealTimeInfo()
        {
            var connect = new TrackerConnect();
            // Connect returns 0 on success; Callback receives the task results that Ended reads.
            Assert.Equal(0, connect.Connect("127.0.4.9", Callback));
            connect.Home();
            Assert.True(Ended((int)APIDEVICE_TASK.APIDEVICE_HOME).bSuccess);
            connect.StartStream(10);
            // The stream fills RealTimeInfo; the wait ends once homing has left the tracker in
            // track mode with Y beyond 1000.
            Until(() => connect.RealTimeInfo.Operation_Mode == OPERATION_MODE.OP_Track && connect.RealTimeInfo.Current_Position_Y > 1000);
        }
    }
}
