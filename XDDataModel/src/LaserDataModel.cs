
/*
 * Holds per-device settings as four unvalidated auto-properties: a checked flag, a DeviceMode
 * value, an IP address string and an integer serial. An unset LaserIP stays null.
 */
namespace XDDataModel
{
    public class LaserDataModel
    {
        /// <summary>
        /// 设备是否检测
        /// </summary>
        public bool IsCheckedLaser
        {
            get;
            set;
        }

       
        public DeviceMode DeviceMode
        {
            get;
            set;
        }

        /// <summary>
        /// 设备IP地址
        /// </summary>
        public string LaserIP
        {
            get;
            set;
        }

        public int LaserSerial
        {
            get;
            set;
        }

    }

}
