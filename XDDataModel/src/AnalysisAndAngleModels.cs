/*
 * Plain data holders for analysis results and angle measurements, with no logic beyond one copy
 * constructor. AnalysisFileData gathers a run's settings, environmental readings and per-axis
 * sample arrays in one object. AngleDA extends SaveDA with per-axis angle lists, averages, initial
 * angles and maximum errors. None of the classes initialises its members, so strings, arrays and
 * lists start as null until a caller sets them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace XDDataModel
{
    public class AccuracyConfig
    {
        public string Linear { get; set; }
        public string Straightness { get; set; }
        public string Angle { get; set; }
    }
    /// <summary>
    /// Flat record with no constructor: each array (AirTemp, AirPress, MatTemp, MatTemp2, MatTemp3,
    /// Target, XX_data, YY_data, ZZ_data) starts null, and nothing here ties their lengths to
    /// NumPoint or to one another, so readers must check lengths themselves.
    /// </summary>
    public class AnalysisFileData
    {
        public string VerNo { get; set; }
        public int VerNumber { get; set; }
        public int HardwareNo { get; set; }
        public float Qavelength { get; set; }
        public string Unit { get; set; }
        public int UnitRadio { get; set; }
        public int TestTypeRadio { get; set; }
        public string AngUnit { get; set; }
        public string SerialNo { get; set; }
        public float Length { get; set; }
        public float Increment { get; set; }
        public int RunNo { get; set; }
        public int NumPoint { get; set; }
        public int ManPoint { get; set; }
        public int MoveDirection { get; set; }
        public int XSign { get; set; }
        public int YSign { get; set; }
        public int ZSign { get; set; }
        public int LinSign { get; set; }
        public int TimeModule { get; set; }
        public float MatExpan { get; set; }
        public float DeadPath { get; set; }
        public float Humidity { get; set; }
        public float[] AirTemp { get; set; }
        public float[] AirPress { get; set; }
        public float[] MatTemp { get; set; }
        public float[] MatTemp2 { get; set; }
        public float[] MatTemp3 { get; set; }
        public string FileName { get; set; }
        public float IniPos { get; set; }
        public float EndPos { get; set; }
        public float[] Target { get; set; }
        public float[] XX_data { get; set; }
        public float[] YY_data { get; set; }
        public float[] ZZ_data { get; set; }
        public string TitleA { get; set; }
        public string TitleB { get; set; }
        public string TitleC { get; set; }
        public string TestType { get; set; }
        public string TestMode { get; set; }
        public string TargetSequence { get; set; }
        public string Dwell { get; set; }
        public float Window { get; set; }
        public string MachName { get; set; }
        public string MachineID { get; set; }
        public string TestAxis { get; set; }
        public string OperateName { get; set; }
        public string CncProg { get; set; }
        public string FeedRate { get; set; }
        public string Comment { get; set; }
        public string TestDate { get; set; }
        public string TestTime { get; set; }
        public int FigureNo { get; set; }
        public int AxisSecond { get; set; }
        public int DecimalNo { get; set; }
        public string StrxLabel { get; set; }
        public string AxisX { get; set; }
        public string StryLabel { get; set; }
        public string AxisY { get; set; }
        public string StrAxisA { get; set; }
        public string AxisA { get; set; }
        public string StrAxisB { get; set; }
        public string AxisB { get; set; }
        public string StrAxisC { get; set; }
        public string AxisC { get; set; }
        public int DecLin { get; set; }
    }
    public class AngleConfig
    {
    }
    /// <summary>
    /// Angle data for three axes A, B and C, each with its own label, sign, sample list, average
    /// list, initial angle and maximum error; no list is created here, so a fresh instance has null
    /// lists until filled or copied.
    /// </summary>
    public class AngleDA : SaveDA
    {
        public AngleDA()
        {

        }

        /// <summary>
        /// Copy constructor that round-trips the source through Json.NET, serializing it to a
        /// string and writing that string into this new instance. Because the lists here start
        /// null, deserialization builds new lists, so the copy shares none of them with the source.
        /// Only what Json.NET serializes is copied, including serialized members inherited from
        /// SaveDA; anything it skips keeps its default.
        /// </summary>
        public AngleDA(AngleDA angleDA)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(angleDA), this);
        }

        public string strAngA { get; set; }
        public string strAngB { get; set; }
        public string strAngC { get; set; }
        public int SignA { get; set; }
        public int SignB { get; set; }
        public int SignC { get; set; }
        public List<float> AngAList { get; set; }
        public List<float> AngBList { get; set; }
        public List<float> AngCList { get; set; }
        public List<float> LevelMstList { get; set; }
        public List<float> LevelRefList { get; set; }
        public List<float> AvgAList { get; set; }
        public List<float> AvgBList { get; set; }
        public List<float> AvgCList { get; set; }
        public float InitialAngleA { get; set; }
        public float InitialAngleB { get; set; }
        public float InitialAngleC { get; set; }
        public float maxAngAErr { get; set; }
        public float maxAngBErr { get; set; }
        public float maxAngCErr { get; set; }
        public int angUnitNum { get; set; }
        public string angUnit { get; set; }
        public bool HasRecorded { get; set; }
    }
    /// <summary>
    /// Pairs a byte array with a separate count, and nothing here keeps len within buf.Length.
    /// </summary>
    public class BuffModel
    {
        public byte[] buf { get; set; }
        public int len { get; set; }
    }
}
