/*
 * Polls the hardware communication object on a background task for raw real-time readings and
 * turns each one into a SwivelCheckRealTimeData record, with the encoder shifted by a stored home
 * offset and the latest XD laser values merged in when a laser object has been supplied. Each
 * record is stored as the latest sample under a mutex and, if a callback is set, passed to it on
 * the sampling task. StartDataSampling must run before any data appears, and StopDataSampling ends
 * the loop by cancelling the token it checks. The home offset and encoder compensation are worked
 * out from the most recently stored raw reading.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SwivelCheck.Common;

namespace SwivelCheck {
    public class SwivelCheckDataSampler : Publisher<SwivelCheckRealTimeData>,
        IDataObserver<RealTimeInfo>
        {

        /// <summary>
        /// Created by StartDataSampling; the loop tests it at the top of each pass, so a stop takes
        /// effect only after the current read and callback finish.
        /// </summary>
        private CancellationTokenSource sampling_worker_thread_run_;
        private Action<SwivelCheckRealTimeData, object> realtime_callback_function_;
        /// <summary>
        /// Raw reading behind rt_data_out_, resolved at run time through dynamic; null until the
        /// first successful read.
        /// </summary>
        private dynamic real_time_info_;
        private SwivelCheckRealTimeData rt_data_out_;
        private readonly Mutex real_time_mtx_;
        private readonly Mutex rt_data_out_mtx_;
        private object realtime_callback_parameter_;
        private readonly SwivelCheckCommunication hw_comm_;
        /// <summary>
        /// Subtracted from every raw encoder value; 0.0 until SetEncoderHomeOffset runs. With
        /// offset 12.5 and raw 100.0, the record's encoder_ is 87.5.
        /// </summary>
        private double encoder_home_offset_;
        private string rt_data_log_file_name_;
        private volatile bool dump_data_enabled = false;

        /// <summary>
        /// Set by SetRealTimeDataFromMTC; while null, the xdlaser fields of each record keep their
        /// defaults.
        /// </summary>
        private SwivelCheck.Common.XDLaserRealTime XDLaserRealTime;

        public SwivelCheckDataSampler(SwivelCheckCommunication hw_comm) {
            hw_comm_             = hw_comm;
            real_time_mtx_       = new Mutex();
            rt_data_out_mtx_     = new Mutex();
            encoder_home_offset_ = 0.0;
            rt_data_log_file_name_ = "";
            dump_data_enabled = false;
        }

        ~SwivelCheckDataSampler() {
            StopDataSampling();
        }

        public void SamplingWorkerProc() {
            while (!sampling_worker_thread_run_.IsCancellationRequested) {
                dynamic real_time_info;
                // On a false return nothing is stored and the loop sleeps 10 ms before trying
                // again.
                if (hw_comm_.getRtData(out real_time_info))
                {
                    // encoder_ is offset-corrected, while encoder_raw_ and rencoder_ both keep the
                    // uncorrected value; level_raw_bits_ and level_2_ both take level_2_.
                    SwivelCheckRealTimeData rt_data = new SwivelCheckRealTimeData {
                        time_stamp_      = real_time_info.time_stamp_,
                        level_           = real_time_info.level_arc_sec_,
                        level_raw_bits_  = real_time_info.level_2_,
                        encoder_         = (double)real_time_info.encoder_ - encoder_home_offset_,
                        op_mode_         = (OperationMode)real_time_info.op_mode_,
                        sin1_            = real_time_info.sin1,
                        cos1_            = real_time_info.cos1,
                        sin2_            = real_time_info.sin2,
                        cos2_            = real_time_info.cos2,
                        batt_val_        = real_time_info.batt_val,
                        LED_reg_         = real_time_info.LED_reg_,
                        encoder_raw_     = (double)real_time_info.encoder_raw_,
                        Head_ID1         = real_time_info.Head_ID1,
                        Head_ID2         = real_time_info.Head_ID2,
                        level_1_         = real_time_info.level_1_,
                        level_2_         = real_time_info.level_2_,
                        rencoder_        = (double)real_time_info.encoder_raw_
                    };

                    // Laser values are copied at the moment this record is built, so each record
                    // carries the laser state current on that pass.
                    if (XDLaserRealTime != null)
                    {
                        // xd laser
                        rt_data.xdlaser_angle_A_ = XDLaserRealTime.AngleA_;
                        rt_data.xdlaser_angle_B_ = XDLaserRealTime.AngleB_;

                        rt_data.xdlaser_laser_strx_ = XDLaserRealTime.strx_;
                        rt_data.xdlaser_laser_stry_ = XDLaserRealTime.stry_;

                        rt_data.xdlaser_angle_intensity_ = XDLaserRealTime.AngleIntensity_;
                        rt_data.xdlaser_laser_distance_ = XDLaserRealTime.LaserDistance_;
                        rt_data.xdlaser_laser_intensity_ = XDLaserRealTime.LaserIntensity_;

                        rt_data.xd_laser_status_ = (XDLaserStatus)XDLaserRealTime.LaserStatus__;
                    }


                    // The record and its raw source are swapped under the same mutex that
                    // GetRealTimeData(out SwivelCheckRealTimeData) takes, so that reader gets a
                    // whole record.
                    rt_data_out_mtx_.WaitOne();
                    rt_data_out_     = rt_data;
                    real_time_info_  = real_time_info;
                    rt_data_out_mtx_.ReleaseMutex();

                    // The callback runs on the sampling thread without any lock held. A slow
                    // callback delays the next read, and an exception from it is caught and
                    // reported so the loop keeps running.
                    if (realtime_callback_function_ != null)
                    {
                        try
                        {
                            realtime_callback_function_(rt_data, realtime_callback_parameter_);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("realtime callback: " + e.Message);
                        }
                    }
                    else
                    {
                        // With no callback this sleep paces the loop; with a callback, the
                        // callback's own run time sets the pace instead.
                        Thread.Sleep(10);    // let the HW TCP read thread get the data
                    }
                }
                else
                {
                    Thread.Sleep(10);    // let the HW TCP read thread get the data
                }
            }
        }

        public ErrorType StartDataSampling()
        {
            try {
                sampling_worker_thread_run_ = new CancellationTokenSource();
                // The token is passed to Task.Run, so a cancel before the task starts keeps it
                // from running at all.
                Task.Run(() => SamplingWorkerProc(), sampling_worker_thread_run_.Token);
                return ErrorType.ErrorType_Success;
            }
            catch {
                return ErrorType.ErrorType_ExceptionThrown;
            }
        }

        public ErrorType StopDataSampling()
        {
            try {
                if (sampling_worker_thread_run_ != null) {
                    // Cancel only signals the loop and returns at once without waiting for the
                    // task to end.
                    sampling_worker_thread_run_.Cancel();
                }
                return ErrorType.ErrorType_Success;
            }
            catch {
                return ErrorType.ErrorType_ExceptionThrown;
            }
        }

        /// <summary>
        /// Replaces the callback and its parameter together; passing null for the callback turns
        /// the callback path off and brings back the 10 ms sleep.
        /// </summary>
        public ErrorType SetRealTimeDataCallback(Action<SwivelCheckRealTimeData, object> callback_function, object callback_parameter)
        {
            try {
                realtime_callback_function_  = callback_function;
                realtime_callback_parameter_ = callback_parameter;
                return ErrorType.ErrorType_Success;
            }
            catch {
                return ErrorType.ErrorType_ExceptionThrown;
            }
        }

        /// <summary>
        /// Hands out a reference to the last stored record, which is null before the first
        /// successful read.
        /// </summary>
        public ErrorType GetRealTimeData(out SwivelCheckRealTimeData rt_data)
        {
            try {
                rt_data_out_mtx_.WaitOne();
                rt_data = rt_data_out_;
                return ErrorType.ErrorType_Success;
            }
            catch {
                rt_data = null;
                return ErrorType.ErrorType_ExceptionThrown;
            }
            finally {
                rt_data_out_mtx_.ReleaseMutex();
            }
        }

        /// <summary>
        /// The dynamic field is converted to RealTimeInfo on assignment.
        /// </summary>
        public ErrorType GetRealTimeData(out RealTimeInfo rt_info) {
            try
            {
                real_time_mtx_.WaitOne();
                rt_info = real_time_info_;
                return ErrorType.ErrorType_Success;
            }
            catch
            {
                rt_info = new RealTimeInfo();
                return ErrorType.ErrorType_ExceptionThrown;
            }
            finally
            {
                real_time_mtx_.ReleaseMutex();
            }
        }

        // update is called when RealTimeInfo is sent 
        public void Update(RealTimeInfo real_time_info)
        {
            
        }

        /// <summary>
        /// Takes the current raw encoder as the new zero, so later records report encoder_ relative
        /// to this position; a reading must already be stored. Raw 250.0 sets the offset to 250.0,
        /// and a next raw of 251.0 gives encoder_ 1.0.
        /// </summary>
        public double SetEncoderHomeOffset()
        {
            encoder_home_offset_ = (double)real_time_info_.encoder_;
            return encoder_home_offset_;
        }

        /// <summary>
        /// Prints only while the flag set by StartStopRealTimeDataDump is true.
        /// </summary>
        public void DumpData(RealTimeInfo rt_data_dump)
        {
            if (dump_data_enabled)
            {
                rt_data_dump.Print();
            }
        }

        public ErrorType StartStopRealTimeDataDump(bool start_or_stop)
        {
            if (start_or_stop)
            {
                DateTime.Now.ToString("%d-%M-%yyyy_%H-%m-%s");
            }
            // The flag is volatile, so a change here is seen by threads calling DumpData.
            dump_data_enabled = start_or_stop;

            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Keeps a reference, not a copy, so later changes to that object's fields show up in
        /// subsequent records.
        /// </summary>
        public ErrorType SetRealTimeDataFromMTC(XDLaserRealTime xDLaserRealTime)
        {
            this.XDLaserRealTime = xDLaserRealTime;

            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// val3 is raw minus encoder from the stored raw reading, and val is the same difference
        /// from the stored record, where encoder_ already has the home offset removed. If the
        /// magnitude of val3 is over 1.0, val is returned, otherwise val3. With raw 100.0 and
        /// encoder 100.4, val3 is -0.4 and is returned. With raw 100.0, encoder 98.0 and offset
        /// 10.0, val3 is 2.0, so val = 100.0 - 88.0 = 12.0 is returned.
        /// </summary>
        public double GetEncoderCompensation()
        {
            Console.WriteLine("encoder_raw_ - encoder_:" + (((double)this.real_time_info_.encoder_raw_) - ((double)this.real_time_info_.encoder_)).ToString());

            Console.WriteLine("encoder_raw_: " + this.real_time_info_.encoder_raw_);
            Console.WriteLine("encoder_: " + this.real_time_info_.encoder_);
            Console.WriteLine("encoder_homeoffset: " + encoder_home_offset_.ToString());
            double val = this.rt_data_out_.encoder_raw_ - this.rt_data_out_.encoder_;
            Console.WriteLine("encoder_raw_ - encoder_: " + val.ToString());

            double val3 = (double)this.real_time_info_.encoder_raw_ - (double)this.real_time_info_.encoder_;
            if (Math.Abs(val3) > 1.0)
            {
                Console.WriteLine("include HomeOffset");
                return val;
            }
            else
            {
                Console.WriteLine("not include HomeOffset");
                return val3;
            }
        }
    }
}
