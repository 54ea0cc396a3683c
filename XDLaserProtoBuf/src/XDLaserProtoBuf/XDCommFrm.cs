namespace XDLaserProtoBuf
{
    /// <summary>
    /// One frame to or from the laser: frame ID, payload length, payload byte-sum, then the protobuf payload.
    /// </summary>
    public class XDCommFrm
    {
        public ushort FrmID;
        public ushort DataLen;
        public ushort ChkCode;
        public byte[] FrmData;
    }
}
