
/*
 * Carries one measurement record as a flat set of settable auto-properties with no logic. It holds
 * header numbers such as the laser wavelength and point counts, sign and direction flags, and
 * environment readings as arrays. It also holds target and measured position arrays and
 * descriptive text about the machine, test and plot axes. Nothing validates or links the values,
 * so reference-typed members start null and numbers start at zero until a caller fills them.
 */
namespace XDDataModel
{
    public class FileData
    {
        /// <summary>
        /// 软件版本
        /// </summary>
        public string VerNo { get; set; }
        /// <summary>
        /// 软件
        /// </summary>
        public int VerNumber { get; set; }
        /// <summary>
        /// 计算机
        /// </summary>
        public int HardwareNo { get; set; }
        /// <summary>
        /// 激光波长
        /// </summary>
        public double Wavelength { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// UnitRadio is an integer kept beside the string Unit, and setting one never updates the
        /// other, so both have to be written when the unit changes.
        /// </summary>
        public int UnitRadio { get; set; }
        public int TestTypeRadio { get; set; }
        public string AngUnit { get; set; }
        public string SerialNo { get; set; }
        /// <summary>
        /// Length and Increment are float while Wavelength is double, so copying a value from one
        /// to the other loses precision.
        /// </summary>
        public float Length { get; set; }
        public float Increment { get; set; }
        public int RunNo { get; set; }
        /// <summary>
        /// 标定点数
        /// </summary>
        public int NumPoint { get; set; }
        /// <summary>
        /// 用户指定点
        /// </summary>
        public int ManPoint { get; set; }
        public int MoveDirection { get; set; }
        /// <summary>
        /// XSign, YSign, ZSign and LinSign are plain integers, and no range is enforced on them
        /// here.
        /// </summary>
        public int XSign { get; set; }
        public int YSign { get; set; }
        public int ZSign { get; set; }
        public int LinSign { get; set; }
        /// <summary>
        /// timemodule 系列完成时间
        /// </summary>
        public int TimeModule { get; set; }
        /// <summary>
        /// 热变化
        /// </summary>
        public float MatExpan { get; set; }
        public float DeadPath { get; set; }
        /// <summary>
        /// 相对湿度
        /// </summary>
        public float Humidity { get; set; }
        /// <summary>
        /// 气温
        /// </summary>
        public float[] AirTemp { get; set; }
        /// <summary>
        /// AirPress and the three MatTemp arrays, like AirTemp, start null, and their lengths are
        /// not tied to NumPoint or RunNo.
        /// </summary>
        public float[] AirPress { get; set; }
        public float[] MatTemp { get; set; }
        public float[] MatTemp2 { get; set; }
        public float[] MatTemp3 { get; set; }

        public string FileName { get; set; }
        public float IniPos { get; set; }
        public float EndPos { get; set; }
        /// <summary>
        /// Target, XX_data, YY_data and ZZ_data are independent arrays, so nothing here enforces
        /// matching indexes between them.
        /// </summary>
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
        /// <summary>
        /// Dwell, FeedRate, TestDate and TestTime are free text, so no format is checked, and using
        /// them as numbers or dates needs parsing.
        /// </summary>
        public string Dwell { get; set; }//dwell time
        public float Window { get; set; }
        public string MachName { get; set; }//model
        public string MachineID { get; set; }//serial number
        public string TestAxis { get; set; }//test axis
        public string OperateName { get; set; }//operator
        public string CncProg { get; set; }//cnc prg
        public string FeedRate { get; set; }//feed rate
        public string Comment { get; set; }//comment
        public string TestDate { get; set; }//test date
        public string TestTime { get; set; }//test time
        public int FigureNo { get; set; }//图号
        public int AxisSecond { get; set; }
        public int DecimalNo { get; set; }//小数点
        public string StrxLabel { get; set; }//x轴标签
        /// <summary>
        /// AxisX, AxisY and AxisA to AxisC are strings paired with their label strings, so any
        /// numeric factor they carry has to be parsed.
        /// </summary>
        public string AxisX { get; set; }//x轴系数
        public string StryLabel { get; set; }//y轴标签
        public string AxisY { get; set; }//y轴系数
        public string StrAxisA { get; set; }
        public string AxisA { get; set; }
        public string StrAxisB { get; set; }
        public string AxisB { get; set; }
        public string StrAxisC { get; set; }
        public string AxisC { get; set; }
        public int DecLin { get; set; }//线性小数点
    }
}
