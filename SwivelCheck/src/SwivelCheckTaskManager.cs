/*
 * Runs commands for a swivel measuring device one at a time on a background delegate and reports
 * each outcome to a registered callback as a TaskResult. AssignTask checks the connection and busy
 * state, stores the task's parameter under its TaskMode, and starts the matching private method
 * from task_function_map_, which is filled when a Connect task is assigned. Most task methods are
 * small switch-driven state machines that unbox their parameter, forward one command to the
 * hardware communication object or the data collection object, and return an ErrorType. The
 * completion handler puts current_task_ back to Idle and then calls SendCallback, which attaches
 * the latest measured points. Two mutexes guard the real-time record pushed in through Update and
 * the measured-point list that task threads and callers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SwivelCheck.Common;

namespace SwivelCheck
{
    /// <summary>
    /// Publishes TaskResult values through its base class and receives real-time records from the
    /// sampler as an observer; the communication, sampler and collection objects are handed in by
    /// the caller and shared, not created here.
    /// </summary>
    public class SwivelCheckTaskManager : Common.Publisher<TaskResult>,
                                              IDataObserver<SwivelCheckRealTimeData>
    {
        private uint device_serial_number_;
        private UInt64 previous_timestamp_;

        /// <summary>
        /// Maps each TaskMode to a parameterless task method. It stays empty until the first
        /// Connect task fills it, which is enough: AssignTask accepts other tasks only once
        /// device_connected_ is true, and only Connect sets that flag.
        /// </summary>
        private Dictionary<TaskMode, Func<ErrorType>> task_function_map_;
        /// <summary>
        /// Holds the boxed parameter last assigned for each mode. Task methods unbox with an exact
        /// cast, so the type given to AssignTask must match that cast: a float for JogTo, an int
        /// for SetEncoderPGain, a bool for SetLissajousCurveData. Passing the int 5 to JogTo throws
        /// InvalidCastException on the worker thread.
        /// </summary>
        private Dictionary<TaskMode, object> task_parameter_map_;
        /// <summary>
        /// SendCallback calls this delegate directly, so the TaskResult overload of SetCallback has
        /// to be called before any task completes.
        /// </summary>
        private Action<TaskResult, object> task_callback_function_;
        private object task_callback_parameter_;
        private SwivelCheckCommunication hw_comm_;
        private SwivelCheckDataSampler data_sampler_;
        private SwivelCheckDataCollection data_collection_;

        /// <summary>
        /// The three volatile flags are written by caller threads and read by the task running on
        /// the worker thread, so each read sees the latest write.
        /// </summary>
        private volatile bool abort_task_;
        private volatile bool device_connected_;
        private volatile TaskMode current_task_;

        /// <summary>
        /// Serializes the replacement of sw_rt_data_ in Update with other holders of the same
        /// mutex.
        /// </summary>
        private Mutex rt_data_mutex_;
        /// <summary>
        /// Guards measure_points_ between the measurement tasks that replace it and SendCallback,
        /// which reads it.
        /// </summary>
        private Mutex measured_point_mutex_;

        /// <summary>
        /// Replaced by the list from the data collection after each successful single-point
        /// measurement, and cleared by AssignTask before every new task.
        /// </summary>
        private List<double> measure_points_;
        private RealTimeInfo rt_info_;
        private SwivelCheckRealTimeData sw_rt_data_;
        private TaskResult task_result_;
        /// <summary>
        /// Set by Home from the sampler and added to every absolute JogTo target. It stays 0.0
        /// until Home has run.
        /// </summary>
        private double encoder_home_offset_;
        /// <summary>
        /// Starts as Rotary and changes only in SetPhysicalSetup. Home checks it for Linear to
        /// decide whether to search for a level position first.
        /// </summary>
        private PhysicalSetup physical_setup_state_;

        /// <summary>
        /// Leaves the manager idle and disconnected, with no callbacks and an empty task map. It
        /// does not start sampling or contact the device; a Connect task does that.
        /// </summary>
        public SwivelCheckTaskManager(SwivelCheckCommunication hw_comm,
                                      SwivelCheckDataSampler data_sampler,
                                      SwivelCheckDataCollection data_collection)
        {
            device_serial_number_ = 0;
            previous_timestamp_ = 0;
            task_function_map_ = new Dictionary<TaskMode, Func<ErrorType>>();
            task_parameter_map_ = new Dictionary<TaskMode, object>();
            abort_task_ = false;
            device_connected_ = false;
            current_task_ = TaskMode.TaskMode_Idle;
            rt_data_mutex_ = new Mutex();
            measured_point_mutex_ = new Mutex();
            measure_points_ = new List<double>(2);
            rt_info_ = new RealTimeInfo();
            sw_rt_data_ = new SwivelCheckRealTimeData();
            task_callback_function_ = null;
            task_callback_parameter_ = null;
            hw_comm_ = hw_comm;
            data_sampler_ = data_sampler;
            data_collection_ = data_collection;
            encoder_home_offset_ = 0.0;
            physical_setup_state_ = PhysicalSetup.PhysicalSetup_Rotary;
        }

        /// <summary>
        /// Runs on the finalizer thread and shuts the link down only if a Connect succeeded and no
        /// Disconnect followed.
        /// </summary>
        ~SwivelCheckTaskManager()
        {
            if (device_connected_)
                Disconnect();
        }

        #region Interface methods

        /// <summary>
        /// Only sets the flag. Each running task loop checks abort_task_ once per state step, so a
        /// hardware call already in progress still completes. Home never checks the flag. The
        /// manager stays busy until the aborted task's completion callback marks it idle.
        /// </summary>
        public ErrorType AbortCurrentTask()
        {
            abort_task_ = true;
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Hands back null with DeviceNotConnected before a successful Connect; otherwise the
        /// sampler supplies the record and the result code.
        /// </summary>
        public ErrorType GetRealTimeData(out SwivelCheckRealTimeData rt_data)
        {
            if (!device_connected_)
            {
                rt_data = null;
                return ErrorType.ErrorType_DeviceNotConnected;
            }
            return data_sampler_.GetRealTimeData(out rt_data);
        }

        public ErrorType GetMeasuredPoint(Vector3<double> measured_point)
        {
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Returns TaskMode_Idle between tasks. The value is read without a lock, so it can change
        /// right after this returns.
        /// </summary>
        public TaskMode GetCurrentTaskMode()
        {
            return current_task_;
        }

        /// <summary>
        /// The real-time callback is registered with the sampler, not stored here; any exception
        /// from that call comes back as ExceptionThrown.
        /// </summary>
        public ErrorType SetCallback(Action<SwivelCheckRealTimeData, object> callback_function,
                                     object callback_parameter)
        {
            try
            {
                return data_sampler_.SetRealTimeDataCallback(callback_function, callback_parameter);
            }
            catch
            {
                return ErrorType.ErrorType_ExceptionThrown;
            }
        }

        /// <summary>
        /// Both fields are read by SendCallback only when a task finishes, so replacing the
        /// callback while a task runs changes who receives that task's result.
        /// </summary>
        public ErrorType SetCallback(Action<TaskResult, object> callback_function,
                                     object callback_parameter)
        {
            try
            {
                task_callback_function_ = callback_function;
                task_callback_parameter_ = callback_parameter;
                return ErrorType.ErrorType_Success;
            }
            catch
            {
                return ErrorType.ErrorType_ExceptionThrown;
            }
        }

        #endregion

        #region Observer methods
        /// <summary>
        /// Swaps in the newest record pushed by the sampler, holding rt_data_mutex_ so the swap
        /// cannot interleave with other holders of the mutex.
        /// </summary>
        public void Update(SwivelCheckRealTimeData data)
        {
            rt_data_mutex_.WaitOne();
            sw_rt_data_ = data;
            rt_data_mutex_.ReleaseMutex();
        }
        #endregion


        public bool IsDeviceConnected()
        {
            return device_connected_;
        }
        /// <summary>
        /// Reports Success whatever the device call returned. In the default unchecked context a
        /// negative result such as -1 becomes 4294967295 through the cast.
        /// </summary>
        public ErrorType GetDeviceSerialNumber(out uint sn)
        {
            sn = 0;
            int temp = hw_comm_.GetDeviceSerialNumber(0);
            sn = (uint)temp;
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Returns the offset captured by the last Home, or 0.0 if Home has not run.
        /// </summary>
        public ErrorType GetEncoderResetValue(out double offset_value)
        {
            offset_value = encoder_home_offset_;

            return ErrorType.ErrorType_Success;
        }
        #region Delegate methods
        /// <summary>
        /// Builds the result, hands measure_points_ to setParameters while holding
        /// measured_point_mutex_, and then calls the user callback outside the lock. The callback
        /// runs on whichever thread calls this: the worker thread for tasks started by AssignTask,
        /// or the caller's thread for the public SinglePointMeasurementEncoder. size stays 0 for
        /// tasks that produce no points.
        /// </summary>
        private void SendCallback(TaskMode task, bool success,
                                  ErrorType error_code, UInt32 size = 0)
        {
            TaskResult result = new TaskResult(task, success,
                                               error_code, size);
            measured_point_mutex_.WaitOne();
            result.setParameters(measure_points_);
            measured_point_mutex_.ReleaseMutex();
            task_callback_function_(result, task_callback_parameter_);
        }
        #endregion

        #region Task methods
        /// <summary>
        /// Binds each supported TaskMode to its private method. The indexer overwrites existing
        /// keys, so calling this on every Connect replaces the same entries without throwing.
        /// </summary>
        private void CreateTaskFunctionMap()
        {
            task_function_map_[TaskMode.TaskMode_Connect] = Connect;
            task_function_map_[TaskMode.TaskMode_JogBy] = JogBy;
            task_function_map_[TaskMode.TaskMode_JogTo] = JogTo;
            task_function_map_[TaskMode.TaskMode_Home] = Home;
            task_function_map_[TaskMode.TaskMode_GetPoint] = GetPoint;
            task_function_map_[TaskMode.TaskMode_SetEncoderPGain] = SetEncoderPGain;
            task_function_map_[TaskMode.TaskMode_SetEncoderIGain] = SetEncoderIGain;
            task_function_map_[TaskMode.TaskMode_SetEncoderDGain] = SetEncoderDGain;
            task_function_map_[TaskMode.TaskMode_TachGain] = SetTachGain;
            task_function_map_[TaskMode.TaskMode_LevelJogTo] = LevelJogTo;
            task_function_map_[TaskMode.TaskMode_LevelPGain] = SetLevelPGain;
            task_function_map_[TaskMode.TaskMode_LevelIGain] = SetLevelIGain;
            task_function_map_[TaskMode.TaskMode_LevelDGain] = SetLevelDGain;
            task_function_map_[TaskMode.TaskMode_MotorOPMode] = SetMotorOPMode;
            task_function_map_[TaskMode.TaskMode_EncoderCommand] = SetEncoderCommand;
            task_function_map_[TaskMode.TaskMode_MotorDriveStrength] = SetManualMotorDriveStrength;
            task_function_map_[TaskMode.TaskMode_PIDControlMode] = SetPIDControlMode;
            task_function_map_[TaskMode.TaskMode_SetOPMode] = SetOPMode;
            task_function_map_[TaskMode.TaskMode_SetPhysicalSetup] = SetPhysicalSetup;
            task_function_map_[TaskMode.TaskMode_SinglePointLevelEncoder] = SinglePointMeasurementLevelAndEncoder;
            task_function_map_[TaskMode.TaskMode_SinglePointEncoder] = SinglePointMeasurementEncoder;
            task_function_map_[TaskMode.TaskMode_SetSendLissajousCurveData] = SetLissajousCurveData;
            task_function_map_[TaskMode.TaskMode_SetENC1SINOFF] = SetEnc1SinOff;
            task_function_map_[TaskMode.TaskMode_SetENC1COSOFF] = SetEnc1CosOff;
            task_function_map_[TaskMode.TaskMode_SetENC2SINOFF] = SetEnc2SinOff;
            task_function_map_[TaskMode.TaskMode_SetENC2COSOFF] = SetEnc2CosOff;
        }

        private bool GetRealTimeData(out RealTimeInfo rt_info)
        {
            if (!IsDeviceConnected())
            {
                rt_info = new RealTimeInfo();
                return false;
            }
            rt_data_mutex_.WaitOne();
            rt_info = rt_info_;
            rt_data_mutex_.ReleaseMutex();
            return true;
        }

        private bool GetRealTimeDataAsync(out RealTimeInfo rt_info)
        {
            rt_info = new RealTimeInfo();
            return true;

        }

        /// <summary>
        /// Steps through connect, start of real-time data, index search, then encoder mode, and a
        /// jog to 0. The first failing step ends it, and device_connected_ is set only when all
        /// steps succeed.
        /// </summary>
        private ErrorType Connect()
        {
            // Step 0 only moves to Wait_Connection. Because case labels must differ, every
            // HardwareConnection value used here is non-zero.
            byte measure_task_sm_ = 0;
            ErrorType error = ErrorType.ErrorType_Success;
            bool completing = false;
            while (!abort_task_ && !completing)
            {
                switch (measure_task_sm_)
                {
                    case 0:
                        measure_task_sm_ = (byte)HardwareConnection.Wait_Connection;
                        break;
                    case (byte)HardwareConnection.Wait_Connection:
                        // The parameter is converted with as, so a non-string parameter reaches
                        // hw_comm_.Connect as null.
                        error = hw_comm_.Connect(task_parameter_map_[current_task_] as string);
                        measure_task_sm_ = (byte)HardwareConnection.Wait_RTDataSampling;
                        if (error != ErrorType.ErrorType_Success)
                        {
                            measure_task_sm_ = (byte)HardwareConnection.Connection_Complete;
                        }                        
                        break;
                    case (byte)HardwareConnection.Wait_RTDataSampling:
                        // A failure here or in the mode calls also skips to Connection_Complete.
                        error = hw_comm_.StartRTData();
                        // The sampler and collection are started before the StartRTData result is
                        // checked, so they start even when that call fails.
                        data_sampler_.StartDataSampling();
                        data_collection_.StartDataCollectionProc();
                        measure_task_sm_ = (byte)HardwareConnection.InitializeMotorMode_Level;
                        if (error != ErrorType.ErrorType_Success)
                        {
                            measure_task_sm_ = (byte)HardwareConnection.Connection_Complete;
                        }
                        break;
                    case (byte)HardwareConnection.InitializeMotorMode_Level:
                        // Index search is requested first; the next step waits before switching to
                        // encoder mode.
                        error = hw_comm_.SetOperationMode(OperationMode.OperationMode_IndexSearch);
                        measure_task_sm_ = (byte)HardwareConnection.InitializeMotorMode_Encoder;
                        if (error != ErrorType.ErrorType_Success)
                        {
                            measure_task_sm_ = (byte)HardwareConnection.Connection_Complete;
                        }
                        break;
                    case (byte)HardwareConnection.InitializeMotorMode_Encoder:
                        // Blocks the worker thread for three seconds. abort_task_ is not checked
                        // during the wait, so an abort takes effect only after it.
                        Thread.Sleep(3000); //do the index search first
                        error = hw_comm_.SetOperationMode(OperationMode.OperationMode_Encoder);

                        if (error == ErrorType.ErrorType_Success)
                        {
                            // Jogs to the raw position 0 without adding encoder_home_offset_. The
                            // jog runs only if the switch to encoder mode succeeded.
                            error = hw_comm_.JogTo(0);
                        }

                        // Goes to Connection_Complete whether the mode switch or the jog failed or
                        // succeeded; error carries the outcome.
                        measure_task_sm_ = (byte)HardwareConnection.Connection_Complete;
                        break;
                    case (byte)HardwareConnection.Connection_Complete:
                        // A failing step returns at once with its error, leaving device_connected_
                        // false.
                        if (error == ErrorType.ErrorType_Success)
                        {
                            completing = true;
                        }
                        else
                        {
                            completing = false;
                            return error;
                        }

                        break;
                }
               
            }

            // An abort ends the loop with completing still false, so device_connected_ is not set
            // and the error from the last step that ran is returned.
            if (completing && error == ErrorType.ErrorType_Success)
            {
                device_connected_ = true;
            }           
            return error;

        }
        
        /// <summary>
        /// The parameter must be a boxed float. If abort_task_ is set before the move step runs,
        /// the loop exits without moving and returns Success.
        /// </summary>
        private ErrorType JogTo()
        {
            ErrorType error = ErrorType.ErrorType_Success;

            byte swivel_task_sm_ = 0;
            bool task_completion_ = false;

            float jog_pos = 0f;
            
            while ((!abort_task_) && (!task_completion_))
            {
                switch (swivel_task_sm_)
                {
                    case 0:
                        jog_pos = (float)task_parameter_map_[current_task_];
                        swivel_task_sm_ = (byte)TaskPhase.ComputeOffset;
                        break;
                    case (byte)TaskPhase.ComputeOffset:
                        // Adds the home offset: a target of 10 with an offset of 2.5 sends
                        // JogTo(12.5) to the hardware.
                        error = JogToWithHomeOffset(jog_pos);
                        swivel_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;
                        break;

                }
            }
            return error;
        }
        
        /// <summary>
        /// Same pattern as JogTo with a float parameter, but the distance is relative, so no home
        /// offset is applied.
        /// </summary>
        private ErrorType JogBy()
        {
            ErrorType error = ErrorType.ErrorType_Success;

            byte swivel_task_sm_ = 0;
            bool task_completion_ = false;

            float jog_val = 0f;

            while ((!abort_task_) && (!task_completion_))
            {
                switch (swivel_task_sm_)
                {
                    case 0:
                        jog_val = (float)task_parameter_map_[current_task_];
                        swivel_task_sm_ = (byte)TaskPhase.ComputeOffset;
                        break;
                    case (byte)TaskPhase.ComputeOffset:
                        error = JogByWithHomeOffset(jog_val);
                        swivel_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        private ErrorType InPositionCheck(float final_az, float final_el)
        {
            return ErrorType.ErrorType_Success;
        }
        
        private ErrorType GetPoint()
        {
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Captures the encoder home offset. Unlike the other tasks, this loop never checks
        /// abort_task_, so an abort request does not stop it. For a Rotary setup it only switches
        /// to encoder mode and samples the offset.
        /// </summary>
        private ErrorType Home()
        {

            ErrorType error = ErrorType.ErrorType_Success;
            bool task_completion_ = false;
            uint delay_counter = 0;

            byte swivel_task_sm_ = 0;

            while (!task_completion_)
            {
                switch (swivel_task_sm_)
                {
                    case 0:
                        swivel_task_sm_ = (byte)ProcessPhase.Init;
                        break;
                    case (byte)ProcessPhase.Init:
                        // In a Linear setup it switches to level mode and takes up to 60
                        // single-point readings, stopping early once the third value's magnitude
                        // is below 0.5. For example, a reading of -0.3 ends the search and 0.7
                        // does not. Each reading needs at least three values.
                        if (physical_setup_state_ == PhysicalSetup.PhysicalSetup_Linear)
                        {
                            error = hw_comm_.SetOperationMode(OperationMode.OperationMode_Level);
                            for (; delay_counter < 60; delay_counter++)
                            {
                                List<double> measure_coupled_data;
                                // error ends up holding the result of the last reading, and that
                                // is what Home returns for a Linear setup.
                                error = data_collection_.GetSinglePointMeasurementLevelAndEncoder(1, out measure_coupled_data);
                                if (measure_coupled_data != null && Math.Abs(measure_coupled_data[2]) < 0.5)
                                {
                                    break;
                                }
                            }
                        }

                        // The result of this mode switch is discarded, so it does not affect the
                        // error that Home returns.
                        hw_comm_.SetOperationMode(OperationMode.OperationMode_Encoder); //encoder operation mode 
                        swivel_task_sm_ = (byte)ProcessPhase.StartSample;

                        break;
                    case (byte)ProcessPhase.StartSample:
                        // The sampler supplies the new offset, which JogToWithHomeOffset then adds
                        // to every absolute target.
                        encoder_home_offset_ = data_sampler_.SetEncoderHomeOffset(); //sample encoder and get home offset
                        swivel_task_sm_ = (byte)ProcessPhase.Complete;
                        break;
                    case (byte)ProcessPhase.Complete:

                        task_completion_ = true;
                        break;
                }
            }

            return error;
        }

        private ErrorType JogToWithHomeOffset(float val)
        {
            //correct with home offset
            float jog_pos = val, jog_pos_withoffset;

            // The double offset is narrowed to float before the addition, so the target carries
            // float precision.
            jog_pos_withoffset = jog_pos + (float)encoder_home_offset_;
            return hw_comm_.JogTo(jog_pos_withoffset);
        }

        private ErrorType JogByWithHomeOffset(float val)
        {
            //correct relateive value, no need to change
            float jog_relpos = val;
            // A relative move is the same with or without a home offset, so the value passes
            // through unchanged.
            return hw_comm_.JogBy(jog_relpos);
        }
        
        private ErrorType CheckOperationModeComplete(OperationMode mode)
        {
            return ErrorType.ErrorType_Success;
        }
        #endregion

        #region Complete
        /// <summary>
        /// Shuts down in a fixed order: the device's real-time stream, then the local sampler and
        /// collection, then the link. Each step ignores its result and the method always returns
        /// Success. It runs directly on the caller's thread, outside the task map and the busy
        /// check.
        /// </summary>
        public ErrorType Disconnect()
        {
            //stop rt data before close serial, 
            //or ask async the return data completion becasue of entering break point of VS
            byte measure_task_sm_ = 0;
            bool completing = false;
            while (!completing)
            {
                switch (measure_task_sm_)
                {
                    case 0:
                        hw_comm_.StopRTData();
                        measure_task_sm_ = (byte)HardwareConnection.Wait_RTDataClose;
                        break;
                    case (byte)HardwareConnection.Wait_RTDataClose:
                        data_sampler_.StopDataSampling();
                        data_collection_.StopDataCollectionProc();
                        measure_task_sm_ = (byte)HardwareConnection.Wait_Disconnect;
                        break;
                    case (byte)HardwareConnection.Wait_Disconnect:
                        hw_comm_.Disconnect();
                        device_connected_ = false;
                        completing = true;
                        break;
                }
            }
            return ErrorType.ErrorType_Success;

        }
        #endregion
        #region Test functions
        /// <summary>
        /// The gain and offset setters below share this pattern: step 0 unboxes the parameter,
        /// OP_Set sends one hardware command, and OP_Exit ends the loop. An abort before OP_Set
        /// skips the command and returns Success. This one needs a boxed int.
        /// </summary>
        private ErrorType SetEncoderPGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEncoderPGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEncoderIGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEncoderIGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEncoderDGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEncoderDGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain, but the parameter must be a boxed float.
        /// </summary>
        private ErrorType SetTachGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            float val = 0f;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetTachGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }
        /// <summary>
        /// Same pattern with a boxed float target, sent to the hardware level jog without any home
        /// offset.
        /// </summary>
        private ErrorType LevelJogTo()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            float val = 0f;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.LevelJogTo(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetLevelPGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetLevelPGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetLevelIGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetLevelIGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetLevelDGain()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetLevelDGain(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern, but the parameter must be a boxed float passed to SetMotorOpMode.
        /// </summary>
        private ErrorType SetMotorOPMode()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            float val = 0f;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetMotorOpMode(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }
        /// <summary>
        /// Same pattern with a boxed float parameter.
        /// </summary>
        private ErrorType SetEncoderCommand()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            float val = 0f;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEncoderCommand(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEnc1SinOff()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEnc1SinOff(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEnc1CosOff()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEnc1CosOff(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEnc2SinOff()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEnc2SinOff(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Same pattern as SetEncoderPGain; the parameter must be a boxed int.
        /// </summary>
        private ErrorType SetEnc2CosOff()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int val = 0;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetEnc2CosOff(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }


        /// <summary>
        /// Same pattern with a boxed float drive strength.
        /// </summary>
        private ErrorType SetManualMotorDriveStrength()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            float val = 0f;
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SetMotorDriveStrength(val);
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;
                        break;
                }
            }
            return error;
        }
        private ErrorType SetPIDControlMode()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;

            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        // Step 0 unboxes a float, so this task must be assigned a float parameter
                        // even though SwitchToPIDControl takes no argument.
                        float val = (float)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Set;
                        break;
                    case (byte)OPCheckPhase.OP_Set:
                        error = hw_comm_.SwitchToPIDControl();
                        svady_task_sm_ = (byte)OPCheckPhase.OP_Exit;
                        break;
                    case (byte)OPCheckPhase.OP_Exit:
                        task_completion_ = true;

                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Uses the TaskPhase steps instead of OPCheckPhase; the parameter must be a boxed bool.
        /// </summary>
        private ErrorType SetLissajousCurveData()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            bool mode = false;
            
            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        mode = (bool)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)TaskPhase.CmdSetting;
                        break;
                    case (byte)TaskPhase.CmdSetting:
                        error = hw_comm_.SetSendLissajousCurve(mode);
                        svady_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;

                        break;

                }
            }
            return error;
        }

        #endregion
        /// <summary>
        /// The parameter must be a boxed OperationMode. Any exception inside the loop is caught,
        /// and the method returns the error value held at that moment.
        /// </summary>
        private ErrorType SetOPMode()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte op_task_sm_ = 0;
            bool task_completion_ = false;
            OperationMode mode = OperationMode.OperationMode_Idle;
            try
            {
                while (!abort_task_ && !task_completion_)
                {
                    switch (op_task_sm_)
                    {
                        case 0:
                            mode = (OperationMode)task_parameter_map_[current_task_];
                            op_task_sm_ = (byte)TaskPhase.CmdSetting;
                            break;
                        case (byte)TaskPhase.CmdSetting:
                            error = hw_comm_.SetOperationMode(mode);                            
                            op_task_sm_ = (byte)TaskPhase.TaskComplete;
                            break;
                        case (byte)TaskPhase.TaskComplete:
                            task_completion_ = true;

                            break;
                    }
                }
            }
            catch(Exception)
            {

            }
            
            return error;
        }

        /// <summary>
        /// The parameter must be a boxed PhysicalSetup.
        /// </summary>
        private ErrorType SetPhysicalSetup()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte op_task_sm_ = 0;
            bool task_completion_ = false;
            PhysicalSetup ps = PhysicalSetup.PhysicalSetup_Rotary;

            while (!abort_task_ && !task_completion_)
            {
                switch (op_task_sm_)
                {
                    case 0:
                        ps = (PhysicalSetup)task_parameter_map_[current_task_];
                        op_task_sm_ = (byte)TaskPhase.CmdSetting;
                        break;
                    case (byte)TaskPhase.CmdSetting:
                        error = hw_comm_.SetPhysicalSetup(ps);
                        // The cached setup is updated even when the hardware call fails, so Home
                        // follows the requested setup rather than the device's answer.
                        physical_setup_state_ = ps;
                        op_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;
                        break;

                }
            }
            return error;
        }

        /// <summary>
        /// Turns the data-collecting LED on, takes a combined level and encoder measurement
        /// averaged or repeated over the boxed int count, and then turns the LED off. The
        /// completion handler in AssignTask reports the size of the stored list.
        /// </summary>
        private ErrorType SinglePointMeasurementLevelAndEncoder()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int times = 0;

            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        times = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)TaskPhase.TaskSetting;
                        break;
                    case (byte)TaskPhase.TaskSetting:
                        hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_DataCollecting);
                        svady_task_sm_ = (byte)TaskPhase.CmdSetting;
                        break;
                    case (byte)TaskPhase.CmdSetting:
                        List<double> measure_coupled_data;
                        error = data_collection_.GetSinglePointMeasurementLevelAndEncoder(times,
                                                                                          out measure_coupled_data);
                        if (error == ErrorType.ErrorType_Success)
                        {
                            measured_point_mutex_.WaitOne();
                            // The stored list is replaced only on success. After a failure it
                            // stays empty, because AssignTask cleared it before the task started.
                            measure_points_ = measure_coupled_data;
                            measured_point_mutex_.ReleaseMutex();
                        }
                        //DO NOT delete because push sequence
                        svady_task_sm_ = (byte)TaskPhase.TaskRecordingPayload;
                        break;
                    case (byte)TaskPhase.TaskRecordingPayload:
                        // An abort after the measurement skips this step, leaving the LED in its
                        // collecting state.
                        hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_off);
                        svady_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;
                        break;
                    // The transitions above never reach an unlisted step.
                    default:
                        task_completion_ = false;
                        break;
                }

            }
            return error;
        }


        /// <summary>
        /// Same sequence as SinglePointMeasurementLevelAndEncoder, but it asks the collection for
        /// encoder-only data.
        /// </summary>
        private ErrorType SinglePointMeasurementEncoder()
        {
            ErrorType error = ErrorType.ErrorType_Success;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;
            int times = 0;

            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {
                    case 0:
                        times = (int)task_parameter_map_[current_task_];
                        svady_task_sm_ = (byte)TaskPhase.TaskSetting;
                        break;
                    case (byte)TaskPhase.TaskSetting:
                        hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_DataCollecting);
                        svady_task_sm_ = (byte)TaskPhase.CmdSetting;
                        break;
                    case (byte)TaskPhase.CmdSetting:
                        List<double> measure_coupled_data;
                        error = data_collection_.GetSinglePointMeasurementEncoder(times,
                                                                                  out measure_coupled_data);
                        if (error == ErrorType.ErrorType_Success)
                        {
                            measured_point_mutex_.WaitOne();
                            measure_points_ = measure_coupled_data;
                            measured_point_mutex_.ReleaseMutex();
                        }
                        //DO NOT delete because push sequence

                        svady_task_sm_ = (byte)TaskPhase.TaskRecordingPayload;
                        break;
                    case (byte)TaskPhase.TaskRecordingPayload:
                        hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_off);
                        svady_task_sm_ = (byte)TaskPhase.TaskComplete;
                        break;
                    case (byte)TaskPhase.TaskComplete:
                        task_completion_ = true;
                        break;
                    default:
                        task_completion_ = false;
                        break;
                }

            }
            return error;
        }

        #region supportively new add  

        /// <summary>
        /// Delegates to the sampler; no connection check is made here.
        /// </summary>
        public double GetEncoderCompensation()
        {
            return data_sampler_.GetEncoderCompensation();
        }

        /// <summary>
        /// Runs a measurement synchronously on the caller's thread, outside AssignTask. There is no
        /// connection, busy or abort check, and current_task_ is left unchanged. It uses the
        /// collection's test variant and sends the callback itself before returning.
        /// </summary>
        public ErrorType SinglePointMeasurementEncoder(TaskMode task, int task_parameter)
        {
            ErrorType error = ErrorType.ErrorType_Success;
            
            bool measurement_status = false;

            int times = 0;
            times = task_parameter;

            hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_DataCollecting);

            List<double> measure_coupled_data;
            error = data_collection_.GetSinglePointMeasurementEncoderTest(times,
                                                                          out measure_coupled_data);
            // On failure measure_points_ keeps whatever it held before, and that list's count is
            // reported.
            if (error == ErrorType.ErrorType_Success)
            {
                measured_point_mutex_.WaitOne();
                measure_points_ = measure_coupled_data;
                measured_point_mutex_.ReleaseMutex();
            }

            hw_comm_.LEDControl(LEDIndicatorLights.LEDIndicatorLights_off);

            // measurement_status is set to true before the callback whatever error holds, so the
            // TaskResult's success flag and error code can disagree.
            measurement_status = true;
            SendCallback(task, measurement_status, error, (uint)measure_points_.Count);
            return error;
        }

        /// <summary>
        /// Requires a completed Connect; otherwise the request never reaches the device.
        /// </summary>
        public ErrorType StartOrStopRealTimeDataDump(Boolean start_or_stop)
        {
            if (!IsDeviceConnected())
            {                
                return ErrorType.ErrorType_DeviceNotConnected;
            }
            return hw_comm_.StartStopRealTimeDataDump(start_or_stop);
        }

        private ErrorType FindLevelZero()
        {
            if (!IsDeviceConnected())
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            //find level zero
            ErrorType error = ErrorType.ErrorType_Success;
        
            List<double> measure_coupled_data;
            int jog_by_cnt = 0;
            byte svady_task_sm_ = 0;
            bool task_completion_ = false;

            float jogby = 0;

            while (!abort_task_ && !task_completion_)
            {
                switch (svady_task_sm_)
                {

                    case 1:
                        jog_by_cnt++;
                        error = hw_comm_.JogBy(jogby);
                        svady_task_sm_ = 2;
                        break;
                    case 2:
                        error = data_collection_.GetSinglePointMeasurementLevelAndEncoder(1,
                                                                                          out measure_coupled_data);
                        if (measure_coupled_data.Count != 4)
                            svady_task_sm_ = 3;

                        double level_val = measure_coupled_data[2];
                        if ((Math.Abs(level_val) > 1000) && (jog_by_cnt < 30))
                        {
                            jogby = (float)(level_val / 1600000);
                            svady_task_sm_ = 1;
                        }
                        else
                        {
                            svady_task_sm_ = 3;
                        }

                        break;
                    case 3:
                        task_completion_ = false;
                        break;
                    case 0:
                        //nothing
                        break;
                }
            }

            return error;
          
        }

        /// <summary>
        /// Forwarded straight to the communication object, with no connection check.
        /// </summary>
        public ErrorType GetSignalQuality(out Int32 signal)
        {
            return hw_comm_.GetSignalQuality(out signal);
        }
        #region MTC
        /// <summary>
        /// Passes an externally supplied real-time record to the sampler and returns its result.
        /// </summary>
        public ErrorType SetRealTimeDataFromMTC(XDLaserRealTime xDLaserRealTime)
        {
            return data_sampler_.SetRealTimeDataFromMTC(xDLaserRealTime);
        }

        #endregion 
        /// <summary>
        /// Sends the command on the caller's thread, bypassing the task map and busy check; the
        /// hardware result is discarded.
        /// </summary>
        public void SetLissajousDataSync(Boolean jog_params)
        {
            hw_comm_.SetSendLissajousCurve(jog_params);
        }
        /// <summary>
        /// Direct, synchronous counterpart of the SetEncoderPGain task; it ignores the busy state
        /// and discards the result.
        /// </summary>
        public void SetEncoderPGain(int val)
        {
            hw_comm_.SetEncoderPGain(val);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ErrorType AssignTask<T>(TaskMode task, T task_parameter)
        {
            // Connect is the only task accepted while disconnected.
            if (task != TaskMode.TaskMode_Connect)
            {
                if (!IsDeviceConnected())
                {
                    return ErrorType.ErrorType_DeviceNotConnected;
                }
            }
           
            // Lets only one task run at a time. current_task_ goes back to Idle only when the task
            // completes, just before its callback.
            if (current_task_ != TaskMode.TaskMode_Idle)
            {
                return ErrorType.ErrorType_OtherTaskRunning;
            }
            // The map is rebuilt on every Connect. Assigning Idle while idle does nothing and
            // reports Success.
            if (task == TaskMode.TaskMode_Connect)
            {
                CreateTaskFunctionMap();
            }
            else if (task == TaskMode.TaskMode_Idle)
            {
                return ErrorType.ErrorType_Success;
            }

            // Clears any abort left from an earlier task, so that request cannot end this one.
            abort_task_ = false;
            // Empties the point list so non-measurement results, and failed measurements, carry no
            // stale points.
            measure_points_.Clear();

            current_task_ = task;
            // Stores the parameter under the mode before starting the task, because the task
            // method reads it back by current_task_.
            task_parameter_map_[current_task_] = task_parameter;

            // Delegate.BeginInvoke runs the task method on a thread-pool thread and calls the
            // lambda when it finishes. The delegate itself is passed as AsyncState so the lambda
            // can call EndInvoke on it. This async delegate pattern is available only on .NET
            // Framework.
            task_function_map_[current_task_].BeginInvoke(result =>
            {
                // EndInvoke returns the task method's ErrorType.
                ErrorType error = ((Func<ErrorType>)result.AsyncState).EndInvoke(result);

                bool task_success = false;
                // A task counts as successful only when it returned exactly ErrorType_Success.
                if (error == ErrorType.ErrorType_Success)
                {
                    task_success = true;
                }
                else
                {
                    task_success = false;

                }

                //task done: idle before the callback, so the caller may start its next task from it
                TaskMode done_task = current_task_;
                current_task_ = TaskMode.TaskMode_Idle;

                //send back the size and pointer of data by callback function in swivelcheck.cs
                if ((done_task == TaskMode.TaskMode_SinglePointLevelEncoder) ||
                       (done_task == TaskMode.TaskMode_SinglePointEncoder))
                {
                    // Measurement tasks report how many values were stored; for example, a list of
                    // four values gives a size of 4.
                    SendCallback(done_task, task_success, error, (uint)measure_points_.Count);
                }
                else
                {
                    SendCallback(done_task, task_success, error);
                }

            }, task_function_map_[current_task_]);
            // Success here means only that the task was started; its real outcome arrives later
            // through the TaskResult callback.
            return ErrorType.ErrorType_Success;
        }


        #endregion


    }
}
