namespace SwivelCheck.Common
{
    /// <summary>
    /// Values are implicit; 0 means normal, so a default value reads as normal.
    /// </summary>
    public enum XDLaserStatus : ushort // Shows the state of the XD Laser
    {
        XDLaserStatus_Normal,       // 0 - Normal
        XDLaserStatus_WarmingUp,    // 1 - Laser is above 8 C.
        XDLaserStatus_PathError,    // 2 - Oscillations Errors
    }
}
