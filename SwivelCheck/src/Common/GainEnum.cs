/*
 * Names seven servo gains as byte values zero to six, in declaration order.
 */
namespace SwivelCheck.Common
{
    public enum GainEnum : byte
    {
        EncoderP,       // 0
        EncoderI,       // 1
        EncoderD,       // 2
        LevelP,         // 3
        LevelI,         // 4
        LevelD,         // 5
        Tach            // 6
    };
}
