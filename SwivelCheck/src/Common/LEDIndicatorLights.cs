/*
 * ushort enum of indicator states with explicit numbers, where zero means off.
 */
namespace SwivelCheck.Common
{
    public enum LEDIndicatorLights : ushort
    {
        LEDIndicatorLights_off = 0,
        LEDIndicatorLights_DataCollecting = 1, //blue blinking light
    };
}
