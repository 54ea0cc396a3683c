/*
 * Settings objects for generating CNC programs and for describing devices, data files and
 * materials. CNCCodeParam carries one generation request and refers to a CNCController. That
 * controller creates its own CNCControllerMode and CNCControllerCommand, so a default controller
 * comes with G-code words, number formats and program delimiters already filled in. Several values
 * are getter-only or rebuilt on each read, so they cannot be changed per instance.
 */
using CommonCommand;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace XDDataModel
{
    public class CNCController
    {
        public bool UseMetric { get; set; } = true;
        public bool GCodes { get; } = true;
        public bool GenerateComments { get; set; } = true;
        /// <summary>
        /// Custom .NET numeric format with three forced decimals: 1.5 formats as "1.500" and
        /// 12.34567 as "12.346".
        /// </summary>
        public string NumberFormat { get; set; } = "0.000";
        public bool IncludeDecimalPoint { get; set; } = true;
        /// <summary>
        /// Default is the literal five-character text "&lt;LF/&gt;", not a newline character; the
        /// other two end-of-block strings start null.
        /// </summary>
        public string EndNCharOfBlock { get; set; } = "<LF/>";
        public string EndCharOfBlock { get; set; }
        public string EndRCharOfBlock { get; set; }
        public string FirstLine { get; set; } = "%";
        public string LastLine { get; set; } = "%";
        public string NCProgramID { get; set; }
        public List<string> ExtraHeaderCodes { get; set; }
        /// <summary>
        /// Both nested objects are created with the controller, so a default instance never has
        /// them null, unlike ExtraHeaderCodes.
        /// </summary>
        public CNCControllerMode BBCMode { get; set; } = new CNCControllerMode();
        public CNCControllerCommand BBCCmd { get; set; } = new CNCControllerCommand();
    }
    public class CNCControllerCommand
    {
        public string NCProgramIDPrefix { get; set; } = "O";
        public string NCProgramIDSuffix { get; set; }
        public string CommentPrefix { get; set; } = "(";
        public string CommentSuffix { get; set; } = ")";
        public string LineNumberPrefix { get; set; } = "N";
        public string LineNumberSuffix { get; set; }
        public string FeedratePrefix { get; set; } = "G94 F";
        public string FeedrateSuffix { get; set; }
        /// <summary>
        /// Forces at least five integer digits and one decimal: 12.5 gives "00012.5", while
        /// 123456.7 keeps all six digits.
        /// </summary>
        public string FeedrateNumberFormat { get; set; } = "#00000.0";
        public string XYPlane { get; set; } = "G17";
        public string ZXPlane { get; set; } = "G18";
        public string YZPlane { get; set; } = "G19";
        public string SetOrigin { get; set; } = "G54";
        public string AbsoluteDimensions { get; set; } = "G90";
        public string IncrementalDimensions { get; set; } = "G91";
        public string Pause { get; set; } = "G04 P";
        public string ProgramStop { get; set; } = "M00";
        public string DisableStop { get; set; } = "G64";
        public string ProgramEnd { get; set; } = "M30";
        public string MetricInput { get; set; } = "G71";
        public string ImperialInput { get; set; } = "G70";
        /// <summary>
        /// Of the arc and line settings from here down, only InterpolateArcMax and
        /// MoveToStartSuppress3RDAxis have setters; the rest are fixed for every instance.
        /// </summary>
        public string InterpolateArcCW { get; } = "G02";
        public string InterpolateArcCCW { get; } = "G03";
        public double InterpolateArcMax { get; set; } = 360;
        public bool InterpolateArcSuppress3RDAxis { get; } = true;
        public string InterpolateArcParamName { get; } = "ARC_DIRECTION";
        /// <summary>
        /// Expression-bodied, so each read returns a new array, and changing an element of the
        /// result has no effect on later reads.
        /// </summary>
        public string[] InterpolateArcUseName => new string[] { "TARGET", "CENTRE" };
        public string MoveToStart { get; } = "G01";
        public bool MoveToStartSuppress3RDAxis { get; set; } = true;
        public string MoveToStartUse { get; } = "TARGET";
        public string InterpolateLine { get; } = "G01";
        public bool InterpolateLineSuppress3RDAxis { get; } = true;
        public string InterpolateLineUse { get; } = "TARGET";
    }

    public class CNCControllerMode
    {
        public bool LatheDiameterMode { get; set; } = true;
        public CentreMode CentreMode { get; set; }
        /// <summary>
        /// Rebuilt on every read from the current CentreMode. The radius mode yields one descriptor
        /// with prefix R. Any other mode yields three descriptors for X, Y and Z with prefixes I, J
        /// and K and empty values. The result is an anonymous type returned as object.
        /// </summary>
        public object CentreParams =>
            CentreMode == CentreMode.radius ?
                (object)new { ParamName = "RADIUS", Prefix = "R" } :
                new { PX = new { ParamName = "CENTRE_X", Prefix = "I", Value = "" }, PY = new { ParamName = "CENTRE_Y", Prefix = "J", Value = "" }, PZ = new { ParamName = "CENTRE_Z", Prefix = "K", Value = "" } };
        public TargetMode TargetMode { get; set; }
        /// <summary>
        /// Built anew on each read, so entries written to the returned dictionary are lost on the
        /// next read; only the three name entries hold text.
        /// </summary>
        public Dictionary<string, string> TargetParams => new Dictionary<string, string>
        {
            ["CoordinateXName"] = "TARGET_X",
            ["CoordinateXAddress"] = "",
            ["CoordinateXValue"] = "",
            ["CoordinateYName"] = "TARGET_Y",
            ["CoordinateYAddress"] = "",
            ["CoordinateYValue"] = "",
            ["CoordinateZName"] = "TARGET_Z",
            ["CoordinateZAddress"] = "",
            ["CoordinateZValue"] = ""
        };
    }

    public class CNCCodeParam
    {
        public CodeMode CodeMode { get; set; }
        public bool NonAverageIncrease { get; set; }
        public bool IsDiagonal { get; set; }
        /// <summary>
        /// Not initialised, so it stays null until a controller is assigned.
        /// </summary>
        public CNCController CNCController { get; set; }
        public double Feedrate { get; set; }
        public string NCCodeFormat { get; set; }
        public string SubCodeFormat { get; set; }
        public double OverTravelStep { get; set; }
        public int StepSize { get; set; }
        public string NCFileName { get; set; }
    }

    public class CNCDataFileType
    {
        public string ImagePath { get; set; }
        public DataFileType FileType { get; set; }
    }

    public class CNCDataModel
    {
        public string ID { get; set; } = "001";
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string CreateTime { get; set; }
    }

    public class ColoredReading {
        public string Reading { get; set; }
        public string Color { get; set; }
        public string Unit { get; set; }
    }

    public class DataFile
    {

        public string FullPath { get; set; }
        public string FileName { get; set; }
        public string CreateTime { get; set; }
        public string DirectoryTime { get; set; }
        public DataFileType DataFileType { get; set; }
    }

    public class DeviceInfo
    {
        public DeviceMode Mode { get; set; }
        public string SerialNo { get; set; }
        public string Information { get; set; }
    }

    public class DeviceParam
    {
        public string ModuleNumber { get; set; }
        public string SerialNumber { get; set; }
        public string SystemCalibrationDate { get; set; }
        public string LicenseOwner { get; set; }
    }

    public class ErrorCompensationParam
    {

    }

    public class ExpandCoefficient {
        public string MaterialName { get; set; }
        public double Value { get; set; }
        public ExpandCoefficientUnit Unit { get; set; }
        /// <summary>
        /// Copies the three properties into a new instance, so later assignments on the clone leave
        /// the source unchanged.
        /// </summary>
        public ExpandCoefficient Clone() {
            return new ExpandCoefficient
            {
                MaterialName = this.MaterialName,
                Value = this.Value,
                Unit = this.Unit
            };
        }
    }
}
