/*
 * Drives a measuring-system manager (CSimMgrLMS) and its tasks against a LaserHead that serves the
 * UDP protocol on a 127.0.3.x loopback address, with a separate octet for each test so the tests
 * can run side by side. A typical test opens a head in a using block, straps a manager to it with
 * Strapped, starts streaming with Streaming, runs a task with Run and reads the stored records
 * back with Retrieve. Until polls a condition every 20 ms, so checks wait on the head's stream
 * rather than on a fixed delay. The assertions pin both the returned values and
 * CSimManager.ErrorMessageNumber, a static read through the type, after each call. Every test that
 * straps a manager unstraps it before its head is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using LaserHeadStub;
using NordeRio;
using TorsaTec;
using Xunit;

namespace Tests
{
    /// <summary>The laser-head measuring system (015 over 014, 013, 004) against the stand-in head.</summary>
    public class LaserHeadTests
    {
        /// <summary>
        /// Strapped passes this path to Config, and each LaserHead reads its .cnf text from the
        /// same path, so the file and the head start out with identical text.
        /// </summary>
        const string Cnf = "sample.cnf";
        /// <summary>
        /// Channel selectors. Processed ones are OR-ed together (Distance | Filtered, or the Motion
        /// pair) to ask for several channels in one record.
        /// </summary>
        const long RawAqb = APIDataTypes.rAQB, RawStatus = APIDataTypes.rLaserStatus;
        const long Distance = APIDataTypes.pLaserDistance, Filtered = APIDataTypes.pFilteredLaserDistance;
        /// <summary>mm a count: wavelength / 8 × the air index at 20 °C, 760 mmHg, 50 %.</summary>
        const double MmPerCount = 0.000632991 / 8 * 0.99973;

        // The host binds port octet × 100 on every address: octet 10 (port 1000) is left out, that is
        // the protobuf lasers' port, and their tests may run at the same time.
        static LaserHead Head(int octet, double velocity = 10) =>
            new LaserHead("127.0.3." + octet, Cnf) { Velocity = velocity };

        /// <summary>
        /// Builds a new manager for the head at 127.0.3.octet and loads the configuration file,
        /// asserting that each step succeeds.
        /// </summary>
        static CSimMgrLMS Strapped(int octet)
        {
            var mgr = new CSimMgrLMS();
            // The error text is evaluated before Assert.True runs, so it is fetched on success
            // too, but it only appears in the output when Strap returns false.
            Assert.True(mgr.Strap("127.0.3." + octet), mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
            Assert.NotNull(mgr.Config(Cnf));
            return mgr;
        }

        /// <summary>
        /// Air at 20 °C, 760 mmHg and 50 % matches the conditions behind MmPerCount, so a processed
        /// distance should equal raw counts × MmPerCount. SlidWindowSize 4 is the window the filter
        /// test averages over.
        /// </summary>
        static EnvironmentConfig Environment(bool filter = true) => new EnvironmentConfig
        {
            ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_HUM_INFO | APIDataTypes.USE_MAN_MAT_INFO |
                APIDataTypes.NORMAL_MODE_ON | APIDataTypes.LINEAR_METRIC | APIDataTypes.TEMP_CELSIUS |
                APIDataTypes.AIR_PRESSURE_METRIC | (filter ? APIDataTypes.ENABLE_FILTER : APIDataTypes.DISABLE_FILTER),
            Man_AirTemperature = 20, Man_AirPressure = 760, Man_RelativeHumidity = 50,
            Man_MatTemperature = 20, Man_MatTemperature_II = 20, Man_MatTemperature_III = 20,
            MaterialCoefficient = 11.5, SlidWindowSize = 4,
        };

        /// <summary>A streaming task over the given channels, after the distance has come up.</summary>
        static CSimTask Streaming(CSimMgrLMS mgr, long raw, long processed)
        {
            CSimTask task = mgr.CreateSimTask();
            Assert.True(mgr.TaskEnvironment(Environment()));
            mgr.RestartDataTransfer();
            Assert.True(task.DCsetup(raw, processed));
            // Waits for a positive distance. With velocity 0, as for Head(6, 0) and Head(12, 0),
            // only the positive Position set before strapping can satisfy this.
            Until(() => Monitor(task, 0, Distance, 1)[0].Processed > 0);
            return task;
        }

        /// <summary>
        /// Fills size records with the latest live values: the raw channel comes first, then each
        /// processed channel. The live-data test expects error 23 when size is smaller than the
        /// number of selected channels.
        /// </summary>
        static FIFORecord[] Monitor(CSimTask task, long raw, long processed, int size)
        {
            var record = new FIFORecord[size];
            Assert.True(task.MONgetData(raw, processed, record, size));
            return record;
        }

        /// <summary>
        /// The condition is checked before each 20 ms sleep, so one that is already true returns at
        /// once. waited counts sleeps rather than real time; with the default 10000 the test fails
        /// once 500 sleeps pass and the condition is still false.
        /// </summary>
        static void Until(Func<bool> condition, int ms = 10000)
        {
            for (int waited = 0; !condition(); waited += 20)
            {
                Assert.True(waited < ms, "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>Starts the task, fires the triggers and waits until it completes.</summary>
        static void Run(CSimMgrLMS mgr, Action trigger = null)
        {
            // The trigger action runs on this thread straight after the start, and the completion
            // wait only begins once it returns.
            Assert.True(mgr.StartSimTask());
            trigger?.Invoke();
            Until(() => mgr.SimTask.MONgetTaskStatus() == TaskStatusLMS.TASK_COMPLETE);
        }

        /// <summary>
        /// The record count is read once, so records stored during the loop are not fetched.
        /// records.Count doubles as the next index, 0 to count-1, and each record gets a fresh
        /// array.
        /// </summary>
        static List<FIFORecord[]> Retrieve(CSimTask task, int size)
        {
            var records = new List<FIFORecord[]>();
            for (int i = task.DRgetNumRecords(); i > 0; i--)
            {
                var r = new FIFORecord[size];
                Assert.True(task.DRretrieveRecord(r, size, records.Count));
                records.Add(r);
            }
            return records;
        }

        [Fact]
        public void StrapReadsTheIdentityAndAnAbsentHeadSaysWhy()
        {
            using (Head(1))
            {
                CSimMgrLMS mgr = Strapped(1);
                // The head answers command 5 with its Serial, low byte then high byte, so its
                // default of 1234 comes back as text. The DeviceMode of 1 is carried in that
                // reply's flag byte.
                Assert.Equal("1234", mgr.GetSerialNumber());
                Assert.Equal("3D-01", mgr.GetModelNumber());
                Assert.Equal(1, mgr.GetDeviceMode());
                Assert.Equal("Laser", mgr.GetSensorType());
                Assert.Equal("Stand-In-Owner", mgr.GetLicenseOwner());
                Assert.Equal("2024-05-17", mgr.GetSysCalibrationDate());
                Assert.True(mgr.Unstrap());
                // A second Unstrap is expected to fail and to set UnstrappedInController.
                Assert.False(mgr.Unstrap());
                Assert.Equal((int)ErrorMessage.UnstrappedInController, CSimManager.ErrorMessageNumber);
            }

            var absent = new CSimMgrLMS();
            Assert.False(absent.Strap("127.0.3.2"));
            Assert.Contains("PortInitialization Error", absent.GetErrorMessage(CSimManager.ErrorMessageNumber));
        }

        [Fact]
        public void ConfigReadsTheFileOrElseTheHead()
        {
            using (LaserHead head = Head(3))
            {
                // The head serves its Cnf through GET_CNF chunks, so after this change the head's
                // text differs from the file only in the owner, which tells the two sources apart.
                head.Cnf = head.Cnf.Replace("Stand-In-Owner", "Owner-In-Head");
                var mgr = new CSimMgrLMS();
                Assert.True(mgr.Strap("127.0.3.3"));
                LaserCNF fromFile = mgr.Config(Cnf);
                Assert.Equal(0.000632991, fromFile.WaveLength);
                Assert.Equal(4u, fromFile.HardwareVersion);
                Assert.Equal("Stand-In-Owner", fromFile.LicenseOwner);

                // A path that does not exist is expected to make Config fall back to the text read
                // from the head.
                LaserCNF fromHead = mgr.Config("no-such-file.cnf");
                Assert.Equal("Owner-In-Head", fromHead.LicenseOwner);
                Assert.Equal(1000u, fromHead.FilterTime);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void CommandedTaskStoresRetrievesAndDeletesRecords()
        {
            using (Head(4))
            {
                CSimMgrLMS mgr = Strapped(4);
                CSimTask task = Streaming(mgr, RawAqb, Distance);
                Assert.True(task.EXsetNumberExec(3));
                Assert.True(task.EVsetCommandedStore());
                Run(mgr, () =>
                {
                    // Triggers 30 ms apart are about 60 samples apart at 2000 samples a second. At
                    // velocity 10 that is about 600 counts, so raw values grow from one record to
                    // the next.
                    for (int i = 0; i < 3; i++) { mgr.CommandedTrigger(); Thread.Sleep(30); }
                });
                Assert.Equal(3, task.DRgetNumRecords());
                // Three records minus one deleted leaves two. RetrieveOneRecord is expected to
                // return the newer one, the same record as index 1.
                Assert.True(task.DRdeleteRecord());
                FIFORecord[] newest = task.RetrieveOneRecord();
                List<FIFORecord[]> records = Retrieve(task, 2);

                Assert.Equal(2, records.Count);
                Assert.Equal(records[1][0].Raw, newest[0].Raw);
                Assert.True(records[1][0].Raw > records[0][0].Raw);
                foreach (FIFORecord[] r in records)
                    Assert.InRange(r[1].Processed / r[0].Raw, MmPerCount * 0.9999, MmPerCount * 1.0001);
                // Index 2 lies past the two remaining records, so error 25 is expected; the delete
                // that follows is expected to fail with error 31.
                Assert.False(task.DRretrieveRecord(new FIFORecord[2], 2, 2));
                Assert.Equal(25, CSimManager.ErrorMessageNumber);
                Assert.False(task.DRdeleteRecord());
                Assert.Equal(31, CSimManager.ErrorMessageNumber);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void MotionChannelsAndTheLowVelocityModeAfterARun()
        {
            using (Head(16))
            {
                const long Motion = APIDataTypes.pVelocity | APIDataTypes.pAcceleration;
                CSimMgrLMS mgr = Strapped(16);
                // Status, distance, velocity, acceleration, gauge, interval and time stamp: the
                // low-velocity mode reads its record at positions 1 and 6.
                CSimTask task = Streaming(mgr, 0, 0x7F);
                EnvironmentConfig positionOnly = Environment();   // the head's 5-word stream, with velocity
                // XOR clears NORMAL_MODE_ON, which Environment sets, and sets VELOCITY_MODE_ON,
                // which it leaves clear.
                positionOnly.ControlSwitch ^= APIDataTypes.NORMAL_MODE_ON | APIDataTypes.VELOCITY_MODE_ON;
                Assert.True(mgr.TaskEnvironment(positionOnly));
                Thread.Sleep(100);
                Assert.True(Monitor(task, 0, Motion, 2)[1].Processed > 1);   // the monitor's first acceleration is from rest
                Assert.True(task.EXsetNumberExec(3));
                Assert.True(task.EVsetCommandedStore());
                Run(mgr, () =>
                {
                    for (int i = 0; i < 3; i++) { mgr.CommandedTrigger(); Thread.Sleep(30); }
                });
                // 0x7F has 7 bits set, one record entry per processed channel, so index 2 holds
                // velocity and index 3 acceleration.
                List<FIFORecord[]> records = Retrieve(task, 7);
                // The head moves at a steady speed.
                Assert.Equal(records[1][2].Processed, records[2][2].Processed, 6);
                Assert.Equal(0, records[2][3].Processed, 6);

                Assert.True(task.EVsetTimeStore2(5));
                Thread.Sleep(200);
                double vel = 0, dis = 0, time = 0;
                Assert.True(task.DRretrieveRecordLowVec(ref vel, ref dis, ref time));
                Assert.True(dis > 0 && time > 0);
                // This is an exact comparison, so vel is expected to be computed as dis / time
                // with the very same doubles.
                Assert.Equal(dis / time, vel);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void SetterWaitingForAPendingTriggerLeavesTheLockToTheStream()
        {
            using (Head(15))
            {
                CSimMgrLMS mgr = Strapped(15);
                CSimTask task = mgr.CreateSimTask();
                Assert.True(mgr.TaskEnvironment(Environment()));
                Assert.True(task.DCsetup(RawAqb, Distance));
                Assert.True(task.EXsetNumberExec(1));
                // The trigger is raised before the store is set and before data transfer restarts.
                // The setter runs on another thread, and RestartDataTransfer on this thread has to
                // get through while it waits.
                mgr.CommandedTrigger();
                var setter = System.Threading.Tasks.Task.Run(() => task.EVsetCommandedStore());
                Thread.Sleep(100);
                mgr.RestartDataTransfer();
                Assert.True(setter.Wait(5000) && setter.Result);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void TimerTaskStoresOneRecordAnIntervalAlsoAbove100ms()
        {
            using (Head(5))
            {
                CSimMgrLMS mgr = Strapped(5);
                CSimTask task = Streaming(mgr, 0, APIDataTypes.pTimeStamp);
                Assert.True(task.EXsetNumberExec(3));
                // An interval of 0.1 is expected to be rejected with error 27. Time stamps are in
                // ms, so 150 should space the records 148 to 153 ms apart.
                Assert.False(task.EVsetTimerStore(0.1));
                Assert.Equal(27, CSimManager.ErrorMessageNumber);
                Assert.True(task.EVsetTimerStore(150));
                Run(mgr);
                List<FIFORecord[]> records = Retrieve(task, 1);
                Assert.Equal(3, records.Count);
                Assert.InRange(records[2][0].Processed - records[1][0].Processed, 148, 153);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void SyncTaskStoresOneRecordAtEachPulseOfTheHead()
        {
            using (LaserHead head = Head(13))
            {
                // The head's counter is FirstPulse + sample / 100, so it starts 8 pulses, or 400
                // ms, below 32768 and crosses the 16-bit sign boundary during the 12 records.
                head.FirstPulse = 32760;
                CSimMgrLMS mgr = Strapped(13);
                CSimTask task = Streaming(mgr, APIDataTypes.rTriggerCounter, APIDataTypes.pTimeStamp);
                Assert.True(task.EXsetNumberExec(12));
                Assert.True(task.EVsetSyncStore());
                Run(mgr);
                List<FIFORecord[]> records = Retrieve(task, 2);
                // The records span the 16-bit counter's step from 32767 to 32768.
                Assert.InRange(32768 - records[0][0].Raw, 1, records.Count - 1);
                // The head pulses every 50 ms; the median's step moves a record by at most 1 ms.
                for (int i = 1; i < records.Count; i++)
                {
                    // A step of exactly one count means no pulse was skipped or stored twice. 100
                    // samples × 0.5 ms gives the 50 ms between time stamps.
                    Assert.Equal(1, records[i][0].Raw - records[i - 1][0].Raw);
                    Assert.InRange(records[i][1].Processed - records[i - 1][1].Processed, 49, 51);
                }
                mgr.Unstrap();
            }
        }

        [Fact]
        public void AutomaticTaskStoresAtEachTargetPosition()
        {
            using (LaserHead head = Head(6, 0))
            {
                // Velocity 0 holds the head at 5 mm, which is 5 / MmPerCount ≈ 63209 counts.
                head.Position = 5 / MmPerCount;
                CSimMgrLMS mgr = Strapped(6);
                CSimTask task = Streaming(mgr, 0, Distance);
                Assert.True(task.EXsetNumberExec(2));
                // A first and second value that are equal (5, 5) are expected to be rejected. The
                // accepted set yields records at 5 and 10 mm.
                Assert.False(task.EVsetAutomaticStore(new double[] { 5, 5, 5, 0.5 }));
                Assert.True(task.EVsetAutomaticStore(new double[] { 5, 10, 5, 0.5 }));
                Run(mgr, () =>
                {
                    // The head moves to 10 mm only after the first record exists, so the second
                    // record can only come from the new position.
                    Until(() => task.DRgetNumRecords() == 1);
                    head.Position = 10 / MmPerCount;
                });
                List<FIFORecord[]> records = Retrieve(task, 1);
                Assert.Equal(5, records[0][0].Processed, 3);
                Assert.Equal(10, records[1][0].Processed, 3);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void TaskTransitionsAndTheirErrors()
        {
            using (Head(7))
            {
                var noTask = new CSimMgrLMS();
                // CommandedTrigger with no strap and no task is called without any assertion,
                // while StartSimTask is expected to fail with NullTask.
                noTask.CommandedTrigger();
                Assert.False(noTask.StartSimTask());
                Assert.Equal((int)ErrorMessage.NullTask, CSimManager.ErrorMessageNumber);
                CSimMgrLMS mgr = Strapped(7);
                CSimTask task = mgr.CreateSimTask();
                // With no channel selected, DCsetup fails with error 19. The commanded store and
                // the start then fail with error 17 until an execution count is set.
                Assert.False(task.DCsetup(0, 0));
                Assert.Equal(19, CSimManager.ErrorMessageNumber);
                Assert.True(task.DCsetup(RawAqb, 0));
                Assert.False(task.EVsetCommandedStore());
                Assert.Equal(17, CSimManager.ErrorMessageNumber);
                Assert.False(mgr.StartSimTask());
                Assert.Equal(17, CSimManager.ErrorMessageNumber);
                Assert.True(task.EXsetNumberExec(5));
                Assert.True(task.EVsetCommandedStore());

                Assert.True(mgr.StartSimTask());
                // A second start while running is an illegal transition (15), and changing the
                // execution count mid-run is refused.
                Assert.False(mgr.StartSimTask());
                Assert.Equal("SIM Task Mode Illegal Transition....(15)", mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                Assert.False(task.EXsetNumberExec(3));
                Assert.True(mgr.PauseSimTask());
                Assert.Equal(TaskStatusLMS.TASK_PAUSE, task.MONgetTaskStatus());
                Assert.False(mgr.PauseSimTask());
                Assert.True(mgr.ResumeSimTask());
                Assert.True(mgr.StopSimTask());
                // Stop leaves TASK_ABORT, from which resume and stop are expected to fail with
                // error 15 while a new start succeeds.
                Assert.Equal(TaskStatusLMS.TASK_ABORT, task.MONgetTaskStatus());
                Assert.False(mgr.ResumeSimTask());
                Assert.False(mgr.StopSimTask());
                Assert.Equal(15, CSimManager.ErrorMessageNumber);
                Assert.True(mgr.StartSimTask());
                Assert.True(mgr.DeleteSimTask());
                Assert.False(mgr.StartSimTask());
                Assert.Equal((int)ErrorMessage.NullTask, CSimManager.ErrorMessageNumber);
                // A HOT reset is expected to clear the error and let a new, different task be
                // created.
                Assert.True(mgr.Reset(ResetType.HOT));
                Assert.NotSame(task, mgr.CreateSimTask());
                Assert.Equal((int)ErrorMessage.NoError, CSimManager.ErrorMessageNumber);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void LiveDataReachesMonitorPushAndDiagnosticLists()
        {
            using (Head(8))
            {
                CSimMgrLMS mgr = Strapped(8);
                CSimTask task = Streaming(mgr, RawStatus, Distance);
                FIFORecord[] now = Monitor(task, RawStatus, Distance, 2);
                // 0xC000 is the head's word 16 (powered, no internal error), read back unchanged
                // as the raw status.
                Assert.Equal(0xC000, now[0].Raw);
                Assert.True(now[1].Processed > 0);
                Assert.False(task.MONgetData(RawStatus, Distance, new FIFORecord[2], 1));
                Assert.Equal(23, CSimManager.ErrorMessageNumber);

                mgr.SetLedBlank();
                // The head always sends 0xC000, so bit 0 in 0xC001 after SetLedBlank can only be
                // added on the host side.
                Until(() => Monitor(task, RawStatus, 0, 1)[0].Raw == 0xC001);

                int pushed = 0;
                mgr.XDLaserSWCommunication(data => pushed++);
                Until(() => pushed > 10);

                // After signal indexes 0 and 1, the list from GetDataList is expected to stop
                // growing: its count must match 100 ms later. Index 3 then exposes the same times
                // through GetDiagnoticData.
                task.SetSignal_Index(0);
                task.SetSignal_Index(1);
                Thread.Sleep(100);
                List<double> all = task.GetDataList();
                Thread.Sleep(50);
                int collected = all.Count;
                Thread.Sleep(100);
                Assert.Equal(collected, all.Count);
                task.SetSignal_Index(3);
                List<double> times = null, distances = null;
                task.GetDiagnoticData(ref times, ref distances);
                Assert.NotEmpty(times);
                Assert.Equal(all, times);
                Assert.Equal(times.Count, distances.Count);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void HeadAdministrationReachesTheHead()
        {
            using (LaserHead head = Head(9))
            {
                CSimMgrLMS mgr = Strapped(9);
                // The head serves its .cnf in 1000-byte GET_CNF chunks, flagging the last one; a 5
                // KiB buffer holds the joined text, and length reports its size.
                var cnf = new byte[5 * 1024];
                Assert.True(mgr.ReadLaserCnf(cnf, out int length));
                Assert.Equal(head.Cnf, Encoding.ASCII.GetString(cnf, 0, length));

                // Padding to 1500 characters makes WRITE_CNF take two chunks, 1000 and 500 bytes.
                // Only the last chunk replaces head.Cnf, and it does so on the head's receive
                // thread, hence Until.
                string longCnf = head.Cnf + new string(' ', 1500 - head.Cnf.Length);
                Assert.True(mgr.WriteLaserCnf(Encoding.ASCII.GetBytes(longCnf), longCnf.Length));
                Until(() => head.Cnf == longCnf);
                Assert.True(mgr.ReadLaserCnf(cnf, out length));
                Assert.Equal(1500, length);

                byte[] ini = Encoding.ASCII.GetBytes("INI FROM THE HOST");
                // Command 12 stores the data bytes of the frame as Ini, command 13 returns them,
                // and command 16 copies them to SavedIni.
                Assert.True(mgr.SetLaserIni(ini, ini.Length));
                var read = new byte[ini.Length];
                Assert.True(mgr.GetLaserIni(read, read.Length));
                Assert.Equal(ini, read);
                Assert.True(mgr.SaveLaserIni());
                Assert.Equal(ini, head.SavedIni);

                // Command 10 stores c[9].c[8].c[7].c[6], so addresses travel byte-reversed, and
                // command 11 reverses them back to the same dotted text.
                Assert.Equal(0, mgr.SetIPConfig("127.0.3.9", "255.0.0.0", "127.0.3.1"));
                Assert.Equal(0, mgr.RetrieveIPConfig(out string ip, out string netmask, out string gateway));
                Assert.Equal(new[] { "127.0.3.9", "255.0.0.0", "127.0.3.1" }, new[] { ip, netmask, gateway });
                // An unparsable netmask returns -1 and leaves the stored netmask at 255.0.0.0.
                Assert.Equal(-1, mgr.SetIPConfig("127.0.3.9", "no netmask", "127.0.3.1"));
                Assert.Equal(0, mgr.RetrieveIPConfig(out ip, out netmask, out gateway));
                Assert.Equal("255.0.0.0", netmask);

                // Command 4 sets Serial from bytes 6 and 7, low byte first, on the receive thread,
                // hence the wait.
                mgr.SetLaserSerialNo(4321);
                Until(() => head.Serial == 4321);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void HotResetZeroesTheDistance()
        {
            using (LaserHead head = Head(12, 0))
            {
                // 100000 counts × MmPerCount ≈ 7.910 mm.
                head.Position = 100000;
                CSimMgrLMS mgr = Strapped(12);
                CSimTask task = Streaming(mgr, 0, Distance);
                Assert.Equal(100000 * MmPerCount, Monitor(task, 0, Distance, 1)[0].Processed, 3);
                Assert.True(mgr.Reset(ResetType.HOT));
                // At velocity 0 the head's Position never changes, so a distance near zero means
                // the host re-zeroed its own reference.
                Until(() => Math.Abs(Monitor(task, 0, Distance, 1)[0].Processed) < 1e-9);
                Assert.True(mgr.Reset(ResetType.COLD));

                // A ResetType value of 3 is expected to fail with APILMSControllerReset, and the
                // next CreateSimTask to report TaskNotCreated.
                Assert.False(mgr.Reset((ResetType)3));
                Assert.Equal((int)ErrorMessage.APILMSControllerReset, CSimManager.ErrorMessageNumber);
                mgr.CreateSimTask();
                Assert.Equal((int)ErrorMessage.TaskNotCreated, CSimManager.ErrorMessageNumber);
                mgr.Unstrap();
                Assert.False(mgr.Reset(ResetType.COLD));
                Assert.Equal((int)ErrorMessage.UnstrappedInController, CSimManager.ErrorMessageNumber);
            }
        }

        [Fact]
        public void PoweredHeadLatchesTheBracketReferenceAfter200AmbientUpdates()
        {
            using (Head(14))
            {
                CSimMgrLMS mgr = Strapped(14);
                CSimTask task = mgr.CreateSimTask();
                EnvironmentConfig sensors = Environment();
                // & binds tighter than |, so USE_MAN_AIR_INFO is cleared first and then the two
                // sensor flags are added.
                sensors.ControlSwitch = sensors.ControlSwitch & ~APIDataTypes.USE_MAN_AIR_INFO
                    | APIDataTypes.USE_SENSOR_AIR_INFO | APIDataTypes.USE_SENSOR_AIRPRESS_INFO;
                Assert.True(mgr.TaskEnvironment(sensors));
                mgr.RestartDataTransfer();
                Housekeeping housekeeping = ((CSimTaskLMS)task).housekeeping;
                // ImbStartTemp above -100 shows the reference has latched; this wait allows 30 s
                // instead of the default 10 s.
                Until(() => housekeeping.ImbStartTemp > -100, 30000);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void FrameSplitAcrossTwoReadsIsDecoded()
        {
            // The frame is 7E 5D, bytes 2..19 holding the values 2..19, then the big-endian sum of
            // the first 20 bytes: 126 + 93 + 189 = 408, giving 0x01 0x98.
            var channel = new LaserCom.FrameCheckByte(22);
            var frame = new byte[22];
            frame[0] = 0x7E;
            frame[1] = 0x5D;
            for (int i = 2; i < 20; i++) frame[i] = (byte)i;
            int sum = frame.Take(20).Sum(b => b);
            frame[20] = (byte)(sum >> 8);
            frame[21] = (byte)sum;
            // The first 9 bytes hold no whole frame (0), and the other 13 complete it (1), so the
            // decoder has to keep partial bytes between calls.
            Assert.Equal(0u, channel.ByteStreamDecode(frame.Take(9).ToArray(), 9));
            Assert.Equal(1u, channel.ByteStreamDecode(frame.Skip(9).ToArray(), 13));
        }

        [Fact]
        public void FilteredDistanceIsTheWindowMeanUnlessTheFilterIsOff()
        {
            using (Head(11))
            {
                CSimMgrLMS mgr = Strapped(11);
                CSimTask task = Streaming(mgr, 0, Distance | Filtered);
                foreach (bool filter in new[] { true, false })
                {
                    Assert.True(mgr.TaskEnvironment(Environment(filter)));
                    Thread.Sleep(100);
                    // DCsetup is repeated after each TaskEnvironment, and a 0.5 ms timer stores
                    // about one record per head sample.
                    Assert.True(task.DCsetup(0, Distance | Filtered));
                    Assert.True(task.EXsetNumberExec(60));
                    Assert.True(task.EVsetTimerStore(0.5));
                    Run(mgr);
                    List<FIFORecord[]> records = Retrieve(task, 2);
                    var outputs = new List<double>();
                    foreach (FIFORecord[] r in records)
                    {
                        // Neighbouring records can repeat a distance, so only a change counts as a
                        // new output.
                        if (outputs.Count == 0 || outputs[outputs.Count - 1] != r[0].Processed)
                            outputs.Add(r[0].Processed);
                        // With the filter on and at least four distinct outputs, the filtered
                        // value must equal their mean; before that it is compared with itself.
                        // With the filter off it must equal the distance.
                        double expected = !filter ? r[0].Processed
                            : outputs.Count >= 4 ? outputs.Skip(outputs.Count - 4).Average() : r[1].Processed;
                        Assert.Equal(expected, r[1].Processed, 9);
                    }
                    Assert.True(outputs.Count > 10);
                }
                mgr.Unstrap();
            }
        }
    }
}
