/*
 * Runs RenmeNo.SwivelCheck through its SwivelCheckInterface against an in-process StandInChecker
 * on the same loopback address, from connect to disconnect. Task results come back on a callback
 * that copies each result into a blocking collection. The run helper pairs every task call with
 * the next result in that collection. Realtime records are both pushed through a delegate and
 * polled with GetRealTimeData, and the checks compare encoder, level, mode and XD laser fields
 * against values the test itself set or moved.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using RenmeNo;
using SwivelCheckStub;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The swivel checker through 005's interop face, against the in-process stand-in.
    /// </summary>
    public class RenmeNoTests
    {
        [Fact]
        public void InteropFaceRunsTheDeviceWithCdeclCallbacksAndStructs()
        {
            // Made before the checker is started, so the first JogTo meets no device.
            SwivelCheckInterface face = new RenmeNo.SwivelCheck("127.0.10.10");
            Assert.Equal(12, face.JogTo(1f));   // device not connected

            var results = new BlockingCollection<Tuple<TaskMode, bool, double[]>>();
            // The callback copies task_parameters_size doubles out of the unmanaged pointer while
            // still inside the call and queues task, success and values for the test thread.
            TaskUpdateCallBack callBack = (ref TaskResult r, IntPtr caller) =>
            {
                var values = new double[r.task_parameters_size];
                Marshal.Copy(r.task_parameters, values, 0, values.Length);
                results.Add(Tuple.Create(r.task, r.success, values));
            };
            // run asserts the call's immediate return is 0, then waits up to 20 seconds for the
            // next queued result and checks its mode and success. Results are consumed in order,
            // so a leftover result from an earlier task would fail the mode check.
            Func<int, TaskMode, double[]> run = (queued, task) =>
            {
                Assert.Equal(0, queued);
                Assert.True(results.TryTake(out var result, 20000));
                Assert.Equal(task, result.Item1);
                Assert.True(result.Item2);
                return result.Item3;
            };
            var pushed = new BlockingCollection<SwivelCheckRealTimeData>();
            // The pointer is copied into a managed struct at once, so the test thread only reads
            // its own copies.
            SwivelCheckRealTimeDataDelegate realTime = p => pushed.Add(Marshal.PtrToStructure<SwivelCheckRealTimeData>(p));

            var stub = new StandInChecker("127.0.10.10");
            stub.Start();
            try
            {
                run(face.ConnectDevice(callBack, IntPtr.Zero), TaskMode.TaskMode_Connect);
                Assert.Equal(1, face.IsDeviceConnected());
                Assert.Equal(0, face.SetRealTimeDataCallback(realTime, IntPtr.Zero));
                Assert.True(pushed.TryTake(out SwivelCheckRealTimeData record, 5000));
                Assert.Equal(1.5f, record.level_);
                Assert.Equal(OperationMode.OperationMode_Encoder, record.op_mode_);

                run(face.JogBy(2f), TaskMode.TaskMode_JogBy);
                run(face.SetEncoderDGain(9), TaskMode.TaskMode_SetEncoderDGain);
                // The first value matches the encoder position of 2 that JogBy(2f) produced, which
                // the polled record confirms below.
                Assert.Equal(new[] { 2.0, 0.0 }, run(face.GetAveragedEncoderData(1), TaskMode.TaskMode_SinglePointEncoder));
                var polled = new SwivelCheckRealTimeData();
                Assert.Equal(0, face.GetRealTimeData(ref polled));
                Assert.Equal(2f, polled.encoder_);
                Assert.Equal(10, polled.sin1_);

                var laser = new XDLaserSWRtTime { AngleA_ = 1.25f, LaserDistance_ = 50f };
                Assert.Equal(0, face.ConnectXDLaser(ref laser));
                Assert.True(face.IsXDLaserConnected());
                // Eventually retries the poll until the angle handed to ConnectXDLaser shows up;
                // the distance is only checked after that.
                SwivelCheckTests.Eventually(() => face.GetRealTimeData(ref polled) == 0 && polled.xdlaser_angle_A_ == 1.25f);
                Assert.Equal(50f, polled.xdlaser_laser_distance_);

                uint sn = 0;
                Assert.Equal(0, face.GetDeviceSerialNumber(ref sn));
                Assert.Equal(9700u, sn);
                Assert.Equal(0, face.DisconnectDevice());
                Assert.Equal(0, face.IsDeviceConnected());
            }
            finally
            {
                // Runs even after a failed assertion, so the device is released before the checker
                // stops; on success it is a second disconnect.
                face.DisconnectDevice();
                stub.Stop();
            }
        }
    }
}
