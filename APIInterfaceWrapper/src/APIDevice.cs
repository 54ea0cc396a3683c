using APITrackerWrapper;
using TrackerTaskCallback = APITrackerWrapper.CallBackDelegate;
using FIFO_INFO = APITrackerWrapper.APIOTIIGeneric.FIFO_INFO;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace APIInterfaceWrapper
{
    /// <summary>
    /// Every member of an instance made by the parameterless constructor forwards to static members
    /// of APIExternFunction, so all such instances drive the same loaded library and connection; an
    /// instance made from a folder forwards to that folder's library through its APIDelegate. The
    /// other instance fields hold only scratch buffers and the connect callback. Optional handle
    /// arguments that are left out reach the library as IntPtr.Zero.
    /// </summary>
    public class APIDevice : APITrackerWrapper.IAPIDevice, IDisposable
    {
        /// <summary>
        /// Looked up in the API_SDK folder relative to the current working directory, not relative
        /// to the folder of this assembly.
        /// </summary>
        private const string API_DLL_NAME = "APIInterface2.dll";

        #region field
        /// <summary>
        /// The four fields below are reused as marshalling buffers by JogTo, JogBy and getRTData.
        /// Overlapping calls on one instance from different threads write into the same buffers.
        /// </summary>
        private TARGET_EXTENDED m_aTarEx;
        private TARGET_JOG m_aTarJog;
        private REALTIME_INFO_PRO m_aRtInfo;
        private REALTIME_INFO m_tempRtInfo;
        /// <summary>
        /// A constant compiled into the wrapper; it does not ask the loaded library for its
        /// version.
        /// </summary>
        public string GetAPIVersion
        {
            get
            {
                return "4.24.12.0";
            }
        }

        TrackerTaskCallback m_connectCallBack;
        TrackerTaskCallback m_realTimeDataCallBack;
        #endregion

        #region Constructor
        /// <summary>
        /// Records what this instance loaded. Null means LoadObject was not called; false means the
        /// parameterless constructor loaded the object from the API_SDK folder, true that the folder
        /// constructor loaded it from the given folder. Dispose calls ReleaseObject of the library that
        /// loaded it: APIExternFunction's in the false case, _apiDelegate's in the true case.
        /// </summary>
        bool? _initialWithPath = null;
        /// <summary>
        /// The library of the folder constructor, which every call of this instance goes to; null for
        /// the parameterless constructor, whose calls go through APIExternFunction.
        /// </summary>
        APIDelegate _apiDelegate;
        public APIDevice()
        {
            // The path is relative, so the result depends on Environment.CurrentDirectory at
            // construction time. The exception message prints that directory for the same reason.
            if (File.Exists(@"API_SDK\" + API_DLL_NAME))
            {
                // The flag is set only after this returns, so if LoadObject throws, Dispose has
                // nothing to release.
                APIExternFunction.LoadObject();
                // This is the buffer that getRTData fills and hands out, and only this constructor
                // creates it.
                m_tempRtInfo = new REALTIME_INFO();
                _initialWithPath = false;
            }
            else
                throw new Exception(Environment.CurrentDirectory + @"\API_SDK\" + API_DLL_NAME + " dose not exists! ");
        }

        /// <summary>
        /// Loads the SDK of dllDirectory and makes its object there; the calls of this instance go to
        /// that SDK through _apiDelegate.
        /// </summary>
        public APIDevice(string dllDirectory)
        {
            string path = Path.Combine(dllDirectory, API_DLL_NAME);
            if (!File.Exists(path))
                throw new Exception(path + " dose not exists! ");
            _apiDelegate = new APIDelegate(path);
            _apiDelegate.Function<APIDelegate.LoadObject>()();
            m_tempRtInfo = new REALTIME_INFO();
            _initialWithPath = true;
        }

        /// <summary>
        /// Releases the library object only when this instance loaded it, and it is reached both
        /// from user code and from the finalizer.
        /// </summary>
        public void Dispose()
        {
            if (!_initialWithPath.HasValue) return;

            if (_initialWithPath == false)
                APIExternFunction.ReleaseObject();
            else
                _apiDelegate.Function<APIDelegate.ReleaseObject>()();
        }

        /// <summary>
        /// Runs Dispose when the instance is collected, so the library object is released even if
        /// no caller disposed it.
        /// </summary>
        ~APIDevice()
        {
            Dispose();
        }

        #endregion

        public int AbortTask()
        {
            return _apiDelegate == null ? APIExternFunction.AbortTask() : _apiDelegate.Function<APIDelegate.AbortTask>()();
        }

        public int AccInspect()
        {
            return _apiDelegate == null ? APIExternFunction.AccInspect() : _apiDelegate.Function<APIDelegate.AccInspect>()();
        }


        public int AccMeasure(int avg_time = 750, bool bWarning = false)
        {
            return _apiDelegate == null ? APIExternFunction.AccMeasure(avg_time, bWarning) : _apiDelegate.Function<APIDelegate.AccMeasure>()(avg_time, bWarning);
        }

        /// <summary>
        /// This method does not store pScanCallBk, and neither do ISScan and autoDetect store their
        /// callbacks. Only Connect keeps its callback in a field.
        /// </summary>
        public int AccScan(int avg_time = 750, bool bWarning = false, TrackerTaskCallback pScanCallBk = null, IntPtr? p = null)
        {
            return _apiDelegate == null ? APIExternFunction.AccScan(avg_time, bWarning, pScanCallBk, p.GetValueOrDefault()) : _apiDelegate.Function<APIDelegate.AccScan>()(avg_time, bWarning, pScanCallBk, p.GetValueOrDefault());
        }


        public int AccSearch()
        {
            return _apiDelegate == null ? APIExternFunction.AccSearch() : _apiDelegate.Function<APIDelegate.AccSearch>()();
        }

        public int ADMAutoSet(bool flag)
        {
            return _apiDelegate == null ? APIExternFunction.ADMAutoSet(flag) : _apiDelegate.Function<APIDelegate.ADMAutoSet>()(flag);
        }

        public int ADMReset()
        {
            return _apiDelegate == null ? APIExternFunction.ADMReset() : _apiDelegate.Function<APIDelegate.ADMReset>()();
        }

        /// <summary>
        /// fixedRxyz is passed through as null when it is omitted.
        /// </summary>
        public int applyVirtualLevel(bool bEnableVL, bool bAbsoluteMode = true, double[] fixedRxyz = null)
        {
            return _apiDelegate == null ? APIExternFunction.applyVirtualLevel(bEnableVL, bAbsoluteMode, fixedRxyz) : _apiDelegate.Function<APIDelegate.applyVirtualLevel>()(bEnableVL, bAbsoluteMode, fixedRxyz);
        }

        public int autoDetect(double dTime, TrackerTaskCallback pTaskCallBk, IntPtr? p = null)
        {
            return _apiDelegate == null ? APIExternFunction.autoDetect(dTime, pTaskCallBk, p.GetValueOrDefault()) : _apiDelegate.Function<APIDelegate.autoDetect>()(dTime, pTaskCallBk, p.GetValueOrDefault());
        }
        public int BKSightChecking()
        {
            return _apiDelegate == null ? APIExternFunction.BKSightChecking() : _apiDelegate.Function<APIDelegate.BKSightChecking>()();
        }

        public int BKSightOperation()
        {
            return _apiDelegate == null ? APIExternFunction.BKSightOperation() : _apiDelegate.Function<APIDelegate.BKSightOperation>()();
        }

        public int Calibration(RAPIDSCAN_CALIBRATION RSCal, int iGroupNumber)
        {
            return _apiDelegate == null ? APIExternFunction.Calibration(RSCal, iGroupNumber) : _apiDelegate.Function<APIDelegate.Calibration>()(RSCal, iGroupNumber);
        }

        public int CameraSearch(float timeout = 10.0F)
        {
            return _apiDelegate == null ? APIExternFunction.CameraSearch(timeout) : _apiDelegate.Function<APIDelegate.CameraSearch>()(timeout);
        }

        public int closeIVisionDlg(IntPtr? p = null)
        {
            return _apiDelegate == null ? APIExternFunction.closeIVisionDlg(p.GetValueOrDefault()) : _apiDelegate.Function<APIDelegate.closeIVisionDlg>()(p.GetValueOrDefault());
        }

        public int Connect(String sPath, int nDev, TrackerTaskCallback pTaskCallBk, IntPtr? param = null, String ip = null)
        {
            try
            {
                // The callback of the latest Connect is kept. Holding the delegate in a field keeps
                // it reachable for as long as this instance lives.
                m_connectCallBack = pTaskCallBk;
                return _apiDelegate == null ? APIExternFunction.Connect(sPath, nDev, pTaskCallBk, param.GetValueOrDefault(), ip) : _apiDelegate.Function<APIDelegate.Connect>()(sPath, nDev, pTaskCallBk, param.GetValueOrDefault(), ip);
            }
            catch (Exception exp)
            {
                // Callers always receive a plain Exception that carries only the original message.
                // The original exception type, stack trace and inner exception are not carried
                // over.
                throw new Exception(exp.Message);
            }

        }

        public int DisConnect()
        {
            return _apiDelegate == null ? APIExternFunction.DisConnect() : _apiDelegate.Function<APIDelegate.DisConnect>()();
        }

        public void DisplayAPIErrorMessage(int errorCode)
        {
            if (_apiDelegate == null)
                APIExternFunction.DisplayAPIErrorMessage(errorCode);
            else
                _apiDelegate.Function<APIDelegate.DisplayAPIErrorMessage>()(errorCode);
        }

        public int displayAttitudes()
        {
            return _apiDelegate == null ? APIExternFunction.displayAttitudes() : _apiDelegate.Function<APIDelegate.displayAttitudes>()();
        }

        public int EnableCameraMode(bool flag)
        {
            return _apiDelegate == null ? APIExternFunction.EnableCameraMode(flag) : _apiDelegate.Function<APIDelegate.EnableCameraMode>()(flag);
        }

        public int EnableCameraMode(INNOVO_CAMERA_MODE mode, F_VECTOR4 captureCriteria, TCK_CAPTUREMODE dataMode = TCK_CAPTUREMODE._8_TCKDATA, IntPtr? hWnd = null, string teachPath = null)
        {
            // D230 is sent to the library as the integer value of TCK_CAPTUREMODE._8_TCKDATA, not
            // as its own enum value. getIVisionMode undoes this mapping, so the two methods must
            // change together.
            int camMode = (int)mode;
            if (mode == INNOVO_CAMERA_MODE.INNOVO_CAMERA_D230_MODE)
                camMode = (int)TCK_CAPTUREMODE._8_TCKDATA;

            // An omitted hWnd becomes IntPtr.Zero, and a null teachPath is passed through
            // unchanged.
            return _apiDelegate == null ? APIExternFunction.EnableCameraMode(camMode, captureCriteria, dataMode, hWnd.GetValueOrDefault(), teachPath) : _apiDelegate.Function<APIDelegate.EnableCameraMode2>()(camMode, captureCriteria, dataMode, hWnd.GetValueOrDefault(), teachPath);
        }

        public int getAccID(out int id)
        {
            return _apiDelegate == null ? APIExternFunction.getAccID(out id) : _apiDelegate.Function<APIDelegate.getAccID>()(out id);
        }

        public int getAccSerialNumber(out int sn)
        {
            return _apiDelegate == null ? APIExternFunction.getAccSerialNumber(out sn) : _apiDelegate.Function<APIDelegate.getAccSerialNumber>()(out sn);
        }

        public int getAccType(System.Text.StringBuilder pAccType)
        {
            return _apiDelegate == null ? APIExternFunction.getAccType(pAccType) : _apiDelegate.Function<APIDelegate.getAccType>()(pAccType);
        }

        public int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical)
        {
            return _apiDelegate == null ? APIExternFunction.getActiveProbeStylus(out tipoffset, out diameter, id, out isVertical) : _apiDelegate.Function<APIDelegate.getActiveProbeStylus>()(out tipoffset, out diameter, id, out isVertical);
        }
        /// <summary>
        /// The library writes into a local vector, and the result reaches tipoffset one component
        /// at a time (x, y, z, w). A component added to F_VECTOR4 would need its own line here.
        /// </summary>
        public int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical, out uint tipPos)
        {
            F_VECTOR4 localVector= new F_VECTOR4();
            int nResult = _apiDelegate == null ? APIExternFunction.getActiveProbeStylus(out localVector, out diameter, id, out isVertical, out tipPos) : _apiDelegate.Function<APIDelegate.getActiveProbeStylus2>()(out localVector, out diameter, id, out isVertical, out tipPos);
            tipoffset.x = localVector.x;
            tipoffset.y = localVector.y;
            tipoffset.z = localVector.z;
            tipoffset.w = localVector.w;
            return nResult;
        }

        public int getADMAutosetStatus(out bool bAutosetOn)
        {
            return _apiDelegate == null ? APIExternFunction.getADMAutosetStatus(out bAutosetOn) : _apiDelegate.Function<APIDelegate.getADMAutosetStatus>()(out bAutosetOn);
        }

        public bool getAPIErrorMessage(System.Text.StringBuilder str, int errorCode)
        {
            return _apiDelegate == null ? APIExternFunction.getAPIErrorMessage(str, errorCode) : _apiDelegate.Function<APIDelegate.getAPIErrorMessage>()(str, errorCode);
        }

        /// <summary>
        /// Both vectors are read into locals and copied x, y, z into the out parameters. ptrMatrix
        /// is passed through as given.
        /// </summary>
        public int getAveragedTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            int nResult = _apiDelegate == null ? APIExternFunction.getAveragedTipPos(out a1, out a2, ptrMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getAveragedTipPos>()(out a1, out a2, ptrMatrix, out bNew);
            v3.x = a1.x;
            v3.y = a1.y;
            v3.z = a1.z;
            dev.x = a2.x;
            dev.y = a2.y;
            dev.z = a2.z;
            return nResult;
        }

        public int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, double[,] pMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            int nResult = _apiDelegate == null ? APIExternFunction.getAveragedTipVectorFrame(out a1, out a2, pMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getAveragedTipVectorFrame>()(out a1, out a2, pMatrix, out bNew);
            v3.x = a1.x;
            v3.y = a1.y;
            v3.z = a1.z;
            deviation.x = a2.x;
            deviation.y = a2.y;
            deviation.z = a2.z;
            return nResult;
        }

        /// <summary>
        /// Same pattern with three vectors: position, deviation and vector each receive their x, y
        /// and z from a local.
        /// </summary>
        public int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            D_VECTOR3 a3 = new D_VECTOR3();
            int nResult = _apiDelegate == null ? APIExternFunction.getAveragedTipVectorFrame(out a1, out a2, out a3, pMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getAveragedTipVectorFrame2>()(out a1, out a2, out a3, pMatrix, out bNew);
            v3.x = a1.x;
            v3.y = a1.y;
            v3.z = a1.z;
            deviation.x = a2.x;
            deviation.y = a2.y;
            deviation.z = a2.z;
            vector.x = a3.x;
            vector.y = a3.y;
            vector.z = a3.z;
            return nResult;
        }

        /// <summary>
        /// Four components are copied into angles and two into diff, while bChkPass goes straight
        /// through.
        /// </summary>
        public int getBKCheckingResult(out D_VECTOR4 angles, out D_VECTOR2 diff, out bool bChkPass)
        {
            D_VECTOR4 a1 = new D_VECTOR4();
            D_VECTOR2 a2 = new D_VECTOR2();
            int nResult = _apiDelegate == null ? APIExternFunction.getBKCheckingResult(out a1, out a2, out bChkPass) : _apiDelegate.Function<APIDelegate.getBKCheckingResult>()(out a1, out a2, out bChkPass);
            angles.x = a1.x;
            angles.y = a1.y;
            angles.z = a1.z;
            angles.w = a1.w;
            diff.x = a2.x;
            diff.y = a2.y;
            return nResult;
        }

        public int getCurrentTask()
        {
            return _apiDelegate == null ? APIExternFunction.getCurrentTask() : _apiDelegate.Function<APIDelegate.getCurrentTask>()();
        }

        public int getDataCaptureMode(out TCK_CAPTUREMODE mode)
        {
            return _apiDelegate == null ? APIExternFunction.getDataCaptureMode(out mode) : _apiDelegate.Function<APIDelegate.getDataCaptureMode>()(out mode);
        }

        public int getDeviceString(System.Text.StringBuilder pDevString)
        {
            return _apiDelegate == null ? APIExternFunction.getDeviceString(pDevString) : _apiDelegate.Function<APIDelegate.getDeviceString>()(pDevString);
        }

        public int getDIReleaseDate(System.Text.StringBuilder pReleaseDate)
        {
            return _apiDelegate == null ? APIExternFunction.getDIReleaseDate(pReleaseDate) : _apiDelegate.Function<APIDelegate.getDIReleaseDate>()(pReleaseDate);
        }

        public int getDIVersion(System.Text.StringBuilder pVersion)
        {
            return _apiDelegate == null ? APIExternFunction.getDIVersion(pVersion) : _apiDelegate.Function<APIDelegate.getDIVersion>()(pVersion);
        }

        public int getFirmwareVersion(out uint majRev, out uint minRev)
        {
            return _apiDelegate == null ? APIExternFunction.getFirmwareVersion(out majRev, out minRev) : _apiDelegate.Function<APIDelegate.getFirmwareVersion>()(out majRev, out minRev);
        }
        public int getFirmwareVersion(System.Text.StringBuilder pControlVersion)
        {
            return _apiDelegate == null ? APIExternFunction.getFirmwareVersion(pControlVersion) : _apiDelegate.Function<APIDelegate.getFirmwareVersion2>()(pControlVersion);
        }

        public int getHomePosition(out POLAR_REF pr, int nIdx = 0)
        {
            return _apiDelegate == null ? APIExternFunction.getHomePosition(out pr, nIdx) : _apiDelegate.Function<APIDelegate.getHomePosition>()(out pr, nIdx);
        }

        public int getIPButtonStatus(ref REALTIME_INFO rt, out API_IP_BUTTON_STATUS bs1, out API_IP_BUTTON_STATUS bs2, out API_IP_BUTTON_STATUS bs3)
        {
            var res = _apiDelegate == null ? APIExternFunction.getIPButtonStatus(ref rt, out bs1, out bs2, out bs3) : _apiDelegate.Function<APIDelegate.getIPButtonStatus>()(ref rt, out bs1, out bs2, out bs3);
            return res;
        }

        public int getIVisionMode(out INNOVO_CAMERA_MODE mode)
        {
            // This is the inverse of the mapping in EnableCameraMode. A raw value equal to
            // (int)TCK_CAPTUREMODE._8_TCKDATA reads back as D230; every other value is cast
            // unchanged, including values that have no named INNOVO_CAMERA_MODE member. mode is
            // set whatever result reports.
            int result = _apiDelegate == null ? APIExternFunction.getIVisionMode(out int tempMode) : _apiDelegate.Function<APIDelegate.getIVisionMode>()(out tempMode);
            if (tempMode == (int)TCK_CAPTUREMODE._8_TCKDATA)
                mode = INNOVO_CAMERA_MODE.INNOVO_CAMERA_D230_MODE;
            else
                mode = (INNOVO_CAMERA_MODE)tempMode;
            return result;
        }



        public int getLicenseOwner(System.Text.StringBuilder sLO)
        {
            return _apiDelegate == null ? APIExternFunction.getLicenseOwner(sLO) : _apiDelegate.Function<APIDelegate.getLicenseOwner>()(sLO);
        }

        public bool getMeasurement(out D_VECTOR4 data)
        {
            return _apiDelegate == null ? APIExternFunction.getMeasurement(out data) : _apiDelegate.Function<APIDelegate.getMeasurement>()(out data);
        }


        public int getModel(out APIDEVICE_MODEL nMod)
        {
            return _apiDelegate == null ? APIExternFunction.getModel(out nMod) : _apiDelegate.Function<APIDelegate.getModel>()(out nMod);
        }

        public bool getNextScanLine(out ScanLine line)
        {
            return _apiDelegate == null ? APIExternFunction.getNextScanLine(out line) : _apiDelegate.Function<APIDelegate.getNextScanLine>()(out line);
        }

        public int GetNumberOfLines()
        {
            return _apiDelegate == null ? APIExternFunction.GetNumberOfLines() : _apiDelegate.Function<APIDelegate.GetNumberOfLines>()();
        }

        public bool getRateFilterMeasurement(out D_VECTOR4 data)
        {
            return _apiDelegate == null ? APIExternFunction.getRateFilterMeasurement(out data) : _apiDelegate.Function<APIDelegate.getRateFilterMeasurement>()(out data);
        }

        public int getRotationMatrix(double[] pRot)
        {
            return _apiDelegate == null ? APIExternFunction.getRotationMatrix(pRot) : _apiDelegate.Function<APIDelegate.getRotationMatrix>()(pRot);
        }

        /// <summary>
        /// The library fills a REALTIME_INFO_PRO buffer, whose fields carry a leading underscore.
        /// Each field is copied by name into the REALTIME_INFO buffer before it is returned. A
        /// field added to either structure reaches callers only after a line is added here.
        /// </summary>
        public int getRTData(out REALTIME_INFO rtInfo)
        {
            // The copy below runs whatever ret reports, so rtInfo is filled even on failure. Check
            // ret before using it.
            int ret = _apiDelegate == null ? APIExternFunction.getRTData(out m_aRtInfo) : _apiDelegate.Function<APIDelegate.getRTData>()(out m_aRtInfo);

            m_tempRtInfo.AdmHWFail = m_aRtInfo._AdmHWFail;
            m_tempRtInfo.AdmIntensityLow = m_aRtInfo._AdmIntensityLow;
            m_tempRtInfo.AdmNoReading = m_aRtInfo._AdmNoReading;
            m_tempRtInfo.AdmReferenceWarning = m_aRtInfo._AdmReferenceWarning;
            m_tempRtInfo.admstate = m_aRtInfo._admstate;
            m_tempRtInfo.ADM_Distance = m_aRtInfo._ADM_Distance;
            m_tempRtInfo.ADM_Intensity = m_aRtInfo._ADM_Intensity;
            m_tempRtInfo.ADM_Temp1 = m_aRtInfo._ADM_Temp1;
            m_tempRtInfo.ADM_Temp2 = m_aRtInfo._ADM_Temp2;
            m_tempRtInfo.ADM_Tube_Intensity = m_aRtInfo._ADM_Tube_Intensity;
            m_tempRtInfo.ADM_Tube_Temp = m_aRtInfo._ADM_Tube_Temp;
            m_tempRtInfo.Air_Humidity = m_aRtInfo._Air_Humidity;
            m_tempRtInfo.Air_Pressure = m_aRtInfo._Air_Pressure;
            m_tempRtInfo.Air_Temperature = m_aRtInfo._Air_Temperature;
            m_tempRtInfo.auxStatus = m_aRtInfo._auxStatus;
            m_tempRtInfo.bFrontSight = m_aRtInfo._bFrontSight;
            m_tempRtInfo.bIsLaserLockonIP = m_aRtInfo._bIsLaserLockonIP;
            m_tempRtInfo.bProbeTrigger = m_aRtInfo._bProbeTrigger;
            m_tempRtInfo.bWeather = m_aRtInfo._bWeather;
            m_tempRtInfo.b_ValidTip = m_aRtInfo._b_ValidTip;
            m_tempRtInfo.camStatus = m_aRtInfo._camStatus;
            m_tempRtInfo.Current_Position_AZ = m_aRtInfo._Current_Position_AZ;
            m_tempRtInfo.Current_Position_AZ_Filter = m_aRtInfo._Current_Position_AZ_Filter;
            m_tempRtInfo.Current_Position_EL = m_aRtInfo._Current_Position_EL;
            m_tempRtInfo.Current_Position_EL_Filter = m_aRtInfo._Current_Position_EL_Filter;
            m_tempRtInfo.Current_Position_X = m_aRtInfo._Current_Position_X;
            m_tempRtInfo.Current_Position_X_Filter = m_aRtInfo._Current_Position_X_Filter;
            m_tempRtInfo.Current_Position_Y = m_aRtInfo._Current_Position_Y;
            m_tempRtInfo.Current_Position_Y_Filter = m_aRtInfo._Current_Position_Y_Filter;
            m_tempRtInfo.Current_Position_Z = m_aRtInfo._Current_Position_Z;
            m_tempRtInfo.Current_Position_Z_Filter = m_aRtInfo._Current_Position_Z_Filter;
            m_tempRtInfo.dpitch = m_aRtInfo._dpitch;
            m_tempRtInfo.droll = m_aRtInfo._droll;
            m_tempRtInfo.dyaw = m_aRtInfo._dyaw;
            m_tempRtInfo.encStatus = m_aRtInfo._encStatus;
            m_tempRtInfo.External_Switch = m_aRtInfo._External_Switch;
            m_tempRtInfo.fCentroidX = m_aRtInfo._fCentroidX;
            m_tempRtInfo.fCentroidY = m_aRtInfo._fCentroidY;
            m_tempRtInfo.fEncRoll = m_aRtInfo._fEncRoll;
            m_tempRtInfo.fEncYaw = m_aRtInfo._fEncYaw;
            m_tempRtInfo.Filtering_Switch = m_aRtInfo._Filtering_Switch;
            m_tempRtInfo.fUncalibratedDistance = m_aRtInfo._fUncalibratedDistance;
            m_tempRtInfo.HzAngle = m_aRtInfo._HzAngle;
            m_tempRtInfo.IP_RTTip = m_aRtInfo._IP_RTTip;
            m_tempRtInfo.Laser_Distance = m_aRtInfo._Laser_Distance;
            m_tempRtInfo.Laser_Distance_Filter = m_aRtInfo._Laser_Distance_Filter;
            m_tempRtInfo.Laser_Dist_Error = m_aRtInfo._Laser_Dist_Error;
            m_tempRtInfo.Laser_Intensity = m_aRtInfo._Laser_Intensity;
            m_tempRtInfo.Laser_Path_Error = m_aRtInfo._Laser_Path_Error;
            m_tempRtInfo.LevelX_OverLimit = m_aRtInfo._LevelX_OverLimit;
            m_tempRtInfo.LevelY_OverLimit = m_aRtInfo._LevelY_OverLimit;
            m_tempRtInfo.Level_X = m_aRtInfo._Level_X;
            m_tempRtInfo.Level_Y = m_aRtInfo._Level_Y;
            m_tempRtInfo.MatTemp = m_aRtInfo._MatTemp;
            m_tempRtInfo.NormalVec_I = m_aRtInfo._NormalVec_I;
            m_tempRtInfo.NormalVec_J = m_aRtInfo._NormalVec_J;
            m_tempRtInfo.NormalVec_K = m_aRtInfo._NormalVec_K;
            m_tempRtInfo.Operation_Mode = m_aRtInfo._Operation_Mode;
            m_tempRtInfo.pciStatus = m_aRtInfo._pciStatus;
            m_tempRtInfo.PhotoReading = m_aRtInfo._PhotoReading;
            m_tempRtInfo.Photo_X = m_aRtInfo._Photo_X;
            m_tempRtInfo.Photo_Y = m_aRtInfo._Photo_Y;
            m_tempRtInfo.probeTip = m_aRtInfo._probeTip;
            m_tempRtInfo.ProbeTip_Position = m_aRtInfo._ProbeTip_Position;
            // This is the only field whose types differ between the two structures, hence the
            // explicit cast to long.
            m_tempRtInfo.ProbeTS = (long)m_aRtInfo._ProbeTS;
            m_tempRtInfo.Probe_Attitude = m_aRtInfo._Probe_Attitude;
            m_tempRtInfo.pwrStatus = m_aRtInfo._pwrStatus;
            m_tempRtInfo.ResetPosition = m_aRtInfo._ResetPosition;
            m_tempRtInfo.Status = m_aRtInfo._Status;
            m_tempRtInfo.status_ind = m_aRtInfo._status_ind;
            m_tempRtInfo.sTriggerIP = (short)m_aRtInfo._sTriggerIP;
            m_tempRtInfo.sTriggerT3 = (short)m_aRtInfo._sTriggerT3;
            m_tempRtInfo.Target_Velocity = m_aRtInfo._Target_Velocity;
            m_tempRtInfo.tgAirTemp = m_aRtInfo._tgAirTemp;
            m_tempRtInfo.TGLevelX_OverLimit = m_aRtInfo._TGLevelX_OverLimit;
            m_tempRtInfo.TGLevelY_OverLimit = m_aRtInfo._TGLevelY_OverLimit;
            m_tempRtInfo.TgPos_AZ = m_aRtInfo._TgPos_AZ;
            m_tempRtInfo.TgPos_EL = m_aRtInfo._TgPos_EL;
            m_tempRtInfo.TgTilt_X = m_aRtInfo._TgTilt_X;
            m_tempRtInfo.TgTilt_Y = m_aRtInfo._TgTilt_Y;
            m_tempRtInfo.Time_Stamp = m_aRtInfo._Time_Stamp;
            m_tempRtInfo.TrueIFM = m_aRtInfo._TrueIFM;
            m_tempRtInfo.usCamFrameCounter = m_aRtInfo._usCamFrameCounter;
            m_tempRtInfo.VtAngle = m_aRtInfo._VtAngle;
            m_tempRtInfo.Warm_Up_Time = m_aRtInfo._Warm_Up_Time;
            m_tempRtInfo.wCmd = m_aRtInfo._wCmd;

            // rtInfo is assigned from the m_tempRtInfo field, and every call on this instance
            // refills that same field.
            rtInfo = m_tempRtInfo;

            return ret;
        }

        public uint getScanLineDensity()
        {
            return _apiDelegate == null ? APIExternFunction.getScanLineDensity() : _apiDelegate.Function<APIDelegate.getScanLineDensity>()();
        }

        public int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms)
        {
            return _apiDelegate == null ? APIExternFunction.getSigmaMeasurement(out result, out bDone, out bValid, out avg, out max, out rms) : _apiDelegate.Function<APIDelegate.getSigmaMeasurement>()(out result, out bDone, out bValid, out avg, out max, out rms);

        }
        public int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms, out D_VECTOR3 stsRotation, out bool bIsAccData)
        {
            return _apiDelegate == null ? APIExternFunction.getSigmaMeasurement(out result, out bDone, out bValid, out avg, out max, out rms, out stsRotation, out bIsAccData) : _apiDelegate.Function<APIDelegate.getSigmaMeasurement2>()(out result, out bDone, out bValid, out avg, out max, out rms, out stsRotation, out bIsAccData);
        }

        public int getSMRADMOffset(out float offset)
        {
            return _apiDelegate == null ? APIExternFunction.getSMRADMOffset(out offset) : _apiDelegate.Function<APIDelegate.getSMRADMOffset>()(out offset);
        }

        /// <summary>
        /// pMatrix is passed by ref, so the call may replace the array reference the caller holds.
        /// </summary>
        public int GetSMRTransformationMatrix(double[,] pMatrix)
        {
            return _apiDelegate == null ? APIExternFunction.GetSMRTransformationMatrix(pMatrix) : _apiDelegate.Function<APIDelegate.GetSMRTransformationMatrix>()(pMatrix);
        }

        public int getSTSDynamicMeasurement(out D_VECTOR8 data)
        {
            return _apiDelegate == null ? APIExternFunction.getSTSDynamicMeasurement(out data) : _apiDelegate.Function<APIDelegate.getSTSDynamicMeasurement>()(out data);
        }

        public int getSystemUptime(out int uptime)
        {
            return _apiDelegate == null ? APIExternFunction.getSystemUptime(out uptime) : _apiDelegate.Function<APIDelegate.getSystemUptime>()(out uptime);
        }

        public int getT3VirtualLevelFrame(double[] pT3LevelFrame, double[] calcVLFrame, double[] fixedRxyz)
        {
            return _apiDelegate == null ? APIExternFunction.getT3VirtualLevelFrame(pT3LevelFrame, calcVLFrame, fixedRxyz) : _apiDelegate.Function<APIDelegate.getT3VirtualLevelFrame>()(pT3LevelFrame, calcVLFrame, fixedRxyz);
        }

        public int getTaskStatus(out int nCur, out int nTotal)
        {
            return _apiDelegate == null ? APIExternFunction.getTaskStatus(out nCur, out nTotal) : _apiDelegate.Function<APIDelegate.getTaskStatus>()(out nCur, out nTotal);
        }

        public int getTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] ptrMatrix, out bool bNew)
        {
            return _apiDelegate == null ? APIExternFunction.getTipPos(out v3, out dev, ptrMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getTipPos>()(out v3, out dev, ptrMatrix, out bNew);
        }

        public int getTipVector(out D_VECTOR3 vector)
        {
            return _apiDelegate == null ? APIExternFunction.getTipVector(out vector) : _apiDelegate.Function<APIDelegate.getTipVector>()(out vector);
        }

        public int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 dev, double[,] pMatrix, out bool bNew)
        {
            return _apiDelegate == null ? APIExternFunction.getTipVectorFrame(out v3, out dev, pMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getTipVectorFrame>()(out v3, out dev, pMatrix, out bNew);

        }

        public int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[,] pMatrix, out bool bNew)
        {
            return _apiDelegate == null ? APIExternFunction.getTipVectorFrame(out v3, out deviation, out vector, pMatrix, out bNew) : _apiDelegate.Function<APIDelegate.getTipVectorFrame2>()(out v3, out deviation, out vector, pMatrix, out bNew);
        }

        public int getTipVectorFrameRT(double[,] pMatrix)
        {
            return _apiDelegate == null ? APIExternFunction.getTipVectorFrameRT(pMatrix) : _apiDelegate.Function<APIDelegate.getTipVectorFrameRT>()(pMatrix);
        }

        public int getTrackerID(out int id)
        {
            return _apiDelegate == null ? APIExternFunction.getTrackerID(out id) : _apiDelegate.Function<APIDelegate.getTrackerID>()(out id);
        }

        public int getTrackerIP(byte[] pbIPAddress)
        {
            return _apiDelegate == null ? APIExternFunction.getTrackerIP(pbIPAddress) : _apiDelegate.Function<APIDelegate.getTrackerIP>()(pbIPAddress);
        }

        public int getTrackerType(System.Text.StringBuilder pTrackerType, out TRACKER_TYPE type)
        {
            return _apiDelegate == null ? APIExternFunction.getTrackerType(pTrackerType, out type) : _apiDelegate.Function<APIDelegate.getTrackerType>()(pTrackerType, out type);
        }

        public int getTransformMatrix(double[] pTransform, APIDEVICE_MODEL mod, bool bScannerVector = true)
        {
            return _apiDelegate == null ? APIExternFunction.getTransformMatrix(pTransform, mod, bScannerVector) : _apiDelegate.Function<APIDelegate.getTransformMatrix>()(pTransform, mod, bScannerVector);
        }

        public int getVirtualLevelOffset(double[] virtualLvlOffset)
        {
            return _apiDelegate == null ? APIExternFunction.getVirtualLevelOffset(virtualLvlOffset) : _apiDelegate.Function<APIDelegate.getVirtualLevelOffset>()(virtualLvlOffset);
        }

        public int getVirtualScanLinePoints(IntPtr p)
        {
            return _apiDelegate == null ? APIExternFunction.getVirtualScanLinePoints(p) : _apiDelegate.Function<APIDelegate.getVirtualScanLinePoints>()(p);
        }

        public int Home(int nIdx = 0)
        {
            return _apiDelegate == null ? APIExternFunction.Home(nIdx) : _apiDelegate.Function<APIDelegate.Home>()(nIdx);
        }

        public int IndexSearch()
        {
            return _apiDelegate == null ? APIExternFunction.IndexSearch() : _apiDelegate.Function<APIDelegate.IndexSearch>()();
        }

        public int isADMAvailable(out bool bAvailable)
        {
            return _apiDelegate == null ? APIExternFunction.isADMAvailable(out bAvailable) : _apiDelegate.Function<APIDelegate.isADMAvailable>()(out bAvailable);
        }

        public bool isBeamLockedOnAcc()
        {
            return _apiDelegate == null ? APIExternFunction.isBeamLockedOnAcc() : _apiDelegate.Function<APIDelegate.isBeamLockedOnAcc>()();
        }
        /// <summary>
        /// updata REALTIME_INFO, include lib function updataRT
        /// </summary>
        public bool isBeamLockedonAcc(ref REALTIME_INFO rt)
        {
            return _apiDelegate == null ? APIExternFunction.isBeamLockedonAcc(ref rt) : _apiDelegate.Function<APIDelegate.isBeamLockedonAcc>()(ref rt);
        }

        public bool IsConnected()
        {
            return _apiDelegate == null ? APIExternFunction.IsConnected() : _apiDelegate.Function<APIDelegate.IsConnected>()();
        }

        public int isHumiditySensorAvailable(out bool bAvailable)
        {
            return _apiDelegate == null ? APIExternFunction.isHumiditySensorAvailable(out bAvailable) : _apiDelegate.Function<APIDelegate.isHumiditySensorAvailable>()(out bAvailable);
        }

        public int isIFMAvailable(out bool bAvailable)
        {
            return _apiDelegate == null ? APIExternFunction.isIFMAvailable(out bAvailable) : _apiDelegate.Function<APIDelegate.isIFMAvailable>()(out bAvailable);
        }

        public bool IsIprobe3()
        {
            return _apiDelegate == null ? APIExternFunction.IsIprobe3() : _apiDelegate.Function<APIDelegate.IsIprobe3>()();
        }

        public int isLevelSensorAvailable(out bool bAvailable)
        {
            return _apiDelegate == null ? APIExternFunction.isLevelSensorAvailable(out bAvailable) : _apiDelegate.Function<APIDelegate.isLevelSensorAvailable>()(out bAvailable);
        }

        public int ISScan(bool bWarning = false, TrackerTaskCallback pScanCallBk = null, IntPtr? p = null)
        {
            return _apiDelegate == null ? APIExternFunction.ISScan(bWarning, pScanCallBk, p.GetValueOrDefault()) : _apiDelegate.Function<APIDelegate.ISScan>()(bWarning, pScanCallBk, p.GetValueOrDefault());
        }

        public bool isScanning()
        {
            return _apiDelegate == null ? APIExternFunction.isScanning() : _apiDelegate.Function<APIDelegate.isScanning>()();
        }

        public bool IsTaskSuccessful(out int nRetCode, out bool bAbort)
        {
            return _apiDelegate == null ? APIExternFunction.IsTaskSuccessful(out nRetCode, out bAbort) : _apiDelegate.Function<APIDelegate.IsTaskSuccessful>()(out nRetCode, out bAbort);
        }

        public bool isTTLMode()
        {
            return _apiDelegate == null ? APIExternFunction.isTTLMode() : _apiDelegate.Function<APIDelegate.isTTLMode>()();
        }

        /// <summary>
        /// The caller's values pass through the m_aTarJog field and are copied back after the call.
        /// Whatever the library writes into any of the four fields becomes visible to the caller.
        /// StsJogBy instead passes the caller's structure straight through.
        /// </summary>
        public int JogBy(ref TARGET_JOG jog)
        {
            m_aTarJog.Azimuth = jog.Azimuth;
            m_aTarJog.Elevation = jog.Elevation;
            m_aTarJog.InPosition = jog.InPosition;
            m_aTarJog.JogMode = jog.JogMode;
            int nRes = _apiDelegate == null ? APIExternFunction.JogBy(ref m_aTarJog) : _apiDelegate.Function<APIDelegate.JogBy>()(ref m_aTarJog);
            jog.Azimuth = m_aTarJog.Azimuth;
            jog.Elevation = m_aTarJog.Elevation;
            jog.InPosition = m_aTarJog.InPosition;
            jog.JogMode = m_aTarJog.JogMode;
            return nRes;

        }

        /// <summary>
        /// Same round trip as JogBy, but with the six fields of TARGET_EXTENDED through m_aTarEx.
        /// StsJogTo passes the caller's structure straight through.
        /// </summary>
        public int JogTo(ref TARGET_EXTENDED tarEx)
        {
            m_aTarEx.ApplyOffset = tarEx.ApplyOffset;
            m_aTarEx.Azimuth = tarEx.Azimuth;
            m_aTarEx.Elevation = tarEx.Elevation;
            m_aTarEx.InPosition = tarEx.InPosition;
            m_aTarEx.JogMode = tarEx.JogMode;
            m_aTarEx.UseCompensated = tarEx.UseCompensated;
            int nRes = _apiDelegate == null ? APIExternFunction.JogTo(ref m_aTarEx) : _apiDelegate.Function<APIDelegate.JogTo>()(ref m_aTarEx);

            tarEx.ApplyOffset = m_aTarEx.ApplyOffset;
            tarEx.Azimuth = m_aTarEx.Azimuth;
            tarEx.Elevation = m_aTarEx.Elevation;
            tarEx.InPosition = m_aTarEx.InPosition;
            tarEx.JogMode = m_aTarEx.JogMode;
            tarEx.UseCompensated = m_aTarEx.UseCompensated;

            return nRes;
        }

        public int openAccOffsetDlg()
        {
            return _apiDelegate == null ? APIExternFunction.openAccOffsetDlg() : _apiDelegate.Function<APIDelegate.openAccOffsetDlg>()();
        }

        public int openCameraDlg(uint nCamerID = 1)
        {
            return _apiDelegate == null ? APIExternFunction.openCameraDlg(nCamerID) : _apiDelegate.Function<APIDelegate.openCameraDlg>()(nCamerID);
        }

        public int openIVisionDlg(IntPtr? p = null)
        {
            // Same effect as GetValueOrDefault in the other wrappers: a missing handle becomes
            // IntPtr.Zero.
            if (!p.HasValue)
                p = IntPtr.Zero;
            return _apiDelegate == null ? APIExternFunction.openIVisionDlg(p.Value) : _apiDelegate.Function<APIDelegate.openIVisionDlg>()(p.Value);
        }

        public int openProbeWirelessStrengthDialog(IntPtr? p = null)
        {
            return _apiDelegate == null ? APIExternFunction.openProbeWirelessStrengthDialog(p.GetValueOrDefault()) : _apiDelegate.Function<APIDelegate.openProbeWirelessStrengthDialog>()(p.GetValueOrDefault());
        }

        public int PointTo(ref TARGET_Cartesian tg)
        {
            return _apiDelegate == null ? APIExternFunction.PointTo(ref tg) : _apiDelegate.Function<APIDelegate.PointTo>()(ref tg);
        }

        public int PointTo(ref TARGET_CARTESIAN tg)
        {
            return _apiDelegate == null ? APIExternFunction.PointTo(ref tg) : _apiDelegate.Function<APIDelegate.PointTo2>()(ref tg);
        }

        public int PowerDisable()
        {
            return _apiDelegate == null ? APIExternFunction.PowerDisable() : _apiDelegate.Function<APIDelegate.PowerDisable>()();
        }

        public int PowerEnable()
        {
            return _apiDelegate == null ? APIExternFunction.PowerEnable() : _apiDelegate.Function<APIDelegate.PowerEnable>()();
        }

        public int RemoteHome(ref RESET_CARTESIAN resetPos)
        {
            return _apiDelegate == null ? APIExternFunction.RemoteHome(ref resetPos) : _apiDelegate.Function<APIDelegate.RemoteHome>()(ref resetPos);
        }

        public int RemoveRealTimeCallback()
        {
            return _apiDelegate == null ? APIExternFunction.RemoveRealTimeCallback() : _apiDelegate.Function<APIDelegate.RemoveRealTimeCallback>()();
        }

        public int ResetInspectionPath()
        {
            return _apiDelegate == null ? APIExternFunction.ResetInspectionPath() : _apiDelegate.Function<APIDelegate.ResetInspectionPath>()();
        }

        public bool ScanReady()
        {
            return _apiDelegate == null ? APIExternFunction.ScanReady() : _apiDelegate.Function<APIDelegate.ScanReady>()();
        }

        public void SetDIDllDirectory(string pszDLLPath = null)
        {
            if (_apiDelegate == null)
                APIExternFunction.SetDIDllDirectory(pszDLLPath);
            else
                _apiDelegate.Function<APIDelegate.SetDIDllDirectory>()(pszDLLPath);
        }

        public int setEnvironment(float fAirPressure, float fAirTemperature, float fHumidity, bool bUseSensorReading, uint dwUpdateRate = 5000)
        {
            return _apiDelegate == null ? APIExternFunction.setEnvironment(fAirPressure, fAirTemperature, fHumidity, bUseSensorReading, dwUpdateRate) : _apiDelegate.Function<APIDelegate.setEnvironment>()(fAirPressure, fAirTemperature, fHumidity, bUseSensorReading, dwUpdateRate);
        }

        public int SetInspectionPartID(int iPartNumber, bool bReteachPart = false)
        {
            return _apiDelegate == null ? APIExternFunction.SetInspectionPartID(iPartNumber, bReteachPart) : _apiDelegate.Function<APIDelegate.SetInspectionPartID>()(iPartNumber, bReteachPart);
        }

        public int SetInspectionStepID(int iStepNumber, bool bReteachStep = false)
        {
            return _apiDelegate == null ? APIExternFunction.SetInspectionStepID(iStepNumber, bReteachStep) : _apiDelegate.Function<APIDelegate.SetInspectionStepID>()(iStepNumber, bReteachStep);
        }

        public int setLEDState(uint ls)
        {
            return _apiDelegate == null ? APIExternFunction.setLEDState(ls) : _apiDelegate.Function<APIDelegate.setLEDState>()(ls);
        }

        public int setProbingDynamicDistance(double fDistance = 0.0)
        {
            return _apiDelegate == null ? APIExternFunction.setProbingDynamicDistance(fDistance) : _apiDelegate.Function<APIDelegate.setProbingDynamicDistance>()(fDistance);
        }

        /// <summary>
        /// Like Connect, this method keeps a reference to pRTCallBack, so the delegate stays
        /// reachable while the library may call it.
        /// </summary>
        public int SetRealTimeDataCallback(TrackerTaskCallback pRTCallBack, IntPtr? p = null)
        {
            if (!p.HasValue)
                p = new IntPtr(0);
            m_realTimeDataCallBack = pRTCallBack;
            return _apiDelegate == null ? APIExternFunction.SetRealTimeDataCallback(pRTCallBack, p.Value) : _apiDelegate.Function<APIDelegate.SetRealTimeDataCallback>()(pRTCallBack, p.Value);

        }

        public void setScanLineDensity(uint nFilterNo)
        {
            if (_apiDelegate == null)
                APIExternFunction.setScanLineDensity(nFilterNo);
            else
                _apiDelegate.Function<APIDelegate.setScanLineDensity>()(nFilterNo);
        }

        public int setSMRADMOffset(float offset)
        {
            return _apiDelegate == null ? APIExternFunction.setSMRADMOffset(offset) : _apiDelegate.Function<APIDelegate.setSMRADMOffset>()(offset);
        }

        public int startDynaDisMeasure(float fDis, bool bWarning = false)
        {
            return _apiDelegate == null ? APIExternFunction.startDynaDisMeasure(fDis, bWarning) : _apiDelegate.Function<APIDelegate.startDynaDisMeasure>()(fDis, bWarning);
        }

        public int startDynaTempMeasure(int iPeriod, bool bWarning = false)
        {
            return _apiDelegate == null ? APIExternFunction.startDynaTempMeasure(iPeriod, bWarning) : _apiDelegate.Function<APIDelegate.startDynaTempMeasure>()(iPeriod, bWarning);
        }

        public int startRateFilterMeasure(int iPeriod, bool bWarning = false)
        {
            return _apiDelegate == null ? APIExternFunction.startRateFilterMeasure(iPeriod, bWarning) : _apiDelegate.Function<APIDelegate.startRateFilterMeasure>()(iPeriod, bWarning);
        }

        public bool StartScan()
        {
            return _apiDelegate == null ? APIExternFunction.StartScan() : _apiDelegate.Function<APIDelegate.StartScan>()();
        }

        /// <summary>
        /// hDone is a HandleRef, which keeps its wrapper object from being collected until the call
        /// returns.
        /// </summary>
        public int startSigmaMeasure(uint avgTime, HandleRef hDone, int sigma, bool bWarning = false)
        {
            return _apiDelegate == null ? APIExternFunction.startSigmaMeasure(avgTime, hDone, sigma, bWarning) : _apiDelegate.Function<APIDelegate.startSigmaMeasure>()(avgTime, hDone, sigma, bWarning);
        }

        public int StartStreaming(IntPtr winhandle)
        {
            return _apiDelegate == null ? APIExternFunction.StartStreaming(winhandle) : _apiDelegate.Function<APIDelegate.StartStreaming>()(winhandle);
        }

        public int startSTSDynamicMeasurement()
        {
            return _apiDelegate == null ? APIExternFunction.startSTSDynamicMeasurement() : _apiDelegate.Function<APIDelegate.startSTSDynamicMeasurement>()();
        }

        public int startTTL()
        {
            return _apiDelegate == null ? APIExternFunction.startTTL() : _apiDelegate.Function<APIDelegate.startTTL>()();
        }

        public int stopMeasure()
        {
            return _apiDelegate == null ? APIExternFunction.stopMeasure() : _apiDelegate.Function<APIDelegate.stopMeasure>()();
        }

        public bool StopScan()
        {
            return _apiDelegate == null ? APIExternFunction.StopScan() : _apiDelegate.Function<APIDelegate.StopScan>()();
        }

        public int StopStreaming()
        {
            return _apiDelegate == null ? APIExternFunction.StopStreaming() : _apiDelegate.Function<APIDelegate.StopStreaming>()();
        }

        public int stopTTL()
        {
            return _apiDelegate == null ? APIExternFunction.stopTTL() : _apiDelegate.Function<APIDelegate.stopTTL>()();
        }

        public int StsJogBy(ref TARGET_JOG tg)
        {
            return _apiDelegate == null ? APIExternFunction.StsJogBy(ref tg) : _apiDelegate.Function<APIDelegate.StsJogBy>()(ref tg);
        }

        public int StsJogTo(ref TARGET_EXTENDED tg)
        {
            return _apiDelegate == null ? APIExternFunction.StsJogTo(ref tg) : _apiDelegate.Function<APIDelegate.StsJogTo>()(ref tg);
        }
        /// <summary>
        /// physical back to idle position, include lib function gdirWarmupIdle
        /// </summary>
        public int SwitchToIdle()
        {
            return _apiDelegate == null ? APIExternFunction.SwitchToIdle() : _apiDelegate.Function<APIDelegate.SwitchToIdle>()();
        }
        /// <summary>
        ///  original interface SetMode to switch. include lib function gdirWarmupIdle and set param control = 6
        /// </summary>
        public int SwitchToPosition()
        {
            return _apiDelegate == null ? APIExternFunction.SwitchToPosition() : _apiDelegate.Function<APIDelegate.SwitchToPosition>()();
        }
        /// <summary>
        /// set param control = 1
        /// </summary>
        public int SwitchToTrack()
        {
            return _apiDelegate == null ? APIExternFunction.SwitchToTrack() : _apiDelegate.Function<APIDelegate.SwitchToTrack>()();
        }

        public int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40.0F)
        {
            return _apiDelegate == null ? APIExternFunction.TargetSearch(fEstDis, fEstRadius, fTimeOut) : _apiDelegate.Function<APIDelegate.TargetSearch>()(fEstDis, fEstRadius, fTimeOut);
        }

        public int TrackerCapturingOperation(TCK_CAPTUREMODE CaptureMode, ref GDATCAP_TYPE pBuffer, TCKDATAMASK mask, float MinimumTriggerDistance, float VelocityBand, uint Number_of_Points, uint AveragingNumber, int WaitingDelay, HandleRef hEvent)
        {
            return _apiDelegate == null ? APIExternFunction.TrackerCapturingOperation(CaptureMode, ref pBuffer, mask, MinimumTriggerDistance, VelocityBand, Number_of_Points, AveragingNumber, WaitingDelay, hEvent) : _apiDelegate.Function<APIDelegate.TrackerCapturingOperation>()(CaptureMode, ref pBuffer, mask, MinimumTriggerDistance, VelocityBand, Number_of_Points, AveragingNumber, WaitingDelay, hEvent);
        }

        public int TrackerCommandTrigger()
        {
            return _apiDelegate == null ? APIExternFunction.TrackerCommandTrigger() : _apiDelegate.Function<APIDelegate.TrackerCommandTrigger>()();
        }

        /// <summary>
        /// 該資料結構供使用者了解自走盤現在空間使用情況，使用者可據以做為是否關閉走行數據之收集作業(包含tetracker data, inspection data), 以避免發生記憶體空間不足之狀況.
        /// </summary>
        public int TrackerFIFOinformation(out FIFO_INFO FF_Info)
        {
            return _apiDelegate == null ? APIExternFunction.TrackerFIFOinformation(out FF_Info) : _apiDelegate.Function<APIDelegate.TrackerFIFOinformation>()(out FF_Info);
        }

        public int TriggerProbe()
        {
            return _apiDelegate == null ? APIExternFunction.TriggerProbe() : _apiDelegate.Function<APIDelegate.TriggerProbe>()();
        }


        public int VirtualLevel(bool applyCalculatedVLFrame = true)
        {
            return _apiDelegate == null ? APIExternFunction.VirtualLevel(applyCalculatedVLFrame) : _apiDelegate.Function<APIDelegate.VirtualLevel>()(applyCalculatedVLFrame);
        }

        #region IAPIDevice
        // The interface's members in its own forms, each forwarded to the method above; the
        // ref parameters take what the out parameters bring back.
        int IAPIDevice.Connect(string sPath, int nDev, CallBackDelegate del, IntPtr param, string ip) => Connect(sPath, nDev, del, param, ip);
        int IAPIDevice.Disconnect() => DisConnect();
        int IAPIDevice.GetAccID(ref int id) => getAccID(out id);
        int IAPIDevice.GetAccType(System.Text.StringBuilder pAccType) => getAccType(pAccType);
        bool IAPIDevice.GetAPIErrorMessage(System.Text.StringBuilder str, int errorCode) => getAPIErrorMessage(str, errorCode);
        int IAPIDevice.GetCurrentTask() => getCurrentTask();
        int IAPIDevice.GetBKCheckingResult(ref D_VECTOR4 dv4, ref D_VECTOR2 dv2, ref bool chkPass) => getBKCheckingResult(out dv4, out dv2, out chkPass);
        int IAPIDevice.GetDataCaptureMode(ref TCK_CAPTUREMODE mode) => getDataCaptureMode(out mode);
        int IAPIDevice.GetDeviceString(System.Text.StringBuilder pDevString) => getDeviceString(pDevString);
        int IAPIDevice.GetDIReleaseDate(System.Text.StringBuilder pReleaseDate) => getDIReleaseDate(pReleaseDate);
        int IAPIDevice.GetDIVersion(System.Text.StringBuilder pVersion) => getDIVersion(pVersion);
        int IAPIDevice.GetFirmwareVersion(System.Text.StringBuilder pControlVersion) => getFirmwareVersion(pControlVersion);
        int IAPIDevice.GetFirmwareVersion(ref uint majRev, ref uint minRev) => getFirmwareVersion(out majRev, out minRev);
        int IAPIDevice.GetIVisionMode(ref INNOVO_CAMERA_MODE mode) => getIVisionMode(out mode);
        int IAPIDevice.GetLicenseOwner(System.Text.StringBuilder sLO) => getLicenseOwner(sLO);
        int IAPIDevice.GetSigmaMeasurement(ref D_VECTOR3 result, ref bool bDone, ref bool bValid, ref double average, ref double max, ref double rms) => getSigmaMeasurement(out result, out bDone, out bValid, out average, out max, out rms);
        int IAPIDevice.GetRTData(ref REALTIME_INFO rtInfo) => getRTData(out rtInfo);
        // This SDK exports neither diagnostic data nor a camera start.
        int IAPIDevice.GetRTDiagData(ref APIOTIIGeneric.TCKDIAGDATA tCKDIAGDATA) => APITrackerWrapper.APIGeneric.API_ERROR_FXN_NOTIMPLEMENTED;
        int IAPIDevice.StartCamera(int numberOfTimes) => APITrackerWrapper.APIGeneric.API_ERROR_FXN_NOTIMPLEMENTED;
        int IAPIDevice.GetTaskStatus(out int nCur, out int nTotal) => getTaskStatus(out nCur, out nTotal);
        int IAPIDevice.GetTrackerID(ref int id) => getTrackerID(out id);
        int IAPIDevice.GetTrackerType(System.Text.StringBuilder pTrackerType, ref TRACKER_TYPE type) => getTrackerType(pTrackerType, out type);
        int IAPIDevice.IsADMAvailable(ref bool bAvailable) => isADMAvailable(out bAvailable);
        int IAPIDevice.IsIFMAvailable(ref bool bAvailable) => isIFMAvailable(out bAvailable);
        int IAPIDevice.IsLevelSensorAvailable(ref bool bAvailable) => isLevelSensorAvailable(out bAvailable);
        int IAPIDevice.OpenIVisionDlg(IntPtr p) => openIVisionDlg(p);
        int IAPIDevice.StartSigmaMeasure(ulong avgTime, IntPtr hDone, int sigma) => startSigmaMeasure((uint)avgTime, new HandleRef(this, hDone), sigma);
        int IAPIDevice.VirtualLevel() => VirtualLevel();
        int IAPIDevice.StartRateFilterMeasure(int iPeirod, bool bWarning) => startRateFilterMeasure(iPeirod, bWarning);
        #endregion
    }
}
