/*
 * Holds one set of environmental-compensation options as plain settable properties with zero,
 * false or null defaults; Clone gives an independent copy because every member is a value type or
 * an immutable string.
 */
namespace NordeRio
{
  public class EnvironmentConfig
  {
    public uint ControlSwitch { get; set; } = 0;
    public bool ActiveAirTemperature { get; set; } = false;
    public bool ActiveAirPressure { get; set; } = false;
    public bool ActiveReHumidity { get; set; } = false;
    public bool ActiveMatTemperature { get; set; } = false;
    public bool ActiveMatTemperatureII { get; set; } = false;
    public bool ActiveMatTemperatureIII { get; set; } = false;
    public double Man_AirTemperature { get; set; } = 0;
    public double Man_AirPressure { get; set; } = 0;
    public double Man_RelativeHumidity { get; set; } = 0;
    public double Man_MatTemperature { get; set; } = 0;
    public double Man_MatTemperature_II { get; set; } = 0;
    public double Man_MatTemperature_III { get; set; } = 0;

    /// <summary>
    /// Unlike the other members, this string has no initializer, so it starts null rather than
    /// empty.
    /// </summary>
    public string ExpandCoefficientName { get; set; }

    public double MaterialCoefficient { get; set; } = 0;

    public double Dead_Path_Distance { get; set; } = 0;

    public int EnvironmentUpdateRate { get; set; } = 0;
    public bool AdjustFilterWindow { get; set; } = false;
    public int SlidWindowSize { get; set; } = 0;

    /// <summary>
    /// MemberwiseClone copies each field; the as cast cannot yield null because the clone keeps the
    /// runtime type of the source.
    /// </summary>
    public EnvironmentConfig Clone() => this.MemberwiseClone() as EnvironmentConfig;
  }
}
