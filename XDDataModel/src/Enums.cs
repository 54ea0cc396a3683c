namespace XDDataModel
{
    public enum DirectionType { Bidirection, Unidirection }

    /// <summary>In the order of the sample codes (smp 0 to 3) LinearConfig maps them to.</summary>
    public enum SampleMode { Auto, CNCManual, ExTrigger, Manual }

    public enum LaserKind { T1D }

    public enum CentreMode { radius }

    public enum ChooseUnit { }

    public enum DeviceMode { }

    public enum MeasureType { }

    public enum TargetMode { }

    public enum CodeMode { }

    public enum DataFileType { }

    public enum ExpandCoefficientUnit { }

    public enum AngleUnit { }

    public enum TemperatureUnit { }

    public enum PressureUnit { }

    public enum Metrics { }
}
