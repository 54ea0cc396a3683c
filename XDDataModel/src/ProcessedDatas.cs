/*
 * Holds one snapshot of numeric readings as plain double auto-properties. These cover laser
 * distance and status, angles, roll, XX and YY values, intensities, air and material sensors,
 * level readings and further temperatures. Many quantities appear as a Flt, a Range and an
 * unsuffixed property, but the class computes nothing between them. The producer must fill each
 * one separately.
 */
namespace XDDataModel
{
    public class ProcessedDatas
    {
        /// <summary>
        /// Every reading defaults to 0, so an unassigned value looks the same as a measured zero.
        /// LaserStatus is a double as well, so any status code is stored numerically.
        /// </summary>
        public double LaserStatus { get; set; }
        public double LaserDistance { get; set; }
        public double AngleAFlt { get; set; }
        public double AngleBFlt { get; set; }
        public double Roll { get; set; }
        public double XXvalueFlt { get; set; }
        public double YYvalueFlt { get; set; }
        public double LaserIntensity { get; set; }
        public double AngleIntensity { get; set; }
        public double StraightIntensity { get; set; }
        public double AirTemperature { get; set; }
        public double AirPressure { get; set; }
        public double RelativeHumidity { get; set; }
        public double MatTemperature { get; set; }
        public double DistanceRange { get; set; }
        public double AngleARange { get; set; }
        public double AngleBRange { get; set; }
        public double XXvalueRange { get; set; }
        public double YYvalueRange { get; set; }
        public double RollRange { get; set; }
        public double LevelMeasurementFlt { get; set; }
        public double LevelReferenceFlt { get; set; }
        public double LevelMeasurementRange { get; set; }
        public double LevelReferenceRange { get; set; }
        public double MatTemperatureII { get; set; }
        public double MatTemperatureIII { get; set; }

        public double WirelessBatteryVoltage { get; set; }

        /// <summary>
        /// FilteredLaserDistance is not derived from LaserDistance here, and both must be set
        /// explicitly.
        /// </summary>
        public double FilteredLaserDistance { get; set; }
        /// <summary>
        /// TimeStamp is a bare double, and no unit or epoch is fixed by this class.
        /// </summary>
        public double TimeStamp { get; set; }
        public double IntrTemperature { get; set; }
        public double BaseTemperature { get; set; }
        public double AirCompOnly { get; set; }
        public double AngleA { get; set; }
        public double AngleB { get; set; }
        public double XXvalue { get; set; }
        public double YYvalue { get; set; }
        public double LevelMeasurement { get; set; }
        public double LevelReference { get; set; }
        public double LatchedDistance { get; set; }
        public double NoseTemperature { get; set; }
        public double TubeTemperature { get; set; }


    }
}
