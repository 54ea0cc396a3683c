using System;
using System.Linq;
using ReportFileProcessDll;
using XDDataModel;
using static ReportFileProcessDll.Golabel;

namespace Example
{
    /// <summary>
    /// `Example compensation &lt;folder&gt; &lt;start&gt; &lt;end&gt; &lt;step&gt; &lt;value&gt;...`: writes the Siemens
    /// compensation program of one axis into the folder, opens it in notepad.exe and prints it.
    /// </summary>
    static class CompensationExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 6)
            {
                Console.Error.WriteLine("usage: Example compensation <folder> <start> <end> <step> <value>...");
                return 2;
            }
            var settings = new CompensationSettings
            {
                IniPos = float.Parse(args[2]),
                EndPos = float.Parse(args[3]),
                Increment = float.Parse(args[4]),
                Compensations = args.Skip(5).Select(float.Parse).ToArray(),
            };
            var generator = new GenerateCompensation(default(DataFileType), MachineToolmanufacturer.Sismens, settings);
            if (!generator.ExportCompensationFile(args[1]))
            {
                Console.Error.WriteLine("the compensation program was not written or not opened (is notepad.exe on PATH?)");
                return 1;
            }
            Console.Write(generator.GetCompensationContentToString());
            return 0;
        }
    }
}
