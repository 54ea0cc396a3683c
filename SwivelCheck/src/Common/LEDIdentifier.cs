/*
 * Byte enum of LED states: off is zero and blinking blue is one.
 */
namespace SwivelCheck.Common
{
    public enum LEDIdentifier : byte
    {
        LEDIdentifier_OFF,
        LEDIdentifier_BLUE_BLINKING,
    }
}
