/*
 * Twenty-seven sequential floats passed by reference to ConnectXDLaser: laser status and distance,
 * angles, roll, XX and YY values, intensities, air and material readings, per-axis ranges, level
 * values and wireless battery voltage. The status here is a float, not the XDLaserStatus enum used
 * in SwivelCheckRealTimeData.
 */
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[StructLayout(LayoutKind.Sequential, CharSet= CharSet.Ansi)]
	public struct XDLaserSWRtTime
	{
		public float LaserStatus__;
		public float LaserDistance_;
		public float AngleA_;
		public float AngleB_;
		public float Roll_;
		public float XXvalue_;
		public float YYvalue_;
		public float LaserIntensity_;
		public float AngleIntensity_;
		public float StraightIntensity_;
		public float AirTemperature_;
		public float AirPressure_;
		public float RelativeHumidity_;
		public float MaterialTemperature_;
		public float DistanceRange_;
		public float AngleARange_;
		public float AngleBRange_;
		public float XXvalueRange_;
		public float YYvalueRange_;
		public float RollRange_;
		public float LevelMeasurement_;
		public float LevelReference_;
		public float LevelMeasurementRange_;
		public float LevelReferenceRange_;
		public float MaterialTemperature_II_;
		public float MaterialTemperature_III_;
		public float WirelessBatteryVoltage_;
	};
}
