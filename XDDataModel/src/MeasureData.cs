
/*
 * Holds live readings as auto-properties: distance, straightness and angle values as strings, and
 * signal intensities as doubles. Each string starts null and each intensity starts at zero, so
 * display code must handle a reading that was never set.
 */
namespace XDDataModel
{
    public class MeasureData
    {
        #region 直线
        public string LaserDistance
        {
            get;
            set;
        }

        /// <summary>
        /// 信号强度
        /// </summary>
        public double LaserIntensity
        {
            get;
            set;
        }
        #endregion

        #region 直线度
        /// <summary>
        /// Each straightness string has its own intensity double, and the two are set separately
        /// with nothing keeping them in step.
        /// </summary>
        public string StraightnessXX { get; set; }

        //信号强度
        public double StraightnessXXIntensity { get; set; }

        public string StraightnessYY { get; set; }

        public double StraightnessYYIntensity { get; set; }
        #endregion
        #region 角度
        public string AngleA
        {
            get;
            set;
        }

        public string AngleB
        {
            get;
            set;
        }

        public string AngleC
        {
            get;
            set;
        }
        #endregion

    }
}
