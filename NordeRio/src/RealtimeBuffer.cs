/*
 * Holds one frame of raw realtime values, each a long, with most names matching the realtime masks
 * in APIDataTypes, such as AQB and rAQB. The class only stores values; nothing here reads masks or
 * converts units.
 */
namespace NordeRio
{
  public class RealtimeBuffer
  {
    public long AQB { get; set; } = 0;
    public long TubeIntensity { get; set; } = 0;
    public long TubeTemperature { get; set; } = 0;
    public long NoseTemperature { get; set; } = 0;
    public long LaserCurveX { get; set; } = 0;
    public long LaserCurveY { get; set; } = 0;
    /// <summary>
    /// StrX, StrY, AngA and AngB each come as a num and den pair kept in separate fields; nothing
    /// in this class combines them.
    /// </summary>
    public long StrXnum { get; set; } = 0;
    public long StrXden { get; set; } = 0;
    public long StrYnum { get; set; } = 0;
    public long StrYden { get; set; } = 0;
    public long LaserStatus { get; set; } = 0;
    public long TriggerCounter { get; set; } = 0;
    public long LatchedTimeStamp { get; set; } = 0;
    public long LatchedAQB { get; set; } = 0;
    public long HardCheck { get; set; } = 0;
    public long AirPressure { get; set; } = 0;
    public long AirTemperature { get; set; } = 0;
    public long MatTemperature { get; set; } = 0;
    public long MatTemperature_II { get; set; } = 0;
    public long MatTemperature_III { get; set; } = 0;
    public long Humidity { get; set; } = 0;
    public long Reserved { get; set; } = 0;
    public long LevelMeasurement { get; set; } = 0;
    public long LevelReference { get; set; } = 0;
    public long AngAnum { get; set; } = 0;
    public long AngAden { get; set; } = 0;
    public long AngBnum { get; set; } = 0;
    public long AngBden { get; set; } = 0;

    public long WirelessBatteryVoltage { get; set; } = 0;
    /// <summary>
    /// These five have no explicit initializer, but a long property defaults to 0 anyway, so a new
    /// buffer is all zeros.
    /// </summary>
    public long BracketTemperature { get; set; }
    public long HeartBeatLow { get; set; }
    public long HeartBeatHigh { get; set; }
    public long BaseTemperature { get; set; }
    public long BaseDuty { get; set; }
  }
}
