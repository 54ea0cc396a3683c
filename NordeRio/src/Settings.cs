/*
 * Holds a set of user settings as plain properties, and ShallowCopy returns a field-by-field copy.
 */
namespace NordeRio
{
  public class Settings
  {
    public int ControllerMode { get; set; } = 0;
    public uint WaveComp { get; set; } = 0;
    public bool Option_Humidity { get; set; } = false;
    public uint MaterialComp { get; set; } = 0;
    public bool ApplicationMode { get; set; } = false;
    public uint LinearUnitNo { get; set; } = 0;
    public uint AngleUnitNo { get; set; } = 0;
    public uint StraightUnitNo { get; set; } = 0;
    /// <summary>
    /// TemperatureUnit and PressureUnit are bool, so each can select between only two choices.
    /// </summary>
    public bool TemperatureUnit { get; set; } = false;
    public bool PressureUnit { get; set; } = false;
    public double ExpanCoeff { get; set; } = 0;
    public bool FilterApply { get; set; } = false;
    public bool UsePolygon { get; set; } = false;
    public double DeadPathDist { get; set; } = 0;
    public double RelHumidity { get; set; } = 0;
    public double AirTemperature { get; set; } = 0;
    public double AirPressure { get; set; } = 0;
    public double MatTemperature { get; set; } = 0;
    public double MatTemperature_II { get; set; } = 0;
    public double MatTemperature_III { get; set; } = 0;
    public int SlidWindowSize { get; set; } = 0;

    /// <summary>
    /// This is the only member without an initializer; it starts at the default value of its type.
    /// </summary>
    public LaserCommunicationType LaserCommunicationType { get; set; }

    public bool DualAxis_LevelSensor { get; set; } = false;

    /// <summary>
    /// MemberwiseClone copies the bool, int, uint and double members by value, so changing them on
    /// the copy leaves the source unchanged. The cast cannot fail because the clone keeps this
    /// object's runtime type.
    /// </summary>
    public Settings ShallowCopy()
    {
      return (Settings)this.MemberwiseClone();
    }
  }
}
