using APITrackerWrapper;
using TrackerTaskCallback = APITrackerWrapper.CallBackDelegate;
using FIFO_INFO = APITrackerWrapper.APIOTIIGeneric.FIFO_INFO;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace APIInterfaceWrapper
{
    /// <summary>
    /// Every member forwards to static members of APIExternFunction, so all instances drive the
    /// same loaded library and connection. The instance fields hold only scratch buffers and the
    /// connect callback. Optional handle arguments that are left out reach the library as
    /// IntPtr.Zero.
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
        #endregion

        #region Constructor
        /// <summary>
        /// Records what this instance loaded. Null means LoadObject was not called; false means the
        /// parameterless constructor loaded the object from the API_SDK folder, true that the folder
        /// constructor loaded it from the given folder. Dispose calls
        /// ReleaseObject only in the false case.
        /// </summary>
        bool? _initialWithPath = null;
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
        /// Loads the SDK of dllDirectory and makes its object there. The calls of this class still
        /// go through APIExternFunction, so they reach that SDK when it is the library the
        /// API_SDK path resolves to.
        /// </summary>
        public APIDevice(string dllDirectory)
        {
            string path = Path.Combine(dllDirectory, API_DLL_NAME);
            if (!File.Exists(path))
                throw new Exception(path + " dose not exists! ");
            new APIDelegate(path).Function<APIDelegate.LoadObject>()();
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
            return APIExternFunction.AbortTask();
        }

        public int AccInspect()
        {
            return APIExternFunction.AccInspect();
        }


        public int AccMeasure(int avg_time = 750, bool bWarning = false)
        {
            return APIExternFunction.AccMeasure(avg_time, bWarning);
        }

        /// <summary>
        /// This method does not store pScanCallBk, and neither do ISScan and autoDetect store their
        /// callbacks. Only Connect keeps its callback in a field.
        /// </summary>
        public int AccScan(int avg_time = 750, bool bWarning = false, TrackerTaskCallback pScanCallBk = null, IntPtr? p = null)
        {
            return APIExternFunction.AccScan(avg_time, bWarning, pScanCallBk, p.GetValueOrDefault());
        }


        public int AccSearch()
        {
            return APIExternFunction.AccSearch();
        }

        public int ADMAutoSet(bool flag)
        {
            return APIExternFunction.ADMAutoSet(flag);
        }

        public int ADMReset()
        {
            return APIExternFunction.ADMReset();
        }

        /// <summary>
        /// fixedRxyz is passed through as null when it is omitted.
        /// </summary>
        public int applyVirtualLevel(bool bEnableVL, bool bAbsoluteMode = true, double[] fixedRxyz = null)
        {
            return APIExternFunction.applyVirtualLevel(bEnableVL, bAbsoluteMode, fixedRxyz);
        }

        public int autoDetect(double dTime, TrackerTaskCallback pTaskCallBk, IntPtr? p = null)
        {
            return APIExternFunction.autoDetect(dTime, pTaskCallBk, p.GetValueOrDefault());
        }
        public int BKSightChecking()
        {
            return APIExternFunction.BKSightChecking();
        }

        public int BKSightOperation()
        {
            return APIExternFunction.BKSightOperation();
        }

        public int Calibration(RAPIDSCAN_CALIBRATION RSCal, int iGroupNumber)
        {
            return APIExternFunction.Calibration(RSCal, iGroupNumber);
        }

        public int CameraSearch(float timeout = 10.0F)
        {
            return APIExternFunction.CameraSearch(timeout);
        }

        public int closeIVisionDlg(IntPtr? p = null)
        {
            return APIExternFunction.closeIVisionDlg(p.GetValueOrDefault());
        }

        public int Connect(String sPath, int nDev, TrackerTaskCallback pTaskCallBk, IntPtr? param = null, String ip = null)
        {
            try
            {
                // Only the first callback ever passed is kept. A later Connect with another
                // delegate hands that delegate to the library but leaves this field unchanged.
                // Holding the delegate in a field keeps it reachable for as long as this instance
                // lives.
                if (m_connectCallBack == null)
                    m_connectCallBack = pTaskCallBk;
                return APIExternFunction.Connect(sPath, nDev, pTaskCallBk, param.GetValueOrDefault(), ip);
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
            return APIExternFunction.DisConnect();
        }

        public void DisplayAPIErrorMessage(int errorCode)
        {
            APIExternFunction.DisplayAPIErrorMessage(errorCode);
        }

        public int displayAttitudes()
        {
            return APIExternFunction.displayAttitudes();
        }

        public int EnableCameraMode(bool flag)
        {
            return APIExternFunction.EnableCameraMode(flag);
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
            return APIExternFunction.EnableCameraMode(camMode, captureCriteria, dataMode, hWnd.GetValueOrDefault(), teachPath);
        }

        public int getAccID(out int id)
        {
            return APIExternFunction.getAccID(out id);
        }

        public int getAccSerialNumber(out int sn)
        {
            return APIExternFunction.getAccSerialNumber(out sn);
        }

        public int getAccType(System.Text.StringBuilder pAccType)
        {
            return APIExternFunction.getAccType(pAccType);
        }

        public int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical)
        {
            return APIExternFunction.getActiveProbeStylus(out tipoffset, out diameter, id, out isVertical);
        }
        /// <summary>
        /// The library writes into a local vector, and the result reaches tipoffset one component
        /// at a time (x, y, z, w). A component added to F_VECTOR4 would need its own line here.
        /// </summary>
        public int getActiveProbeStylus(out F_VECTOR4 tipoffset, out float diameter, System.Text.StringBuilder id, out bool isVertical, out uint tipPos)
        {
            F_VECTOR4 localVector= new F_VECTOR4();
            int nResult = APIExternFunction.getActiveProbeStylus(out localVector, out diameter, id, out isVertical, out tipPos);
            tipoffset.x = localVector.x;
            tipoffset.y = localVector.y;
            tipoffset.z = localVector.z;
            tipoffset.w = localVector.w;
            return nResult;
        }

        public int getADMAutosetStatus(out bool bAutosetOn)
        {
            return APIExternFunction.getADMAutosetStatus(out bAutosetOn);
        }

        public bool getAPIErrorMessage(System.Text.StringBuilder str, int errorCode)
        {
            return APIExternFunction.getAPIErrorMessage(str, errorCode);
        }

        /// <summary>
        /// Both vectors are read into locals and copied x, y, z into the out parameters. ptrMatrix
        /// is passed through as given.
        /// </summary>
        public int getAveragedTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, double[][] ptrMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            int nResult = APIExternFunction.getAveragedTipPos(out a1, out a2, ptrMatrix, out bNew);
            v3.x = a1.x;
            v3.y = a1.y;
            v3.z = a1.z;
            dev.x = a2.x;
            dev.y = a2.y;
            dev.z = a2.z;
            return nResult;
        }

        public int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, double[][] pMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            int nResult = APIExternFunction.getAveragedTipVectorFrame(out a1, out a2, pMatrix, out bNew);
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
        public int getAveragedTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, double[][] pMatrix, out bool bNew)
        {
            D_VECTOR3 a1 = new D_VECTOR3();
            D_VECTOR3 a2 = new D_VECTOR3();
            D_VECTOR3 a3 = new D_VECTOR3();
            int nResult = APIExternFunction.getAveragedTipVectorFrame(out a1, out a2, out a3, pMatrix, out bNew);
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
            int nResult = APIExternFunction.getBKCheckingResult(out a1, out a2, out bChkPass);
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
            return APIExternFunction.getCurrentTask();
        }

        public int getDataCaptureMode(out TCK_CAPTUREMODE mode)
        {
            return APIExternFunction.getDataCaptureMode(out mode);
        }

        public int getDeviceString(System.Text.StringBuilder pDevString)
        {
            return APIExternFunction.getDeviceString(pDevString);
        }

        public int getDIReleaseDate(System.Text.StringBuilder pReleaseDate)
        {
            return APIExternFunction.getDIReleaseDate(pReleaseDate);
        }

        public int getDIVersion(System.Text.StringBuilder pVersion)
        {
            return APIExternFunction.getDIVersion(pVersion);
        }

        public int getFirmwareVersion(out uint majRev, out uint minRev)
        {
            return APIExternFunction.getFirmwareVersion(out majRev, out minRev);
        }
        public int getFirmwareVersion(System.Text.StringBuilder pControlVersion)
        {
            return APIExternFunction.getFirmwareVersion(pControlVersion);
        }

        public int getHomePosition(out POLAR_REF pr, int nIdx = 0)
        {
            return APIExternFunction.getHomePosition(out pr, nIdx);
        }

        public int getIPButtonStatus(ref REALTIME_INFO rt, out API_IP_BUTTON_STATUS bs1, out API_IP_BUTTON_STATUS bs2, out API_IP_BUTTON_STATUS bs3)
        {
            var res = APIExternFunction.getIPButtonStatus(ref rt, out bs1, out bs2, out bs3);
            return res;
        }

        public int getIVisionMode(out INNOVO_CAMERA_MODE mode)
        {
            // This is the inverse of the mapping in EnableCameraMode. A raw value equal to
            // (int)TCK_CAPTUREMODE._8_TCKDATA reads back as D230; every other value is cast
            // unchanged, including values that have no named INNOVO_CAMERA_MODE member. mode is
            // set whatever result reports.
            int result = APIExternFunction.getIVisionMode(out int tempMode);
            if (tempMode == (int)TCK_CAPTUREMODE._8_TCKDATA)
                mode = INNOVO_CAMERA_MODE.INNOVO_CAMERA_D230_MODE;
            else
                mode = (INNOVO_CAMERA_MODE)tempMode;
            return result;
        }



        public int getLicenseOwner(System.Text.StringBuilder sLO)
        {
            return APIExternFunction.getLicenseOwner(sLO);
        }

        public bool getMeasurement(out D_VECTOR4 data)
        {
            return APIExternFunction.getMeasurement(out data);
        }


        public int getModel(out APIDEVICE_MODEL nMod)
        {
            return APIExternFunction.getModel(out nMod);
        }

        public bool getNextScanLine(out ScanLine line)
        {
            return APIExternFunction.getNextScanLine(out line);
        }

        public int GetNumberOfLines()
        {
            return APIExternFunction.GetNumberOfLines();
        }

        public bool getRateFilterMeasurement(out D_VECTOR4 data)
        {
            return APIExternFunction.getRateFilterMeasurement(out data);
        }

        public int getRotationMatrix(out double[] pRot)
        {
            return APIExternFunction.getRotationMatrix(out pRot);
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
            int ret = APIExternFunction.getRTData(out m_aRtInfo);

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
            return APIExternFunction.getScanLineDensity();
        }

        public int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms)
        {
            return APIExternFunction.getSigmaMeasurement(out result, out bDone, out bValid, out avg, out max, out rms);

        }
        public int getSigmaMeasurement(out D_VECTOR3 result, out bool bDone, out bool bValid, out double avg, out double max, out double rms, out D_VECTOR3 stsRotation, out bool bIsAccData)
        {
            return APIExternFunction.getSigmaMeasurement(out result, out bDone, out bValid, out avg, out max, out rms, out stsRotation, out bIsAccData);
        }

        public int getSMRADMOffset(out float offset)
        {
            return APIExternFunction.getSMRADMOffset(out offset);
        }

        /// <summary>
        /// pMatrix is passed by ref, so the call may replace the array reference the caller holds.
        /// </summary>
        public int GetSMRTransformationMatrix(ref double[][] pMatrix)
        {
            return APIExternFunction.GetSMRTransformationMatrix(ref pMatrix);
        }

        public int getSTSDynamicMeasurement(out D_VECTOR8 data)
        {
            return APIExternFunction.getSTSDynamicMeasurement(out data);
        }

        public int getSystemUptime(out int uptime)
        {
            return APIExternFunction.getSystemUptime(out uptime);
        }

        public int getT3VirtualLevelFrame(out double[] pT3LevelFrame, out double[] calcVLFrame, out double[] fixedRxyz)
        {
            return APIExternFunction.getT3VirtualLevelFrame(out pT3LevelFrame, out calcVLFrame, out fixedRxyz);
        }

        public int getTaskStatus(out int nCur, out int nTotal)
        {
            return APIExternFunction.getTaskStatus(out nCur, out nTotal);
        }

        public int getTipPos(out D_VECTOR3 v3, out D_VECTOR3 dev, out double[][] ptrMatrix, out bool bNew)
        {
            return APIExternFunction.getTipPos(out v3, out dev, out ptrMatrix, out bNew);
        }

        public int getTipVector(out D_VECTOR3 vector)
        {
            return APIExternFunction.getTipVector(out vector);
        }

        public int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 dev, out double[][] pMatrix, out bool bNew)
        {
            return APIExternFunction.getTipVectorFrame(out v3, out dev, out pMatrix, out bNew);

        }

        public int getTipVectorFrame(out D_VECTOR3 v3, out D_VECTOR3 deviation, out D_VECTOR3 vector, out double[][] pMatrix, out bool bNew)
        {
            return APIExternFunction.getTipVectorFrame(out v3, out deviation, out vector, out pMatrix, out bNew);
        }

        public int getTipVectorFrameRT(out double[][] pMatrix)
        {
            return APIExternFunction.getTipVectorFrameRT(out pMatrix);
        }

        public int getTrackerID(out int id)
        {
            return APIExternFunction.getTrackerID(out id);
        }

        public int getTrackerIP(out byte[] pbIPAddress)
        {
            return APIExternFunction.getTrackerIP(out pbIPAddress);
        }

        public int getTrackerType(System.Text.StringBuilder pTrackerType, out TRACKER_TYPE type)
        {
            return APIExternFunction.getTrackerType(pTrackerType, out type);
        }

        public int getTransformMatrix(out double[] pTransform, APIDEVICE_MODEL mod, bool bScannerVector = true)
        {
            return APIExternFunction.getTransformMatrix(out pTransform, mod, bScannerVector);
        }

        public int getVirtualLevelOffset(out double[] virtualLvlOffset)
        {
            return APIExternFunction.getVirtualLevelOffset(out virtualLvlOffset);
        }

        public int getVirtualScanLinePoints(IntPtr p)
        {
            return APIExternFunction.getVirtualScanLinePoints(p);
        }

        public int Home(int nIdx = 0)
        {
            return APIExternFunction.Home(nIdx);
        }

        public int IndexSearch()
        {
            return APIExternFunction.IndexSearch();
        }

        public int isADMAvailable(out bool bAvailable)
        {
            return APIExternFunction.isADMAvailable(out bAvailable);
        }

        public bool isBeamLockedOnAcc()
        {
            return APIExternFunction.isBeamLockedOnAcc();
        }
        /// <summary>
        /// updata REALTIME_INFO, include lib function updataRT
        /// </summary>
        public bool isBeamLockedonAcc(ref REALTIME_INFO rt)
        {
            return APIExternFunction.isBeamLockedonAcc(ref rt);
        }

        public bool IsConnected()
        {
            return APIExternFunction.IsConnected();
        }

        public int isHumiditySensorAvailable(out bool bAvailable)
        {
            return APIExternFunction.isHumiditySensorAvailable(out bAvailable);
        }

        public int isIFMAvailable(out bool bAvailable)
        {
            return APIExternFunction.isIFMAvailable(out bAvailable);
        }

        public bool IsIprobe3()
        {
            return APIExternFunction.IsIprobe3();
        }

        public int isLevelSensorAvailable(out bool bAvailable)
        {
            return APIExternFunction.isLevelSensorAvailable(out bAvailable);
        }

        public int ISScan(bool bWarning = false, TrackerTaskCallback pScanCallBk = null, IntPtr? p = null)
        {
            return APIExternFunction.ISScan(bWarning, pScanCallBk, p.GetValueOrDefault());
        }

        public bool isScanning()
        {
            return APIExternFunction.isScanning();
        }

        public bool IsTaskSuccessful(out int nRetCode, out bool bAbort)
        {
            return APIExternFunction.IsTaskSuccessful(out nRetCode, out bAbort);
        }

        public bool isTTLMode()
        {
            return APIExternFunction.isTTLMode();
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
            int nRes = APIExternFunction.JogBy(ref m_aTarJog);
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
            int nRes = APIExternFunction.JogTo(ref m_aTarEx);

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
            return APIExternFunction.openAccOffsetDlg();
        }

        public int openCameraDlg(uint nCamerID = 1)
        {
            return APIExternFunction.openCameraDlg(nCamerID);
        }

        public int openIVisionDlg(IntPtr? p = null)
        {
            // Same effect as GetValueOrDefault in the other wrappers: a missing handle becomes
            // IntPtr.Zero.
            if (!p.HasValue)
                p = IntPtr.Zero;
            return APIExternFunction.openIVisionDlg(p.Value);
        }

        public int openProbeWirelessStrengthDialog(IntPtr? p = null)
        {
            return APIExternFunction.openProbeWirelessStrengthDialog(p.GetValueOrDefault());
        }

        public int PointTo(ref TARGET_Cartesian tg)
        {
            return APIExternFunction.PointTo(ref tg);
        }

        public int PointTo(ref TARGET_CARTESIAN tg)
        {
            return APIExternFunction.PointTo(ref tg);
        }

        public int PowerDisable()
        {
            return APIExternFunction.PowerDisable();
        }

        public int PowerEnable()
        {
            return APIExternFunction.PowerEnable();
        }

        public int RemoteHome(ref RESET_CARTESIAN resetPos)
        {
            return APIExternFunction.RemoteHome(ref resetPos);
        }

        public int RemoveRealTimeCallback()
        {
            return APIExternFunction.RemoveRealTimeCallback();
        }

        public int ResetInspectionPath()
        {
            return APIExternFunction.ResetInspectionPath();
        }

        public bool ScanReady()
        {
            return APIExternFunction.ScanReady();
        }

        public void SetDIDllDirectory(string pszDLLPath = null)
        {
            APIExternFunction.SetDIDllDirectory(pszDLLPath);
        }

        public int setEnvironment(float fAirPressure, float fAirTemperature, float fHumidity, bool bUseSensorReading, uint dwUpdateRate = 5000)
        {
            return APIExternFunction.setEnvironment(fAirPressure, fAirTemperature, fHumidity, bUseSensorReading, dwUpdateRate);
        }

        public int SetInspectionPartID(int iPartNumber, bool bReteachPart = false)
        {
            return APIExternFunction.SetInspectionPartID(iPartNumber, bReteachPart);
        }

        public int SetInspectionStepID(int iStepNumber, bool bReteachStep = false)
        {
            return APIExternFunction.SetInspectionStepID(iStepNumber, bReteachStep);
        }

        public int setLEDState(uint ls)
        {
            return APIExternFunction.setLEDState(ls);
        }

        public int setProbingDynamicDistance(double fDistance = 0.0)
        {
            return APIExternFunction.setProbingDynamicDistance(fDistance);
        }

        /// <summary>
        /// Unlike Connect, this method keeps no reference to pRTCallBack. Keeping the delegate
        /// reachable while the library may call it, until RemoveRealTimeCallback, is up to the
        /// caller.
        /// </summary>
        public int SetRealTimeDataCallback(TrackerTaskCallback pRTCallBack, IntPtr? p = null)
        {
            if (!p.HasValue)
                p = new IntPtr(0);
            return APIExternFunction.SetRealTimeDataCallback(pRTCallBack, p.Value);

        }

        public void setScanLineDensity(uint nFilterNo)
        {
            APIExternFunction.setScanLineDensity(nFilterNo);
        }

        public int setSMRADMOffset(float offset)
        {
            return APIExternFunction.setSMRADMOffset(offset);
        }

        public int startDynaDisMeasure(float fDis, bool bWarning = false)
        {
            return APIExternFunction.startDynaDisMeasure(fDis, bWarning);
        }

        public int startDynaTempMeasure(int iPeriod, bool bWarning = false)
        {
            return APIExternFunction.startDynaTempMeasure(iPeriod, bWarning);
        }

        public int startRateFilterMeasure(int iPeriod, bool bWarning = false)
        {
            return APIExternFunction.startRateFilterMeasure(iPeriod, bWarning);
        }

        public bool StartScan()
        {
            return APIExternFunction.StartScan();
        }

        /// <summary>
        /// hDone is a HandleRef, which keeps its wrapper object from being collected until the call
        /// returns.
        /// </summary>
        public int startSigmaMeasure(uint avgTime, HandleRef hDone, int sigma, bool bWarning = false)
        {
            return APIExternFunction.startSigmaMeasure(avgTime, hDone, sigma, bWarning);
        }

        public int StartStreaming(IntPtr winhandle)
        {
            return APIExternFunction.StartStreaming(winhandle);
        }

        public int startSTSDynamicMeasurement()
        {
            return APIExternFunction.startSTSDynamicMeasurement();
        }

        public int startTTL()
        {
            return APIExternFunction.startTTL();
        }

        public int stopMeasure()
        {
            return APIExternFunction.stopMeasure();
        }

        public bool StopScan()
        {
            return APIExternFunction.StopScan();
        }

        public int StopStreaming()
        {
            return APIExternFunction.StopStreaming();
        }

        public int stopTTL()
        {
            return APIExternFunction.stopTTL();
        }

        public int StsJogBy(ref TARGET_JOG tg)
        {
            return APIExternFunction.StsJogBy(ref tg);
        }

        public int StsJogTo(ref TARGET_EXTENDED tg)
        {
            return APIExternFunction.StsJogTo(ref tg);
        }
        /// <summary>
        /// physical back to idle position, include lib function gdirWarmupIdle
        /// </summary>
        public int SwitchToIdle()
        {
            return APIExternFunction.SwitchToIdle();
        }
        /// <summary>
        ///  original interface SetMode to switch. include lib function gdirWarmupIdle and set param control = 6
        /// </summary>
        public int SwitchToPosition()
        {
            return APIExternFunction.SwitchToPosition();
        }
        /// <summary>
        /// set param control = 1
        /// </summary>
        public int SwitchToTrack()
        {
            return APIExternFunction.SwitchToTrack();
        }

        public int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut = 40.0F)
        {
            return APIExternFunction.TargetSearch(fEstDis, fEstRadius, fTimeOut);
        }

        public int TrackerCapturingOperation(TCK_CAPTUREMODE CaptureMode, ref GDATCAP_TYPE pBuffer, TCKDATAMASK mask, float MinimumTriggerDistance, float VelocityBand, uint Number_of_Points, uint AveragingNumber, int WaitingDelay, HandleRef hEvent)
        {
            return APIExternFunction.TrackerCapturingOperation(CaptureMode, ref pBuffer, mask, MinimumTriggerDistance, VelocityBand, Number_of_Points, AveragingNumber, WaitingDelay, hEvent);
        }

        public int TrackerCommandTrigger()
        {
            return APIExternFunction.TrackerCommandTrigger();
        }

        /// <summary>
        /// 該資料結構供使用者了解自走盤現在空間使用情況，使用者可據以做為是否關閉走行數據之收集作業(包含tetracker data, inspection data), 以避免發生記憶體空間不足之狀況.
        /// </summary>
        public int TrackerFIFOinformation(out FIFO_INFO FF_Info)
        {
            return APIExternFunction.TrackerFIFOinformation(out FF_Info);
        }

        public int TriggerProbe()
        {
            return APIExternFunction.TriggerProbe();
        }


        public int VirtualLevel(bool applyCalculatedVLFrame = true)
        {
            return APIExternFunction.VirtualLevel(applyCalculatedVLFrame);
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
