/*
 * Loads a native tracker library once per instance and hands out managed delegates bound to its
 * exports. The simple name of each nested delegate type is the export name that gets looked up. A
 * caller asks Function<T>() for a delegate type; the first request for that type runs
 * GetProcAddress, wraps the pointer and caches the result in a thread-safe dictionary that later
 * calls read. The nested delegate types fix each export's signature, so strings, bools, buffers,
 * arrays and structs cross the boundary under default interop marshaling. The library handle is
 * set once in the constructor and read by every binding.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Runtime.InteropServices;
using APITrackerWrapper;
using TrackerTaskCallback = APITrackerWrapper.CallBackDelegate;
using FIFO_INFO = APITrackerWrapper.APIOTIIGeneric.FIFO_INFO;

namespace APIInterfaceWrapper
{
    public class APIDelegate
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the load failed when the returned
        /// handle is zero.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hReservedNull, LoadLibraryFlags dwFlags);
        /// <summary>
        /// GetProcAddress takes only a narrow-character name, so the name is marshaled as ANSI; the
        /// match against the export table is exact and case-sensitive.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr GetProcAddress(IntPtr lib, string funcName);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);

        /// <summary>
        /// Zero when the load failed; nothing in this class changes it after the constructor, and
        /// Invoke tests it on every binding.
        /// </summary>
        private IntPtr hLib;

        /// <summary>
        /// Loads the SDK from its file, so that its exports can be bound by name.
        /// </summary>
        public APIDelegate(string dllPath)
        {
            // A failed load throws nothing here; the handle stays zero and each later
            // Function<T>() returns null. With LOAD_WITH_ALTERED_SEARCH_PATH and an absolute path,
            // Windows looks for the library's own dependencies in its folder first, not in the
            // process folder.
            hLib = LoadLibraryEx(dllPath, IntPtr.Zero, LoadLibraryFlags.LOAD_WITH_ALTERED_SEARCH_PATH);
        }

        /// <summary>
        /// The exports bound so far, one delegate a type: a device made from a folder calls through
        /// them on every call.
        /// </summary>
        private readonly ConcurrentDictionary<Type, Delegate> bound = new ConcurrentDictionary<Type, Delegate>();

        /// <summary>
        /// Binds the export named like the delegate type T, once for this library.
        /// </summary>
        public T Function<T>() where T : Delegate
        {
            // GetOrAdd keeps one delegate per type. For example, a first Function<IsConnected>()
            // looks up "IsConnected" and a second call reuses the stored delegate. A null from a
            // library that did not load is cached too, so that type stays null. An exception from
            // the factory stores nothing, so the next call retries. Under contention the factory
            // may run twice, but only one result is kept and both wrap the same pointer.
            return (T)bound.GetOrAdd(typeof(T), t => Invoke(t.Name, t));
        }

        /// <summary>
        /// The values are the Win32 LoadLibraryEx flag bits; the uint base type matches the DWORD
        /// parameter they are passed as.
        /// </summary>
        public enum LoadLibraryFlags : uint
        {
            DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
            LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010,
            LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
            LOAD_LIBRARY_AS_DATAFILE_EXCLUSIVE = 0x00000040,
            LOAD_LIBRARY_AS_IMAGE_RESOURCE = 0x00000020,
            LOAD_LIBRARY_SEARCH_APPLICATION_DIR = 0x00000200,
            LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000,
            LOAD_LIBRARY_SEARCH_DLL_LOAD_DIR = 0x00000100,
            LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x00000800,
            LOAD_LIBRARY_SEARCH_USER_DIRS = 0x00000400,
            LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008
        }

        /// <summary>
        /// apiName is the delegate type's simple Name. For a type nested in this class that is just
        /// "PointTo" or "JogBy", without the outer class, so renaming a delegate type changes which
        /// export it binds.
        /// </summary>
        private Delegate Invoke(string apiName, Type t)
        {
            if (hLib == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                IntPtr fnPtr = GetProcAddress(hLib, apiName);
                // If the export is missing, fnPtr is zero and GetDelegateForFunctionPointer throws
                // ArgumentNullException, which reaches the Function<T>() caller.
                return Marshal.GetDelegateForFunctionPointer(fnPtr, t);
            }
        }

        #region Delegate types
        /// <summary>
        /// None of these types carries UnmanagedFunctionPointer, so each call uses the platform
        /// default Winapi convention, strings marshal as ANSI and bool as a 4-byte BOOL.
        /// </summary>
        public delegate void LoadObject();

        public delegate void ReleaseObject();

        public delegate int PointTo(ref TARGET_Cartesian tg);
        /// <summary>
        /// Inside this declaration TARGET_CARTESIAN is the type parameter, not the struct that
        /// PointTo2 takes, so the name shadows that type.
        /// </summary>
        public delegate int PointTo<TARGET_CARTESIAN>(ref TARGET_CARTESIAN tg);

        /// <summary>
        /// The export for TARGET_CARTESIAN: the generic type above is named PointTo`1, which the
        /// library does not export, and a generic type cannot be bound to a function pointer.
        /// </summary>
        public delegate int PointTo2(ref TARGET_CARTESIAN tg);

        public delegate int ADMAutoSet(bool flag);

        public delegate int ADMReset();

        public delegate int AbortTask();

        public delegate int AccInspect();

        /// <summary>
        /// These defaults act only for C# callers invoking through the delegate; the export always
        /// receives concrete values, such as 750 and false when both are omitted.
        /// </summary>
        public delegate int AccMeasure(int avg_time = 750, bool bWarning = false);

        /// <summary>
        /// Only a pointer to pScanCallBk crosses to native code, and the marshaler keeps the
        /// delegate alive only for the call. The caller must hold a reference while the library can
        /// still call back, or the collector may free it.
        /// </summary>
        public delegate int AccScan(int avg_time, bool bWarning, TrackerTaskCallback pScanCallBk, IntPtr p);

        public delegate int AccSearch();

        public delegate int BKSightChecking();

        public delegate int BKSightOperation();

        public delegate int Calibration(RAPIDSCAN_CALIBRATION RSCal, int iGroupNumber);

        public delegate int CameraSearch(float timeout = 10);

        /// <summary>
        /// ip defaults to null, which marshals as a null string pointer; sPath and ip go out as
        /// ANSI strings.
        /// </summary>
        public delegate int Connect(string sPath, int nDev, TrackerTaskCallback pTaskCallBk, IntPtr param, string ip = null);

        public delegate int DisConnect();

        public delegate void DisplayAPIErrorMessage(int errorCode);

        public delegate int EnableCameraMode(bool flag);

        public delegate int EnableCameraMode2(int mode, F_VECTOR4 captureCriteria, TCK_CAPTUREMODE dataMode, IntPtr hWnd, string teachPath = null);

        public delegate int GetNumberOfLines();

        /// <summary>
        /// A double[,] is passed as a pointer to its elements laid out row by row. The export sees
        /// no dimensions, so the caller must allocate the size it writes.
        /// </summary>
        public delegate int GetSMRTransformationMatrix(double[,] pMatrix);

        public delegate int Home(int x);

        public delegate int ISScan(bool bWarning, TrackerTaskCallback pScanCallBk, IntPtr p);

        public delegate int IndexSearch();

        public delegate bool IsConnected();

        public delegate bool IsIprobe3();

        /// <summary>
        /// Both outs are written by the export; the bool result and nRetCode are separate values.
        /// </summary>
        public delegate bool IsTaskSuccessful(out int nRetCode, out bool bAbort);

        public delegate int JogBy(ref TARGET_JOG gg);

        public delegate int JogTo(ref TARGET_EXTENDED tarEx);

        public delegate int PowerDisable();

        public delegate int PowerEnable();

        public delegate int RemoteHome(ref RESET_CARTESIAN resetPos);

        public delegate int RemoveRealTimeCallback();

        public delegate int ResetInspectionPath();

        public delegate bool ScanReady();

        public delegate void SetDIDllDirectory(string pszDLLPath = null);

        public delegate int SetInspectionPartID(int iPartNumber, bool bReteachPart = false);

        public delegate int SetInspectionStepID(int iStepNumber, bool bReteachStep = false);

        public delegate int SetRealTimeDataCallback(TrackerTaskCallback pRTCallBk, IntPtr p);

        public delegate bool StartScan();

        public delegate int StartStreaming(IntPtr p);

        public delegate bool StopScan();

        public delegate int StopStreaming();

        public delegate int StsJogBy(ref TARGET_JOG tg);

        public delegate int StsJogTo(ref TARGET_EXTENDED tg);

        public delegate int SwitchToIdle();

        public delegate int SwitchToPosition();

        public delegate int SwitchToTrack();

        public delegate int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40);

        /// <summary>
        /// HandleRef keeps its wrapper object from being collected until the call returns, so
        /// hEvent's handle stays valid during the call. pBuffer is passed by reference so the
        /// export can fill it in place.
        /// </summary>
        public delegate int TrackerCapturingOperation(TCK_CAPTUREMODE CaptureMode, ref GDATCAP_TYPE pBuffer, TCKDATAMASK mask, float MinimumTriggerDistance, float VelocityBand, UInt32 Number_of_Points, UInt32 AveragingNumber, int WaitingDelay, HandleRef hEvent);

        public delegate int TrackerCommandTrigger();

        /// <summary>
        /// FIFO_INFO is the alias for the nested struct in APIOTIIGeneric, and the export fills it.
        /// </summary>
        public delegate int TrackerFIFOinformation(out FIFO_INFO FF_Info);

        public delegate int TriggerProbe();

        public delegate int VirtualLevel(bool applyCalculatedVLFrame = true);

        public delegate int applyVirtualLevel(bool bEnableVL, bool bAbsoluteMode = true, double[] fixedRxyz = null);

        public delegate int autoDetect(double dTime, TrackerTaskCallback pTaskCallBk, IntPtr p);

        public delegate int closeIVisionDlg(IntPtr p);

        public delegate int displayAttitudes();

        public delegate int getADMAutosetStatus(out bool bAutosetOn);

        /// <summary>
        /// A StringBuilder goes out as a writable ANSI buffer as large as its Capacity, and the
        /// text comes back when the call returns. The caller must set a Capacity big enough for the
        /// message.
        /// </summary>
        public delegate bool getAPIErrorMessage(System.Text.StringBuilder str, int errorCode);

        public delegate int getAccID(out int id);

        public delegate int getAccSerialNumber(out int sn);

        public delegate int getAccType(System.Text.StringBuilder pAccType);

        /// <summary>
        /// id is a caller-sized text buffer; the other outs are filled in place.
        /// </summary>
        public delegate int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical);

        public delegate int getActiveProbeStylus2(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical, out UInt32 tipPos);

        public delegate int getAveragedTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew);

        public delegate int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, double[,] pMatrix, out bool bNew);

        public delegate int getAveragedTipVectorFrame2(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew);

        public delegate int getBKCheckingResult(out D_VECTOR4 angles, out D_VECTOR2 diff, out bool bChkPass);

        public delegate int getCurrentTask();

        public delegate int getDIReleaseDate(System.Text.StringBuilder pReleaseDate);

        public delegate int getDIVersion(System.Text.StringBuilder pVersion);

        public delegate int getDataCaptureMode(out TCK_CAPTUREMODE mode);

        public delegate int getDeviceString(System.Text.StringBuilder pDevString);

        public delegate int getFirmwareVersion(out uint majRev, out uint minRev);

        public delegate int getFirmwareVersion2(System.Text.StringBuilder pControlVersion);

        public delegate int getHomePosition(out POLAR_REF pr, int nIdx = 0);

        public delegate int getIPButtonStatus(ref REALTIME_INFO rt, out API_IP_BUTTON_STATUS bs1, out API_IP_BUTTON_STATUS bs2, out API_IP_BUTTON_STATUS bs3);

        public delegate int getIVisionMode(out int mode);

        public delegate int getLicenseOwner(System.Text.StringBuilder sLO);

        public delegate bool getMeasurement(out D_VECTOR4 data);

        public delegate int getModel(out APIDEVICE_MODEL nMod);

        public delegate bool getNextScanLine(out ScanLine line);

        public delegate int getRTData(out REALTIME_INFO_PRO rtInfo);

        public delegate bool getRateFilterMeasurement(out D_VECTOR4 data);

        public delegate int getRotationMatrix(double[] pRot);

        public delegate int getSMRADMOffset(out float offset);

        public delegate int getSTSDynamicMeasurement(out D_VECTOR8 data);

        public delegate int getSTSRotationMatrix(double[] pRot);

        /// <summary>
        /// Returns the value directly, unlike the int-status exports around it.
        /// </summary>
        public delegate uint getScanLineDensity();

        public delegate int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms);

        public delegate int getSigmaMeasurement2(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms, out D_VECTOR3 stsRotation, out bool bIsAccData);

        public delegate int getSystemUptime(out int uptime);

        public delegate int getT3VirtualLevelFrame(double[] pT3LevelFrame, double[] calcVLFrame, double[] fixedRxyz);

        public delegate int getTaskStatus(out int nCur, out int nTotal);

        public delegate int getTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew);

        public delegate int getTipVector(out D_VECTOR3 vector);

        public delegate int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] pMatrix, out bool bNew);

        public delegate int getTipVectorFrame2(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew);

        public delegate int getTipVectorFrameRT(double[,] pMatrix);

        public delegate int getTrackerID(out int id);

        /// <summary>
        /// Only a pointer to the array's first byte is passed, with no length, so the caller must
        /// size the array for what the export writes.
        /// </summary>
        public delegate int getTrackerIP(Byte[] pbIPAddress);

        public delegate int getTrackerType(System.Text.StringBuilder pTrackerType, out TRACKER_TYPE type);

        public delegate int getTransformMatrix(double[] pTransform, APIDEVICE_MODEL mod, bool bScannerVector = true);

        public delegate int getVirtualLevelOffset(double[] virtualLvlOffset);

        public delegate int getVirtualScanLinePoints(IntPtr p);

        public delegate int isADMAvailable(out bool bAvailable);

        public delegate bool isBeamLockedOnAcc();

        /// <summary>
        /// The name differs from isBeamLockedOnAcc only in the case of one letter. GetProcAddress
        /// matches names exactly, so the two bind different exports and can both exist as C# types.
        /// </summary>
        public delegate bool isBeamLockedonAcc(ref REALTIME_INFO rt);

        public delegate int isHumiditySensorAvailable(out bool bAvailable);

        public delegate int isIFMAvailable(out bool bAvailable);

        public delegate int isLevelSensorAvailable(out bool bAvailable);

        public delegate bool isScanning();

        public delegate bool isTTLMode();

        public delegate int openAccOffsetDlg();

        public delegate int openCameraDlg(uint nCamerID = 1);

        public delegate int openIVisionDlg(IntPtr p);

        public delegate int openProbeWirelessStrengthDialog(IntPtr p);

        /// <summary>
        /// dwUpdateRate defaults to 5000 only for C# callers; bUseSensorReading marshals as a
        /// 4-byte BOOL.
        /// </summary>
        public delegate int setEnvironment(float fAirPressure, float fAirTemperature, float fHumidity, bool bUseSensorReading, UInt32 dwUpdateRate = 5000);

        public delegate int setLEDState(uint ls);

        public delegate int setProbingDynamicDistance(double fDistance = 0);

        public delegate int setSMRADMOffset(float offset);

        public delegate int setScanLineDensity(uint nFilterNo);

        public delegate int startDynaDisMeasure(float fDis, bool bWarning = false);

        public delegate int startDynaTempMeasure(int iPeriod, bool bWarning = false);

        public delegate int startRateFilterMeasure(int iPeriod, bool bWarning = false);

        public delegate int startSTSDynamicMeasurement();

        /// <summary>
        /// hDone's HandleRef keeps its wrapper alive only for the call itself, not while a
        /// measurement runs.
        /// </summary>
        public delegate int startSigmaMeasure(uint avgTime, HandleRef hDone, int sigma, bool bWarning = false);

        public delegate int startTTL();

        public delegate int stopMeasure();

        /// <summary>
        /// Like every type in this region, it binds through Function&lt;stopTTL&gt;() to the export
        /// with the exact name "stopTTL".
        /// </summary>
        public delegate int stopTTL();
        #endregion
    }
}
