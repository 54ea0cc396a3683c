/*
 * Straps a laser through the embedded protobuf manager and sets a manual environment. It then
 * polls live readings from the task and takes commanded records from the same task. The calls run
 * in a fixed order. The task is created before the environment is set, and data transfer restarts
 * before live readings are polled. The store setup (DCsetup, EXsetNumberExec, EVsetCommandedStore)
 * precedes StartSimTask and the triggers.
 */
extern alias embedded;
using System;
using System.Net;
using System.Threading;
using embedded::XDEmbedProtobuf;
using NordeRio;

namespace Example
{
    /// <summary>
    /// `Example embedded &lt;laser address&gt;`: straps the embedded protobuf laser through its
    /// manager, hands it the environment, reads the live distance while it streams, stores three
    /// commanded records, then unstraps.
    /// </summary>
    static class EmbeddedExample
    {
        public static int Run(string[] args)
        {
            // The address must parse as an IP address; anything else prints usage and exits with
            // 2.
            if (args.Length < 2 || !IPAddress.TryParse(args[1], out _))
            {
                Console.Error.WriteLine("usage: Example embedded <laser address>");
                return 2;
            }
            var manager = new ESimMgrLMS();
            if (!manager.Strap(args[1]))
            {
                Console.Error.WriteLine($"embedded: no laser answers at {args[1]}");
                return 1;
            }
            Console.WriteLine($"laser serial number {manager.GetSerialNumber()}");
            CSimTask task = manager.CreateSimTask();
            // Dual-axis mode, environment entered by hand: 20 °C air and material, 760 mmHg, 50 %.
            var env = new EnvironmentConfig
            {
                ControlSwitch = 0x80, Man_AirTemperature = 20, Man_AirPressure = 760, Man_RelativeHumidity = 50,
                Man_MatTemperature = 20, Man_MatTemperature_II = 20, Man_MatTemperature_III = 20, MaterialCoefficient = 11.7, SlidWindowSize = 20,
            };
            // A refused environment is only reported; the run goes on regardless.
            if (!manager.TaskEnvironment(env))
                Console.Error.WriteLine($"embedded: environment refused ({manager.GetErrorMessage(CSimManager.ErrorMessageNumber)})");
            manager.RestartDataTransfer();

            var live = new FIFORecord[2];
            // Polls five times, 200 ms apart, for about one second. Each poll asks for both
            // distance types into the two-slot array, and live[0] and live[1] are printed as
            // distance and filtered distance in that order.
            for (int i = 0; i < 5; i++)
            {
                Thread.Sleep(200);
                if (task.MONgetData(0, APIDataTypes.pLaserDistance | APIDataTypes.pFilteredLaserDistance, live, 2))
                    Console.WriteLine($"distance {live[0].Processed:F3}  filtered {live[1].Processed:F3}  ({task.RcvStreamCount} packets)");
            }

            task.DCsetup(0, APIDataTypes.pLaserDistance);
            task.EXsetNumberExec(3);
            task.EVsetCommandedStore();
            manager.StartSimTask();
            for (int i = 0; i < 3; i++)
            {
                manager.CommandedTrigger();
                Thread.Sleep(200);
            }
            var record = new FIFORecord[1];
            // Stops after the third record or at the first index DRretrieveRecord refuses,
            // whichever comes first.
            for (int i = 0; i < 3 && task.DRretrieveRecord(record, 1, i); i++)
                Console.WriteLine($"record {i + 1}: distance {record[0].Processed:F3}");
            manager.Unstrap();
            return 0;
        }
    }
}
