/*
 * Manages the link to one measuring unit and a single SIM task on top of it. Subclasses supply the
 * port work (Init, HotReset, Quit and the data transfer) and build the task. Strap initializes the
 * port and cold-resets the unit once; the reset sets IsTxfStarted, and CreateSimTask needs both
 * the strapped and the started flag. The start, stop, pause, resume, delete, environment and
 * trigger calls forward to SimTask, or record the NullTask error when there is none. Every result
 * lands in one static error number shared by all instances, and GetErrorMessage turns that number
 * into text, so the usual order is Strap, CreateSimTask, TaskEnvironment, StartSimTask, then
 * DeleteSimTask and Unstrap.
 */
using System;

namespace NordeRio
{
    /// <summary>
    /// SIM Manager Class
    /// </summary>
    /// <remarks>
    /// SIM Manager Class contains all system routines and data members which jointly controls
    /// the grouping of SIM channels into SIM Tasks.
    /// </remarks>
    public abstract class CSimManager
    {
        /// <summary>
        /// Error Message String constat
        /// </summary>
        private static readonly string[] ErrMsgPtr = new string[] {
            /*(0)  */ "API Laser Measuring System is Ready....!"             , /*(1)  */ "Serial Port Initialization Error.....(1)"           ,
            /*(2)  */ "TCP/IP PortInitialization Error.....(2)"              , /*(3)  */ "Controller HeartBeat Number Error....(3)"           ,
            /*(4)  */ "API LMS-Controller Reset Failed......(4)"             , /*(5)  */ "The Controller has not been strapped.(5)"            ,
            /*(6)  */ "Control Box has not been initialized.(6)"             , /*(7)  */ "Task Creation failed (Not Ready).....(7)"            ,
            /*(8)  */ "Task Creation failed (Over 7 Tasks)..(8)"             , /*(9)  */ "No SIM Task To be Deleted............(9)"            ,
            /*(10) */ "No SIM Task To be Resumed............(10)"             , /*(11) */ "No SIM Task To be Paused............(11)"            ,
            /*(12) */ "No SIM Task To be Started...........(12)"             , /*(13) */ "No SIM Task To be Stopped...........(13)"            ,
            /*(14) */ "NULL Task cannot be processed.......(14)"             , /*(15) */ "SIM Task Mode Illegal Transition....(15)"            ,
            /*(16) */ "No Configuration File exists........(16)"             , /*(17) */ "MultiTasking Operation Error........(17)"            ,
            /*(18) */ "No Configuration File Opened........(18)"             , /*(19) */ "No Channel Selected for Tasking.....(19)"            ,
            /*(20) */ "No Receiver Buffer Allocated........(20)"              , /*(21) */ "Illegal Data Retrieval Request......(21)"            ,
            /*(22) */ "Laser Environment Setting Error.....(22)"             , /*(23) */ "Record Size Matching Check Error....(23)"            ,
            /*(24) */ "No LMS Configuration File open......(24)"             , /*(25) */ "No Data in FIFO to be retrieved.....(25)"            ,
            /*(26) */ "LMS Control Mode Setting Error......(26)"             , /*(27) */ "Timer Setting Error (10ms - 1 min)..(27)"            ,
            /*(28) */ "Automatic Trigger Setting Error.....(28)"             , /*(29) */ "Configuration File Mismatch Error...(29)"            ,
            /*(30) */ "Illegal Data Delete Request.........(30)"             , /*(31) */ "No Data in FIFO to be deleted.......(31)"            ,
            /*(32) */ "Wrong Conditionning Box.............(32)"             , /*(33) */ ""                                                     ,
            /*(34) */ ""                                    , /*(35) */ ""                                                     ,
            /*(36) */ ""                                    ,
            /*(37) */ "The Error Message Number is wrong......."
        };

        /// <summary>
        /// Maximum Error Message Number
        /// </summary>
        private const uint MaxNumber_of_Message = 37u;

        /// <summary>
        /// Static, so all managers and subclasses share one value; it holds the outcome of the last
        /// call that set it, and most calls overwrite it, with NoError on success.
        /// </summary>
        protected static int errorMessNum;

        /// <summary>
        /// Set once Init succeeds, so a later Strap skips Init; cleared by Unstrap or by a failed
        /// Strap.
        /// </summary>
        protected bool wasPortInitialized;

        /// <summary>
        /// True while a cold reset is still owed: Strap clears it when it runs the reset, so a
        /// second Strap on a strapped unit does not reset again.
        /// </summary>
        protected bool wasPortUnstrapped;

        /// <summary>
        /// Reset and CreateSimTask refuse to work while this is false.
        /// </summary>
        public bool IsPortStrapped { get; private set; }

        /// <summary>
        /// Only Reset writes this, copying its own result into it, so a failed reset blocks task
        /// creation until a later reset succeeds.
        /// </summary>
        public bool IsTxfStarted { get; private set; }

        public static int ErrorMessageNumber
        {
            get => errorMessNum;
            // Only code in this assembly can set the number; callers elsewhere can only read it.
            internal set => errorMessNum = value;
        }

        /// <summary>
        /// SIM Task pointer (head)
        /// </summary>
        public CSimTask SimTask { get; protected set; }

        /// <summary>
        /// Set to the task's RecordTaskData when a task is created and cleared when it is deleted,
        /// so it is null while no task is held.
        /// </summary>
        protected Action<object> transferRealtimeData;

        /// <summary>
        /// SIM Manager Class Constructor
        /// </summary>
        public CSimManager()
        {
            // Starts in the state Strap expects for a first call: port not initialized, cold reset
            // still owed, no task and no serial number read.
            SimTask = null;
            wasPortInitialized = false;
            wasPortUnstrapped = true;
            IsPortStrapped = false;
            IsTxfStarted = false;
            // An empty string marks the serial number as not yet read, and GetSerialNumber fills
            // it in on demand.
            serialNum = string.Empty;
        }

        /// <summary>
        /// strap LMS unit, initialize SIM manager port, buffers and configuration.
        /// </summary>
        /// <param name="szIP">System IP</param>
        /// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
        public bool Strap(string szIP)
        {
            // On a first call, Init runs, the port is marked strapped and a cold reset follows;
            // the unit ends strapped only if both steps succeed.
            int errorMessage = (int)ErrorMessage.NoError;
            bool status = true;

            // Once the port is initialized, a repeat Strap skips Init. With the reset already
            // done, it returns true without touching the unit.
            if (!wasPortInitialized)
            {
                status = Init(szIP);
            }

            if (status)
            {
                wasPortInitialized = true;
            }
            else
            {
                // A failed Init reports the port initialization error, (2) in the message table.
                errorMessage = 2;
                wasPortInitialized = false;
            }
            // Set before the cold reset, so an error that Reset records stands.
            ErrorMessageNumber = errorMessage;

            // This must be set before the reset below, because Reset fails with
            // UnstrappedInController while the port is not strapped.
            IsPortStrapped = status;
            if (status && wasPortUnstrapped)
            {
                wasPortUnstrapped = false;
                // Reset also writes ErrorMessageNumber and IsTxfStarted, so after this call they
                // reflect the reset rather than Init.
                status = Reset(ResetType.COLD);
            }

            // Any failure, in Init or in the cold reset, leaves the unit unstrapped and calls Quit
            // so the port is released; the next Strap initializes and resets it again.
            if (!status)
            {
                IsPortStrapped = false;
                wasPortInitialized = false;
                wasPortUnstrapped = true;
                Quit();
            }

            return status;
        }

        /// <summary>
        /// Unstrap LMS unit, remove device port, and release buffers.
        /// </summary>
        public bool Unstrap()
        {
            bool ret = true;
            int errorMessageNumber = (int)ErrorMessage.NoError;
            // Unstrapping a unit that is not strapped only returns false and records an error; no
            // port calls are made.
            if (IsPortStrapped)
            {
                // Data transfer is stopped before Quit releases the port. The flags are then put
                // back so the next Strap runs Init and a cold reset again; SimTask itself is left
                // as it is.
                StopDataTransfer();
                Quit();
                wasPortInitialized = false;
                IsPortStrapped = false;
                wasPortUnstrapped = true;
            }
            else
            {
                ret = false;
                errorMessageNumber = (int)ErrorMessage.UnstrappedInController;
            }

            ErrorMessageNumber = errorMessageNumber;
            return ret;
        }

        /// <summary>
        /// Create SIM Task
        /// </summary>
        public CSimTask CreateSimTask()
        {
            int Message = (int)ErrorMessage.NoError;

            // Both flags are needed: the port must be strapped and the last Reset must have
            // succeeded.
            if (IsPortStrapped && IsTxfStarted)
            {
                // A new task takes the place of the one held in SimTask.
                SimTask = CreateSubTask();
                if (SimTask == null)
                {
                    Message = (int)ErrorMessage.NullTask;
                }
                else
                {
                    transferRealtimeData = SimTask.RecordTaskData;
                }
            }
            else
            {
                Message = (int)ErrorMessage.TaskNotCreated;
            }

            ErrorMessageNumber = Message;
            // On refusal SimTask is unchanged, so the caller gets the task it already had, or
            // null.
            return SimTask;
        }

        /// <summary>
        /// StartSimTask, StopSimTask, ResumeSimTask and PauseSimTask share one pattern. Only the
        /// no-task case sets the error number here; otherwise the task's own return value is passed
        /// back.
        /// </summary>
        public bool StartSimTask()
        {
            bool flag;

            if (SimTask != null)
            {
                flag = SimTask.StartSimTask();
            }
            else
            {
                flag = false;
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }

            return flag;
        }

        public bool StopSimTask()
        {
            bool flag;

            if (SimTask != null)
            {
                flag = SimTask.StopSimTask();
            }
            else
            {
                flag = false;
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }

            return flag;
        }

        public bool ResumeSimTask()
        {
            bool flag;

            if (SimTask != null)
            {
                flag = SimTask.ResumeSimTask();
            }
            else
            {
                flag = false;
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }

            return flag;
        }

        public bool PauseSimTask()
        {
            bool flag;

            if (SimTask != null)
            {
                flag = SimTask.PauseSimTask();
            }
            else
            {
                flag = false;
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }

            return flag;
        }

        public bool DeleteSimTask()
        {
            bool flag;

            // SimTask and the data hand-on are kept if the task reports that deletion failed.
            if (SimTask != null)
            {
                flag = SimTask.DeleteSimTask();
                // A deleted task is let go, with the realtime hand-on CreateSimTask set.
                if (flag)
                {
                    SimTask = null;
                    transferRealtimeData = null;
                }
            }
            else
            {
                flag = false;
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }

            return flag;
        }


        public bool TaskEnvironment(EnvironmentConfig envVar)
        {
            bool flag;

            if (SimTask != null)
            {
                flag = SimTask.TaskEnvironment(envVar);
            }
            else
            {
                flag = false;
                // With no task, the number is set to 23, which in the message table is the record
                // size matching error.
                ErrorMessageNumber = 23;
            }

            // Only after the task accepts the settings are WindUpSetting and the velocity mode
            // applied. Bit 0x40 takes priority: ControlSwitch 0xC0 or 0x40 turns velocity mode
            // off, 0x80 alone turns it on, and with neither bit set the mode is left unchanged.
            if (flag)
            {
                WindUpSetting();
                if ((envVar.ControlSwitch & 0x40) != 0)
                {
                    SetVelocityMode(false);
                }
                else
                {
                    if ((envVar.ControlSwitch & 0x80) != 0)
                    {
                        SetVelocityMode(true);
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// The trigger is a software trigger unless false is passed.
        /// </summary>
        public void CommandedTrigger(bool bSoftwareTrigger = true)
        {
            if (SimTask != null)
            {
                SimTask.CommandedTrigger(bSoftwareTrigger);
            }
            else
            {
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }
        }

        public bool Reset(ResetType resetType)
        {
            int errorMessageNumber = (int)ErrorMessage.NoError;
            bool flag;

            if (IsPortStrapped)
            {
                // A ResetType other than COLD or HOT counts as a failed reset and is reported as a
                // controller reset error.
                switch (resetType)
                {
                    case ResetType.COLD:
                        flag = ColdReset();
                        break;
                    case ResetType.HOT:
                        flag = HotReset();
                        break;
                    default:
                        flag = false;
                        break;
                }

                if (!flag)
                {
                    errorMessageNumber = (int)ErrorMessage.APILMSControllerReset;
                }

                // IsTxfStarted mirrors the reset result, so a failed hot reset also blocks later
                // task creation.
                IsTxfStarted = flag;
            }
            else
            {
                flag = false;
                errorMessageNumber = (int)ErrorMessage.UnstrappedInController;
            }

            ErrorMessageNumber = errorMessageNumber;
            return flag;
        }

        public string GetErrorMessage(int errorNumber)
        {
            bool flag = true;
            // Numbers 0 to 36 index the table directly; any other value, negative or 37 and above,
            // maps to entry 37. For example, -1 and 40 both give that entry, and 33 gives an empty
            // string.
            if (errorNumber < 0 || errorNumber >= MaxNumber_of_Message)
            {
                flag = false;
            }

            // The bounds check runs before the cast, so a negative number never becomes a huge
            // unsigned index.
            uint num = flag ? (uint)errorNumber : MaxNumber_of_Message;
                
            return ErrMsgPtr[num];
        }

        /// <summary>
        /// The virtual members from here on are defaults for units without the feature: they return
        /// false, zero, -1, null or placeholder text, or do nothing, until a subclass overrides
        /// them.
        /// </summary>
        public virtual bool IsDualLevelPresent()
        {
            return false;
        }

        public virtual int GetWirelessSignal()
        {
            return 0;
        }

        public virtual void GetDefaultSensorStatus(out bool pMat2, out bool pMat3, out bool pRelHumidity)
        {
            pMat2 = pMat3 = pRelHumidity = false;
        }

        public virtual string GetModelNumber()
        {
            return "No Data Available (API)";
        }

        protected string serialNum;
        /// <summary>
        /// The device is read on each call while the cached value is empty, so a unit that later
        /// reports its serial number is picked up. Until then the placeholder text is returned.
        /// </summary>
        public string GetSerialNumber()
        {
            if (serialNum == string.Empty)
            {
                serialNum = ReadSerialFromDevice();
            }

            if (serialNum != string.Empty)
            {
                return serialNum;
            }

            return "No Data Available (API)";
        }

        public virtual string GetLicenseOwner()
        {
            return "No Data Available (LMS)";
        }

        public virtual string GetSysCalibrationDate()
        {
            return "No Data Available (LMS)";
        }

        public virtual LaserCNF Config(string fullFilePath)
        {
            // The default clears the shared error number and returns a newly constructed
            // configuration, without reading fullFilePath.
            ErrorMessageNumber = 0;
            return new LaserCNF();
        }

        public virtual void SetHousekeeping(Housekeeping housekeeping)
        {

        }

        public virtual Housekeeping GetHousekeeping()
        {
            return null;
        }

        /// <summary>
        /// 设置激光器序列号
        /// </summary>
        /// <param name="num"> 序列号 </param>
        public virtual void SetLaserSerialNo(ushort num)
        {

        }

        /// <summary>
        /// In the default, -1 reports that the operation is not supported.
        /// </summary>
        public virtual int SetIPConfig(string ip, string netmask, string gateway)
        {
            return -1;
        }

        /// <summary>
        /// The out strings are set to empty so callers never get unassigned values along with the
        /// -1.
        /// </summary>
        public virtual int RetrieveIPConfig(out string ip, out string netmask, out string gateway)
        {
            ip = string.Empty;
            netmask = string.Empty;
            gateway = string.Empty;
            return -1;
        }

        public virtual string GetSensorType()
        {
            return "No Data Available (API)";
        }

        public virtual int GetDeviceMode()
        {
            return 2;
        }

        public virtual void SetLedBlank(bool bIsBlank = true)
        {
        }

        /// <returns> State </returns>
        public virtual bool ReadLaserCnf(byte[] pCnfBuff, out int lBuffLength)
        {
            // The default leaves the buffer untouched and reports a length of zero along with
            // false.
            lBuffLength = 0;
            return false;
        }

        /// <returns> State </returns>
        public virtual bool WriteLaserCnf(byte[] pCnfBuff, int lBuffLength)
        {
            return false;
        }

        /// <returns> State </returns>
        public virtual bool GetLaserIni(byte[] pCnfBuff, int lBuffLength)
        {
            return false;
        }

        /// <returns> State </returns>
        public virtual bool SetLaserIni(byte[] pCnfBuff, int lBuffLength)
        {
            return false;
        }

        /// <returns> State </returns>
        public virtual bool SaveLaserIni()
        {
            return false;
        }

        public virtual void XDLaserSWCommunication(Action<DataStorehouse> updateData)
        {
           
        }

        /// <summary>
        /// Because the default succeeds, a subclass that does not override this ends Strap with
        /// IsTxfStarted true.
        /// </summary>
        protected virtual bool ColdReset()
        {
            return true;
        }

        /// <summary>
        /// Returning an empty string makes GetSerialNumber treat the serial number as unread and
        /// ask again on its next call.
        /// </summary>
        protected abstract string ReadSerialFromDevice();

        protected virtual void SetLaserMode(int nLaserMode)
        {
        }

        protected virtual int GetLaserMode()
        {
            return 0;
        }

        /// <summary>
        /// Called by TaskEnvironment; the default ignores the mode.
        /// </summary>
        protected virtual void SetVelocityMode(bool bVelocityMode)
        {
        }

        /// <summary>
        /// The flag is stored on the current task, or, with no task, the NullTask error is
        /// recorded.
        /// </summary>
        public virtual void SetTrackerEnvironmentWhenStartSampling(bool flag)
        {
            if (SimTask != null)
            {
                SimTask.TrackerEnvironmentFlag = flag;
            }
            else
            {
                ErrorMessageNumber = (int)ErrorMessage.NullTask;
            }
        }

        /// <summary>
        /// Starting Lmreceive thread to transfer data
        /// </summary>
        /// <remarks>It maybe needed after Unstrap</remarks>
        public abstract void RestartDataTransfer();

        /// <summary>
        /// Stoping Lmreceive thread to transfer data
        /// </summary>
        public abstract void StopDataTransfer();

        /// <summary>
        /// 初始化系统（LMS）端口
        /// </summary>
        protected abstract bool Init(string szIP);

        /// <summary>
        /// 热重置
        /// </summary>
        protected abstract bool HotReset();

        /// <summary>
        /// 退出
        /// </summary>
        protected abstract void Quit();

        /// <summary>
        /// 创建子任务
        /// </summary>
        protected abstract CSimTask CreateSubTask();

        /// <summary>
        /// Called by TaskEnvironment after the task accepts its settings and before the velocity
        /// mode is applied.
        /// </summary>
        protected abstract void WindUpSetting();
    }
}
