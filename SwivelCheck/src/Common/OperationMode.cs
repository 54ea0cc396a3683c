namespace SwivelCheck.Common
{
    /// <summary>
    /// Implicit ushort values 0 to 2 follow member order.
    /// </summary>
    public enum MeasurementMode : ushort // Determines what the MCU data acquisition rates are set to
    {
        MeasurementMode_Idle,               // Sampled at 250 Hz
        MeasurementMode_Encoder,            // Sampled at 2500 Hz
        MeasurementMode_LevelEncoder,       // Sampled at 2500 Hz
    }

    /// <summary>
    /// Implicit values 0 to 3 follow member order, matching the numbers in the comments, so keep
    /// the order.
    /// </summary>
    public enum OperationMode : ushort // See description above
    {
        OperationMode_Idle,               // MEASUREMENT MODE: 0 - Idle
        OperationMode_Encoder,            // MEASUREMENT MODE: 1 - Encoder
        OperationMode_IndexSearch,        // MEASUREMENT MODE: 2 - IndexSearch
        OperationMode_Level,              // MEASUREMENT MODE: 3 - Level
    }
}
