/*
 * Groups result holders for linear-error evaluation under several standards as nested classes
 * inside an outer class that has no members of its own. Scalar results are stored as strings, so
 * whoever fills them fixes the formatting and units, and per-point intermediate values are kept as
 * float lists. None of the classes computes anything or raises notifications, and every property
 * starts null until it is assigned. Code outside refers to them through the outer name, for
 * example LinearError.ISOError.
 */
using System.Collections.Generic;

namespace XDDataModel
{
    public class LinearError
    {
        #region 内部API标准
        public class APIError
        {
            /// <summary>
            /// R:最大单向重复差值API_R
            /// </summary>
            public string R { get; set; }
            /// <summary>
            /// 平均单向系统误差_双向ESS
            /// </summary>
            public string Rss { get; set; }
            /// <summary>
            /// Final ESS
            /// </summary>
            public string R_ss { get; set; }
            /// <summary>
            /// A:平均双向系统误差API_A
            /// </summary>
            public string Ass { get; set; }
        }
        #endregion
        #region 国标
        /// <summary>
        /// Mixes string results with four float lists. The strings and lists are independent, so
        /// changing a list leaves the strings unchanged.
        /// </summary>
        public class GBError
        {
            /// <summary>
            /// 小于400mm时：双向平均系统误差Esxa、Esxf：R_ss_GB
            /// 大于传感器量程一半时：双向平均系统误差RSS_GB
            /// </summary>
            public string Rss_GB { get; set; }
            /// <summary>
            /// 正向 R_ss_GB_1
            /// </summary>
            public string Rss_GB_1 { get; set; }
            /// <summary>
            /// 负向 R_ss_GB_2
            /// </summary>

            public string Rss_GB_2 { get; set; }
            /// <summary>
            /// 原点处双向平均系统误差Esx0：Bss_GB
            /// </summary>
            public string Bss { get; set; }
            /// <summary>
            /// 平均双向系统误差：本次测量中双向平均系统误差E：Ess
            /// </summary>
            public string Ess { get; set; }
            /// <summary>
            /// 平均反向差值：平均双向反向误差Bsxc
            /// </summary>
            public string Mss { get; set; }
            /// <summary>
            /// 最大单向重复差值：R_GB
            /// </summary>
            public string A_GB { get; set; }
            /// <summary>
            /// 最大单向重复差值：R_GB_1
            /// </summary>
            public string A_GB_1 { get; set; }
            /// <summary>
            /// 最大单向重复差值：R_GB_2
            /// </summary>
            public string A_GB_2 { get; set; }

            /// <summary>
            /// The four S_*_temp_* lists start null, and nothing here fixes their lengths or
            /// relates them to one another.
            /// </summary>
            public List<float> S_1_temp_1 { get; set; }
            public List<float> S_1_temp_2 { get; set; }
            public List<float> S_2_temp_1 { get; set; }
            public List<float> S_2_temp_2 { get; set; }
        }
        #endregion
        #region ISO
        /// <summary>
        /// Beside the result strings, this class keeps the start and end air temperature, air
        /// pressure and material temperature as text, so comparing a start reading with an end
        /// reading needs parsing first.
        /// </summary>
        public class ISOError
        {
            /// <summary>
            /// 正反向系统误差差值：E
            /// </summary>
            public string E { get; set; }
            /// <summary>
            /// 正反向系统重复度之和的最大值：R
            /// </summary>
            public string R { get; set; }
            /// <summary>
            /// 平均反向差值：M
            /// </summary>
            public string M { get; set; }
            /// <summary>
            /// 平均双向定位精度：A
            /// </summary>
            public string A { get; set; }
            /// <summary>
            /// 双向反向差值模的最大值：MaxB
            /// </summary>
            public string MaxB { get; set; }
            /// <summary>
            /// 正向系统误差之和EF
            /// </summary>
            public string EF { get; set; }
            /// <summary>
            /// 反向系统误差之和EB
            /// </summary>
            public string EB { get; set; }
            /// <summary>
            /// 正向系统重复度之和RF
            /// </summary>
            public string RF { get; set; }
            /// <summary>
            /// 反向系统重复度之和RB
            /// </summary>
            public string RB { get; set; }
            /// <summary>
            /// 正向系统精度AF
            /// </summary>
            public string AF { get; set; }
            /// <summary>
            /// 反向系统精度AB
            /// </summary>
            public string AB { get; set; }
            /// <summary>
            /// 行程开始空气温度Ins_Airtemp
            /// </summary>
            public string Ins_Airtemp { get; set; }
            /// <summary>
            /// 行程结束空气温度End_Airtemp
            /// </summary>
            public string End_Airtemp { get; set; }
            /// <summary>
            /// 行程开始气压Ins_Airpress
            /// </summary>
            public string Ins_Airpress { get; set; }
            /// <summary>
            /// 行程结束气压End_Airpress
            /// </summary>
            public string End_Airpress { get; set; }
            /// <summary>
            /// 行程开始材料温度Ins_MatTemp
            /// </summary>
            public string Ins_MatTemp { get; set; }
            /// <summary>
            /// 行程结束材料温度End_MatTemp
            /// </summary>
            public string End_MatTemp { get; set; }
            /// <summary>
            /// 系统误差之和Ess_1
            /// </summary>
            public string Ess_1 { get; set; }
            /// <summary>
            /// 系统误差之和Ess_2
            /// </summary>
            public string Ess_2 { get; set; }

            //双向平均均值
            public string AvgB { get; set; }
        }
        #endregion
        #region VDI
        /// <summary>
        /// Holds string results plus four float lists. The lists have explicit backing fields whose
        /// accessors only store and return the reference, so they behave like auto-properties.
        /// </summary>
        public class VDIError
        {
            //VDI标准
            //最大双向重复误差Pa=2Smax
            public string Pa { get; set; }
            //双向单点最大重复值P_VDI=Pa+P_sa
            public string P_VDI { get; set; }
            //平均双向系统误差的最大值PssMax
            public string PssMax { get; set; }
            //平均双向系统误差的最小值PssMin
            public string PssMin { get; set; }
            //系统标准偏差的平均值PssAvg
            public string PssAvg { get; set; }
            /// <summary>
            /// The getter returns the same List instance the setter stored, so changes made through
            /// either reference show up through this property.
            /// </summary>
            private List<float> tempArrPlusPS;
            public List<float> TempArrPlusPS
            {
                get { return tempArrPlusPS; }
                set { tempArrPlusPS = value; }
            }

            private List<float> tempArrMinPs;
            public List<float> TempArrMinPs
            {
                get { return tempArrMinPs; }
                set { tempArrMinPs = value; }
            }

            private List<float> tempArrPlus;
            public List<float> TempArrPlus
            {
                get { return tempArrPlus; }
                set { tempArrPlus = value; }
            }
            private List<float> tempArrMin;
            public List<float> TempArrMin
            {
                get { return tempArrMin; }
                set { tempArrMin = value; }
            }
            /// <summary>
            /// 单向平均反转值Umin_vdi
            /// </summary>
            public string Umin_vdi { get; set; }
            /// <summary>
            /// 平均双向反转值Umax_vdi
            /// </summary>
            public string Umax_vdi { get; set; }
            /// <summary>
            /// 双向反转值的最大值Umit_vdi
            /// </summary>
            public string Umit_vdi { get; set; }
        }
        #endregion
        #region NMTBa
        /// <summary>
        /// Holds seven string results and three float lists, none initialized, and nothing keeps
        /// NmtArrPlus, NmtArrMinus and NmtAvg the same length.
        /// </summary>
        public class NmtbaError
        {
            public string MaxR { get; set; }
            public string Max_bi_rep { get; set; }
            public string Accuracy_S { get; set; }
            public string Max_f_rep { get; set; }
            public string Max_b_rep { get; set; }
            public string Accuracy_F { get; set; }
            public string Accuracy_B { get; set; }
            public List<float> NmtArrPlus { get; set; }
            public List<float> NmtArrMinus { get; set; }
            public List<float> NmtAvg { get; set; }
        }
        #endregion
        #region JIS_B_6336
        /// <summary>
        /// Holds three string results plus four per-point float lists, and the list lengths are not
        /// checked against each other.
        /// </summary>
        public class JIS_B_6336Error
        {
            /// <summary>
            /// 定位精度Jis_accuracy
            /// </summary>
            public string Jis_accuracy { get; set; }
            /// <summary>
            /// 单向重复定位精度Jis_repeatability
            /// </summary>
            public string Jis_repeatability { get; set; }
            /// <summary>
            /// 最大双向重复误差Jis_maxBirRepErr
            /// </summary>
            public string Jis_maxBirRepErr { get; set; }
            /// <summary>
            /// Arr_reversErr, PtrTargetAccuracy and the two PtrTargetRepeatability lists start
            /// null, so a caller creates and fills each one separately.
            /// </summary>
            public List<float> Arr_reversErr { get; set; }
            public List<float> PtrTargetAccuracy { get; set; }
            public List<float> PtrTargetRepeatabilityPlus { get; set; }
            public List<float> PtrTargetRepeatabilityMinus { get; set; }
        }
        #endregion
        #region ISO_2006_U
        /// <summary>
        /// Holds seven string results and no per-point lists. Each value arrives already formatted
        /// and is stored as given.
        /// </summary>
        public class ISO2006Error
        {
            /// <summary>
            /// 包含估计机具误差在内的单向重复定位精度Iso2006_U_R_UNI
            /// </summary>
            public string ISO2006_U_R_UNI { get; set; }
            /// <summary>
            /// 包含估计机具误差在内的最大双向重复误差Iso2006_U_R
            /// </summary>
            public string ISO2006_U_R { get; set; }
            /// <summary>
            /// 包含估计机具误差在内的定位精度：正向Iso2006_U_A
            /// 无估计机具误差 Subasn_1 Iso2006_U_A ，反向 Subasn_2 Iso2006_U_A_UNI
            /// </summary>
            public string ISO2006_U_A { get; set; }
            /// <summary>
            /// 无估计机具误差 Subasn_2 Iso2006_U_A_UNI
            /// </summary>
            public string ISO2006_U_A_UNI { get; set; }
            /// <summary>
            /// 包含估计机器误差在内的机器平均双向系统误差Iso2006_U_E
            /// </summary>
            public string ISO2006_U_E { get; set; }
            /// <summary>
            /// 包含估计机器误差在内的最大反向误差Iso2006_U_B
            /// </summary>
            public string ISO2006_U_B { get; set; }
            /// <summary>
            /// 包含估计机器误差在内的测量点平均反向误差MAX Iso2006_U_M
            /// </summary>
            public string ISO2006_U_M { get; set; }
        }
        #endregion
    }
}
