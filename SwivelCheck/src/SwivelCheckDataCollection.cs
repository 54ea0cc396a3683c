/*
 * Runs single-point measurements of encoder, level and laser readings and reduces each run to
 * averages and spreads. StartDataCollectionProc starts a background worker that waits on a
 * TaskCompletionSource for a measurement mode. It dispatches that mode through a mode-to-function
 * map and completes a second TaskCompletionSource, which the blocking Get methods wait on. Results
 * go back in one shared list. The Test variant instead samples on the caller's thread for a set
 * number of seconds and also passes the laser A readings through a smoothing, band-rejection and
 * averaging filter that works on two shared arrays. StartDataCollectionProc must run before any
 * worker-based Get call, because those calls complete the mode source it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using SwivelCheck.Common;

namespace SwivelCheck
{
    /// <summary>
    /// Receives real-time samples through Update into a small ring buffer, while the measurement
    /// routines pull their samples from data_sampler_.
    /// </summary>
    public class SwivelCheckDataCollection : IDataObserver<SwivelCheckRealTimeData>
    {
        /// <summary>
        /// Output buffer of DataSmoothSg inside RateFilter2. It is public and is reallocated when a
        /// run brings more points than its current length.
        /// </summary>
        public double[] filtereddata = new double[MAX_FILTER_WINDOW_SIZE];
        /// <summary>
        /// Per-entry flags read by Stdev and Avg: true means the entry still counts. Edge trimming
        /// and BandFilter clear them.
        /// </summary>
        public bool[] activemask = new bool[MAX_FILTER_WINDOW_SIZE];

        private const int MAXIMUM_CAPACITY = 10;
        //real time data
        private SwivelCheckDataSampler data_sampler_;
        /// <summary>
        /// Filled on the worker thread with the Encoder and LevelEncoder entries only, so only
        /// these two modes can be dispatched.
        /// </summary>
        private Dictionary<MeasurementMode, Func<ErrorType>> measurement_function_map_;

        //averaging 
        private int number_of_points_for_averaging_;
        private double averaged_encoder_value_;
        private double averaged_level_value_;

        private double encoder_std_dev_value_;
        private double level_std_dev_value_;

        /// <summary>
        /// The single result list: the worker clears it before each run, and the Get methods hand
        /// it out by reference, so a later measurement empties a list a caller still holds.
        /// </summary>
        private List<double> averaged_encoder_level_value_;

        //thread to do measurement
        private Task data_collection_;
        /// <summary>
        /// Volatile because the Get methods read it on the caller's thread while the worker writes
        /// it; Idle means the worker is free for a new request.
        /// </summary>
        private volatile MeasurementMode current_measurement_mode_;
        private CancellationTokenSource data_collection_proc_run_;

        private volatile Boolean stop_measurement_;
        /// <summary>
        /// Each worker-based Get call creates a fresh one before waking the worker. The worker
        /// completes it with the measurement's result.
        /// </summary>
        private TaskCompletionSource<ErrorType> measurement_result_wait_;
        /// <summary>
        /// One-shot wake-up signal: once it holds a result it cannot be set again, so the worker
        /// swaps in a new source after each wake.
        /// </summary>
        private TaskCompletionSource<MeasurementMode> measurement_mode_assigned_;

        /// <summary>
        /// Holds up to MAXIMUM_CAPACITY (10) samples pushed through Update.
        /// </summary>
        private CircularBuffer<SwivelCheckRealTimeData> rt_info_q_;

        /// <summary>
        /// Created on first use by GetSinglePointMeasurementEncoderTest; it times the sampling
        /// window of the Test routine.
        /// </summary>
        private Stopwatch st;
        //DUMP RAW DATA WITH TIME STAMP
        private bool _dumpDataFlag = false;
        /// <summary>
        /// Raw samples kept by the last Test run while _dumpDataFlag was set at its start.
        /// </summary>
        private List<SwivelCheckRealTimeData> _dumpSWRtDataList;

        //Filter

        const Int32 MAX_FILTER_WINDOW_SIZE = 600;
        const Double INVALID_OUTLIER = -9999.99;
        /// <summary>
        /// Standard deviations at or below this count as zero, and RateFilter2 then skips its band
        /// step.
        /// </summary>
        const Double NEARZERO = 0.0000001;
        public SwivelCheckDataCollection(SwivelCheckDataSampler data_sampler)
        {
            data_sampler_ = data_sampler;

            number_of_points_for_averaging_ = 0;

            averaged_encoder_level_value_ = new List<double>(2);

            current_measurement_mode_ = MeasurementMode.MeasurementMode_Idle;

            stop_measurement_ = false;

            rt_info_q_ = new CircularBuffer<SwivelCheckRealTimeData>(MAXIMUM_CAPACITY);

            measurement_function_map_ = new Dictionary<MeasurementMode,
                                                       Func<ErrorType>>();
        }

        ~SwivelCheckDataCollection()
        {
            // Runs on the finalizer thread.
            StopDataCollectionProc();
        }

        /// <summary>
        /// Observer callback: appends each sample to the ring buffer. What becomes of older entries
        /// once all 10 slots are full is left to CircularBuffer.
        /// </summary>
        public void Update(SwivelCheckRealTimeData data)
        {
            rt_info_q_.Add(data);
        }

        public void StartDataCollectionProc()
        {
            // Created before the task starts, so the worker's first wait already has a source to
            // block on.
            measurement_mode_assigned_ = new TaskCompletionSource<MeasurementMode>();

            data_collection_proc_run_ = new CancellationTokenSource();

            // A token given to Task.Run only stops a task that has not yet started; the running
            // loop checks IsCancellationRequested itself.
            data_collection_ = Task.Run(DataCollectionProc, data_collection_proc_run_.Token);
        }

        public void StopDataCollectionProc()
        {
            // Both fields stay null until StartDataCollectionProc has run, so stopping before a
            // start does nothing.
            if (data_collection_proc_run_ != null)
            {
                data_collection_proc_run_.Cancel();
            }

            if (measurement_mode_assigned_ != null)
            {
                // Idle wakes the worker so it can see the cancellation and exit; a source that
                // already holds a result (a second stop) is left as it is.
                measurement_mode_assigned_.TrySetResult(MeasurementMode.MeasurementMode_Idle);
            }
        }

        /// <summary>
        /// Blocks the caller until the worker finishes a level-and-encoder run. On success the out
        /// list holds five values, in the order set by SinglePointMeasurementLevelAndEncoder.
        /// </summary>
        public ErrorType GetSinglePointMeasurementLevelAndEncoder(int number_of_points,
                                                                   out List<double> averaged_encoder_value)
        {
            averaged_encoder_value = null;

            // A worker still busy with another request is refused rather than queued.
            if (current_measurement_mode_ != MeasurementMode.MeasurementMode_Idle)
            {
                return ErrorType.ErrorType_OtherTaskRunning;
            }

            stop_measurement_ = false;

            measurement_result_wait_ = new TaskCompletionSource<ErrorType>();

            // Each requested point means 100 read attempts; for example, 3 gives 300.
            number_of_points_for_averaging_ = number_of_points * 100;
            // Wakes the worker with the mode to run. This needs StartDataCollectionProc to have
            // created the source first.
            measurement_mode_assigned_.SetResult(MeasurementMode.MeasurementMode_LevelEncoder);

            // Task.Result blocks this thread until the worker calls SetResult.
            ErrorType ret = measurement_result_wait_.Task.Result;

            if (ret == ErrorType.ErrorType_Success &&
                averaged_encoder_level_value_.Count > 1)
            {
                // The shared list itself is returned, not a copy.
                averaged_encoder_value = averaged_encoder_level_value_;
            }

            return ret;
        }

        /// <summary>
        /// Same request path as the level-and-encoder call, but the worker runs the encoder-only
        /// routine, which yields two values: mean and standard deviation.
        /// </summary>
        public ErrorType GetSinglePointMeasurementEncoder(int number_of_points,
                                                           out List<double> averaged_encoder_value)
        {
            averaged_encoder_value = null;

            if (current_measurement_mode_ != MeasurementMode.MeasurementMode_Idle)
            {
                return ErrorType.ErrorType_OtherTaskRunning;
            }

            stop_measurement_ = false;

            measurement_result_wait_ = new TaskCompletionSource<ErrorType>();

            number_of_points_for_averaging_ = number_of_points * 100;
            measurement_mode_assigned_.SetResult(MeasurementMode.MeasurementMode_Encoder);


            ErrorType ret = measurement_result_wait_.Task.Result;

            if (ret == ErrorType.ErrorType_Success &&
                averaged_encoder_level_value_.Count > 0)
            {
                averaged_encoder_value = averaged_encoder_level_value_;
            }

            return ret;
        }

        /// <summary>
        /// Samples directly on the caller's thread, bypassing the worker and its busy check. Here
        /// number_of_points is the sampling time in seconds.
        /// </summary>
        public ErrorType GetSinglePointMeasurementEncoderTest(int number_of_points,
                                                             out List<double> averaged_encoder_value)
        {
            averaged_encoder_value = null;

            stop_measurement_ = false;
            if (st == null)
                st = new Stopwatch();

            number_of_points_for_averaging_ = number_of_points * 100;
            List<double> avgEncoderLevel = new List<double>();
            // number_of_points is passed as the duration in seconds, and RMS as 0.
            SinglePointMeasurementLevelAndEncoderTest(avgEncoderLevel, number_of_points,0f);

            // Nine values on return; their order is set in
            // SinglePointMeasurementLevelAndEncoderTest.
            averaged_encoder_value = avgEncoderLevel;

            return ErrorType.ErrorType_Success;
        }
        
        public ErrorType StartStablePointCollection(StableDataCollectionInfo stable_point_info)
        {
            return ErrorType.ErrorType_Success;
        }

        public ErrorType StopStablePointCollection()
        {
            return ErrorType.ErrorType_Success;
        }

        public ErrorType StopMeasurement()
        {
            // Raises the stop flag; each worker-based Get call clears it again before it starts.
            stop_measurement_ = true;

            return ErrorType.ErrorType_Success;
        }

        private Boolean GetRealTimeData(out SwivelCheckRealTimeData rt_info)
        {
            return rt_info_q_.Remove(out rt_info);
        }

        private void CreateMeasurementFunctionMap()
        {
            measurement_function_map_[MeasurementMode.MeasurementMode_Encoder] =
            SinglePointMeasurementEncoder;

            measurement_function_map_[MeasurementMode.MeasurementMode_LevelEncoder] =
            SinglePointMeasurementLevelAndEncoder;
        }

        //thread procedure
        private void DataCollectionProc()
        {
            // Rebuilt each time the worker starts; later entries replace earlier ones for the same
            // key.
            CreateMeasurementFunctionMap();

            // Cancellation is seen only between requests, because the worker spends its idle time
            // blocked on the mode source. StopDataCollectionProc therefore also posts Idle.
            while (!data_collection_proc_run_.IsCancellationRequested)
            {
                var measurement_mode = measurement_mode_assigned_.Task.Result;

                // Replaced before dispatch so that a Get call arriving after this run completes a
                // fresh source.
                measurement_mode_assigned_ = new TaskCompletionSource<MeasurementMode>();

                // Idle is only the wake-up sent by StopDataCollectionProc, so the loop goes back
                // to its cancellation check without measuring.
                if (measurement_mode != MeasurementMode.MeasurementMode_Idle)
                {
                    current_measurement_mode_ = measurement_mode;

                    // Cleared so the list holds only this run's values, appended by the routine
                    // called next.
                    averaged_encoder_level_value_.Clear();

                    ErrorType ret = measurement_function_map_[current_measurement_mode_]();

                    // Set back to Idle before the result is posted, so a caller released by
                    // SetResult passes the busy check on its next request.
                    current_measurement_mode_ = MeasurementMode.MeasurementMode_Idle;

                    // Releases the caller waiting in the matching Get method, which may then ask
                    // for the next measurement at once.
                    measurement_result_wait_.SetResult(ret);
                }
            }
        }

        //single calls

        private ErrorType SinglePointMeasurementLevelAndEncoder()
        {
            // Makes number_of_points_for_averaging_ read attempts. Each failed read still uses up
            // an iteration, so the statistics may rest on fewer samples than attempts.
            List<double> measuremend_level = new List<double>();
            List<double> measuremend_encoder = new List<double>();
            List<double> measuremend_level_raw = new List<double>();

            double averageRAWBITSdata = 0;

            for (int loopcounter = 0; loopcounter < number_of_points_for_averaging_; loopcounter++)
            {
                SwivelCheckRealTimeData tempswrtdata;
                if (data_sampler_.GetRealTimeData(out tempswrtdata) == ErrorType.ErrorType_Success)
                {
                    {
                        measuremend_encoder.Add(tempswrtdata.encoder_);
                        measuremend_level.Add((double)tempswrtdata.level_);
                        measuremend_level_raw.Add((double)tempswrtdata.level_raw_bits_);
                    }

                }
            }

            // StandardDeviation writes the mean and the spread of each list into the shared
            // fields.
            SwivelCheckGlobals.StandardDeviation(measuremend_level, out averaged_level_value_, out level_std_dev_value_);
            SwivelCheckGlobals.StandardDeviation(measuremend_encoder, out averaged_encoder_value_, out encoder_std_dev_value_);
            SwivelCheckGlobals.Average(measuremend_level_raw, out averageRAWBITSdata);

            // Result order: encoder mean, encoder std dev, level mean, level std dev, mean raw
            // level bits.
            averaged_encoder_level_value_.Add(averaged_encoder_value_);
            averaged_encoder_level_value_.Add(encoder_std_dev_value_);
            averaged_encoder_level_value_.Add(averaged_level_value_);
            averaged_encoder_level_value_.Add(level_std_dev_value_);
            averaged_encoder_level_value_.Add(averageRAWBITSdata);

            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Time-bound sampling of encoder, level and laser values with statistics; sec is the
        /// window length in seconds.
        /// </summary>
        private ErrorType SinglePointMeasurementLevelAndEncoderTest(List<double> avgEncoderLevel, Int32 sec,float RMS)
        {
            List<double> measuremend_level = new List<double>();
            List<double> measuremend_encoder = new List<double>();
            List<double> measuremend_level_raw = new List<double>();

            List<double> LaserADataList = new List<double>();
            List<double> LaserBDataList = new List<double>();
            List<double> LaserLaserDataList = new List<double>();
            List<double> RawencoderDataList = new List<double>();
            // The dump list is recreated only when the flag is set at the start, so a run without
            // it leaves the previous run's list in place.
            if (_dumpDataFlag)
                _dumpSWRtDataList = new List<SwivelCheckRealTimeData>();

            st.Restart();
            double averaged_level_value, level_std_dev_value, averaged_encoder_value, encoder_std_dev_value;
            double averageRAWBITSdata, averageLaserAvalue, averageLaserBvalue, averageLaserLaservalue;
            double averageraw_encoder, stdev_raw_encoder;
            // For example, sec = 3 gives a 3000 ms window, checked before each read.
            while (st.ElapsedMilliseconds < sec * 1000)
            {
                SwivelCheckRealTimeData tempswrtdata;

                if (data_sampler_.GetRealTimeData(out tempswrtdata) == ErrorType.ErrorType_Success)
                {
                    {
                        measuremend_encoder.Add(tempswrtdata.encoder_);
                        measuremend_level.Add((double)tempswrtdata.level_);
                        measuremend_level_raw.Add((double)tempswrtdata.level_raw_bits_);

                        LaserADataList.Add((double)tempswrtdata.xdlaser_angle_A_);
                        LaserBDataList.Add((double)tempswrtdata.xdlaser_angle_B_);
                        LaserLaserDataList.Add((double)tempswrtdata.xdlaser_laser_distance_);
                        RawencoderDataList.Add(tempswrtdata.encoder_raw_);
                        if (_dumpDataFlag)
                            _dumpSWRtDataList.Add(tempswrtdata);
                        // Pauses 100 ms after each successful sample, so about 10 samples a second
                        // at most; failed reads are retried with no pause.
                        Thread.Sleep(100);
                    }
                }
            }

            st.Stop();

            SwivelCheckGlobals.StandardDeviation(measuremend_level, out averaged_level_value, out level_std_dev_value);
            SwivelCheckGlobals.StandardDeviation(measuremend_encoder, out averaged_encoder_value, out encoder_std_dev_value);
            // SigmaStandard writes the same level and encoder variables after StandardDeviation,
            // so its 2.5-sigma results are what get reported.
            SwivelCheckGlobals.SigmaStandard(measuremend_level, 2.5, out averaged_level_value, out level_std_dev_value);
            SwivelCheckGlobals.SigmaStandard(measuremend_encoder, 2.5, out averaged_encoder_value, out encoder_std_dev_value);
            SwivelCheckGlobals.Average(measuremend_level_raw, out averageRAWBITSdata);
            SwivelCheckGlobals.Average(LaserADataList, out averageLaserAvalue);
            Console.WriteLine(averageLaserAvalue);

            // Filters a copy of the laser A values with muldev 1 and two passes. A true return
            // replaces averageLaserAvalue with the filtered mean; false leaves the plain average.
            RateFilter2(LaserADataList.Count, 1, 2, LaserADataList.ToArray(), ref averageLaserAvalue);
            SwivelCheckGlobals.Average(LaserBDataList, out averageLaserBvalue);
            SwivelCheckGlobals.Average(LaserLaserDataList, out averageLaserLaservalue);
            SwivelCheckGlobals.StandardDeviation(RawencoderDataList, out averageraw_encoder, out stdev_raw_encoder);
            // Output order: encoder mean, encoder spread, level mean, level spread, raw bits mean,
            // laser A, laser B mean, laser distance mean, raw encoder mean.
            avgEncoderLevel.Add(averaged_encoder_value);
            avgEncoderLevel.Add(encoder_std_dev_value);
            avgEncoderLevel.Add(averaged_level_value);
            avgEncoderLevel.Add(level_std_dev_value);
            avgEncoderLevel.Add(averageRAWBITSdata);
            avgEncoderLevel.Add(averageLaserAvalue);
            Console.WriteLine(averageLaserAvalue);
            avgEncoderLevel.Add(averageLaserBvalue);
            avgEncoderLevel.Add(averageLaserLaservalue);
            avgEncoderLevel.Add(averageraw_encoder);

            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Same attempt-counted loop as the level-and-encoder routine, but it keeps only encoder
        /// values and appends their mean and standard deviation.
        /// </summary>
        private ErrorType SinglePointMeasurementEncoder()
        {
            List<double> measuremend_encoder = new List<double>();

            for (int loopcounter = 0; loopcounter < number_of_points_for_averaging_; loopcounter++)
            {
                SwivelCheckRealTimeData tempswrtdata;
                if (data_sampler_.GetRealTimeData(out tempswrtdata) == ErrorType.ErrorType_Success)
                {
                    measuremend_encoder.Add(tempswrtdata.encoder_);
                }
            }

            SwivelCheckGlobals.StandardDeviation(measuremend_encoder, out averaged_encoder_value_, out encoder_std_dev_value_);

            averaged_encoder_level_value_.Add(averaged_encoder_value_);
            averaged_encoder_level_value_.Add(encoder_std_dev_value_);

            return ErrorType.ErrorType_Success;
        }
        public void DumpRawDataWhenSamplingSinglePoint(bool flag)
        {
            // Read at the start of each Test sampling run, and again by
            // GetSingPointDumpRawDataList.
            _dumpDataFlag = flag;
        }

        /// <summary>
        /// Returns the last dumped list while the flag is set. If the flag was set before any Test
        /// run, the field is still null and null is returned; with the flag clear, the result is a
        /// new empty list.
        /// </summary>
        public List<SwivelCheckRealTimeData> GetSingPointDumpRawDataList()
        {
            if (_dumpDataFlag)
            {
                return _dumpSWRtDataList;
            }
            return new List<SwivelCheckRealTimeData>(); 

        }

        //filtered data

        private bool RateFilter2 (Int32 size,Double muldev, Int32 iter, Double[] data,ref Double filtered_data)
        {
            // The edge mask below needs at least 2 points; with fewer the caller keeps its plain
            // average.
            if (size < 2)
                return false;

            // Both arrays are shared fields, so they are reset on every call; they grow past
            // MAX_FILTER_WINDOW_SIZE when a longer measurement brings more points.
            if (size > filtereddata.Length)
            {
                // Both arrays are resized together, so masks and values stay index-aligned.
                filtereddata = new double[size];
                activemask = new bool[size];
            }
            for (int i = 0; i < filtereddata.Length; i++)
            {
                filtereddata[i] = 0;
                activemask[i] = true;
            }

            // Smooths with half-width 1 and derivative row 1, filling filtereddata[0..size-1].
            // Entries past size stay zero and active but are never read, because every later call
            // passes size.
            DataSmoothSg(data, size, 1, 1, filtereddata);
            // The first and last two entries were copied from neighbours rather than convolved, so
            // they are kept out of the statistics.
            activemask[0] = false;
            activemask[1] = false;
            activemask[size - 1] = false;
            activemask[size - 2] = false;


            // Mean and spread cover only the masked-in middle of the smoothed data.
            Double stdev = Stdev(size, filtereddata, activemask);
            Double avg = Avg(size, filtereddata, activemask);
            // Rejects smoothed entries outside avg ± muldev·stdev: with avg 0, stdev 0.5 and
            // muldev 1, an entry of 0.8 is masked out and set to 0.
            if (Math.Abs(stdev) > NEARZERO)                             //Normalize Spikes
            {
                Double llimit = avg - muldev * stdev;
                Double ulimit = avg + muldev * stdev;

                if (!BandFilter(size, llimit, ulimit, ref avg, filtereddata, activemask))
                    return false;
            }

            // Each pass recomputes mean and spread over the raw values still active and masks raw
            // outliers the same way. Because the mask carries over, entries rejected in the
            // smoothed step stay out.
            for (int i = 0; i < iter; i++)
            {
                
                stdev = Stdev(size, data, activemask);
                avg = Avg(size, data, activemask);

                Double llimit = avg - muldev * stdev;
                Double ulimit = avg + muldev * stdev;
                if (Math.Abs(stdev) > NEARZERO && !BandFilter(size, llimit, ulimit, ref avg, data, activemask))
                    return false;
            }
            // The result is the mean of the raw values that survived every step. Rejected raw
            // entries were overwritten in data, but the mask keeps them out of this mean.
            avg = Avg(size, data, activemask);
             filtered_data = avg;
            
            return true;
        }



        /// <summary>
        /// Convolves dataset with a row of integer weights chosen by derivnum and smoothnum, then
        /// divides by the matching divisor entry. The first and last endpointa outputs are filled
        /// from their neighbours.
        /// </summary>
        private void DataSmoothSg(Double[] dataset, Int32 numdat, Int32 smoothnum, Int32 derivnum, Double[] smoothdata)
        {

            Int32[,,] weights = new Int32[3, 5, 13] { { { -3, 12, 17, 12, -3,0 ,0,0,0,0,0,0,0}, 
                                                          { -2, 3, 6, 7, 6, 3, -2,0,0,0,0,0,0}, 
                                                          { -21, 14, 39, 54, 59, 54, 39, 14, -21,0,0,0,0}, 
                                                          { -36, 9, 44, 69, 84, 89, 84, 69, 44, 9, -36,0,0}, 
                                                          { -11, 0, 9, 16, 21, 24, 25, 24, 21, 16, 9, 0, -11}}, 
                                                       { { -2, -1, 0, 1, 2,0 ,0,0,0,0,0,0,0}, 
                                                          { -3, -2, -1, 0, 1, 2, 3,0,0,0,0,0,0}, 
                                                          { -4, -3, -2, -1, 0, 1, 2, 3, 4,0,0,0,0}, 
                                                          { -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5,0,0}, 
                                                          { -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6}}, 
                                                       { { 2, -1, -2, -1, 2,0 ,0,0,0,0,0,0,0}, 
                                                          { 5, 0, -3, -4, -3, 0, 5,0,0,0,0,0,0}, 
                                                          { 28, 7, -8, -17, -20, -17, -8, 7, 28,0,0,0,0}, 
                                                          { 15, 6, -1, -6, -9, -10, -9, -6, -1, 6, 15,0,0}, 
                                                          { 22, 11, 2, -5, -10, -13, -14, -13, -10, -5, 2, 11, 22}}
                                                       };
            Int32[,] divisor = new Int32[3, 5] { { 35, 21, 231, 429, 143 }, 
                                                  { 10, 28, 60, 110, 182 }, 
                                                  { 7, 42, 462, 429, 1001 } };

            // For parameters out of range nothing is written, so smoothdata keeps its previous
            // contents.
            if ((smoothnum >= 1) && (smoothnum <= 5) && (derivnum >= 0) && (derivnum <= 2))
            {
                // With smoothnum 1, five weights are used and endpointa is 2, so outputs 2 through
                // numdat-3 are convolved.
                Int32 numweights = 2 * smoothnum + 3;
                Int32 endpointa = (numweights - 1) / 2;
                Int32 startpoint = endpointa;
                Int32 endpointb = numdat - endpointa - 1;

                for (Int32 ucc = 0; ucc <= numdat - 1; ucc++)
                {
                    smoothdata[ucc] = 0.0;
                }

                for (Int32 ucc = startpoint; ucc <= endpointb; ucc++)
                {
                    for (Int32 uddc = 0; uddc <= numweights - 1; uddc++)
                    {
                        // Trace with weights[1,0] = -2,-1,0,1,2 and divisor 10: data 0,1,2,3,4 at
                        // index 2 gives (0 - 1 + 0 + 3 + 8) / 10 = 1.0.
                        smoothdata[ucc] = smoothdata[ucc] +
                                          ((double)weights[derivnum, smoothnum - 1, uddc] *
                                          dataset[ucc - endpointa + uddc]);
                    }
                    smoothdata[ucc] = smoothdata[ucc] / divisor[derivnum, smoothnum - 1];
                }

                Int32 lowendpoint = endpointa - 1;
                Int32 highendpoint = numdat - endpointa;
                // Walks outward from both ends, copying the nearest already-filled output. For
                // endpointa 2 this sets [1]←[2], [0]←[1], [n-2]←[n-3] and [n-1]←[n-2].
                for (Int32 ucc = 0; ucc <= endpointa - 1; ucc++)
                {
                    smoothdata[lowendpoint] = smoothdata[lowendpoint + 1];
                    smoothdata[highendpoint] = smoothdata[highendpoint - 1];
                    lowendpoint = lowendpoint - 1;
                    highendpoint = highendpoint + 1;
                }
            }
            
        }

         /// <summary>
         /// Masks out each active entry outside [llimit, ulimit] and overwrites it with
         /// replacementvalue. It returns false only for size below 1 or reversed limits, changing
         /// nothing in those cases.
         /// </summary>
         private bool BandFilter(Int32 size, Double llimit, Double ulimit, ref Double replacementvalue, Double[] dataarray, bool[] active)
         {
             if (size < 1)
                 return false;

             if (llimit > ulimit)
                 return false;
             Int32 filteredcount = 0;
             for (Int32 i = 0; i < size; i++)
             {
                 if (active[i] == true)
                 {
                     // The limits themselves count as inside the band; only strictly lower or
                     // higher values are rejected.
                     if ((dataarray[i] < llimit) || (dataarray[i] > ulimit))
                     {
                         active[i] = false;
                         dataarray[i] = replacementvalue;
                         filteredcount++;
                     }
                 }
                 else
                     filteredcount++;
             }

             return true;
         }

         /// <summary>
         /// Sample standard deviation of the entries whose mask is true, or of all entries when the
         /// mask is null. It returns 0 when none are active.
         /// </summary>
         private Double Stdev(Int32 size, Double[] datarray, bool[] active)
         {
             Double sum = 0.0;
             Boolean checkactive = false;
             if (active == null)
                 checkactive = true;

             Int32 activesize = 0;
             for (Int32 ucc = 0; ucc < size; ucc++)
             {
                 if ((checkactive) || (active[ucc]))
                 {
                     sum = sum + datarray[ucc];
                     activesize++;
                 }
             }

             if (activesize == 0)
                 return 0.0;

             // Example: active values 1, 2, 3 give a mean of 2, a squared-deviation sum of 2, and
             // sqrt(2/2) = 1.
             Double avg = sum / activesize;

             activesize = 0;
             Double ssq = 0.0;
             for (Int32 ucc = 0; ucc < size; ucc++)
             {
                 if ((checkactive) || active[ucc])
                 {
                     ssq = ssq + (datarray[ucc] - avg) * (datarray[ucc] - avg);
                     activesize++;
                 }
             }

             // Divides by the active count minus one. With exactly one active entry this is 0/0,
             // giving NaN, which fails the callers' NEARZERO check, so they skip their band step.
             Double stdev = Math.Sqrt(ssq / (activesize - 1));

             return stdev;
         }

         /// <summary>
         /// Mean over the same mask rule as Stdev; it returns 0.0 when no entry is active.
         /// </summary>
         private Double Avg(Int32 size, Double[] datarray, bool[] active)
         {
             Double sum = 0.0;
             Boolean checkactive = false;
             if (active == null)
                 checkactive = true;

             Int32 activesize = 0;
             for (Int32 ucc = 0; ucc < size; ucc++)
             {
                 if ((checkactive) || (active[ucc]))
                 {
                     activesize++;
                     sum = sum + datarray[ucc];
                 }
             }

             if (activesize != 0)
                 return (sum) / (activesize);

             return 0.0;
         }
        
    }
}
