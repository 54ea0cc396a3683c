/*
 * Straps a protobuf laser and loads laser.cnf without checking the result. It then runs a
 * three-record commanded task storing the raw AQB count and the laser distance, and reads records
 * back until retrieval fails.
 */
using System;
using System.Threading;
using NordeRio;
using XDLaserProtoBuf;

namespace Example
{
    /// <summary>
    /// `Example xdlaser ADDRESS`: straps the protobuf laser at ADDRESS, reads its serial and model,
    /// records three distances by commanded trigger from its stream, then unstraps.
    /// </summary>
    static class XdLaserExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example xdlaser ADDRESS");
                return 2;
            }
            var mgr = new PSimMgrLMS();
            if (!mgr.Strap(args[1]))
            {
                Console.Error.WriteLine($"xdlaser: {mgr.GetErrorMessage(CSimManager.ErrorMessageNumber)}");
                return 1;
            }
            mgr.Config("laser.cnf");
            Thread.Sleep(500);
            Console.WriteLine($"model {mgr.GetModelNumber()}, serial {mgr.GetSerialNumber()}");

            CSimTask task = mgr.CreateSimTask();
            task.DCsetup(APIDataTypes.rAQB, APIDataTypes.pLaserDistance);
            task.EXsetNumberExec(3);
            task.EVsetCommandedStore();
            mgr.StartSimTask();
            // Each trigger follows a 200 ms pause, and a further 100 ms passes before the records
            // are read.
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(200);
                mgr.CommandedTrigger();
            }
            Thread.Sleep(100);
            var record = new FIFORecord[2];
            // Reads until DRretrieveRecord refuses an index; record[0] is printed as the raw count
            // and record[1] as the processed distance.
            for (int i = 0; task.DRretrieveRecord(record, 2, i); i++)
                Console.WriteLine($"AQB {record[0].Raw}  distance {record[1].Processed:F4} mm");
            mgr.Unstrap();
            return 0;
        }
    }
}
