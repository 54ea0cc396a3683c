/*
 * Declares the lidar protocol's protobuf enums for message kind, control command ID, and error
 * code. The numbers are the values encoded on the wire, and each OriginalName attribute keeps the
 * .proto spelling for reflection.
 */
using Google.Protobuf.Reflection;

namespace XdLaserComm {

  public enum ErrorCode {
    [OriginalName("CmdInvaild")] CmdInvaild = 1,
    [OriginalName("ParamInvaild")] ParamInvaild = 2,
  }

  public enum XdMsgType {
    [OriginalName("XdCtrlCmd")] XdCtrlCmd = 1,
    [OriginalName("XdCmdResponse")] XdCmdResponse = 2,
    [OriginalName("XdRealtimeData")] XdRealtimeData = 3,
  }

  public enum CtrlCmdID {
    [OriginalName("Connect")] Connect = 1,
    [OriginalName("GetSerialNum")] GetSerialNum = 2,
    [OriginalName("GetFwVersion")] GetFwVersion = 3,
    [OriginalName("GetMode")] GetMode = 4,
    [OriginalName("TransferData")] TransferData = 5,
    [OriginalName("ResetLaser")] ResetLaser = 6,
    [OriginalName("SetDeadpath")] SetDeadpath = 7,
    [OriginalName("ActiveWeatherStation")] ActiveWeatherStation = 8,
    [OriginalName("SetRtDataType")] SetRtDataType = 9,
    [OriginalName("UploadIniParam")] UploadIniParam = 10,
    [OriginalName("UploadConfig")] UploadConfig = 11,
    [OriginalName("DownloadIniParam")] DownloadIniParam = 12,
    [OriginalName("DownloadConfig")] DownloadConfig = 13,
    /// <summary>
    /// The C# member is SetIpaddr, but the attribute keeps SetIPAddr as the protocol name.
    /// </summary>
    [OriginalName("SetIPAddr")] SetIpaddr = 14,
  }
}
