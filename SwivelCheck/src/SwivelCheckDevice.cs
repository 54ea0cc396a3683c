 /*
  * Wraps a swivel-check device behind one object. The constructor builds a broadcast socket and
  * two TCP client sockets, gives them to a communication object, layers a data sampler and a data
  * collection on top, and hands all three to a task manager. Most public calls forward to that
  * task manager, many by queuing a TaskMode with one value through AssignTask. Connect registers
  * the result callback before it queues the connect task. The raw-dump calls go straight to the
  * data collection, which the task manager also holds.
  */
 using SwivelCheck.Common;
using System;
using System.Collections.Generic;

namespace SwivelCheck
{
    public class SwivelCheckDevice
    {
        private bool device_connected_;

        /// <summary>
        /// Built once in the constructor and never reassigned here, so every forwarding method
        /// relies on it being non-null.
        /// </summary>
        private SwivelCheckTaskManager task_manager_;
        /// <summary>
        /// Kept in a field even though the task manager receives the same instance, so the raw-dump
        /// calls below reach it without queuing a task.
        /// </summary>
        private SwivelCheckDataCollection data_collection;
        public SwivelCheckDevice()
        {
            device_connected_ = false;

            // The three sockets are not kept in fields; after construction they are reachable only
            // through the communication object built below.
            SimpleBroadcastSocket gui_broadcast_socket = new SimpleBroadcastSocket();
            SimpleTCPClientSocket dump_server_instance = new SimpleTCPClientSocket();
            SimpleTCPClientSocket md_instance = new SimpleTCPClientSocket();

            SwivelCheckCommunication swc = new SwivelCheckCommunication(gui_broadcast_socket, dump_server_instance, md_instance);
            // Build order follows the dependencies: the sampler needs the communication object,
            // the collection needs the sampler, and the task manager takes all three.
            SwivelCheckDataSampler dataSampler = new SwivelCheckDataSampler(swc);
            data_collection = new SwivelCheckDataCollection(dataSampler);

            task_manager_ = new SwivelCheckTaskManager(swc, dataSampler, data_collection);
        }

        /// <summary>
        /// Runs on the finalizer thread during garbage collection, so this disconnect happens at an
        /// unpredictable time unless Disconnect was already called explicitly.
        /// </summary>
        ~SwivelCheckDevice()
        {
            data_collection = null;
            Disconnect();
        }

        /// <summary>
        /// A null callback is rejected before the task manager is touched. Any failure from
        /// SetCallback is reported as ErrorType_InvalidCallbackParameter, whatever code it
        /// returned, and in that case no connect task is queued.
        /// </summary>
        public ErrorType Connect(Action<TaskResult, object> callback_function, string ip_address=null, object callback_parameter = null, string prm_files_path=null)
        {
            if (callback_function == null)
            {
                return ErrorType.ErrorType_InvalidCallbackParameter;
            }            
            if (task_manager_.SetCallback(callback_function, callback_parameter) != ErrorType.ErrorType_Success)
            {
                return ErrorType.ErrorType_InvalidCallbackParameter;
            }
            // The connect task is queued with the device address (the device's fixed address when
            // null); prm_files_path takes no part.
            return task_manager_.AssignTask(TaskMode.TaskMode_Connect, ip_address);
        }

        /// <summary>
        /// Hands the callback on to the task manager; the sampler calls it with every new record.
        /// </summary>
        public ErrorType SetRealTimeCallback(Action<SwivelCheckRealTimeData, object> call_function, object callback_param =null)
        {
            return task_manager_.SetCallback(call_function, callback_param);
        }

        public bool IsDeviceConnected()
        {
            return task_manager_.IsDeviceConnected();
        }

        /// <summary>
        /// Returns its value directly through the out parameter instead of queuing a task.
        /// </summary>
        public ErrorType GetReatTimeData(out SwivelCheckRealTimeData rt_data)
        {
            return task_manager_.GetRealTimeData(out rt_data);
            
        }

        public ErrorType Disconnect()
        {
            return task_manager_.Disconnect();
        }

        /// <summary>
        /// JogTo sends an absolute target and JogBy a relative step. Both only queue a task here,
        /// and the ErrorType returned is whatever AssignTask gives back.
        /// </summary>
        public ErrorType JogTo(float jog_to_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_JogTo, jog_to_value);           
        }

        public ErrorType JogBy(float jog_by_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_JogBy, jog_by_value);
        }

        public ErrorType Home()
        {
            // Homing takes no argument, so 0 only fills the value slot of AssignTask.
            return task_manager_.AssignTask(TaskMode.TaskMode_Home, (int)0);
        }

        public ErrorType GetEncoderResetValue(out double reset_value)
        {
            return task_manager_.GetEncoderResetValue(out reset_value);
        }

        /// <summary>
        /// Each gain and offset setter queues its own TaskMode with one value. The C# type passed
        /// (int here, float for the tach gain and motor settings, an enum for the modes) is what
        /// the task manager receives.
        /// </summary>
        public ErrorType SetEncoderPGain(int enc_p_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetEncoderPGain, enc_p_value);
        }
        public ErrorType SetEncoderIGain(int enc_i_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetEncoderIGain, enc_i_value);
        }
        public ErrorType SetEncoderDGain(int enc_d_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetEncoderDGain, enc_d_value);
        }
        public ErrorType SetTachGain(float enc_tach_gain_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_TachGain, enc_tach_gain_value);
        }
        public ErrorType LevelJogTo(float level_jog_to_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_LevelJogTo, level_jog_to_value);
        }
        public ErrorType SetLevelPGain(int level_p_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_LevelPGain, level_p_value);
        }
        public ErrorType SetLevelIGain(int level_i_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_LevelIGain, level_i_value);
        }
        public ErrorType SetLevelDGain(int level_d_value)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_LevelDGain, level_d_value);
        }
        public ErrorType SetEnc1SinOff(int enc1_SinOff_Val)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetENC1SINOFF, enc1_SinOff_Val);
        }
        public ErrorType SetEnc1CosOff(int enc1_CosOff_Val)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetENC1COSOFF, enc1_CosOff_Val);
        }
        public ErrorType SetEnc2SinOff(int enc2_SinOff_Val)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetENC2SINOFF, enc2_SinOff_Val);
        }
        public ErrorType SetEnc2CosOff(int enc2_CosOff_Val)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetENC2COSOFF, enc2_CosOff_Val);
        }
        public ErrorType SetMotorOPMode(float op_mode)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_MotorOPMode, op_mode);
        }
        public ErrorType SetEncoderCommand(float encoder_command)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_EncoderCommand, encoder_command);
        }
        public ErrorType SetManualMotorDriveStrength(float strength)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_MotorDriveStrength, strength);
        }
        public ErrorType SetPIDControlMode(float pid_control_mode)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_PIDControlMode, pid_control_mode);
        }
        public ErrorType SetOPMode(OperationMode mode)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetOPMode, mode);
        }

        public ErrorType SetPhysicalSetup(PhysicalSetup mode)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetPhysicalSetup, mode);
        }
        /// <summary>
        /// Queued form of the setting. SetLissajousCurveDataSync below calls the task manager
        /// directly and returns no ErrorType.
        /// </summary>
        public ErrorType SetLissajousCurveData(bool sendLissajousCurveData)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SetSendLissajousCurveData, sendLissajousCurveData);
        }

        public void SetLissajousCurveDataSync(bool sendLissajousCurveData)
        {
            task_manager_.SetLissajousDataSync(sendLissajousCurveData);            
        }
        public void SetEncoderPGainSync(int val)
        { }

        /// <summary>
        /// Unlike GetAveragedEncoderData, this goes through SinglePointMeasurementEncoder rather
        /// than AssignTask, though both pass a TaskMode and the point count.
        /// </summary>
        public ErrorType GetAveragedLevelAndEncoderData(int number_of_points)
        {
            return task_manager_.SinglePointMeasurementEncoder(TaskMode.TaskMode_SinglePointLevelEncoder, number_of_points);
        }

        public ErrorType GetAveragedEncoderData(int number_of_points)
        {
            return task_manager_.AssignTask(TaskMode.TaskMode_SinglePointEncoder, number_of_points);
        }
        

        public ErrorType ConnectAutoCollimator()
        {
            return SwivelCheck.Common.ErrorType.ErrorType_Success;
        }

        public ErrorType DisconnectAutoCollimator()
        {
            return SwivelCheck.Common.ErrorType.ErrorType_Success;
        }

        public bool IsAutoCollimatorConnected()
        {
            return false;
        }
        public ErrorType StartOrStopRealTimeDataDump(bool start_or_stop)
        {
            return task_manager_.StartOrStopRealTimeDataDump(start_or_stop);
        }

        public ErrorType GetDeviceSerialNumber(out UInt32 sn)
        {
            return task_manager_.GetDeviceSerialNumber(out sn);
        }

        /// <summary>
        /// Pushes the caller's XDLaserRealTime record into the task manager rather than reading
        /// anything back.
        /// </summary>
        public ErrorType SetRealTimeDataFromMTC(XDLaserRealTime rtdata)
        {
            return task_manager_.SetRealTimeDataFromMTC(rtdata);
            
        }
        public ErrorType GetSignalQuality(out int signal)
        {
            return task_manager_.GetSignalQuality(out signal);
        }

        /// <summary>
        /// Acts on the same data collection instance the task manager was given in the constructor.
        /// </summary>
        public void DumpRawDataWhenSamplingSinglePoint(bool flag)
        {
            data_collection.DumpRawDataWhenSamplingSinglePoint(flag);
        }

        public List<SwivelCheckRealTimeData>  GetSingPointDumpRawDataList()
        {
           return data_collection.GetSingPointDumpRawDataList();
        }


        /// <summary>
        /// Reads the compensation as a double, narrows it to float and jogs by that amount. JogBy's
        /// ErrorType is dropped, and the calling thread then blocks for 500 ms. Example: a
        /// compensation of 0.0125 logs "JogBy: 0.0125" and returns 0.0125 after the pause.
        /// </summary>
        public float JogToWhenDwelling()
        {
            float correction = (float)task_manager_.GetEncoderCompensation();
            JogBy(correction);
            Console.WriteLine("JogBy: " + correction.ToString());
            System.Threading.Thread.Sleep(500);
            return correction;
        }

        /// <summary>
        /// Absolute counterpart: it queues JogTo, logs, blocks for 500 ms and returns the requested
        /// angle unchanged rather than a measured one.
        /// </summary>
        public float JogToWhenDwelling(float jogtodeg)
        {
            JogTo(jogtodeg);
            Console.WriteLine("JogTo: " + jogtodeg.ToString());
            System.Threading.Thread.Sleep(500);
            return jogtodeg;
        }
    }
}
