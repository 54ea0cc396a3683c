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
        const string Cnf = "sample.cnf";
        const long RawAqb = APIDataTypes.rAQB, RawStatus = APIDataTypes.rLaserStatus;
        const long Distance = APIDataTypes.pLaserDistance, Filtered = APIDataTypes.pFilteredLaserDistance;
        /// <summary>mm a count: wavelength / 8 × the air index at 20 °C, 760 mmHg, 50 %.</summary>
        const double MmPerCount = 0.000632991 / 8 * 0.99973;

        static LaserHead Head(int octet, double velocity = 10) =>
            new LaserHead("127.0.3." + octet, Cnf) { Velocity = velocity };

        static CSimMgrLMS Strapped(int octet)
        {
            var mgr = new CSimMgrLMS();
            Assert.True(mgr.Strap("127.0.3." + octet), mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
            Assert.NotNull(mgr.Config(Cnf));
            return mgr;
        }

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
        static CSimTask Streaming(CSimMgrLMS mgr, long raw, long processed, bool filter = true)
        {
            CSimTask task = mgr.CreateSimTask();
            Assert.True(mgr.TaskEnvironment(Environment(filter)));
            mgr.RestartDataTransfer();
            Assert.True(task.DCsetup(raw, processed));
            Until(() => Monitor(task, 0, Distance, 1)[0].Processed > 0);
            return task;
        }

        static FIFORecord[] Monitor(CSimTask task, long raw, long processed, int size)
        {
            var record = new FIFORecord[size];
            Assert.True(task.MONgetData(raw, processed, record, size));
            return record;
        }

        static void Until(Func<bool> condition, int ms = 10000)
        {
            for (int waited = 0; !condition(); waited += 20)
            {
                Assert.True(waited < ms, "timed out");
                Thread.Sleep(20);
            }
        }

        static List<FIFORecord[]> Run(CSimMgrLMS mgr, int size, Action trigger = null)
        {
            Assert.True(mgr.StartSimTask());
            trigger?.Invoke();
            Until(() => mgr.SimTask.MONgetTaskStatus() == TaskStatusLMS.TASK_COMPLETE);
            var records = new List<FIFORecord[]>();
            for (int i = mgr.SimTask.DRgetNumRecords(); i > 0; i--)
            {
                var r = new FIFORecord[size];
                Assert.True(mgr.SimTask.DRretrieveRecord(r, size, records.Count));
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
                Assert.Equal("1234", mgr.GetSerialNumber());
                Assert.Equal("3D-01", mgr.GetModelNumber());
                Assert.Equal(1, mgr.GetDeviceMode());
                Assert.Equal("Laser", mgr.GetSensorType());
                Assert.Equal("Stand-In-Owner", mgr.GetLicenseOwner());
                Assert.Equal("2024-05-17", mgr.GetSysCalibrationDate());
                Assert.True(mgr.Unstrap());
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
                head.Cnf = head.Cnf.Replace("Stand-In-Owner", "Owner-In-Head");
                var mgr = new CSimMgrLMS();
                Assert.True(mgr.Strap("127.0.3.3"));
                LaserCNF fromFile = mgr.Config(Cnf);
                Assert.Equal(0.000632991, fromFile.WaveLength);
                Assert.Equal(4u, fromFile.HardwareVersion);
                Assert.Equal("Stand-In-Owner", fromFile.LicenseOwner);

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
                List<FIFORecord[]> records = Run(mgr, 2, () =>
                {
                    for (int i = 0; i < 3; i++) { mgr.CommandedTrigger(); Thread.Sleep(30); }
                });

                Assert.Equal(3, records.Count);
                Assert.True(records[2][0].Raw > records[0][0].Raw);
                foreach (FIFORecord[] r in records)
                    Assert.InRange(r[1].Processed / r[0].Raw, MmPerCount * 0.9999, MmPerCount * 1.0001);

                Assert.False(task.DRretrieveRecord(new FIFORecord[2], 2, 3));
                Assert.Equal(25, CSimManager.ErrorMessageNumber);
                mgr.Unstrap();
            }
        }
    }
}
