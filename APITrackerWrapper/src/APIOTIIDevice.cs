/*
 * Wraps a native tracker interface library behind IAPIDevice. Nearly every public method forwards
 * its arguments to one Cdecl export and returns that export's int status unchanged. Native state
 * is reference-counted across all instances: each constructor calls LoadObject under a static
 * lock, and a finalizer calls ReleaseObject when the count returns to zero. JogTo, JogBy,
 * GetRTData, GetBKCheckingResult and GetSigmaMeasurement take namespace-level structs from
 * callers. They copy those fields into the APIOTIIGeneric layouts the exports expect, call native
 * code by ref, and copy the results back. Delegates handed to native code are kept in instance
 * fields so they stay reachable while native code may call them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace APITrackerWrapper
{
    /// <summary>
    /// Each instance owns only its scratch structs and delegate references. The native object
    /// behind the exports is shared: every instance adds one to the static count rather than owning
    /// it alone.
    /// </summary>
    public class APIOTIIDevice : IAPIDevice
    {
        /// <summary>
        /// Reused marshaling buffer for JogTo. Each call overwrites the six fields JogTo copies
        /// from the caller before the buffer goes to native code by ref.
        /// </summary>
        private APIOTIIGeneric.TARGET_EXTENDED m_aTarEx;
        /// <summary>
        /// Reused marshaling buffer for JogBy, with the four jog fields copied in before the call
        /// and back out after it.
        /// </summary>
        private APIOTIIGeneric.TARGET_JOG m_aTarJog;
        /// <summary>
        /// Filled in place by GetRTDataCPP, then read field by field under rtDataobj. Between calls
        /// it holds the most recent snapshot the export wrote.
        /// </summary>
        private APIOTIIGeneric.REALTIME_INFO m_aRtInfo;
        /// <summary>
        /// Holds the connect delegate so the garbage collector keeps it reachable. A delegate
        /// marshaled as a function pointer is not kept alive by the native side, so this field must
        /// stay set while native code may still call it.
        /// </summary>
        private CallBackDelegate m_OTII_connectCallBack;
        /// <summary>
        /// Same keep-alive role for the real-time data delegate. SetRealTimeDataCallback replaces
        /// it on each call.
        /// </summary>
        private CallBackDelegate m_realTimeDataCallBack;
        /// <summary>
        /// Static, so every instance in the process serializes LoadObject and the ReleaseObject
        /// decision on this one lock.
        /// </summary>
        private static readonly object s_objectLock = new object();
        /// <summary>
        /// Counts instances whose constructor got past LoadObject; only the finalizer decrements
        /// it. Example: create two devices, then let both be finalized. The count goes 1, 2, 1, 0,
        /// and ReleaseObject runs once, at the final 0.
        /// </summary>
        private static int s_objectRefCount;
        /// <summary>
        /// Set only after LoadObject returns without throwing. This lets the finalizer tell a fully
        /// constructed instance from one whose constructor failed.
        /// </summary>
        private bool m_objectLoaded;

        /// <summary>
        /// All imports use this same relative library path and Cdecl. The runtime binds each export
        /// lazily on its first call, so the library is actually loaded by the LoadObject call in
        /// the constructor, not by the File.Exists check.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "LoadObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LoadObject();

        /// <summary>
        /// Public, unlike the other imports, so code outside this class can call it directly,
        /// outside the count the finalizer keeps.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "ReleaseObject", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ReleaseObject();

        /// <summary>
        /// CharSet.Ansi marshals sPath and ip as ANSI strings, and a null ip (the default) is
        /// passed as a null pointer. del becomes a raw function pointer that stays valid only while
        /// the managed delegate is reachable.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "Connect", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ConnectCPP(string sPath, int nDev, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackDelegate del, IntPtr param, string ip = null);


        /// <summary>
        /// A bool return marshals by default as a 4-byte Win32 BOOL, so any nonzero native value
        /// reads as true.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "IsConnected", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsConnectedCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "DisConnect", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DisconnectCPP();

        /// <summary>
        /// Returns nothing, so a failure inside the export cannot be seen from managed code.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "DisplayAPIErrorMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DisplayAPIErrorMessageCPP(int errorCode);

        /// <summary>
        /// Takes the APIOTIIGeneric layout, not the namespace-level TARGET_EXTENDED that callers
        /// pass. JogTo bridges the two.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "JogTo", CallingConvention = CallingConvention.Cdecl)]
        private static extern int JogToCPP(ref APIOTIIGeneric.TARGET_EXTENDED tarEx);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "JogBy", CallingConvention = CallingConvention.Cdecl)]
        private static extern int JogByCPP(ref APIOTIIGeneric.TARGET_JOG gg);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getRTData", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetRTDataCPP(ref APIOTIIGeneric.REALTIME_INFO rtInfo);

        /// <summary>
        /// nCur and nTotal are out parameters, so whatever values the caller holds are not sent to
        /// native code.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getTaskStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTaskStatusCPP(out int nCur, out int nTotal);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "Home", CallingConvention = CallingConvention.Cdecl)]
        private static extern int HomeCPP(int x);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "SwitchToTrack", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToTrackCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "SwitchToIdle", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToIdleCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "SwitchToPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SwitchToPositionCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getIVisionMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetIVisionModeCPP(ref INNOVO_CAMERA_MODE mode);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getDataCaptureMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDataCaptureModeCPP(ref TCK_CAPTUREMODE mode);

        /// <summary>
        /// Here and in the imports below, a StringBuilder is passed as a writable buffer sized from
        /// its capacity. No length argument accompanies it, so the capacity the caller allocates is
        /// all the room the export has to write into.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getFirmwareStringVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetFirmwareStringVersion(StringBuilder pControlVersion);

        /// <summary>
        /// majRev and minRev are ref, so they are sent in and read back after the call.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getFirmwareUintVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetFirmwareUintVersion(ref uint majRev, ref uint minRev);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getCurrentTask", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetCurrentTaskCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getDIVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDIVersionCPP(StringBuilder pVersion);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getTrackerID", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTrackerIDCPP(ref int id);

        /// <summary>
        /// One call fills both a text form into the buffer and an enum value through ref type.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getTrackerType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTrackerTypeCPP(StringBuilder pTrackerType, ref TRACKER_TYPE type);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getAccType", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetAccTypeCPP(StringBuilder pAccType);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getAccID", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetAccIDCPP(ref int id);

        /// <summary>
        /// ref bool is marshaled as a 4-byte BOOL in both directions, like the bool return of
        /// IsConnectedCPP.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "isADMAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsADMAvailableCPP(ref bool bAvailable);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "isIFMAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsIFMAvailableCPP(ref bool bAvailable);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "isLevelSensorAvailable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsLevelSensorAvailableCPP(ref bool bAvailable);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getDIReleaseDate", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDIReleaseDateCPP(StringBuilder pReleaseDate);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getDeviceString", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDeviceStringCPP(StringBuilder pDevString);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getLicenseOwner", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetLicenseOwnerCPP(StringBuilder sLO);

        /// <summary>
        /// p is passed through as a raw pointer. No ownership or lifetime of what it points to is
        /// managed by this class.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "OpenIVisionDlg", CallingConvention = CallingConvention.Cdecl)]
        private static extern int OpenIVisionDlgCPP(IntPtr p);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "EnableCameraMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int EnableCameraModeCPP(bool flag);

        /// <summary>
        /// @description: 启动摄像机
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "StartCamera", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartCameraCPP(int numberOfTimes);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "AccSearch", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AccSearchCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "VirtualLevel", CallingConvention = CallingConvention.Cdecl)]
        private static extern int VirtualLevelCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "AbortTask", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AbortTaskCPP();

        /// <summary>
        /// @description:初始化Sight
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "BKSightOperation", CallingConvention = CallingConvention.Cdecl)]
        private static extern int BKSightOperationCPP();


        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "BKSightChecking", CallingConvention = CallingConvention.Cdecl)]
        private static extern int BKSightCheckingCPP();

        /// <summary>
        /// @description: 获取检测结果
        /// @parame: dv4,dv2,chkPass 结果
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getBKCheckingResult", CallingConvention = CallingConvention.Cdecl)]
        private static extern int getBKCheckingResultCPP(ref APIOTIIGeneric.D_VECTOR4 dv4, ref APIOTIIGeneric.D_VECTOR2 dv2, ref bool chkPass);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "powerEnable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int powerEnableCPP();

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "powerDisable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int powerDisableCPP();

        /// <summary>
        /// HandleRef keeps its wrapper object reachable until the call returns, while only the raw
        /// pointer reaches native code.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "startSigmaMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int startSigmaMeasureCPP(ulong avgTime, HandleRef hDone, int sigma);

        /// <summary>
        /// Reports the measured vector plus done, valid and statistic values through refs.
        /// GetSigmaMeasurement converts the vector to and from the namespace-level D_VECTOR3.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getSigmaMeasurement", CallingConvention = CallingConvention.Cdecl)]
        private static extern int getSigmaMeasurementCPP(ref APIOTIIGeneric.D_VECTOR3 result,
                                                        ref bool bDone, ref bool bValid,
                                                        ref double average, ref double max, ref double rms);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "TrackerCommandTrigger", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TrackerCommandTriggerCPP();

        /// <summary>
        /// A default value on an extern only fills in C# call sites. The export always receives
        /// both arguments.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "startRateFilterMeasure", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartRateFilterMeasureCPP(int iPeirod, bool bWarning = false);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "StartStreaming", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartStreamingCPP(IntPtr p);

        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "StopStreaming", CallingConvention = CallingConvention.Cdecl)]
        private static extern int StopStreamingCPP();

        /// <summary>
        /// The message is read back from the buffer as ANSI text. The success flag returns as a
        /// 4-byte BOOL rather than an int status.
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getAPIErrorMessage", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern bool GetAPIErrorMessageCPP(StringBuilder str, int errorCode);

        /// <summary>
        /// AA类型
        /// </summary>
        /// <param name="fEstDis">估计反射镜键至跟踪头的距离，活动靶镜估计距离/(米)</param>
        /// <param name="fEstRadius">估计反射镜的直径，活动靶镜估计直径*2/(米)</param>
        /// <param name="fTimeOut">超时时间，活动靶镜查找时间/(sec)</param>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "TargetSearch", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TargetSearchCPP(float fEstDis, float fEstRadius, float fTimeOut = 40);

        /// <summary>
        /// 获取诊断数据
        /// </summary>
        /// <param name="tCKDIAGDATA"> upDataRate : 0- good, 1- bad
        ///laserPower : 0- good, 1- bad
        ///sys_voltage : 0- good, 1- bad
        ///comm : 0- good, 1- bad
        ///v_position : 0- good, 1- bad
        ///v_speed : 0- good, 1- bad
        ///temp : Temperature Status, 0 means normal. Set to 1-5 for various heat error conditions.
        ///motorX_status : 0- good, 1- bad
        ///motorY_status : 0- good, 1- bad
        ///motorZ_status : 0- good, 1- bad
        ///inclinometers : 0- good, 1- bad
        ///communicationLink : 0- good, 1- bad
        ///alwaysReady : set to 1 if there are no problem
        ///supplyVoltage : set to 1 if voltage is within normal tolerance
        ///signalStrength : signal strength value, 0-1024 (1024 is strongest).
        ///ipPower : 0- good, 1- bad
        ///encoder : 0- good, 1- bad
        ///interferometer : 0- good, 1- bad
        ///tilter : 0- good, 1- bad
        ///atr : 0- good, 1- bad
        ///systemStatus : 0- good, 1- bad
        ///videoCamera : 0- good, 1- bad
        /// </param>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "getRTDiagData", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetRTDiagDataCPP(ref APIOTIIGeneric.TCKDIAGDATA tCKDIAGDATA);

        /// <summary>
        /// 设置实时数据回调函数
        /// </summary>
        [DllImport("API_OTII_SDK\\APITrackerOTIIInterface.dll", EntryPoint = "SetRealTimeDataCallback", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetRealTimeDataCallbackCPP(CallBackDelegate callBack);


        /// <summary>
        /// Guards only the copy from m_aRtInfo into the caller's struct in GetRTData. The native
        /// call that fills m_aRtInfo runs before this lock is taken, and no other method locks on
        /// it.
        /// </summary>
        private object rtDataobj = new object();
        /// <summary>
        /// Each construction adds one more load of native state under the shared lock. A missing
        /// library file throws before any native call, so the count stays unchanged.
        /// </summary>
        public APIOTIIDevice()
        {
            // Relative path resolved against the process's current directory, which the exception
            // message prints so the expected full location is visible.
            if (!File.Exists("API_OTII_SDK\\APITrackerOTIIInterface.dll"))
            {
                throw new Exception(Environment.CurrentDirectory + "\\API_OTII_SDK\\APITrackerOTIIInterface.dll dose not exists! ");
            }

            lock (s_objectLock)
            {
                // Runs before the count or flag changes, so if it throws, for example because the
                // library cannot be bound, neither s_objectRefCount nor m_objectLoaded moves.
                LoadObject();
                s_objectRefCount++;
                m_objectLoaded = true;
            }
        }

        /// <summary>
        /// Runs on the finalizer thread at an unpredictable time, because there is no Dispose.
        /// ReleaseObject is static, so it runs only when the last loaded instance is finalized.
        /// </summary>
        ~APIOTIIDevice()
        {
            // The runtime can still finalize an object whose constructor threw. This check keeps
            // such an instance from decrementing a count it never incremented.
            if (!m_objectLoaded)
            {
                return;
            }
            lock (s_objectLock)
            {
                // Pre-decrement: earlier instances only lower the count, and the instance that
                // brings it to zero releases the native object.
                if (--s_objectRefCount == 0)
                {
                    ReleaseObject();
                }
            }
        }

        /// <summary>
        /// @description: 连接设备
        /// @parame: sPath,nDev,del,param
        /// </summary>
        public int Connect(string sPath, int nDev, CallBackDelegate del, IntPtr param, string ip = null)
        {
            // Once stored, the first delegate wins over del until Disconnect clears it. Example:
            // Connect(a) then Connect(b) hands native code a both times, while Connect(a),
            // Disconnect, Connect(b) hands it b.
            try
            {
                if (m_OTII_connectCallBack == null)
                {
                    m_OTII_connectCallBack = del;
                }
                return ConnectCPP(sPath, nDev, m_OTII_connectCallBack, param, ip);
            }
            catch (Exception e)
            {
                // Rethrows with the message text only, so the original exception type, inner
                // exception and stack trace are not carried to the caller.
                throw new Exception(e.Message);
            }
        }


        public bool IsConnected()
        {
            return IsConnectedCPP();
        }

        public int Disconnect()
        {
            // Clearing the field before the native disconnect lets the next Connect store whatever
            // delegate it is given.
            m_OTII_connectCallBack = null;
            return DisconnectCPP();
        }


        public void DisplayAPIErrorMessage(int errorCode)
        {
            DisplayAPIErrorMessageCPP(errorCode);
        }

        /// <summary>
        /// Copies six caller fields into m_aTarEx and lets the export read and update it by ref. It
        /// then copies the same six back, so the caller sees any values the export wrote, such as
        /// InPosition.
        /// </summary>
        public int JogTo(ref TARGET_EXTENDED tarEx)
        {
            m_aTarEx.ApplyOffset = tarEx.ApplyOffset;
            m_aTarEx.Azimuth = tarEx.Azimuth;
            m_aTarEx.Elevation = tarEx.Elevation;
            m_aTarEx.InPosition = tarEx.InPosition;
            m_aTarEx.JogMode = tarEx.JogMode;
            m_aTarEx.UseCompensated = tarEx.UseCompensated;

            // Must stay by ref: the copy-back below depends on the export writing into m_aTarEx
            // itself.
            int res = JogToCPP(ref m_aTarEx);

            tarEx.ApplyOffset = m_aTarEx.ApplyOffset;
            tarEx.Azimuth = m_aTarEx.Azimuth;
            tarEx.Elevation = m_aTarEx.Elevation;
            tarEx.InPosition = m_aTarEx.InPosition;
            tarEx.JogMode = m_aTarEx.JogMode;
            tarEx.UseCompensated = m_aTarEx.UseCompensated;

            return res;
        }

        /// <summary>
        /// Same copy-in, call, copy-back pattern as JogTo, with the four fields of TARGET_JOG.
        /// </summary>
        public int JogBy(ref TARGET_JOG jog)
        {
            m_aTarJog.Azimuth = jog.Azimuth;
            m_aTarJog.Elevation = jog.Elevation;
            m_aTarJog.InPosition = jog.InPosition;
            m_aTarJog.JogMode = jog.JogMode;

            int res = JogByCPP(ref m_aTarJog);

            jog.Azimuth = m_aTarJog.Azimuth;
            jog.Elevation = m_aTarJog.Elevation;
            jog.InPosition = m_aTarJog.InPosition;
            jog.JogMode = m_aTarJog.JogMode;

            return res;
        }

        /// <summary>
        /// The native fill runs first, then a locked field-by-field copy into the caller's
        /// namespace-level struct. The method returns the native status even if the copy throws.
        /// </summary>
        public int GetRTData(ref REALTIME_INFO rtInfo)
        {
            // The copy below runs whatever status comes back; res is only passed on to the caller.
            // So the caller's struct receives whatever m_aRtInfo holds after this call.
            int res = GetRTDataCPP(ref m_aRtInfo);

            try
            {
                lock (rtDataobj)
                {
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
                    // Vector members are copied one component at a time, x, y, z and w where
                    // present, rather than assigned whole.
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
                    rtInfo.bOpticalRefSwitchOn = m_aRtInfo.bOpticalRefSwitchOn;
                    rtInfo.fOpticalRefRealTimeOffset = m_aRtInfo.fOpticalRefRealTimeOffset;
                    rtInfo.fOpticalRefRealTimeLength = m_aRtInfo.fOpticalRefRealTimeLength;
                    rtInfo.fOpticalTempSensor1 = m_aRtInfo.fOpticalTempSensor1;
                    rtInfo.fOpticalTempSensor2 = m_aRtInfo.fOpticalTempSensor2;
                    rtInfo.ADM_Frequency = m_aRtInfo.ADM_Frequency;
                    rtInfo.fOpticalRefTrendCoef0 = m_aRtInfo.fOpticalRefTrendCoef0;
                    rtInfo.fOpticalRefTrendCoef1 = m_aRtInfo.fOpticalRefTrendCoef1;
                    rtInfo.usBatteryStatus = m_aRtInfo.usBatteryStatus;
                    rtInfo.usSignalStrength = m_aRtInfo.usSignalStrength;
                    rtInfo.probeTip = m_aRtInfo.probeTip;
                }
            }
            catch (Exception exception)
            {
                // A copy failure is written to the console and swallowed. The return value still
                // carries only the native status, so it cannot show that the copy stopped partway.
                Console.WriteLine(exception);
            }
            return res;
        }

        /// <summary>
        /// Both counts come straight from the export; nothing here relates nCur to nTotal.
        /// </summary>
        public int GetTaskStatus(out int nCur, out int nTotal)
        {
            return GetTaskStatusCPP(out nCur, out nTotal);
        }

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
        /// Two overloads reach different exports: this one writes text into the builder, limited by
        /// its capacity.
        /// </summary>
        public int GetFirmwareVersion(StringBuilder pControlVersion)
        {
            return GetFirmwareStringVersion(pControlVersion);
        }

        /// <summary>
        /// This overload fills numeric major and minor revisions through refs instead of text.
        /// </summary>
        public int GetFirmwareVersion(ref uint majRev, ref uint minRev)
        {
            return GetFirmwareUintVersion(ref majRev, ref minRev);
        }

        public int GetCurrentTask()
        {
            return GetCurrentTaskCPP();
        }

        public int GetDIVersion(StringBuilder pVersion)
        {
            return GetDIVersionCPP(pVersion);
        }

        public int GetTrackerID(ref int id)
        {
            return GetTrackerIDCPP(ref id);
        }

        /// <summary>
        /// Passes both the buffer and the enum reference straight through, with no conversion.
        /// </summary>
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


        public int PowerEnable()
        {
            return powerEnableCPP();
        }

        public int PowerDisable()
        {
            return powerDisableCPP();
        }

        /// <summary>
        /// 实现父类定义的方法
        /// 启动 摄像机工作模式
        /// </summary>
        public int EnableCameraMode(bool flag)
        {
            return EnableCameraModeCPP(flag);
        }

        public int AbortTask()
        {
            return AbortTaskCPP();
        }

        /// <summary>
        /// Returns the export's bool instead of an int status, unlike most methods here. The
        /// message text goes into str, whose capacity bounds it.
        /// </summary>
        public bool GetAPIErrorMessage(StringBuilder str, int errorCode)
        {
            return GetAPIErrorMessageCPP(str, errorCode);
        }

        /// <summary>
        /// AA类型
        /// </summary>
        /// <param name="fEstDis">估计反射镜键至跟踪头的距离，活动靶镜估计距离/(米)</param>
        /// <param name="fEstRadius">估计反射镜的直径，活动靶镜估计直径*2/(米)</param>
        /// <param name="fTimeOut">超时时间，活动靶镜查找时间/(sec)</param>
        public int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40f)
        {
            // The extern also declares a 40-second default. Because this method always passes
            // fTimeOut explicitly, the value that reaches native code is this method's own default
            // or the caller's value.
            return TargetSearchCPP(fEstDis, fEstRadius, fTimeOut);
        }


        /// <summary>
        /// Stores the delegate before registering it, so the most recently registered one stays
        /// reachable. A previously registered delegate loses this reference when it is replaced.
        /// </summary>
        public int SetRealTimeDataCallback(CallBackDelegate callBack)
        {
            m_realTimeDataCallBack = callBack;
            return SetRealTimeDataCallbackCPP(m_realTimeDataCallBack);
        }

        /// <summary>
        /// Takes the APIOTIIGeneric struct itself, unlike the jog methods, so there is no
        /// conversion step.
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
        /// Same copy-in, call, copy-back pattern as JogTo, between the namespace-level vectors and
        /// the APIOTIIGeneric ones the native call takes.
        /// </summary>
        public int GetBKCheckingResult(ref D_VECTOR4 dv4, ref D_VECTOR2 dv2, ref bool chkPass)
        {
            APIOTIIGeneric.D_VECTOR4 aDv4 = new APIOTIIGeneric.D_VECTOR4 { x = dv4.x, y = dv4.y, z = dv4.z, w = dv4.w };
            APIOTIIGeneric.D_VECTOR2 aDv2 = new APIOTIIGeneric.D_VECTOR2 { x = dv2.x, y = dv2.y };
            int res = getBKCheckingResultCPP(ref aDv4, ref aDv2, ref chkPass);

            dv4.x = aDv4.x;
            dv4.y = aDv4.y;
            dv4.z = aDv4.z;
            dv4.w = aDv4.w;
            dv2.x = aDv2.x;
            dv2.y = aDv2.y;

            return res;
        }

        /// <summary>
        /// Only the vector needs converting between the two struct families. The flags and doubles
        /// are passed straight through by ref and updated in place.
        /// </summary>
        public int GetSigmaMeasurement(ref D_VECTOR3 result, ref bool bDone, ref bool bValid, ref double average, ref double max, ref double rms)
        {
            APIOTIIGeneric.D_VECTOR3 aResult = new APIOTIIGeneric.D_VECTOR3 { x = result.x, y = result.y, z = result.z };
            int res = getSigmaMeasurementCPP(ref aResult, ref bDone, ref bValid, ref average, ref max, ref rms);

            result.x = aResult.x;
            result.y = aResult.y;
            result.z = aResult.z;

            return res;
        }

        public int OpenIVisionDlg(IntPtr p)
        {
            return OpenIVisionDlgCPP(p);
        }

        public int StartCamera(int numberOfTimes)
        {
            return StartCameraCPP(numberOfTimes);
        }

        /// <summary>
        /// bWarning defaults to false here as on the extern, and both arguments are always
        /// forwarded.
        /// </summary>
        public int StartRateFilterMeasure(int iPeirod, bool bWarning = false)
        {
            return StartRateFilterMeasureCPP(iPeirod, bWarning);
        }

        /// <summary>
        /// Using this as the HandleRef wrapper keeps the device reachable until the call returns.
        /// Its finalizer therefore cannot run, and call ReleaseObject for the last instance, during
        /// the native call.
        /// </summary>
        public int StartSigmaMeasure(ulong avgTime, IntPtr hDone, int sigma)
        {
            return startSigmaMeasureCPP(avgTime, new HandleRef(this, hDone), sigma);
        }

        /// <summary>
        /// p is forwarded unchanged; StopStreaming takes no arguments.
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
        /// Forwards to the export with no arguments and returns its status unchanged.
        /// </summary>
        public int TrackerCommandTrigger()
        {
            return TrackerCommandTriggerCPP();
        }

        /// <summary>
        /// Same direct forwarding as the other parameterless commands, such as AccSearch and
        /// AbortTask.
        /// </summary>
        public int VirtualLevel()
        {
            return VirtualLevelCPP();
        }
    }
}
