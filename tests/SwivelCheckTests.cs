/*
 * Tests drive SwivelCheckDevice against a StandInChecker started in-process, each test on its own
 * loopback address. A Session starts the checker and connects the device. Every task result the
 * device reports goes through the connect callback into one blocking queue. After each call that
 * queues a task, Run takes the next result and checks its task mode and success. Assertions then
 * read either the device's polled real-time record or the command codes and payloads the checker
 * logged. Both of these update on other threads, so they are awaited with Eventually.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using SwivelCheck;
using SwivelCheck.Common;
using SwivelCheckStub;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SwivelCheckDevice against the stand-in checker started in-process; each test on its own
    /// loopback address.
    /// </summary>
    public class SwivelCheckTests
    {
        /// <summary>
        /// Shorthand for the success code, compared against every ErrorType a call returns and used
        /// as the default reply of the result callback.
        /// </summary>
        const ErrorType Ok = ErrorType.ErrorType_Success;

        /// <summary>
        /// Checks the condition up to 500 times with 10 ms sleeps, so it waits about five seconds.
        /// It then asserts once more, so a condition that never holds fails the test instead of
        /// passing silently.
        /// </summary>
        internal static void Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++) Thread.Sleep(10);
            Assert.True(condition());
        }

        /// <summary>A stand-in on address and a device connected to it.</summary>
        class Session : IDisposable
        {
            public readonly StandInChecker Stub;
            public readonly SwivelCheckDevice Device = new SwivelCheckDevice();
            /// <summary>
            /// Results arrive here in callback order and Run takes them one at a time, so a result
            /// no Run has taken is handed to the next Run instead.
            /// </summary>
            public readonly BlockingCollection<TaskResult> Results = new BlockingCollection<TaskResult>();
            /// <summary>
            /// Runs inside the device callback before the result is queued. Tests replace it to
            /// start a follow-up task from within the callback, and its return value is kept in
            /// FromCallback.
            /// </summary>
            public Func<TaskResult, ErrorType> OnResult = r => Ok;
            public ErrorType FromCallback = Ok;

            /// <summary>
            /// The serial number is handed to the checker, and the test using 27001 reads it back
            /// through GetDeviceSerialNumber.
            /// </summary>
            public Session(string address, uint serial = 9700)
            {
                Stub = new StandInChecker(address, serial);
                Stub.Start();
                // The callback given to Connect is the one that receives every later task result,
                // so all results in this class reach Results through it.
                Run(Device.Connect((r, p) => { FromCallback = OnResult(r); Results.Add(r); }, address), TaskMode.TaskMode_Connect);
                // Waiting for the three logged codes means each test starts from a settled log, so
                // a test indexing Codes() sees exactly three entries before its own commands.
                Eventually(() => Record() != null && Stub.Codes().Count == 3);   // index search, encoder mode, jog to 0
            }

            /// <summary>
            /// queued is the status returned by the call that queued the task. A non-Ok status
            /// fails at once instead of waiting 20 seconds for a result that is not coming. The
            /// task-mode check catches a result that is left over or out of order.
            /// </summary>
            public TaskResult Run(ErrorType queued, TaskMode task)
            {
                Assert.Equal(Ok, queued);
                Assert.True(Results.TryTake(out TaskResult result, 20000));
                Assert.Equal(task, result.task);
                Assert.True(result.success);
                return result;
            }

            /// <summary>
            /// Asserts the poll succeeded, so a Session whose device is not connected fails here
            /// rather than returning an empty record.
            /// </summary>
            public SwivelCheckRealTimeData Record()
            {
                Assert.Equal(Ok, Device.GetReatTimeData(out SwivelCheckRealTimeData data));
                return data;
            }

            /// <summary>
            /// The device is disconnected before the checker stops listening.
            /// </summary>
            public void Dispose()
            {
                Device.Disconnect();
                Stub.Stop();
            }
        }

        [Fact]
        public void ConnectReportsThroughTheCallbackAndDisconnectTwiceIsHarmless()
        {
            using (var s = new Session("127.0.10.1"))
            {
                Assert.True(s.Device.IsDeviceConnected());
                // These are the codes logged during the constructor's wait, in the order the
                // checker received them.
                Assert.Equal(new byte[] { 0xF0, 0xF0, 0x01 }, s.Stub.Codes());
                Assert.Equal(Ok, s.Device.Disconnect());
                // A second Disconnect on a device that is already disconnected still returns Ok.
                Assert.Equal(Ok, s.Device.Disconnect());
                Assert.False(s.Device.IsDeviceConnected());
            }
        }

        [Fact]
        public void WithoutACheckerOrCallbackNothingRuns()
        {
            var device = new SwivelCheckDevice();
            // The null callback is rejected straight away. The calls after it fail with
            // DeviceNotConnected because no connection exists.
            Assert.Equal(ErrorType.ErrorType_InvalidCallbackParameter, device.Connect(null, "127.0.10.2"));
            Assert.Equal(ErrorType.ErrorType_DeviceNotConnected, device.JogTo(1f));
            Assert.Equal(ErrorType.ErrorType_DeviceNotConnected, device.GetReatTimeData(out _));
            Assert.Equal(ErrorType.ErrorType_DeviceNotConnected, device.StartOrStopRealTimeDataDump(true));
            Assert.Equal(ErrorType.ErrorType_DeviceNotConnected, device.GetSignalQuality(out _));

            var results = new BlockingCollection<TaskResult>();
            // Connect returns Ok because it only queues the attempt. The missing checker shows up
            // later as a failed result with TaskOperationTimeout.
            Assert.Equal(Ok, device.Connect((r, p) => results.Add(r), "127.0.10.2"));   // no stand-in there
            Assert.True(results.TryTake(out TaskResult result, 20000));
            Assert.False(result.success);
            Assert.Equal(ErrorType.ErrorType_TaskOperationTimeout, result.error_code);
            Assert.False(device.IsDeviceConnected());

            // A checker whose data port is closed fails the connect.
            var commandOnly = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse("127.0.10.2"), StandInChecker.CommandPort);
            // Only the command port listens, so the command connection can be accepted while the
            // real-time data port connection fails.
            commandOnly.Start();
            try
            {
                Assert.Equal(Ok, device.Connect((r, p) => results.Add(r), "127.0.10.2"));
                Assert.True(results.TryTake(out result, 20000));
                Assert.Equal(ErrorType.ErrorType_FailedToConnectToRealTimeDataPort, result.error_code);
                Assert.False(device.IsDeviceConnected());
            }
            finally
            {
                // Disconnect runs before the listener stops, even when an assertion above has
                // failed.
                device.Disconnect();
                commandOnly.Stop();
            }
        }

        [Fact]
        public void LiveDataComesByPollAndCallbackWithTheSignalQuality()
        {
            using (var s = new Session("127.0.10.3"))
            {
                var records = new BlockingCollection<SwivelCheckRealTimeData>();
                // A callback that throws once does not end the sampling.
                int calls = 0;
                // The first call throws and is not added, so records receives records only from
                // the second call onwards.
                Assert.Equal(Ok, s.Device.SetRealTimeCallback((d, p) =>
                {
                    if (calls++ == 0)
                        throw new InvalidOperationException("first record");
                    records.Add(d);
                }));
                Assert.True(records.TryTake(out SwivelCheckRealTimeData pushed, 5000));
                SwivelCheckRealTimeData polled = s.Record();
                // These values are fixed by the StandInChecker, and the sin and cos fields come
                // from sbyte fields of the record.
                Assert.Equal(1.5f, polled.level_);
                Assert.Equal(3400f, polled.level_raw_bits_);
                Assert.Equal(new sbyte[] { 10, 20, 30, 40 }, new[] { polled.sin1_, polled.cos1_, polled.sin2_, polled.cos2_ });
                Assert.Equal(OperationMode.OperationMode_Encoder, polled.op_mode_);
                // The record polled after the pushed one is at least as new, so time stamps do not
                // go backwards.
                Assert.True(polled.time_stamp_ >= pushed.time_stamp_);
                Assert.Equal(Ok, s.Device.GetSignalQuality(out int signal));
                Assert.Equal(10, signal);
            }
        }

        [Fact]
        public void MotionFollowsTheJogsAndHome()
        {
            using (var s = new Session("127.0.10.4"))
            {
                ErrorType first = s.Device.JogBy(3f);
                // While the first JogBy task is still unfinished, a second task is refused. Run
                // then collects the first task's result.
                Assert.Equal(ErrorType.ErrorType_OtherTaskRunning, s.Device.JogBy(1f));   // a second task while one runs
                s.Run(first, TaskMode.TaskMode_JogBy);
                Eventually(() => s.Record().encoder_ == 3.0);
                Assert.Equal(3f, s.Stub.Encoder);
                // Homing at encoder 3 makes 3.0 the encoder reset value read back below.
                s.Run(s.Device.Home(), TaskMode.TaskMode_Home);
                Assert.Equal(Ok, s.Device.GetEncoderResetValue(out double reset));
                Assert.Equal(3.0, reset);

                // A task started from the callback of the one before is accepted.
                s.OnResult = r => r.task == TaskMode.TaskMode_JogTo ? s.Device.LevelJogTo(2f) : Ok;
                s.Run(s.Device.JogTo(10f), TaskMode.TaskMode_JogTo);
                Assert.Equal(Ok, s.FromCallback);
                // The LevelJogTo was queued inside the callback and its status was already checked
                // through FromCallback, so Ok is passed only to collect its result.
                s.Run(Ok, TaskMode.TaskMode_LevelJogTo);
                Eventually(() => s.Record().encoder_ == 10.0);
                // The device reports 10 while the checker holds 13, which is 10 plus the reset
                // value 3.
                Assert.Equal(13f, s.Stub.Encoder);                                           // relative to home
                // LevelJogTo(2f) is logged under code 0x06 with the four bytes of the float 2.
                Eventually(() => s.Stub.LastPayload(0x06)?.SequenceEqual(BitConverter.GetBytes(2f)) == true);

                s.Run(s.Device.SetEncoderCommand(1.5f), TaskMode.TaskMode_EncoderCommand);
                Eventually(() => s.Stub.LastPayload(0x0C) != null);
                // JogToWhenDwelling returns a float rather than an ErrorType and queues a JogTo,
                // whose result Run(Ok) collects. The checker then ends at 7, which is 4 plus the
                // reset 3.
                Assert.Equal(4f, s.Device.JogToWhenDwelling(4f));
                s.Run(Ok, TaskMode.TaskMode_JogTo);
                Eventually(() => s.Stub.Encoder == 7f);
            }
        }

        [Fact]
        public void ServoAndSetupCommandsSendTheirOwnCodes()
        {
            using (var s = new Session("127.0.10.5"))
            {
                // Each case pairs a call with its expected task mode, command code and payload
                // bytes in BitConverter's machine byte order. Ints and floats are four bytes, and
                // the two enum calls send 3 and 2 as four-byte values. SetLissajousCurveData sends
                // a single byte, and SetPIDControlMode is expected to send four zero bytes.
                var cases = new (Func<ErrorType> call, TaskMode task, byte code, byte[] payload)[]
                {
                    (() => s.Device.SetEncoderPGain(11), TaskMode.TaskMode_SetEncoderPGain, 0x03, BitConverter.GetBytes(11)),
                    (() => s.Device.SetEncoderIGain(12), TaskMode.TaskMode_SetEncoderIGain, 0x04, BitConverter.GetBytes(12)),
                    (() => s.Device.SetEncoderDGain(13), TaskMode.TaskMode_SetEncoderDGain, 0x05, BitConverter.GetBytes(13)),
                    (() => s.Device.SetLevelPGain(14), TaskMode.TaskMode_LevelPGain, 0x07, BitConverter.GetBytes(14)),
                    (() => s.Device.SetLevelIGain(15), TaskMode.TaskMode_LevelIGain, 0x08, BitConverter.GetBytes(15)),
                    (() => s.Device.SetLevelDGain(16), TaskMode.TaskMode_LevelDGain, 0x09, BitConverter.GetBytes(16)),
                    (() => s.Device.SetTachGain(1.25f), TaskMode.TaskMode_TachGain, 0x0B, BitConverter.GetBytes(1.25f)),
                    (() => s.Device.SetMotorOPMode(1f), TaskMode.TaskMode_MotorOPMode, 0x0A, BitConverter.GetBytes(1f)),
                    (() => s.Device.SetManualMotorDriveStrength(0.5f), TaskMode.TaskMode_MotorDriveStrength, 0x0D, BitConverter.GetBytes(0.5f)),
                    (() => s.Device.SetOPMode(OperationMode.OperationMode_Level), TaskMode.TaskMode_SetOPMode, 0xF0, new byte[] { 3, 0, 0, 0 }),
                    (() => s.Device.SetPhysicalSetup(PhysicalSetup.PhysicalSetup_Shank), TaskMode.TaskMode_SetPhysicalSetup, 0xF1, new byte[] { 2, 0, 0, 0 }),
                    (() => s.Device.SetLissajousCurveData(true), TaskMode.TaskMode_SetSendLissajousCurveData, 0x20, new byte[] { 1 }),
                    (() => s.Device.SetEnc1SinOff(5), TaskMode.TaskMode_SetENC1SINOFF, 0x11, BitConverter.GetBytes(5)),
                    (() => s.Device.SetEnc1CosOff(6), TaskMode.TaskMode_SetENC1COSOFF, 0x10, BitConverter.GetBytes(6)),
                    (() => s.Device.SetEnc2SinOff(7), TaskMode.TaskMode_SetENC2SINOFF, 0x13, BitConverter.GetBytes(7)),
                    (() => s.Device.SetEnc2CosOff(8), TaskMode.TaskMode_SetENC2COSOFF, 0x12, BitConverter.GetBytes(8)),
                    (() => s.Device.SetPIDControlMode(1f), TaskMode.TaskMode_PIDControlMode, 0x0E, new byte[4]),
                };
                foreach (var c in cases)
                {
                    // Taking the log length before the call makes Codes()[before] the first code
                    // this call added.
                    int before = s.Stub.Codes().Count;
                    s.Run(c.call(), c.task);
                    Eventually(() => s.Stub.Codes().Count > before);
                    Assert.Equal(c.code, s.Stub.Codes()[before]);
                    Assert.Equal(c.payload, s.Stub.LastPayload(c.code));
                }
            }
        }

        [Fact]
        public void AveragedPointsCarryMeanAndSpreadOfEachValue()
        {
            using (var s = new Session("127.0.10.6"))
            {
                s.Run(s.Device.JogTo(2f), TaskMode.TaskMode_JogTo);
                Eventually(() => s.Record().encoder_ == 2.0);
                TaskResult encoder = s.Run(s.Device.GetAveragedEncoderData(1), TaskMode.TaskMode_SinglePointEncoder);
                // The device stays at encoder 2 throughout, so the task parameters are a mean of
                // 2.0 and a spread of 0.0.
                Assert.Equal(new[] { 2.0, 0.0 }, encoder.task_parameters);

                s.Device.DumpRawDataWhenSamplingSinglePoint(true);
                TaskResult both = s.Run(s.Device.GetAveragedLevelAndEncoderData(1), TaskMode.TaskMode_SinglePointLevelEncoder);
                // The first three pairs are mean and spread of the encoder (2), the level (1.5)
                // and the raw level bits (3400).
                Assert.Equal(new[] { 2.0, 0.0, 1.5, 0.0, 3400.0, 0.0, 0.0, 0.0, 2.0 }, both.task_parameters);
                // The number of dumped raw samples depends on timing, so only a range is checked.
                Assert.InRange(s.Device.GetSingPointDumpRawDataList().Count, 2, 11);
                // A measurement too short for any sample still reports.
                s.Run(s.Device.GetAveragedLevelAndEncoderData(0), TaskMode.TaskMode_SinglePointLevelEncoder);
            }
        }

        [Fact]
        public void RealTimeDumpWritesTheCsvFile()
        {
            using (var s = new Session("127.0.10.7"))
            {
                // Listing the existing CSV files first lets Except isolate the one this dump
                // creates. Single fails if there are none or several new files.
                string[] before = Directory.GetFiles(".", "SW_RealTime_*.csv");
                Assert.Equal(Ok, s.Device.StartOrStopRealTimeDataDump(true));
                Thread.Sleep(300);
                Assert.Equal(Ok, s.Device.StartOrStopRealTimeDataDump(false));
                string file = Directory.GetFiles(".", "SW_RealTime_*.csv").Except(before).Single();
                string[] lines = File.ReadAllLines(file);
                // The file is deleted before the assertions, so it is removed even when they fail.
                File.Delete(file);
                Assert.StartsWith("   Timestamp,     Encoder", lines[0]);
                // More than five lines means the header plus more than four sampled rows from the
                // 300 ms window.
                Assert.True(lines.Length > 5);
                // The fifth field of the first data row holds the level_raw_bits_ value 3400,
                // padded like the header.
                Assert.Equal("3400", lines[1].Split(',')[4].Trim());
            }
        }

        [Fact]
        public void ReceiveFromASilentPeerEndsAtTheTimeout()
        {
            // Port 0 lets the operating system pick a free port. The listener never accepts or
            // sends, so the client connects but receives nothing.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse("127.0.10.11"), 0);
            listener.Start();
            try
            {
                var socket = new SimpleTCPClientSocket();
                Assert.True(socket.Connect("127.0.10.11", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, 200));
                // The test passes if Recv returns within five seconds, meaning the socket's own
                // receive timeout ends the call. The bytes received are not checked.
                Assert.True(System.Threading.Tasks.Task.Run(() => socket.Recv(new byte[4], 4, System.Net.Sockets.SocketFlags.None)).Wait(5000));
                socket.Close();
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void SerialNumberPicksTheWideFrameLayout()
        {
            using (var s = new Session("127.0.10.8", 27001))
            {
                s.Run(s.Device.JogBy(2.5f), TaskMode.TaskMode_JogBy);
                Assert.Equal(Ok, s.Device.GetDeviceSerialNumber(out uint sn));
                Assert.Equal(27001u, sn);
                // After the jog, encoder and level both read their expected values from the frames
                // of this serial number.
                Eventually(() => s.Record().encoder_ == 2.5 && s.Record().level_ == 1.5f);
            }
        }

        [Fact]
        public void LaserDataIsMergedIntoTheRecords()
        {
            using (var s = new Session("127.0.10.9"))
            {
                // LaserStatus__ is given as 1f, which is read back below as
                // XDLaserStatus_WarmingUp.
                Assert.Equal(Ok, s.Device.SetRealTimeDataFromMTC(new XDLaserRealTime { AngleA_ = 1.25f, AngleB_ = -0.5f, LaserDistance_ = 100f, LaserStatus__ = 1f, strx_ = 0.1f }));
                // The laser values reach the records on a later sample, so this waits for the
                // first field before checking the rest.
                Eventually(() => s.Record().xdlaser_angle_A_ == 1.25f);
                SwivelCheckRealTimeData record = s.Record();
                Assert.Equal(-0.5f, record.xdlaser_angle_B_);
                Assert.Equal(100f, record.xdlaser_laser_distance_);
                Assert.Equal(0.1f, record.xdlaser_laser_strx_);
                Assert.Equal(XDLaserStatus.XDLaserStatus_WarmingUp, record.xd_laser_status_);
            }
        }
    }
}
