/*
 * Frame lengths in bytes for each device type.
 */
namespace LaserCom
{
    /// <summary>
    /// LasCom相关公共定义类。
    /// </summary>
    public class Common
    {
        /// <summary>
        /// LasCom相关数据帧长度定义
        /// </summary>
        public const short LASER_PACKAGE_LENGTH = 126;
        /// <summary>
        /// Wireless laser and digital level frames share this 18-byte length.
        /// </summary>
        public const short WEATHER_STATION_PACKAGE_LENGTH = 18;
        public const short WIRELESS_LASER_PACKAGE_LENGTH = WEATHER_STATION_PACKAGE_LENGTH;
        public const short DIGITAL_LEVEL_PACKAGE_LENGTH = WEATHER_STATION_PACKAGE_LENGTH;
    }
}
