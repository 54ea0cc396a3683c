/*
 * Holds one set of processed measurement results as plain settable properties, each double
 * starting at 0. Most names match a processed-group mask in APIDataTypes, such as LaserDistance
 * and pLaserDistance, but the class itself reads no masks and computes nothing.
 */
namespace NordeRio
{
  public class ProcessedData
  {
    /// <summary>
    /// This is the only member without an initializer, so it starts at the default value of its
    /// type.
    /// </summary>
    public LaserStatus LaserStatus { get; set; }
    public double LaserDistance { get; set; } = 0;
    public double AngleA { get; set; } = 0;
    public double AngleB { get; set; } = 0;
    public double StraightXX { get; set; } = 0;
    public double StraightYY { get; set; } = 0;
    public double DistanceRange { get; set; } = 0;
    public double SamplingInterval { get; set; } = 0;
    public double Time { get; set; } = 0;
    public double Velocity { get; set; } = 0;
    public double Acceleration { get; set; } = 0;
    public double LevelMeasurement { get; set; } = 0;
    public double LevelReference { get; set; } = 0;
    public double AirTemperature { get; set; } = 0;
    public double AirPressure { get; set; } = 0;
    public double MaterialTemperature { get; set; } = 0;
    public double LaserIntensity { get; set; } = 0;
    public double AngleIntensity { get; set; } = 0;
    public double StraightIntensity { get; set; } = 0;
    public double MaterialTemperature_II { get; set; } = 0;
    public double MaterialTemperature_III { get; set; } = 0;
    public double RelativeHumidity { get; set; } = 0;

    public double WirelessBatteryVoltage { get; set; } = 0;
    /// <summary>
    /// LTimeStamp is a double here, while RealtimeBuffer keeps its time stamp as a long.
    /// </summary>
    public double LTimeStamp { get; set; } = 0;
    public double BracketTemperature { get; set; } = 0;
    public double BaseTemperature { get; set; } = 0;
    public double AirCompOnly { get; set; } = 0;
    public double NoseTemperature { get; set; } = 0;
    public double TubeTemperature { get; set; } = 0;
  }
}
