using System;
using System.Globalization;
using System.IO;
using ReportFileProcessDll;
using Xunit;
using static ReportFileProcessDll.Golabel;

namespace Tests
{
    public class CompensationTests : IDisposable
    {
        const string FileName = "goto system Compensation.MPF";
        /// <summary>
        /// A new folder for each instance keeps runs from reading one another's files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "compensation-tests-" + Guid.NewGuid().ToString("N"));
        readonly string cwd = Environment.CurrentDirectory;
        /// <summary>
        /// The current folder and PATH belong to the whole process, so Dispose puts both back.
        /// </summary>
        readonly string path = Environment.GetEnvironmentVariable("PATH");

        public CompensationTests()
        {
            // The writer puts its first program in the current folder and opens it with notepad.exe.
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the binary folder to the first one holding stubs; if none has it,
            // GetDirectoryName gives null at the root and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(stubs, "stubs")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs", "notepad") + ":" + path);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(dir, true);
        }

        static CompensationSettings Settings(params float[] values) =>
            new CompensationSettings { IniPos = 500, EndPos = 0, Increment = 0.5f, Compensations = values };

        [Fact]
        public void SiemensProgramHoldsOneLinePerValueThenStepLimitsAndModulo()
        {
            // Building the generator alone writes the program into the current folder.
            var generator = new GenerateCompensation(default, MachineToolmanufacturer.Sismens, Settings(0.001f, -0.002f, 0.004f));
            Assert.True(File.Exists(Path.Combine(dir, FileName)));

            string folder = Path.Combine(dir, "out");
            Assert.True(generator.ExportCompensationFile(folder));
            string[] expected =
            {
                "$AA_ENC_COMP[0,0,AX1]=0.001", "$AA_ENC_COMP[0,1,AX1]=-0.002", "$AA_ENC_COMP[0,2,AX1]=0.004",
                "$AA_ENC_COMP_STEP[0,AX1]=0.500", "$AA_ENC_COMP_MIN[0,AX1]=0.000", "$AA_ENC_COMP_MAX[0,AX1]=500.000",
                "$AA_ENC_COMP_IS_MODULO[0,AX1]=0", "MSG(\"X轴补偿完毕，请将MD32700设为1\")", "G4F5", "M17",
            };
            Assert.Equal(expected, File.ReadAllLines(Path.Combine(folder, FileName)));
            Assert.Equal(expected, generator.GetCompensationContentToStringList());
            Assert.Equal(File.ReadAllText(Path.Combine(folder, FileName)), generator.GetCompensationContentToString());
        }

        [Fact]
        public void ProgramKeepsPointDecimalsUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma; the program must still hold 0.25 and 0.500.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var generator = new GenerateCompensation(default, MachineToolmanufacturer.Sismens, Settings(0.25f));
                Assert.Equal(new[] { "$AA_ENC_COMP[0,0,AX1]=0.25", "$AA_ENC_COMP_STEP[0,AX1]=0.500" },
                    generator.GetCompensationContentToStringList().GetRange(0, 2));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExportFailsWithoutValuesOrWithoutAnEditor()
        {
            // FANUC writes no program here, and settings without values write nothing and give
            // empty content.
            new GenerateCompensation(default, MachineToolmanufacturer.FANUC, Settings(0.001f));
            Assert.False(File.Exists(Path.Combine(dir, FileName)));
            var empty = new GenerateCompensation(default, MachineToolmanufacturer.Sismens, new CompensationSettings());
            Assert.False(File.Exists(Path.Combine(dir, FileName)));
            Assert.Equal(string.Empty, empty.GetCompensationContentToString());

            Environment.SetEnvironmentVariable("PATH", path);
            var generator = new GenerateCompensation(default, MachineToolmanufacturer.Sismens, Settings(0.001f));
            Assert.False(generator.ExportCompensationFile(dir));
            // One value line plus the seven fixed lines gives 8.
            Assert.Equal(8, File.ReadAllLines(Path.Combine(dir, FileName)).Length);
        }
    }
}
