namespace SwivelCheck.Common
{
    /// <summary>
    /// Values 0 to 2 are implicit; keep the order so each value maps to the same setup.
    /// </summary>
    public enum PhysicalSetup : ushort // Used to correct the encoder reading calculation because of the configuration of the device
    {
        PhysicalSetup_Rotary,     // 0 - Rotary
        PhysicalSetup_Flange,     // 1 - Flange
        PhysicalSetup_Shank,      // 2 - Shank
        PhysicalSetup_Linear,     // 3 - Linear: Home first brings the level reading near zero
    }
}
