
namespace XDDataModel
{
    public class NotificationMessage
    {
        /// <summary>
        /// Notice kinds sent to the views; the names are matched by the code that sends and handles
        /// them, so renaming or reordering changes their int values.
        /// </summary>
        public enum MessageType
        {
            AirT,//气温
            AirP,//空气压力
            MatT,//材料温度
            LaserError,
            TimeOut,
            AirTBeyond,
            MatTBeyond,
            WeatherStationConnected,
            WeatherStationDisConnected,
            DisConnected,//read disconnected Message
            Connected,//read Connected message
        };
    }
}
