/*
 * Declares the operations a tracker device wrapper exposes: connecting, power and mode switching,
 * jogging and searching, measurement and streaming control, and queries that fill ref parameters,
 * out parameters or caller-supplied StringBuilder buffers. All members but three return an int.
 * DisplayAPIErrorMessage and GetAPIErrorMessage take an int error code and either show it or write
 * its message into a StringBuilder.
 */
using System;
using System.Text;

namespace APITrackerWrapper
{
  public interface IAPIDevice
  {

    int AbortTask();

    int AccSearch();

    int BKSightChecking();

    int BKSightOperation();

    /// <summary>
    /// ip defaults to null, so callers that connect without a network address can leave it out.
    /// </summary>
    int Connect(string sPath, int nDev, CallBackDelegate del, IntPtr param, string ip = null);

    int Disconnect();

    void DisplayAPIErrorMessage(int errorCode);

    int EnableCameraMode(bool flag);

    int GetAccID(ref int id);

    /// <summary>
    /// Methods that take a StringBuilder write their text into the buffer the caller supplies, so
    /// the caller allocates it.
    /// </summary>
    int GetAccType(StringBuilder pAccType);

    bool GetAPIErrorMessage(StringBuilder str, int errorCode);

    int GetCurrentTask();

    int GetBKCheckingResult(ref D_VECTOR4 dv4, ref D_VECTOR2 dv2, ref bool chkPass);

    int GetDataCaptureMode(ref TCK_CAPTUREMODE mode);

    int GetDeviceString(StringBuilder pDevString);

    int GetDIReleaseDate(StringBuilder pReleaseDate);

    int GetDIVersion(StringBuilder pVersion);

    int GetFirmwareVersion(StringBuilder pControlVersion);

    /// <summary>
    /// This overload reports the firmware version as two numbers, while the one above writes it as
    /// text.
    /// </summary>
    int GetFirmwareVersion(ref uint majRev, ref uint minRev);

    int GetIVisionMode(ref INNOVO_CAMERA_MODE mode);

    int GetLicenseOwner(StringBuilder sLO);

    int GetSigmaMeasurement(ref D_VECTOR3 result, ref bool bDone, ref bool bValid, ref double average, ref double max, ref double rms);

    int GetRTData(ref REALTIME_INFO rtInfo);

    int GetRTDiagData(ref APIOTIIGeneric.TCKDIAGDATA tCKDIAGDATA);

    /// <summary>
    /// Both counts come back through out parameters, so an implementation must assign them on every
    /// path.
    /// </summary>
    int GetTaskStatus(out int nCur, out int nTotal);

    int GetTrackerID(ref int id);

    int GetTrackerType(StringBuilder pTrackerType, ref TRACKER_TYPE type);

    int Home(int x);

    int IsADMAvailable(ref bool bAvailable);

    bool IsConnected();

    int IsIFMAvailable(ref bool bAvailable);

    int IsLevelSensorAvailable(ref bool bAvailable);

    int JogBy(ref TARGET_JOG jog);

    int JogTo(ref TARGET_EXTENDED tarEx);

    int OpenIVisionDlg(IntPtr p);

    int PowerEnable();

    int PowerDisable();

    int StartCamera(int numberOfTimes);

    /// <summary>
    /// The completion handle is passed as a raw IntPtr. GetSigmaMeasurement separately reports
    /// bDone and bValid along with the average, max and rms.
    /// </summary>
    int StartSigmaMeasure(ulong avgTime, IntPtr hDone, int sigma);

    int StartStreaming(IntPtr p);

    int SwitchToPosition();

    int SwitchToIdle();

    int SwitchToTrack();

    int StopStreaming();

    int TrackerCommandTrigger();

    /// <summary>
    /// fTimeOut defaults to 40, so a two-argument call uses that value.
    /// </summary>
    int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40f);

    int VirtualLevel();

    /// <summary>
    /// bWarning defaults to false when only the period is given.
    /// </summary>
    int StartRateFilterMeasure(int iPeirod, bool bWarning = false);
  }
}
