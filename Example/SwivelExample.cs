/*
 * Exercises the swivel checker through its task queue. Each call queues a task and returns an
 * ErrorType, and the outcome arrives later through the callback given to Connect, which feeds
 * every TaskResult into one blocking collection. The wait helper pairs each queued call with the
 * next result taken from that collection, so calls are waited for one at a time.
 */
using System;
using System.Collections.Concurrent;
using SwivelCheck;
using SwivelCheck.Common;

namespace Example
{
    /// <summary>
    /// `Example swivel &lt;address&gt;`: connects to the swivel checker at address, reads a record,
    /// jogs, takes an averaged encoder point and disconnects.
    /// </summary>
    static class SwivelExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example swivel <checker address>");
                return 2;
            }
            var device = new SwivelCheckDevice();
            var results = new BlockingCollection<TaskResult>();
            // Returns null when queuing fails, when no result arrives within 20 s, or when the
            // result reports failure. The printed code is the queue error if no result was taken,
            // otherwise the result's error_code.
            Func<ErrorType, TaskResult> wait = queued =>
            {
                TaskResult result = null;
                if (queued != ErrorType.ErrorType_Success || !results.TryTake(out result, 20000) || !result.success)
                    Console.Error.WriteLine("task failed: " + (result == null ? queued : result.error_code));
                return result != null && result.success ? result : null;
            };

            if (wait(device.Connect((r, p) => results.Add(r), args[1])) == null)
                return 1;
            System.Threading.Thread.Sleep(200);
            device.GetReatTimeData(out SwivelCheckRealTimeData record);
            device.GetDeviceSerialNumber(out uint sn);
            // The record may be null, so its fields then print as empty.
            Console.WriteLine("serial " + sn + ", encoder " + record?.encoder_ + ", level " + record?.level_);
            wait(device.JogTo(12.5f));
            TaskResult point = wait(device.GetAveragedEncoderData(1));
            if (point != null)
                Console.WriteLine("averaged encoder " + point.task_parameters[0] + " (spread " + point.task_parameters[1] + ")");
            device.Disconnect();
            return point != null ? 0 : 1;
        }
    }
}
