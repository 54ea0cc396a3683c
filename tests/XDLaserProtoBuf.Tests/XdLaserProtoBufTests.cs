/*
 * Tests PSimMgrLMS, its CSimTask and the lower command layer (UdpComm, DataProcessingLayer,
 * XDCommand) against ProtoLaser from the aliased stub assembly. Each test that needs a laser gives
 * it its own loopback address, so sockets from different tests never meet. The usual order is to
 * open the laser, strap the manager to its address, configure or create a task, drive it, and
 * unstrap. Until polls laser and task state because those change on other threads. The last test
 * needs no network: it feeds framed bytes straight into a DataProcessingLayer.
 */
extern alias stub;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using NordeRio;
using XDLaserProtoBuf;
using XdLaserComm;
using Xunit;
using ProtoLaser = stub::ProtoLaserStub.ProtoLaser;

namespace Tests
{
    public class XdLaserProtoBufTests
    {
        /// <summary>
        /// Checks every 10 ms for up to 5 seconds, then asserts once more so a late success still
        /// passes.
        /// </summary>
        static void Until(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 5)
                Thread.Sleep(10);
            Assert.True(done());
        }

        [Fact]
        public void StrapsUnstrapsAndStrapsAgain()
        {
            // The laser is disposed when the block ends, after the manager has unstrapped.
            using (new ProtoLaser("127.0.9.1"))
            {
                var mgr = new PSimMgrLMS();
                // Strapping again after an unstrap must succeed, so Unstrap fully releases the
                // port.
                Assert.True(mgr.Strap("127.0.9.1"));
                Assert.True(mgr.Unstrap());
                Assert.True(mgr.Strap("127.0.9.1"));
                Assert.True(mgr.Unstrap());
            }
        }

        [Fact]
        public void StrapWithoutLaserFails()
        {
            var mgr = new PSimMgrLMS();
            Assert.False(mgr.Strap("127.0.9.2"));
            Assert.False(mgr.IsPortStrapped);
            Assert.NotEmpty(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
        }

        [Fact]
        public void ConfigReadsTheSerialAndStartsTheStream()
        {
            using (var laser = new ProtoLaser("127.0.9.3") { Serial = 1234 })
            {
                var mgr = new PSimMgrLMS();
                Assert.True(mgr.Strap("127.0.9.3"));
                // Config must also start the laser's data transfer, and the serial is then
                // reported as the text form of Serial.
                Assert.NotNull(mgr.Config("laser.cnf"));
                Until(() => laser.Transfer);
                Assert.Equal("1234", mgr.GetSerialNumber());
                Assert.Equal("T6D", mgr.GetModelNumber());
                mgr.Unstrap();
            }
        }

        [Fact]
        public void TaskRecordsTheDecodedStream()
        {
            using (var laser = new ProtoLaser("127.0.9.4"))
            {
                var mgr = new PSimMgrLMS();
                Assert.True(mgr.Strap("127.0.9.4"));
                mgr.Config("laser.cnf");
                Until(() => laser.Transfer);
                CSimTask task = mgr.CreateSimTask();
                // The task records two data types, executes twice and stores on each commanded
                // trigger, so two triggers 100 ms apart bring it to TASK_COMPLETE.
                Assert.True(task.DCsetup(APIDataTypes.rAQB, APIDataTypes.pLaserDistance));
                Assert.True(task.EXsetNumberExec(2));
                Assert.True(task.EVsetCommandedStore());
                Assert.True(mgr.StartSimTask());
                mgr.CommandedTrigger();
                Thread.Sleep(100);
                mgr.CommandedTrigger();
                Until(() => task.MONgetTaskStatus() == TaskStatusLMS.TASK_COMPLETE);
                var first = new FIFORecord[2];
                var second = new FIFORecord[2];
                // The last argument selects which execution's records are read. Raw is Processed
                // times 1000 within 1, so a Processed of 1.5 needs a Raw from 1499 to 1501.
                Assert.True(task.DRretrieveRecord(first, 2, 0));
                Assert.True(task.DRretrieveRecord(second, 2, 1));
                Assert.InRange(first[0].Raw - first[1].Processed * 1000, -1, 1);
                Assert.True(second[1].Processed > first[1].Processed);

                // The time stamp: 10 ms between the stand-in's frames.
                double rate = 0;
                // Run on a separate task with a 5-second wait, so a hanging call fails the test
                // instead of blocking it.
                Assert.True(Task.Run(() => task.GetDeviceRate(out rate)).Wait(5000));
                Assert.InRange(rate, 5, 30);

                // A HOT reset increments the laser's reset count; stopping and restarting the
                // transfer toggles laser.Transfer off and back on.
                Assert.True(mgr.Reset(ResetType.HOT));
                Until(() => laser.Resets == 1);
                mgr.StopDataTransfer();
                Until(() => !laser.Transfer);
                mgr.RestartDataTransfer();
                Until(() => laser.Transfer);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void TaskEnvironmentSendsTheDeadPathAndTheWeatherStationState()
        {
            using (var laser = new ProtoLaser("127.0.9.7"))
            {
                var mgr = new PSimMgrLMS();
                Assert.True(mgr.Strap("127.0.9.7"));
                mgr.CreateSimTask();
                // The same unit flags go into both settings, so only the air-data source changes
                // between the two calls.
                const uint units = APIDataTypes.LINEAR_METRIC | APIDataTypes.TEMP_CELSIUS | APIDataTypes.AIR_PRESSURE_METRIC;
                var env = new EnvironmentConfig
                {
                    ControlSwitch = APIDataTypes.USE_SENSOR_AIR_INFO | APIDataTypes.USE_SENSOR_AIRPRESS_INFO | units,
                    Dead_Path_Distance = 250, MaterialCoefficient = 11.5,
                    Man_AirTemperature = 20, Man_AirPressure = 760, Man_RelativeHumidity = 50, Man_MatTemperature = 20,
                };
                // With the sensor flags, the laser gets dead path 250 and weather station 1; with
                // the manual flags below, the weather station goes back to 0.
                Assert.True(mgr.TaskEnvironment(env));
                Until(() => laser.DeadPath == 250 && laser.WeatherStation == 1);

                env.ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_AIRPRESS_INFO | units;
                Assert.True(mgr.TaskEnvironment(env));
                Until(() => laser.WeatherStation == 0);
                mgr.Unstrap();
            }
        }

        [Fact]
        public void CommandLayerConnectsAndReadsTheSerial()
        {
            using (new ProtoLaser("127.0.9.5") { Serial = 777 })
            {
                var comm = new UdpComm();
                var layer = new DataProcessingLayer();
                layer.GetUdpComObject(comm);
                var cmd = new XDCommand();
                cmd.GetUdpComObject(comm);
                cmd.GetDataProcessObject(layer);
                uint serial = 0;
                // The callback stores the serial the layer decodes, so the wait below can see 777.
                layer.UpdateSerialNo = s => serial = s;
                // Queued back to back before the link is up: each must leave as its own frame.
                cmd.SendConnectLaserCmd(false);
                cmd.SendGetSerialNumCmd();
                // Connect returns a task; Result blocks until the link is up.
                Assert.Equal(0, cmd.Connect("127.0.9.5").Result);
                Until(() => layer.IsConnected() && serial == 777);
                // Sending the command with true makes the layer report disconnected.
                cmd.SendConnectLaserCmd(true);
                Until(() => !layer.IsConnected());
                comm.DisConnect();
            }
        }

        [Fact]
        public void FrameWithWrongMagicLengthOrChecksumIsDropped()
        {
            var reply = new Response { MsgType = XdMsgType.XdCmdResponse, CmdID = CtrlCmdID.Connect, ErrCode = 0 };
            reply.RetValue.Add(1);
            // Values enough that the payload's byte sum passes 65535, so the 16-bit checksum wraps.
            for (int i = 0; i < 100; i++)
                reply.RetValue.Add(uint.MaxValue);
            // Frame builds the exact bytes the laser sends for this response, which the corrupted
            // copies start from.
            byte[] good = ProtoLaser.Frame(reply);
            var layer = new DataProcessingLayer();

            // Each copy differs from the good frame in one byte, and all three must be dropped, so
            // the layer stays disconnected.
            byte[] badSum = (byte[])good.Clone();
            badSum[4]++;
            byte[] badLength = (byte[])good.Clone();
            badLength[2]++;
            byte[] badMagic = (byte[])good.Clone();
            badMagic[0]++;
            layer.ParserRecvFram(badSum, badSum.Length);
            layer.ParserRecvFram(badLength, badLength.Length);
            layer.ParserRecvFram(badMagic, badMagic.Length);
            Assert.False(layer.IsConnected());

            // The unaltered frame alone connects the layer, which shows the rejections came from
            // the changed bytes.
            layer.ParserRecvFram(good, good.Length);
            Assert.True(layer.IsConnected());
        }
    }
}
