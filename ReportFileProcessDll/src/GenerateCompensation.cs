/*
 * Builds a machine-specific axis positioning compensation program from CompensationSettings and
 * writes it to a text file. GenerateCompensation picks a MachineTool subclass by manufacturer and
 * exports through it right away in its constructor; its other public methods forward to that same
 * instance. MachineTool holds the settings and the generated line list, which a subclass must fill
 * first; until then the base export, string and list methods return false, an empty string or
 * null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using XDDataModel;
using static ReportFileProcessDll.Golabel;

namespace ReportFileProcessDll
{
    /// <summary>
    /// 轴定位补偿
    /// 1,激光干涉法导出的文件，装载的数据的类型
    /// 2，机床的类型标签
    /// 3，补偿的相关设置
    /// </summary>
    public class GenerateCompensation
    {
        MachineTool machineTool;
        DataFileType dataFileType;
        /// <summary>
        /// Only Sismens produces a MachineTool here; for any other manufacturer machineTool stays
        /// null and the constructor skips the export.
        /// </summary>
        public GenerateCompensation(DataFileType dataFile, MachineToolmanufacturer machine, CompensationSettings settings) 
        {
            switch (machine)
            {
                case MachineToolmanufacturer.Sismens:
                    machineTool = new SismensCompensation(settings);
                    break;
                case MachineToolmanufacturer.Api:
                    break;
                case MachineToolmanufacturer.FANUC:
                    break;
                case MachineToolmanufacturer.Heidehain:
                    break;
                default:
                    break;
            }
            dataFileType = dataFile;
            if (machineTool != null)
                ExportCompensationFile();
        }
        
        /// <summary>
        /// A null path leaves the choice of location to the MachineTool implementation; the Siemens
        /// one then writes into the current working directory.
        /// </summary>
        public bool ExportCompensationFile(string path=null)
        {
            return machineTool.ExportCompensationFile(path);
        }
        public string GetCompensationContentToString() 
        {
           return  machineTool.GetCompensationContentToString();
        }
        public List<string> GetCompensationContentToStringList()
        {
            return machineTool.GetCompensationContentToStringList();
        }
    }
    public class Golabel
    {
        public enum MachineToolmanufacturer
        {
            Api=0,
            Sismens=1,
            FANUC=2,
            Heidehain=3,
        }
    }

    public class CompensationSettings
    {
        /// <summary>
        /// Axis label X, axis number 1 and modulo on are the defaults; positions and step start at
        /// zero and Compensations starts as null, so it must be assigned before an export can
        /// succeed.
        /// </summary>
        public CompensationSettings()
        {
            LabelAxis = "X";
            AxisNo = 1;
            IsReSort = false;
            IsPositive = false;
            IsModulo = true;
        }
        public float IniPos { get; set; }
        public float EndPos { get; set; }
        public float Increment { get; set; }
        public bool IsModulo { get; set; }
        /// <summary>
        /// One correction value per compensation point, written out in array order.
        /// </summary>
        public float[] Compensations { get; set; }
        public bool IsReSort { get; set; }
        public bool IsPositive { get; set; }
        public int AxisNo { get; set; }
        public string LabelAxis { get; set; }
    }
    public abstract class MachineTool 
    {
        protected CompensationSettings settings;
        /// <summary>
        /// Null until a subclass fills it; the base members treat null as having no content.
        /// </summary>
        protected List<string> CompensationLineList { get; set; }
        /// <summary>
        /// A relative name, so without a directory the file lands in the process's current working
        /// directory.
        /// </summary>
        protected string CompensationFileName { get; set; } = "Machine Compensation File.txt";

        /// <summary>
        /// Always true here, so every successful base export also opens the written file in
        /// Notepad.
        /// </summary>
        bool isOpenFile = true;
        protected MachineTool(CompensationSettings settings)
        {
            this.settings = settings;
        }
        public virtual bool GenerateLinearCompensation() { return true; }

        /// <summary>
        /// Writes every line to CompensationFileName, replacing any existing file through
        /// FileMode.Create; the Siemens override folds its directory into CompensationFileName
        /// before calling this.
        /// </summary>
        public virtual bool ExportCompensationFile(string path=null)
        {
            if (CompensationLineList==null)
            {
                return false;
            }
            using (FileStream fs = new FileStream(CompensationFileName, FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    foreach (var item in CompensationLineList)
                    {
                        sw.WriteLine(item);
                    }
                    sw.Close();
                    fs.Close();
                }
            }
            if (isOpenFile)
            {
                // Process.Start launches Notepad with the file name as its argument and returns
                // without waiting for it to close.
                System.Diagnostics.Process.Start("notepad.exe", CompensationFileName);
            }
            return true;
        }
        public virtual string GetCompensationContentToString()
        {
            if (CompensationLineList==null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            foreach (var line in CompensationLineList)
            {
                sb.AppendLine(line);
            }
            return sb.ToString();
        }

        public virtual List<string> GetCompensationContentToStringList()
        {
            // Returns the live list rather than a copy, so a caller's edits change what a later
            // export writes.
            return CompensationLineList;
        }
    }
}
