/*
 * Declares managed signatures for exports of one native library, loaded from the relative path
 * API_SDK\APIInterface2.dll. Every member is a static extern with no managed body, so each call
 * goes straight through the interop marshaler into native code. Data crosses in four shapes:
 * scalars and bools by value, out and ref structs from APITrackerWrapper, caller-allocated arrays
 * and StringBuilder buffers, and delegates or raw IntPtr values handed to native code. The managed
 * side keeps no state, so nothing here enforces any order of calls. Several methods are overloads
 * whose second form binds, through EntryPoint, to an export with a 2 suffix.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using APITrackerWrapper;
using TrackerTaskCallback = APITrackerWrapper.CallBackDelegate;
using FIFO_INFO = APITrackerWrapper.APIOTIIGeneric.FIFO_INFO;

namespace APIInterfaceWrapper
{
    /// <summary>
    /// With no access modifier, the class is internal to its assembly. It holds only static
    /// members, so callers use the type name, and an instance would carry nothing.
    /// </summary>
    class APIExternFunction
    {
        /// <summary>
        /// Every import names the same relative file, so all entries share one loaded module, and
        /// the first call to any entry triggers the load. Cdecl means the caller clears the
        /// arguments, so the declared convention must match each export.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void LoadObject();

        /// <summary>
        /// ReleaseObject returns void, as LoadObject does, so neither gives a status the managed
        /// side could check.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ReleaseObject();
 
        /// <summary>
        /// Most entries return an int that is passed back unchanged. Nothing here throws or sets a
        /// last-error value, so callers must inspect the result themselves.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AbortTask();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AccInspect();

        /// <summary>
        /// Default values are compiled into each C# call site, not read from the library.
        /// AccMeasure() sends avg_time 750 and bWarning false, and AccMeasure(500) sends 500 and
        /// false. A bool parameter is marshaled as a 4-byte Win32 BOOL: 1 for true, 0 for false.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AccMeasure(Int32 avg_time = 750, bool bWarning = false);

        /// <summary>
        /// pScanCallBk becomes a function pointer only for this call. If native code keeps it, the
        /// caller must hold a reference to the delegate for as long as it may be invoked, because
        /// the marshaler does not keep it alive after return. p is forwarded unchanged.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AccScan(int avg_time, bool bWarning, TrackerTaskCallback pScanCallBk, IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int AccSearch();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADMAutoSet(bool flag);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADMReset();
        
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int applyVirtualLevel(bool bEnableVL, bool bAbsoluteMode = true, double[] fixedRxyz = null);
        
        /// <summary>
        /// pTaskCallBk follows the same lifetime rule as the callback of AccScan, and dTime goes by
        /// value as an 8-byte double.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int autoDetect(double dTime, TrackerTaskCallback pTaskCallBk, IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BKSightChecking();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BKSightOperation();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Calibration(RAPIDSCAN_CALIBRATION RSCal, int iGroupNumber);

        /// <summary>
        /// CameraSearch() with no argument sends 10.0F.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CameraSearch(float timeout = 10.0F);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int closeIVisionDlg(IntPtr p);

        /// <summary>
        /// CharSet.Ansi converts sPath and ip to null-terminated ANSI strings in temporary buffers
        /// that last only for the call. The default null ip is sent as a null pointer. pTaskCallBk
        /// follows the callback lifetime rule, and param passes through untouched.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Connect(string sPath, int nDev, TrackerTaskCallback pTaskCallBk, IntPtr param,
            string ip = null);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DisConnect();

        /// <summary>
        /// With a void result, the call reports nothing back about errorCode.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisplayAPIErrorMessage(int errorCode);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int displayAttitudes();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int EnableCameraMode(bool flag);

        /// <summary>
        /// This overload shares the managed name EnableCameraMode but binds to the export
        /// EnableCameraMode2. The compiler picks it for int, F_VECTOR4, TCK_CAPTUREMODE and IntPtr
        /// arguments, while EnableCameraMode(true) still reaches the one-parameter export.
        /// teachPath takes the attribute's default ANSI conversion and is null unless supplied.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "EnableCameraMode2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int EnableCameraMode(int mode, F_VECTOR4 captureCriteria, TCK_CAPTUREMODE dataMode,
            IntPtr hWnd, string teachPath = null);

        /// <summary>
        /// C# treats id as assigned after any return, so a caller should check the int result
        /// before relying on the value written through the out pointer.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAccID(out int id);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAccSerialNumber(out int sn);

        /// <summary>
        /// The native side writes into a buffer sized from the StringBuilder's Capacity at call
        /// time. new StringBuilder(256) gives room for 256 characters, while a default builder
        /// gives only 16. The attribute's default ANSI setting converts the bytes back into text.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAccType(StringBuilder pAccType);

        /// <summary>
        /// Four outputs come from one call. tipoffset and diameter are written in place, id is
        /// filled within its capacity, and isVertical is read as a 4-byte BOOL, so any nonzero
        /// value becomes true.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, StringBuilder id, out bool isVertical);

        /// <summary>
        /// The extra out uint tipPos selects the export getActiveProbeStylus2. The first four
        /// parameters match the other overload in order and type.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "getActiveProbeStylus2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, StringBuilder id, out bool isVertical, out uint tipPos);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getADMAutosetStatus(out bool bAutosetOn);

        /// <summary>
        /// The bool result is read as a 4-byte BOOL. str gets ANSI text copied back into a buffer
        /// of only Capacity characters, so a small builder limits how much of the message the
        /// caller can see.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getAPIErrorMessage(StringBuilder str, int errorCode);

        /// <summary>
        /// A double[,] is blittable: it is pinned for the call and passed as one native 2-D block,
        /// as are the other matrix parameters.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAveragedTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew);

        /// <summary>
        /// v3 and deviation are out structs written by native code, and bNew comes back as a BOOL
        /// converted to bool.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, double[,] pMatrix, out bool bNew);

        /// <summary>
        /// The 2 export takes an extra out D_VECTOR3 vector between deviation and the matrix, and
        /// that extra argument is what makes overload resolution choose it.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "getAveragedTipVectorFrame2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getBKCheckingResult(out D_VECTOR4 angles, out D_VECTOR2 diff, out bool bChkPass);

        /// <summary>
        /// With no parameters, the int result is the only output.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getCurrentTask();

        /// <summary>
        /// mode is an enum written through an out pointer. Its native size must match the enum's
        /// underlying type, which is int unless TCK_CAPTUREMODE declares otherwise.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getDataCaptureMode(out TCK_CAPTUREMODE mode);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getDeviceString(StringBuilder pDevString);

        /// <summary>
        /// The date and version text calls follow the same StringBuilder capacity rule as
        /// getAccType.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getDIReleaseDate(StringBuilder pReleaseDate);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getDIVersion(StringBuilder pVersion);

        /// <summary>
        /// This form returns two unsigned numbers. The next overload binds to getFirmwareVersion2
        /// and returns text through a StringBuilder instead.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getFirmwareVersion(out uint majRev, out uint minRev);

        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "getFirmwareVersion2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getFirmwareVersion(StringBuilder pControlVersion);

        /// <summary>
        /// getHomePosition(out pr) sends nIdx 0.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getHomePosition(out POLAR_REF pr, int nIdx = 0);

        /// <summary>
        /// rt is passed by ref, so native code can read the caller's REALTIME_INFO and write
        /// changes back into it. The three button statuses come back as separate out values from
        /// the same call.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getIPButtonStatus(ref REALTIME_INFO rt, out API_IP_BUTTON_STATUS bs1, out API_IP_BUTTON_STATUS bs2, out API_IP_BUTTON_STATUS bs3);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getIVisionMode(out Int32 mode);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getLicenseOwner(StringBuilder sLO);

        /// <summary>
        /// The bool result travels as a 4-byte BOOL, and data is written only through the out
        /// pointer.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getMeasurement(out D_VECTOR4 data);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getModel(out APIDEVICE_MODEL nMod);

        /// <summary>
        /// Each call writes into one out ScanLine, so reusing a variable for successive calls
        /// replaces the previous line.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getNextScanLine(out ScanLine line);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNumberOfLines();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getRateFilterMeasurement(out D_VECTOR4 data);

        /// <summary>
        /// The caller supplies the array the native side fills, sized for the data; the same holds
        /// for the other double[] and byte[] entries.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getRotationMatrix(double[] pRot);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getRTData(out REALTIME_INFO_PRO rtInfo);

        /// <summary>
        /// This is the one entry returning uint, and setScanLineDensity takes the same unsigned
        /// type.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint getScanLineDensity();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms);

        /// <summary>
        /// The 2 export adds out D_VECTOR3 stsRotation and out bool bIsAccData after the six
        /// outputs shared with the first overload.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "getSigmaMeasurement2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms, out D_VECTOR3 stsRotation, out bool bIsAccData);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSMRADMOffset(out float offset);

        /// <summary>
        /// Export names are matched with exact case, so the capital G here must match the library's
        /// spelling, even though most getters start in lowercase.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetSMRTransformationMatrix(double[,] pMatrix);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSTSDynamicMeasurement(out D_VECTOR8 data);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSTSRotationMatrix(double[] pRot);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getSystemUptime(out int uptime);

        /// <summary>
        /// All three arrays are caller-allocated, pinned for the call and passed as pointers to
        /// their first elements.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getT3VirtualLevelFrame(double[] pT3LevelFrame, double[] calcVLFrame, double[] fixedRxyz);

        /// <summary>
        /// Both counters are written by the same native call.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTaskStatus(out int nCur, out int nTotal);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTipVector(out D_VECTOR3 vector);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] pMatrix, out bool bNew);

        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "getTipVectorFrame2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew);


        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTipVectorFrameRT(double[,] pMatrix);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTrackerID(out int id);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTrackerIP(byte[] pbIPAddress);


        /// <summary>
        /// A text buffer bounded by Capacity and an enum out value are filled in a single call.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTrackerType(StringBuilder pTrackerType, out TRACKER_TYPE type);

        /// <summary>
        /// mod goes by value as an enum, and bScannerVector is true unless the caller passes false.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTransformMatrix(double[] pTransform, APIDEVICE_MODEL mod, bool bScannerVector = true);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getVirtualLevelOffset(double[] virtualLvlOffset);

        /// <summary>
        /// p is passed as a raw address. The caller owns the memory behind it and must keep it
        /// valid for as long as native code may use it.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getVirtualScanLinePoints(IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Home(int x);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int IndexSearch();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int isADMAvailable(out bool bAvailable);

        /// <summary>
        /// This name and isBeamLockedonAcc below differ only in the case of one letter. Export
        /// lookup is case-sensitive, so they bind to two distinct native functions, and C# also
        /// tells them apart by the ref parameter.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isBeamLockedOnAcc();
        
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isBeamLockedonAcc(ref REALTIME_INFO rt);
        
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsConnected();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int isHumiditySensorAvailable(out bool bAvailable);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int isIFMAvailable(out bool bAvailable);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsIprobe3();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int isLevelSensorAvailable(out bool bAvailable);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ISScan(bool bWarning, TrackerTaskCallback pScanCallBk, IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isScanning();

        /// <summary>
        /// One call yields three values: the bool result, nRetCode as an int, and bAbort as a BOOL
        /// converted to bool.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsTaskSuccessful(out int nRetCode, out bool bAbort);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool isTTLMode();

        /// <summary>
        /// ref passes a pointer to the caller's TARGET_JOG, pinned when the type is blittable and
        /// otherwise copied in and back out. The pointer is valid only until the call returns.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int JogBy(ref TARGET_JOG gg);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int JogTo(ref TARGET_EXTENDED tarEx);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int openAccOffsetDlg();

        /// <summary>
        /// openCameraDlg() sends 1.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int openCameraDlg(UInt32 nCamerID = 1);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int openIVisionDlg(IntPtr p);
        
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int openProbeWirelessStrengthDialog(IntPtr p);

        /// <summary>
        /// TARGET_Cartesian and TARGET_CARTESIAN are distinct types because C# names are
        /// case-sensitive. The argument's type decides whether the call reaches PointTo or
        /// PointTo2.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PointTo(ref TARGET_Cartesian tg);

        [DllImport("API_SDK\\APIInterface2.dll", EntryPoint = "PointTo2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PointTo(ref TARGET_CARTESIAN tg);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PowerDisable();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PowerEnable();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoteHome(ref RESET_CARTESIAN resetPos);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveRealTimeCallback();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ResetInspectionPath();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ScanReady();

        /// <summary>
        /// pszDLLPath is null unless supplied, and a non-null path is converted to ANSI for the
        /// duration of the call.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetDIDllDirectory(string pszDLLPath = null);

        /// <summary>
        /// Passing only the first four arguments sends dwUpdateRate 5000, and the three floats go
        /// by value as 4-byte values.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setEnvironment(float fAirPressure, float fAirTemperature, float fHumidity,
            bool bUseSensorReading, UInt32 dwUpdateRate = 5000);

        /// <summary>
        /// bReteachPart is false unless given, and the same default applies to bReteachStep in
        /// SetInspectionStepID.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetInspectionPartID(int iPartNumber, bool bReteachPart = false);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetInspectionStepID(int iStepNumber, bool bReteachStep = false);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setLEDState(uint ls);

        /// <summary>
        /// setProbingDynamicDistance() sends 0.0.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setProbingDynamicDistance(double fDistance = 0);

        /// <summary>
        /// pRTCallBk must stay referenced on the managed side for as long as native code may call
        /// it. Only the delegate is passed here, and p goes through unchanged.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetRealTimeDataCallback(TrackerTaskCallback pRTCallBk, IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setScanLineDensity(uint nFilterNo);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setSMRADMOffset(float offset);


        /// <summary>
        /// bWarning is false unless given, as in the two start calls that follow.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startDynaDisMeasure(float fDis, bool bWarning = false);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startDynaTempMeasure(int iPeriod, bool bWarning = false);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startRateFilterMeasure(Int32 iPeriod, bool bWarning = false);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool StartScan();

        /// <summary>
        /// HandleRef passes only its Handle value and keeps its Wrapper object from being collected
        /// until the call returns, not afterwards. avgTime is UInt32, so a negative value needs an
        /// explicit cast.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startSigmaMeasure(UInt32 avgTime, HandleRef hDone, int sigma, bool bWarning = false);

        /// <summary>
        /// p follows the raw-address rule of getVirtualScanLinePoints.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartStreaming(IntPtr p);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startSTSDynamicMeasurement();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int startTTL();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int stopMeasure();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool StopScan();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StopStreaming();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int stopTTL();

        /// <summary>
        /// These take the same ref struct types as JogBy and JogTo, with the same pointer lifetime.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StsJogBy (ref TARGET_JOG tg);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StsJogTo (ref TARGET_EXTENDED tg);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SwitchToIdle();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SwitchToPosition();

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SwitchToTrack();

        /// <summary>
        /// fTimeOut is 40.0F when omitted, and the other two floats must be supplied.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40.0F);

        /// <summary>
        /// pBuffer is passed as a pointer to the caller's GDATCAP_TYPE that is valid only for the
        /// call, and hEvent follows the HandleRef rule of startSigmaMeasure. Number_of_Points and
        /// AveragingNumber are unsigned 32-bit values, while WaitingDelay is signed.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TrackerCapturingOperation(TCK_CAPTUREMODE CaptureMode, ref GDATCAP_TYPE pBuffer,
            TCKDATAMASK mask, float MinimumTriggerDistance, float VelocityBand,
            UInt32 Number_of_Points, UInt32 AveragingNumber, int WaitingDelay, HandleRef hEvent);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TrackerCommandTrigger();

        /// <summary>
        /// The aliased nested FIFO_INFO is written through an out pointer, so its layout must match
        /// what the native side writes.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TrackerFIFOinformation(out FIFO_INFO FF_Info);

        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TriggerProbe();

        /// <summary>
        /// applyCalculatedVLFrame is true unless given, and it travels as a 4-byte BOOL.
        /// </summary>
        [DllImport("API_SDK\\APIInterface2.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int VirtualLevel(bool applyCalculatedVLFrame = true);
    }
}
