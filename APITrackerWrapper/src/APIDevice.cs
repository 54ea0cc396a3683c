/*
 * Wraps a native tracker library through P/Invoke and exposes each imported entry point as an
 * instance method of APIDevice. All instances share a static reference count: each constructor
 * calls LoadObject and increments the count under a lock, and the finalizer decrements it and
 * calls ReleaseObject when it reaches zero. Most methods pass their arguments straight through and
 * return the native result unchanged. JogTo, JogBy, GetRTData and GetBKCheckingResult instead copy
 * fields between the caller's types and the APIGeneric structs the native signatures take. Connect
 * keeps its callback delegate in a field until Disconnect so the native side can keep calling it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace APITrackerWrapper

{
    /// <summary>
    /// Not sealed and holds per-instance scratch structs (m_aTarEx, m_aTarJog, m_aRtInfo) that
    /// every call to the matching method reuses, so two calls on one instance from different
    /// threads write the same fields.
    /// </summary>
    public class APIDevice : IAPIDevice
    {
        /// <summary>
        /// Holds the connect callback so the GC does not collect it while the native side keeps
        /// only the function pointer. It is kept from the latest Connect until Disconnect clears it.
        /// </summary>
        private CallBackDelegate m_connectCallBack;
        /// <summary>
        /// Scratch struct for JogTo. Only the six fields JogTo assigns are refreshed from the
        /// caller on each call; anything else in it stays as the previous native call left it.
        /// </summary>
        private APIGeneric.TARGET_EXTENDED m_aTarEx;
        /// <summary>
        /// Scratch struct for JogBy. Only four fields are copied in from the caller on each call,
        /// and the same four are copied back out.
        /// </summary>
        private APIGeneric.TARGET_JOG m_aTarJog;
        /// <summary>
        /// Filled by the native getRTData call and then copied field by field into the caller's
        /// struct. It is reused across calls, so it keeps the last values the native side wrote.
        /// </summary>
        private APIGeneric.REALTIME_INFO m_aRtInfo;
        /// <summary>
        /// Static, so one lock guards the reference count for every APIDevice in the process.
        /// Constructors and finalizers can run on different threads.
        /// </summary>
        private static readonly object s_objectLock = new object();
        /// <summary>
        /// Counts the constructors that reached LoadObject minus the finalizers that have run.
        /// Example: two instances built gives 2; finalizing one gives 1 and releases nothing;
        /// finalizing the second gives 0 and calls ReleaseObject.
        /// </summary>
        private static int s_objectRefCount;

        /// <summary>
        /// The library path is relative, so the native library is looked up under an API_SDK
        /// folder. Every import uses the cdecl calling convention, which must match how the native
        /// exports were built.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "LoadObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LoadObject();

        /// <summary>
        /// Public and static, so it can be called without an instance. Release and the finalizer
        /// both call it.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "ReleaseObject", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ReleaseObject();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "AbortTask", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AbortTaskCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "AccInspect", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AccInspectCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "AccMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AccMeasureCPP(int avg_time = 750, bool bWarning = false);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "AccScan", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AccScanCPP(int avg_time = 750, bool bWarning = false);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "AccSearch", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AccSearchCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "ADMAutoSet", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ADMAutoSetCPP(ref bool flag);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "ADMReset", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ADMResetCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "applyVirtualLevel", CallingConvention = CallingConvention.Cdecl)]
        private static extern int applyVirtualLevelCPP(bool bEnableVL, bool bAbsoluteMode = true, double[] fixedRxyz = null);

        /// <summary>
        /// The delegate is marshaled as a raw function pointer. That pointer stays valid only while
        /// the managed delegate is still reachable.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "autoDetect", CallingConvention = CallingConvention.Cdecl)]
        private static extern int autoDetectCPP(double dTime, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackDelegate del, IntPtr p);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "BKSightChecking", CallingConvention = CallingConvention.Cdecl)]
        private static extern int BKSightCheckingCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "BKSightOperation", CallingConvention = CallingConvention.Cdecl)]
        private static extern int BKSightOperationCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "closeIVisionDlg", CallingConvention = CallingConvention.Cdecl)]
        private static extern int closeIVisionDlgCPP(IntPtr p);

        /// <summary>
        /// With CharSet.Ansi, sPath and ip are passed as null-terminated ANSI strings, and a null
        /// ip is passed as a null pointer. The delegate becomes a function pointer that the native
        /// side can hold onto after the call returns.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "Connect", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ConnectCPP(string sPath, int nDev, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackDelegate del, IntPtr param, string ip = null);

        /// <summary>
        /// A bool return uses the default marshaling as a 4-byte Win32 BOOL, so any nonzero native
        /// value reads as true. The same applies to the ref bool parameters below.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "IsConnected", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsConnectedCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "DisConnect", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DisconnectCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "DisplayAPIErrorMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DisplayAPIErrorMessageCPP(int errorCode);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "JogTo", CallingConvention = CallingConvention.Cdecl)]
        private static extern int JogToCPP(ref APIGeneric.TARGET_EXTENDED tarEx);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "JogBy", CallingConvention = CallingConvention.Cdecl)]
        private static extern int JogByCPP(ref APIGeneric.TARGET_JOG jog);

        /// <summary>
        /// The struct is passed by reference, so the native side gets a pointer to it and fills it
        /// in place.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getRTData", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetRTDataCPP(ref APIGeneric.REALTIME_INFO rtInfo);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getTaskStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTaskStatusCPP(out int nCur, out int nTotal);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "Home", CallingConvention = CallingConvention.Cdecl)]
        private static extern int HomeCPP(int x);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "SwitchToTrack", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToTrackCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "SwitchToIdle", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToIdleCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "SwitchToPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToPositionCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getIVisionMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetIVisionModeCPP(ref INNOVO_CAMERA_MODE mode);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getDataCaptureMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDataCaptureModeCPP(ref TCK_CAPTUREMODE mode);

        /// <summary>
        /// StringBuilder parameters use the default ANSI marshaling. The native side writes into a
        /// buffer sized from the builder's Capacity, so the caller must allocate enough capacity
        /// before calling. The same holds for every StringBuilder import below.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getFirmwareStringVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetFirmwareStringVersion(StringBuilder pControlVersion);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getFirmwareUintVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetFirmwareUintVersion(ref uint majRev, ref uint minRev);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getCurrentTask", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetCurrentTaskCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getDIVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDIVersionCPP(StringBuilder pVersion);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getTrackerID", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTrackerIDCPP(ref int id);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getTrackerType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTrackerTypeCPP(StringBuilder pTrackerType, ref TRACKER_TYPE type);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getAccType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetAccTypeCPP(StringBuilder pAccType);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getAccID", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetAccIDCPP(ref int id);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "isADMAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsADMAvailableCPP(ref bool bAvailable);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "isIFMAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsIFMAvailableCPP(ref bool bAvailable);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "isLevelSensorAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsLevelSensorAvailableCPP(ref bool bAvailable);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getDIReleaseDate", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDIReleaseDateCPP(StringBuilder pReleaseDate);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getDeviceString", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDeviceStringCPP(StringBuilder pDevString);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getLicenseOwner", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetLicenseOwnerCPP(StringBuilder sLO);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "OpenIVisionDlg", CallingConvention = CallingConvention.Cdecl)]
        private static extern int OpenIVisionDlgCPP(IntPtr p);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "EnableCameraMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int EnableCameraModeCPP(bool flag);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "StartCamera", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartCameraCPP(int numberOfTimes);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "VirtualLevel", CallingConvention = CallingConvention.Cdecl)]
        private static extern int VirtualLevelCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getBKCheckingResult", CallingConvention = CallingConvention.Cdecl)]
        private static extern int getBKCheckingResultCPP(ref APIGeneric.D_VECTOR4 dv4, ref APIGeneric.D_VECTOR2 dv2, ref bool chkPass);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "powerEnable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int powerEnableCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "powerDisable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int powerDisableCPP();

        /// <summary>
        /// avgTime is a 64-bit unsigned value and hDone is passed through as a raw handle, with no
        /// conversion on the managed side.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "startSigmaMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int startSigmaMeasureCPP(ulong avgTime, IntPtr hDone, int sigma);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getSigmaMeasurement", CallingConvention = CallingConvention.Cdecl)]
        private static extern int getSigmaMeasurementCPP(ref D_VECTOR3 result, ref bool bDone, ref bool bValid, ref double average, ref double max, ref double rms);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "TrackerCommandTrigger", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TrackerCommandTriggerCPP();

        /// <summary>
        /// The 5000 default is filled in by the C# compiler at the call site; the native side
        /// always receives an explicit value.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "setEnvironment", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetEnvironmentCPP(float airPressure, float airTemperature, float humidtiy, bool userSensorReading, ulong updataRate = 5000);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "StartStreaming", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartStreamingCPP(IntPtr p);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "StopStreaming", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StopStreamingCPP();

        /// <summary>
        /// Unlike most imports this one returns bool rather than an int status, and it fills str as
        /// an ANSI buffer.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getAPIErrorMessage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool GetAPIErrorMessageCPP(StringBuilder str, int errorCode);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "TargetSearch", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TargetSearchCPP(float fEstDis, float fEstRadius, float fTimeOut = 40);

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "stopMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern void StopMeasureCPP();

        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "startRateFilterMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartRateFilterMeasureCPP(int iPeirod, bool bWarning = false);

        /// <summary>
        /// Takes a struct from APIOTIIGeneric rather than APIGeneric; GetRTDiagData passes the
        /// caller's struct to it directly.
        /// </summary>
        [DllImport("API_SDK\\APITrackerInterface.dll", EntryPoint = "getRTDiagData", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetRTDiagDataCPP(ref APIOTIIGeneric.TCKDIAGDATA tCKDIAGDATA);

        public APIDevice()
        {           
            // The relative path is resolved against the current working directory. Only when the
            // file is found is the native object loaded and counted.
            if (File.Exists(@"API_SDK/APITrackerInterface.dll"))
            {
                // LoadObject is called once for every instance, not only for the first. The
                // increment happens inside the same lock, so a finalizer on another thread cannot
                // see the count between the load and the increment.
                lock (s_objectLock)
                {
                    LoadObject();
                    s_objectRefCount++;
                }
            }
            else
            {
                // Suppressing finalization keeps the finalizer from decrementing s_objectRefCount
                // for an instance that never incremented it. Without this, a failed construction
                // could drive the count to zero and release an object other instances still use.
                GC.SuppressFinalize(this);
                // The message is built by concatenating the working directory directly with the
                // file name.
                throw new Exception(Environment.CurrentDirectory + "APITrackerInterface.dll dose not exists! ");
            }
            // Reached only after a successful load; gives GetRTData a freshly constructed struct
            // to pass to the native call.
            m_aRtInfo = new APIGeneric.REALTIME_INFO();
        }

        /// <summary>
        /// Runs on the finalizer thread once the object is collected. When the last loaded instance
        /// is finalized it releases the native object, even if Release was never called.
        /// </summary>
        ~APIDevice()
        {
            // The lock is needed because this runs on the finalizer thread while constructors on
            // other threads may be changing the same count.
            lock (s_objectLock)
            {
                // The decrement happens first and the comparison uses the new value. Releasing
                // therefore happens exactly when the count goes from 1 to 0.
                if (--s_objectRefCount == 0)
                {
                    ReleaseObject();
                }
            }
        }

        /// <summary>
        /// Calls the native release immediately and leaves s_objectRefCount unchanged. The count is
        /// only decremented by the finalizer.
        /// </summary>
        public void Release()
        {
            ReleaseObject();
        }

        /// <summary>
        /// ADM AutoSet
        /// </summary>
        /// <param name="flag">Return true if operation complete otherwise return false.</param>
        public int ADMAutoSet(ref bool flag)
        {
            return ADMAutoSetCPP(ref flag);
        }

       
        public int Connect(string sPath, int nDev, CallBackDelegate del, IntPtr param, string ip = null)
        {
            try
            {
                // The delegate passed to the latest Connect is stored. Only the delegate stored here is
                // kept alive by this field.
                m_connectCallBack = del;//To protect being collected by GC

                // The delegate stored in the field is the same object that gets marshaled here, so
                // the function pointer the native side keeps belongs to a delegate this instance
                // holds.
                return ConnectCPP(sPath, nDev, del, param, ip);
            }
            catch (Exception e)
            {
                // Any exception from the native call is rethrown as a plain Exception that carries
                // only the message. This includes DllNotFoundException or
                // EntryPointNotFoundException the first time the import is bound. Callers
                // therefore see Exception, not the original type.
                throw new Exception(e.Message);
            }
        }

        public bool IsConnected()
        {
            return IsConnectedCPP();
        }

        public int Disconnect()
        {
            // The field is cleared before the native disconnect. After this, the delegate stays
            // alive only if the caller still holds its own reference to it.
            m_connectCallBack = null;
            return DisconnectCPP();
        }

        public void DisplayAPIErrorMessage(int errorCode)
        {
            DisplayAPIErrorMessageCPP(errorCode);
        }

        /// <summary>
        /// The caller's TARGET_EXTENDED is not the type the native signature takes. Its six fields
        /// are copied into m_aTarEx, the native call works on that, and the same six are copied
        /// back.
        /// </summary>
        public int JogTo(ref TARGET_EXTENDED tarEx)
        {
            m_aTarEx.ApplyOffset = tarEx.ApplyOffset;   
            m_aTarEx.Azimuth = tarEx.Azimuth;
            m_aTarEx.Elevation = tarEx.Elevation;
            m_aTarEx.InPosition = tarEx.InPosition;
            m_aTarEx.JogMode = tarEx.JogMode;
            m_aTarEx.UseCompensated = tarEx.UseCompensated;
            // The native side may read and update m_aTarEx in place through the ref pointer.
            int iRc = JogToCPP(ref m_aTarEx);

            // The copy back runs whatever the native call returned, so after a nonzero iRc the
            // caller still receives whatever values the native side left in m_aTarEx.
            tarEx.ApplyOffset = m_aTarEx.ApplyOffset;
            tarEx.Azimuth = m_aTarEx.Azimuth;
            tarEx.Elevation = m_aTarEx.Elevation;
            tarEx.InPosition = m_aTarEx.InPosition;
            tarEx.JogMode = m_aTarEx.JogMode;
            tarEx.UseCompensated = m_aTarEx.UseCompensated;

            return iRc;
        }

        /// <summary>
        /// Same copy-in, call, copy-out sequence as JogTo, limited to Azimuth, Elevation,
        /// InPosition and JogMode.
        /// </summary>
        public int JogBy(ref TARGET_JOG jog)
        {
            m_aTarJog.Azimuth = jog.Azimuth;
            m_aTarJog.Elevation = jog.Elevation;
            m_aTarJog.InPosition = jog.InPosition;
            m_aTarJog.JogMode = jog.JogMode;
            int iRc = JogByCPP(ref m_aTarJog);

            // Runs regardless of iRc, so any fields the native call changed reach the caller even
            // when it reports an error.
            jog.Azimuth = m_aTarJog.Azimuth;
            jog.Elevation = m_aTarJog.Elevation;
            jog.InPosition = m_aTarJog.InPosition;
            jog.JogMode = m_aTarJog.JogMode;

            return iRc;
        }

        /// <summary>
        /// The incoming contents of rtInfo are never read. Only m_aRtInfo goes to the native call,
        /// so this is effectively an output parameter.
        /// </summary>
        public int GetRTData(ref REALTIME_INFO rtInfo)
        {
            // The result code is stored and returned only after the copy below, which does not
            // depend on it.
            int iRc = GetRTDataCPP(ref m_aRtInfo);

            // Each listed field is copied even when iRc reports failure. Any field of rtInfo not
            // named below keeps the value the caller passed in.
            rtInfo.Warm_Up_Time = m_aRtInfo.Warm_Up_Time;
            rtInfo.Laser_Path_Error = m_aRtInfo.Laser_Path_Error;
            rtInfo.Laser_Dist_Error = m_aRtInfo.Laser_Dist_Error;
            rtInfo.External_Switch = m_aRtInfo.External_Switch;
            rtInfo.Filtering_Switch = m_aRtInfo.Filtering_Switch;
            rtInfo.TrueIFM = m_aRtInfo.TrueIFM;
            rtInfo.bWeather = m_aRtInfo.bWeather;
            rtInfo.bFrontSight = m_aRtInfo.bFrontSight;
            rtInfo.Operation_Mode = m_aRtInfo.Operation_Mode;
            rtInfo.Time_Stamp = m_aRtInfo.Time_Stamp;
            rtInfo.Laser_Intensity = m_aRtInfo.Laser_Intensity;
            rtInfo.Laser_Distance = m_aRtInfo.Laser_Distance;
            rtInfo.Laser_Distance_Filter = m_aRtInfo.Laser_Distance_Filter;
            rtInfo.Current_Position_AZ = m_aRtInfo.Current_Position_AZ;
            rtInfo.Current_Position_EL = m_aRtInfo.Current_Position_EL;
            rtInfo.Current_Position_AZ_Filter = m_aRtInfo.Current_Position_AZ_Filter;
            rtInfo.Current_Position_EL_Filter = m_aRtInfo.Current_Position_EL_Filter;
            rtInfo.Air_Temperature = m_aRtInfo.Air_Temperature;
            rtInfo.Air_Pressure = m_aRtInfo.Air_Pressure;
            rtInfo.Air_Humidity = m_aRtInfo.Air_Humidity;
            rtInfo.Current_Position_X = m_aRtInfo.Current_Position_X;
            rtInfo.Current_Position_Y = m_aRtInfo.Current_Position_Y;
            rtInfo.Current_Position_Z = m_aRtInfo.Current_Position_Z;
            rtInfo.Current_Position_X_Filter = m_aRtInfo.Current_Position_X_Filter;
            rtInfo.Current_Position_Y_Filter = m_aRtInfo.Current_Position_Y_Filter;
            rtInfo.Current_Position_Z_Filter = m_aRtInfo.Current_Position_Z_Filter;
            rtInfo.Target_Velocity = m_aRtInfo.Target_Velocity;
            rtInfo.Photo_X = m_aRtInfo.Photo_X;
            rtInfo.Photo_Y = m_aRtInfo.Photo_Y;
            rtInfo.MatTemp = m_aRtInfo.MatTemp;
            rtInfo.fUncalibratedDistance = m_aRtInfo.fUncalibratedDistance;
            rtInfo.Level_X = m_aRtInfo.Level_X;
            rtInfo.Level_Y = m_aRtInfo.Level_Y;
            rtInfo.LevelX_OverLimit = m_aRtInfo.LevelX_OverLimit;
            rtInfo.LevelY_OverLimit = m_aRtInfo.LevelY_OverLimit;
            rtInfo.ADM_Intensity = m_aRtInfo.ADM_Intensity;
            rtInfo.ADM_Temp1 = m_aRtInfo.ADM_Temp1;
            rtInfo.ADM_Temp2 = m_aRtInfo.ADM_Temp2;
            rtInfo.ADM_Tube_Intensity = m_aRtInfo.ADM_Tube_Intensity;
            rtInfo.ADM_Tube_Temp = m_aRtInfo.ADM_Tube_Temp;
            rtInfo.ADM_Distance = m_aRtInfo.ADM_Distance;
            rtInfo.admstate = m_aRtInfo.admstate;
            rtInfo.AdmIntensityLow = m_aRtInfo.AdmIntensityLow;
            rtInfo.AdmNoReading = m_aRtInfo.AdmNoReading;
            rtInfo.AdmHWFail = m_aRtInfo.AdmHWFail;
            rtInfo.AdmReferenceWarning = m_aRtInfo.AdmReferenceWarning;
            rtInfo.TGLevelX_OverLimit = m_aRtInfo.TGLevelX_OverLimit;
            rtInfo.TGLevelY_OverLimit = m_aRtInfo.TGLevelY_OverLimit;
            rtInfo.Status = m_aRtInfo.Status;
            rtInfo.TgTilt_X = m_aRtInfo.TgTilt_X;
            rtInfo.TgTilt_Y = m_aRtInfo.TgTilt_Y;
            rtInfo.TgPos_AZ = m_aRtInfo.TgPos_AZ;
            rtInfo.TgPos_EL = m_aRtInfo.TgPos_EL;
            rtInfo.NormalVec_I = m_aRtInfo.NormalVec_I;
            rtInfo.NormalVec_J = m_aRtInfo.NormalVec_J;
            rtInfo.NormalVec_K = m_aRtInfo.NormalVec_K;
            rtInfo.dpitch = m_aRtInfo.dpitch;
            rtInfo.dyaw = m_aRtInfo.dyaw;
            rtInfo.droll = m_aRtInfo.droll;
            rtInfo.HzAngle = m_aRtInfo.HzAngle;
            rtInfo.VtAngle = m_aRtInfo.VtAngle;
            rtInfo.tgAirTemp = m_aRtInfo.tgAirTemp;
            // Nested vectors are copied one component at a time: three components for
            // Probe_Attitude, ProbeTip_Position, IP_RTTip and ResetPosition, and four for
            // PhotoReading.
            rtInfo.Probe_Attitude.x = m_aRtInfo.Probe_Attitude.x;
            rtInfo.Probe_Attitude.y = m_aRtInfo.Probe_Attitude.y;
            rtInfo.Probe_Attitude.z = m_aRtInfo.Probe_Attitude.z;
            rtInfo.PhotoReading.x = m_aRtInfo.PhotoReading.x;
            rtInfo.PhotoReading.y = m_aRtInfo.PhotoReading.y;
            rtInfo.PhotoReading.z = m_aRtInfo.PhotoReading.z;
            rtInfo.PhotoReading.w = m_aRtInfo.PhotoReading.w;
            rtInfo.ProbeTip_Position.x = m_aRtInfo.ProbeTip_Position.x;
            rtInfo.ProbeTip_Position.y = m_aRtInfo.ProbeTip_Position.y;
            rtInfo.ProbeTip_Position.z = m_aRtInfo.ProbeTip_Position.z;
            rtInfo.IP_RTTip.x = m_aRtInfo.IP_RTTip.x;
            rtInfo.IP_RTTip.y = m_aRtInfo.IP_RTTip.y;
            rtInfo.IP_RTTip.z = m_aRtInfo.IP_RTTip.z;
            rtInfo.ResetPosition.x = m_aRtInfo.ResetPosition.x;
            rtInfo.ResetPosition.y = m_aRtInfo.ResetPosition.y;
            rtInfo.ResetPosition.z = m_aRtInfo.ResetPosition.z;
            rtInfo.ProbeTS = m_aRtInfo.ProbeTS;
            rtInfo.wCmd = m_aRtInfo.wCmd;
            rtInfo.status_ind = m_aRtInfo.status_ind;
            rtInfo.fEncRoll = m_aRtInfo.fEncRoll;
            rtInfo.fEncYaw = m_aRtInfo.fEncYaw;
            rtInfo.fCentroidX = m_aRtInfo.fCentroidX;
            rtInfo.fCentroidY = m_aRtInfo.fCentroidY;
            rtInfo.sTriggerIP = m_aRtInfo.sTriggerIP;
            rtInfo.sTriggerT3 = m_aRtInfo.sTriggerT3;
            rtInfo.bProbeTrigger = m_aRtInfo.bProbeTrigger;
            rtInfo.b_ValidTip = m_aRtInfo.b_ValidTip;
            rtInfo.bIsLaserLockonIP = m_aRtInfo.bIsLaserLockonIP;
            rtInfo.usCamFrameCounter = m_aRtInfo.usCamFrameCounter;
            rtInfo.camStatus = m_aRtInfo.camStatus;
            rtInfo.auxStatus = m_aRtInfo.auxStatus;
            rtInfo.pwrStatus = m_aRtInfo.pwrStatus;
            rtInfo.pciStatus = m_aRtInfo.pciStatus;
            rtInfo.encStatus = m_aRtInfo.encStatus;
            rtInfo.ADM_Frequency = m_aRtInfo.ADM_Frequency;
            rtInfo.probeTip = m_aRtInfo.probeTip;

            return iRc;
        }

        /// <summary>
        /// Both counters are written by the native side through out pointers. Only the returned int
        /// tells whether they hold meaningful values.
        /// </summary>
        public int GetTaskStatus(out int nCur, out int nTotal)
        {
            return GetTaskStatusCPP(out nCur, out nTotal);
        }

        /// <summary>
        /// x is forwarded as-is; no range check is done on the managed side.
        /// </summary>
        public int Home(int x)
        {
            return HomeCPP(x);
        }

        public int SwitchToTrack()
        {
            return SwitchToTrackCPP();
        }

        public int SwitchToPosition()
        {
            return SwitchToPositionCPP();
        }

        public int SwitchToIdle()
        {
            return SwitchToIdleCPP();
        }

        public int GetIVisionMode(ref INNOVO_CAMERA_MODE mode)
        {
            return GetIVisionModeCPP(ref mode);
        }

        public int GetDataCaptureMode(ref TCK_CAPTUREMODE mode)
        {
            return GetDataCaptureModeCPP(ref mode);
        }

        /// <summary>
        /// One of two overloads, each bound to a different native entry point. This one fills a
        /// text buffer; the next one returns two numeric parts.
        /// </summary>
        public int GetFirmwareVersion(StringBuilder pControlVersion)
        {
            return GetFirmwareStringVersion(pControlVersion);
        }

        public int GetFirmwareVersion(ref uint majRev, ref uint minRev)
        {
            return GetFirmwareUintVersion(ref majRev, ref minRev);
        }

        public int GetDIVersion(StringBuilder pVersion)
        {
            return GetDIVersionCPP(pVersion);
        }

        public int GetTrackerID(ref int id)
        {
            return GetTrackerIDCPP(ref id);
        }

        public int GetTrackerType(StringBuilder pTrackerType, ref TRACKER_TYPE type)
        {
            return GetTrackerTypeCPP(pTrackerType, ref type);
        }

        public int GetAccType(StringBuilder pAccType)
        {
            return GetAccTypeCPP(pAccType);
        }

        public int GetAccID(ref int id)
        {
            return GetAccIDCPP(ref id);
        }

        public int IsADMAvailable(ref bool bAvailable)
        {
            return IsADMAvailableCPP(ref bAvailable);
        }

        public int IsIFMAvailable(ref bool bAvailable)
        {
            return IsIFMAvailableCPP(ref bAvailable);
        }

        public int IsLevelSensorAvailable(ref bool bAvailable)
        {
            return IsLevelSensorAvailableCPP(ref bAvailable);
        }

        /// <summary>
        /// Returns the native int unchanged, with no separate status code.
        /// </summary>
        public int GetCurrentTask()
        {
            return GetCurrentTaskCPP();
        }

        public int GetDIReleaseDate(StringBuilder pReleaseDate)
        {
            return GetDIReleaseDateCPP(pReleaseDate);
        }

        public int GetDeviceString(StringBuilder pDevString)
        {
            return GetDeviceStringCPP(pDevString);
        }

        public int GetLicenseOwner(StringBuilder sLO)
        {
            return GetLicenseOwnerCPP(sLO);
        }

        public int EnableCameraMode(bool flag)
        {
            return EnableCameraModeCPP(flag);
        }

        public int AbortTask()
        {
            return AbortTaskCPP();
        }

        /// <summary>
        /// Keeps the same 5000 default as the import, so omitting updataRate here and omitting it
        /// on the import send the same value.
        /// </summary>
        public int SetEnvironment(float airPressure, float airTemperature, float humidtiy, bool userSensorReading, ulong updataRate = 5000)
        {
            return SetEnvironmentCPP(airPressure, airTemperature, humidtiy, userSensorReading, updataRate);
        }

        /// <summary>
        /// sigma value interface which can control the measurement rate manually
        /// </summary>
        /// <param name="avgTime">total time used </param>
        /// <param name="hDone">WindowHandle</param>
        /// <param name="sigma">user definied sigma value 3 means 3 sigma</param>
        public int StartSigmaMeasure(ulong avgTime, IntPtr hDone, int sigma)
        {
            // avgTime, hDone and sigma are forwarded unchanged; a zero handle or a zero sigma is
            // not checked on the managed side.
            return startSigmaMeasureCPP(avgTime, hDone, sigma);
        }

        /// <summary>
        /// sigma value interface get measurement
        /// </summary>
        /// <param name="result">measurement result</param>
        /// <param name="bDone">whether result is available</param>
        /// <param name="bValid">whether result is valid</param>
        /// <param name="average">average data (for Z direction</param>
        /// <param name="max">max - average (for z direction)</param>
        /// <param name="rms">standard deviation</param>
        public int GetSigmaMeasurement(ref D_VECTOR3 result, ref bool bDone, ref bool bValid, ref double average, ref double max, ref double rms)
        {
            // All six outputs are written through ref pointers by the native side. Their prior
            // values are passed in but are not inspected here.
            return getSigmaMeasurementCPP(ref result, ref bDone, ref bValid, ref average, ref max, ref rms);
        }

        /// <summary>
        /// The returned bool comes from the native call. str must have enough capacity for the
        /// message text before it is called.
        /// </summary>
        public bool GetAPIErrorMessage(StringBuilder str, int errorCode)
        {
            return GetAPIErrorMessageCPP(str, errorCode);
        }

        /// <summary>
        /// Initiates a search for the target when ADM is enabled,iVision is disabled, the Laser is on.
        /// </summary>
        /// <param name="fEstDis">Estimated target distance,>=30</param>
        /// <param name="fEstRadius">Estimated corner cube radius,=17.78 or 38.735</param>
        /// <param name="fTimeOut">Time to search (fTimeOut &lt;= 0 to use default value 40sec)</param>
        public int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40)
        {
            return TargetSearchCPP(fEstDis, fEstRadius, fTimeOut);
        }

        /// <summary>
        /// The native entry point returns nothing, so there is no status for the caller to check.
        /// </summary>
        public void StopMeasure()
        {
            StopMeasureCPP();
        }

        /// <summary>
        /// iPeirod is passed through unchanged. The false default for bWarning matches the one on
        /// the import.
        /// </summary>
        public int StartRateFilterMeasure(int iPeirod, bool bWarning=false)
        {
            return StartRateFilterMeasureCPP(iPeirod, bWarning);
        }

        /// <summary>
        /// Unlike GetRTData, the caller's struct goes straight to the native call with no
        /// intermediate copy, because the type already matches the import.
        /// </summary>
        public int GetRTDiagData(ref APIOTIIGeneric.TCKDIAGDATA tCKDIAGDATA)
        {
            return GetRTDiagDataCPP(ref tCKDIAGDATA);
        }

        public int AccSearch()
        {
            return AccSearchCPP();
        }

        public int BKSightChecking()
        {
            return BKSightCheckingCPP();
        }

        public int BKSightOperation()
        {
            return BKSightOperationCPP();
        }

        /// <summary>
        /// Same copy-in, call, copy-out pattern as JogTo, between the namespace-level vectors and
        /// the APIGeneric ones the native call takes.
        /// </summary>
        public int GetBKCheckingResult(ref D_VECTOR4 dv4, ref D_VECTOR2 dv2, ref bool chkPass)
        {
            // Fresh local structs are built on each call, so unlike JogTo this method shares no
            // state between calls.
            APIGeneric.D_VECTOR4 aDv4 = new APIGeneric.D_VECTOR4 { x = dv4.x, y = dv4.y, z = dv4.z, w = dv4.w };
            APIGeneric.D_VECTOR2 aDv2 = new APIGeneric.D_VECTOR2 { x = dv2.x, y = dv2.y };
            // chkPass needs no conversion, so it goes to the native call directly by reference.
            int iRc = getBKCheckingResultCPP(ref aDv4, ref aDv2, ref chkPass);

            // The vector components are copied back whether or not iRc reports success.
            dv4.x = aDv4.x;
            dv4.y = aDv4.y;
            dv4.z = aDv4.z;
            dv4.w = aDv4.w;
            dv2.x = aDv2.x;
            dv2.y = aDv2.y;

            return iRc;
        }

        /// <summary>
        /// The pointer is passed through unchanged; IntPtr.Zero is not rejected here.
        /// </summary>
        public int OpenIVisionDlg(IntPtr p)
        {
            return OpenIVisionDlgCPP(p);
        }

        public int PowerEnable()
        {
            return powerEnableCPP();
        }

        public int PowerDisable()
        {
            return powerDisableCPP();
        }

        /// <summary>
        /// numberOfTimes reaches the native side as-is, including zero or negative values.
        /// </summary>
        public int StartCamera(int numberOfTimes)
        {
            return StartCameraCPP(numberOfTimes);
        }

        /// <summary>
        /// Takes a raw pointer that is forwarded unchanged. StopStreaming below takes no argument
        /// at all.
        /// </summary>
        public int StartStreaming(IntPtr p)
        {
            return StartStreamingCPP(p);
        }

        public int StopStreaming()
        {
            return StopStreamingCPP();
        }

        /// <summary>
        /// Pass-through with no arguments; the native status code is returned directly.
        /// </summary>
        public int TrackerCommandTrigger()
        {
            return TrackerCommandTriggerCPP();
        }

        /// <summary>
        /// Calls the parameterless VirtualLevel entry point and returns its status unchanged.
        /// </summary>
        public int VirtualLevel()
        {
            return VirtualLevelCPP();
        }
    }
}
