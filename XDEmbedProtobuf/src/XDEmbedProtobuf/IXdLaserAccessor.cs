/*
 * Declares the contract a host uses to drive one laser over the network. It covers connecting and
 * disconnecting, asynchronous queries for identity and settings, and setting commands that return
 * nothing. Errors and streamed measurements arrive through two callback properties. For the void
 * commands, the outcome is read afterwards through GetErrCode or arrives through TriggerError.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using XdLaserComm;
using XDEmbedProtobuf;
namespace XDEmbedProtobuf
{
    public interface IXdLaserAccessor
    {
        /// <summary>
        /// Callback for error codes reported asynchronously. In XdLaserNew it runs on the receive
        /// thread when an acknowledgement for a non-query command is not Successful.
        /// </summary>
        Action<XdLaserComm.ErrorCode> TriggerError { get; set; }
        /// <summary>
        /// In XdLaserNew this callback also runs on the receive thread, once for each valid
        /// realtime frame.
        /// </summary>
        Action<XdLaserComm.RealtimeData> OutputRealtimeData { get; set; }
        // 连接激光
        Task<bool> ConnectAsync(IPEndPoint ipEndPoint);
        // 断开与激光的连接
        void Disconnect();
        //返回XdLaser的序列号
        Task<Int32> GetSerialNumberAsync();
        // 返回激光固件版本
        Task<String> GetFirmwareVersionAsync();
        // 返回设备类型
        Task<XdLaserComm.XdLaserMode> GetModeAsync();
        // 开启/关闭实时数据传输
        void TransferData(bool isStart);
        // 复位激光
        void ResetLaser();
        // 设置死程
        void SetDeadPath(float deadPath);
        // 设置静态传感器
        void ActiveWeatherStation(XdLaserComm.StaticSensors staticSensors);
        // 设置实时数据内容
        void SetRtDataType(XdLaserComm.RealtimeDataType rtContent);
        // 写系统Param
        void DownloadIniParam(XdSystemParameters iniContent);
        // 保存系统Param参数
        void SaveIniParam();
        // 读取Param参数
        Task<XdSystemParameters> UploadIniParamAsync();
        // 写配置参数
        void DownloadConfig(XdLaserComm.ConfigContent configContent);
        // 读取segment参数
        Task<XdLaserComm.ConfigContent> UploadConfigAsync(byte pageNumber);

        // 设置ipaddr
        Task<XdLaserComm.IpParams> SetIPAddr(XdLaserComm.IpParams ipParams);
        // 获取ipaddr设定
        Task<XdLaserComm.IpParams> GetIPAddrAsync();
        // 设置公英制单位
        void SetMetrics(XdLaserComm.Metrics metric);
        // 设置材料温度系数
        void SetCoefficient(float coeff);
        // 设置角度单位
        void SetAngularUnit(XdLaserComm.AngularUnit angleUnit);
        // 获取错误码
        XdLaserComm.ErrorCode GetErrCode();

        /// <summary>
        /// Clears fields of sensors in place according to the compensation selectors; XdLaserNew
        /// shows how the selector values are encoded.
        /// </summary>
        void PickStaticSensors(uint waveComp, uint materialComp, bool opHumidity, XdLaserComm.StaticSensors sensors);
    }
}
