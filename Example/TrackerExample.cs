/*
 * Follows the same strap, environment, task and retrieve steps as the laser head run, but with a
 * tracker manager. After setting the environment, it homes the tracker and polls the task's
 * hasWarmUp flag. It then stores count commanded records of distance and filtered distance. The
 * finally unstraps on every return after a successful Strap.
 */
using System;
using System.Threading;
using NordeRio;
using Tracker;

namespace Example
{
    /// <summary>
    /// `Example tracker &lt;address&gt; [records]`, run in the tracker SDK's folder (API_SDK/, ngtcker.ini):
    /// straps the laser tracker at the address, homes it, and while it tracks the moving target takes a
    /// record every 100 ms on command and prints it.
    /// </summary>
    static class TrackerExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example tracker <address> [records]");
                return 2;
            }
            // Defaults to 10 records; this count sets both the task's executions and the number of
            // triggers sent.
            int count = args.Length > 2 ? int.Parse(args[2]) : 10;
            var mgr = new TSimMgrLMS();
            if (!mgr.Strap(args[1]))
            {
                Console.Error.WriteLine(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                return 1;
            }
            try
            {
                Console.WriteLine($"tracker {mgr.GetSerialNumber()}, model {mgr.GetModelNumber()}");
                // The cast to TSimTaskLMS gives access to hasWarmUp, which the homing wait polls.
                var task = (TSimTaskLMS)mgr.CreateSimTask();
                mgr.TaskEnvironment(new EnvironmentConfig
                {
                    ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_HUM_INFO | APIDataTypes.USE_MAN_MAT_INFO |
                        APIDataTypes.NORMAL_MODE_ON | APIDataTypes.LINEAR_METRIC | APIDataTypes.TEMP_CELSIUS |
                        APIDataTypes.AIR_PRESSURE_METRIC,
                    Man_AirTemperature = 20, Man_AirPressure = 760, Man_RelativeHumidity = 50,
                    Man_MatTemperature = 20, MaterialCoefficient = 11.5, SlidWindowSize = 4,
                });
                mgr.Home();
                // Polls every 50 ms and gives up once waited passes 5000, that is after 101
                // sleeps, about 5 s.
                for (int waited = 0; !task.hasWarmUp; waited += 50)
                {
                    if (waited > 5000)
                    {
                        Console.Error.WriteLine("the tracker did not home");
                        return 1;
                    }
                    Thread.Sleep(50);
                }
                Console.WriteLine($"homed (task {mgr.TaskResult.iTaskID}), tracking");
                mgr.RestartDataTransfer();
                // DCsetup gets 0 for raw types, so records hold only the two processed values,
                // read below as record[0] and record[1].
                if (!task.DCsetup(0, APIDataTypes.pLaserDistance | APIDataTypes.pFilteredLaserDistance) || !task.EXsetNumberExec(count) ||
                    !task.EVsetCommandedStore() || !mgr.StartSimTask())
                {
                    Console.Error.WriteLine(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                    return 1;
                }
                // One trigger per record, 100 ms apart; for the default 10 records that is about a
                // second of tracking.
                for (int i = 0; i < count; i++)
                {
                    mgr.CommandedTrigger();
                    Thread.Sleep(100);
                }
                Console.WriteLine("record  distance mm  filtered mm");
                // Reads until no records remain, with the counter serving as the retrieval index.
                for (int i = 0; task.DRgetNumRecords() > 0; i++)
                {
                    var record = new FIFORecord[2];
                    task.DRretrieveRecord(record, record.Length, i);
                    Console.WriteLine($"{i,6}  {record[0].Processed,11:F3}  {record[1].Processed,11:F3}");
                }
                return 0;
            }
            finally
            {
                mgr.Unstrap();
            }
        }
    }
}
