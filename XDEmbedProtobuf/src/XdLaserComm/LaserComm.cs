/*
 * Defines the enumerations shared by the laser protocol messages: command IDs, error codes, units,
 * realtime data kinds, device modes and message types. Each member's numeric value is what travels
 * in the encoded messages. The OriginalName attribute keeps the name used in the protocol
 * definition for protobuf reflection.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace XdLaserComm {

  #region Enums
  /// <summary>
  /// Starts at 1, so the default value 0 of this enum has no named member.
  /// </summary>
  public enum AngularUnit {
    [pbr::OriginalName("ARCSEC")] Arcsec = 1,
    [pbr::OriginalName("INCH")] Inch = 2,
    [pbr::OriginalName("METRIC")] Metric = 3,
  }

  /// <summary>
  /// XdLaserNew uses these IDs both in requests and to route replies. Unknowncmd (0) also serves as
  /// the placeholder ID in its stored responses.
  /// </summary>
  public enum CtrlCmdID {
    [pbr::OriginalName("Unknowncmd")] Unknowncmd = 0,
    [pbr::OriginalName("Connect")] Connect = 1,
    [pbr::OriginalName("GetSerialNum")] GetSerialNum = 2,
    [pbr::OriginalName("GetFwVersion")] GetFwVersion = 3,
    [pbr::OriginalName("GetMode")] GetMode = 4,
    [pbr::OriginalName("TransferData")] TransferData = 5,
    [pbr::OriginalName("ResetLaser")] ResetLaser = 6,
    [pbr::OriginalName("SetDeadpath")] SetDeadpath = 7,
    [pbr::OriginalName("ActiveWeatherStation")] ActiveWeatherStation = 8,
    [pbr::OriginalName("SetRtDataType")] SetRtDataType = 9,
    [pbr::OriginalName("DownloadIniParam")] DownloadIniParam = 10,
    [pbr::OriginalName("UploadIniParam")] UploadIniParam = 11,
    [pbr::OriginalName("SaveIniParam")] SaveIniParam = 12,
    [pbr::OriginalName("DownloadConfig")] DownloadConfig = 13,
    [pbr::OriginalName("UploadConfig")] UploadConfig = 14,
    [pbr::OriginalName("SetIpaddr")] SetIpaddr = 15,
    [pbr::OriginalName("GetIpaddr")] GetIpaddr = 16,
    [pbr::OriginalName("SetMetrics")] SetMetrics = 17,
    [pbr::OriginalName("SetCoefficient")] SetCoefficient = 18,
    [pbr::OriginalName("SetAngularUnit")] SetAngularUnit = 19,
    [pbr::OriginalName("Disconnect")] Disconnect = 20,
  }

  /// <summary>
  /// XdLaserNew also sets ReceiveTimeout and ConnectFailed itself, on wait timeouts and socket
  /// setup failures, so these can appear without any reply from the laser.
  /// </summary>
  public enum ErrorCode {
    [pbr::OriginalName("Successful")] Successful = 0,
    [pbr::OriginalName("CmdInvaild")] CmdInvaild = 1,
    [pbr::OriginalName("ParamInvaild")] ParamInvaild = 2,
    [pbr::OriginalName("ReceiveTimeout")] ReceiveTimeout = 3,
    [pbr::OriginalName("ConnectFailed")] ConnectFailed = 4,
    [pbr::OriginalName("SendFailed")] SendFailed = 5,
    [pbr::OriginalName("ConfigNotSaved")] ConfigNotSaved = 6,
    [pbr::OriginalName("ConfigHasNoMorePage")] ConfigHasNoMorePage = 7,
    [pbr::OriginalName("ReadConfigError")] ReadConfigError = 8,
    [pbr::OriginalName("IniNotSaved")] IniNotSaved = 9,
    [pbr::OriginalName("IpNotSaved")] IpNotSaved = 10,
    [pbr::OriginalName("CmdFailed")] CmdFailed = 11,
    [pbr::OriginalName("CmdNotSupport")] CmdNotSupport = 12,
  }

  public enum Metrics {
    [pbr::OriginalName("Metric")] Metric = 0,
    [pbr::OriginalName("English")] English = 1,
  }

  public enum RangeStatus {
    [pbr::OriginalName("WITHIN")] Within = 0,
    [pbr::OriginalName("OVER")] Over = 1,
    [pbr::OriginalName("ERROR_RANGE")] ErrorRange = 2,
  }

  /// <summary>
  /// Values skip from 2 to 6, so the enum cannot serve as a dense index.
  /// </summary>
  public enum RealtimeDataType {
    [pbr::OriginalName("None")] None = 0,
    [pbr::OriginalName("Raw")] Raw = 1,
    [pbr::OriginalName("Processed")] Processed = 2,
    [pbr::OriginalName("ProcessedWithFilter")] ProcessedWithFilter = 6,
  }

  /// <summary>
  /// Unknown is also what GetModeAsync returns on a timeout.
  /// </summary>
  public enum XdLaserMode {
    [pbr::OriginalName("Unknown")] Unknown = 0,
    [pbr::OriginalName("Xd1d")] Xd1D = 1,
    [pbr::OriginalName("Xd3d")] Xd3D = 2,
    [pbr::OriginalName("Xd5d")] Xd5D = 3,
    [pbr::OriginalName("Xd6d")] Xd6D = 4,
  }

  /// <summary>
  /// Starts at 1; the receive loop tells realtime frames from responses by XdRealtimeData and
  /// XdCmdResponse.
  /// </summary>
  public enum XdMsgType {
    [pbr::OriginalName("XdCtrlCmd")] XdCtrlCmd = 1,
    [pbr::OriginalName("XdCmdResponse")] XdCmdResponse = 2,
    [pbr::OriginalName("XdRealtimeData")] XdRealtimeData = 3,
  }
  #endregion

}
