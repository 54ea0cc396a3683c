/*
 * Holds the results of a linear run as lists of per-point errors by direction, statistics lists,
 * message text, dictionaries of standard results and averaged environment readings. The averaged
 * air and material values and the three strMax* strings have backing fields, and each setter
 * stores the value and then calls RaisedPropertyChanged with the property name. Every other member
 * is a plain auto-property that raises nothing when set. Setting an AvgMatTemp property also
 * rewrites the matching AvgMatTempString, so a numeric value and its display text stay together
 * when written through the numeric setter.
 */
using System.Collections.Generic;

namespace XDDataModel
{
    public class LinearDA : SaveDA
    {
        #region 传感器
        //单位类型
        public ChooseUnit ErrorUnit { get; set; }


        //bidirection
        public List<float> BidirectionalAvgError { get; set; }

        /// <summary>
        /// 单向
        /// </summary>
        public List<float> UniAvgError { get; set; }
        //forwardDirection
        public List<float> ForwardDirectionalAvgError { get; set; }
        //backwardDirectional
        public List<float> BackwardDirectionalAvgError { get; set; }
        #endregion
        /// <summary>
        /// templist, temppos, templins and tempflag are separate lists, and nothing enforces a
        /// shared length. Like every list and dictionary here, they start null, so a caller must
        /// create them before adding items.
        /// </summary>
        public List<double[]> templist { get; set; }
        public List<double> temppos { get; set; }
        public List<double> templins { get; set; }
        public List<int> tempflag { get; set; }

        //平均值
        public List<float> Mean { get; set; }
        //标准差
        public List<float> Stdev { get; set; }
        //test mean+stdev 
        public List<float> MeanPlusSigma { get; set; }
        //test mean-stdev
        public List<float> MeanReduceSigma { get; set; }
        //消息
        public List<string> StrMsg { get; set; }
        //环境
        public Dictionary<string, string> Environment { get; set; }

        #region 国内国际标准
        /// <summary>
        /// VDIStand, GBStand and ISOStand map result names to numbers. Reading an absent key
        /// through the Dictionary indexer throws, so TryGetValue fits optional entries.
        /// </summary>
        public Dictionary<string, double> VDIStand
        {
            get;
            set;
        }
        public Dictionary<string, double> GBStand
        {
            get;
            set;
        }
        public Dictionary<string, double> ISOStand
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// Backing field for AvgAirTemp. Writing it directly skips the RaisedPropertyChanged call
        /// that the setter makes.
        /// </summary>
        private float avgAirTemp;

        /// <summary>
        /// 结束的平均温度
        /// </summary>
        public float AvgAirTemp
        {
            get { return avgAirTemp; }
            set { avgAirTemp = value; RaisedPropertyChanged("AvgAirTemp"); }
        }

        private float avgAirPress;

        public float AvgAirPress
        {
            get { return avgAirPress; }
            set { avgAirPress = value; RaisedPropertyChanged("AvgAirPress"); }
        }

        private float avgMatTemp;

        public float AvgMatTemp
        {
            get { return avgMatTemp; }
            set
            {
                avgMatTemp = value;
                // Values below -270 display as "N/A". Otherwise "#0.00" rounds to two decimals
                // with at least one integer digit, so 20.456 gives "20.46", 0.5 gives "0.50" and
                // exactly -270 gives "-270.00". The formatting uses the current culture's decimal
                // separator, and the numeric field keeps the raw value in every case.
                if (value < -270f)
                    AvgMatTempString = "N/A";
                else
                    AvgMatTempString = avgMatTemp.ToString("#0.00");

                // The string property's notification fires inside the branch above, so it always
                // comes before this AvgMatTemp notification.
                RaisedPropertyChanged("AvgMatTemp");
            }
        }

        private float avgMatTemp2;

        public float AvgMatTemp2
        {
            get { return avgMatTemp2; }
            set
            {
                avgMatTemp2 = value;
                // Applies the same -270 and "#0.00" rule as AvgMatTemp, but writes
                // AvgMatTempString2.
                if (value < -270f)
                    AvgMatTempString2 = "N/A";
                else
                    AvgMatTempString2 = avgMatTemp2.ToString("#0.00");

                RaisedPropertyChanged("AvgMatTemp2");
            }
        }

        private float avgMatTemp3;

        public float AvgMatTemp3
        {
            get { return avgMatTemp3; }
            set
            {
                avgMatTemp3 = value;
                // Applies the same -270 and "#0.00" rule as AvgMatTemp, but writes
                // AvgMatTempString3.
                if (value < -270f)
                    AvgMatTempString3 = "N/A";
                else
                    AvgMatTempString3 = avgMatTemp3.ToString("#0.00");

                RaisedPropertyChanged("AvgMatTemp3");
            }
        }
        /// <summary>
        /// The AvgMatTemp setter fills this field, but AvgMatTempString can also be assigned
        /// directly, and then it no longer matches AvgMatTemp.
        /// </summary>
        private string avgMatTempString;

        public string AvgMatTempString
        {
            get { return avgMatTempString; }
            set { avgMatTempString = value; RaisedPropertyChanged("AvgMatTempString"); }
        }

        private string avgMatTempString2;

        public string AvgMatTempString2
        {
            get { return avgMatTempString2; }
            set { avgMatTempString2 = value; RaisedPropertyChanged("AvgMatTempString2"); }
        }

        private string avgMatTempString3;

        public string AvgMatTempString3
        {
            get { return avgMatTempString3; }
            set { avgMatTempString3 = value; RaisedPropertyChanged("AvgMatTempString3"); }
        }

        /// <summary>
        /// 最大系统误差E
        /// </summary>
        private string strmaxAvgError;

        /// <summary>
        /// The notification names are string literals such as "strMaxAvgError", which differ in
        /// case from the backing fields. Renaming a property leaves its literal unchanged.
        /// </summary>
        public string strMaxAvgError
        {
            get { return strmaxAvgError; }
            set
            {
                strmaxAvgError = value;
                RaisedPropertyChanged("strMaxAvgError");
            }
        }

        private string strmaxRevError;
        /// <summary>
        /// 最大反向差值B
        /// </summary>
        public string strMaxRevError
        {
            get { return strmaxRevError; }
            set
            {
                strmaxRevError = value;
                RaisedPropertyChanged("strMaxRevError");
            }
        }

        private string strmaxRepError;

        /// <summary>
        /// 最大单向重复差值R↑↓
        /// </summary>
        public string strMaxRepError
        {
            get { return strmaxRepError; }
            set
            {
                strmaxRepError = value;
                RaisedPropertyChanged("strMaxRepError");
            }
        }
        /// <summary>
        /// 测试长度
        /// </summary>
        public string TravelLength { get; set; }
        /// <summary>
        /// Unlike the averaged values above, TravelLength and HasRecorded raise no notification
        /// when they are set.
        /// </summary>
        public bool HasRecorded { get; set; }
     
    }
}
