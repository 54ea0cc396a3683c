/*
 * Runs one timed measurement on a laser head. It straps the head, loads the configuration and sets
 * a manual environment. It then configures the task to store an AQB count plus distance, filtered
 * distance and timestamp every 10 ms for count records, waits for the task to complete and prints
 * each record. Strap runs before the try, so the finally unstraps on every return after a
 * successful strap and never after a failed one.
 */
using System;
using System.Threading;
using NordeRio;
using TorsaTec;

namespace Example
{
    /// <summary>
    /// `Example laser &lt;address&gt; [records]`: straps the laser head at the address, loads its
    /// configuration (./&lt;serial&gt;.cnf, else from the head), takes records every 10 ms and prints them.
    /// </summary>
    static class LaserExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example laser <address> [records]");
                return 2;
            }
            // Records default to 10; a non-numeric third argument makes int.Parse throw.
            int count = args.Length > 2 ? int.Parse(args[2]) : 10;
            var mgr = new CSimMgrLMS();
            if (!mgr.Strap(args[1]))
            {
                Console.Error.WriteLine(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                return 1;
            }
            try
            {
                // A null result from Config means no configuration was loaded, and the manager's
                // last error is printed.
                if (mgr.Config("") == null)
                {
                    Console.Error.WriteLine(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                    return 1;
                }
                Console.WriteLine($"head {mgr.GetSerialNumber()}, model {mgr.GetModelNumber()}, calibrated {mgr.GetSysCalibrationDate()}");
                CSimTask task = mgr.CreateSimTask();
                mgr.TaskEnvironment(new EnvironmentConfig
                {
                    ControlSwitch = APIDataTypes.USE_MAN_AIR_INFO | APIDataTypes.USE_MAN_HUM_INFO | APIDataTypes.USE_MAN_MAT_INFO |
                        APIDataTypes.NORMAL_MODE_ON | APIDataTypes.LINEAR_METRIC | APIDataTypes.TEMP_CELSIUS |
                        APIDataTypes.AIR_PRESSURE_METRIC | APIDataTypes.ENABLE_FILTER,
                    Man_AirTemperature = 20, Man_AirPressure = 760, Man_RelativeHumidity = 50,
                    Man_MatTemperature = 20, Man_MatTemperature_II = 20, Man_MatTemperature_III = 20,
                    MaterialCoefficient = 11.5, SlidWindowSize = 50,
                });
                mgr.RestartDataTransfer();
                // The print below reads record[0] as the raw AQB count and records 1 to 3 as
                // distance, filtered distance and time.
                long raw = APIDataTypes.rAQB, processed = APIDataTypes.pLaserDistance | APIDataTypes.pFilteredLaserDistance | APIDataTypes.pTimeStamp;
                // Short-circuits: the first setup call that fails skips the rest, and the
                // manager's last error is printed.
                if (!task.DCsetup(raw, processed) || !task.EXsetNumberExec(count) || !task.EVsetTimerStore(10) || !mgr.StartSimTask())
                {
                    Console.Error.WriteLine(mgr.GetErrorMessage(CSimManager.ErrorMessageNumber));
                    return 1;
                }
                // Polls every 50 ms with an allowance of 10 s plus 20 ms per record, which is
                // twice the 10 ms sampling interval. For 10 records that is 10200 ms, a little
                // over 200 polls before giving up.
                for (int waited = 0; task.MONgetTaskStatus() != TaskStatusLMS.TASK_COMPLETE; waited += 50)
                {
                    if (waited > 10000 + 20 * count)
                    {
                        Console.Error.WriteLine("no data from the head");
                        return 1;
                    }
                    Thread.Sleep(50);
                }
                Console.WriteLine("record  AQB counts  distance mm  filtered mm  time ms");
                // Reads until the task reports no stored records, using the loop counter as the
                // record index.
                for (int i = 0; task.DRgetNumRecords() > 0; i++)
                {
                    var record = new FIFORecord[4];
                    task.DRretrieveRecord(record, record.Length, i);
                    Console.WriteLine($"{i,6}  {record[0].Raw,10}  {record[1].Processed,11:F6}  {record[2].Processed,11:F6}  {record[3].Processed,7:F1}");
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
