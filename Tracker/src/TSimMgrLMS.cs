/*
 * Drives a laser tracker through an APIDevice connection and feeds its live readings to the
 * simulation framework. Init connects and then polls IsConnected for up to 20 seconds; the device
 * answers task completions through ConnectCallback, which stores the latest TASK_RESULT under a
 * lock and, on warm-up, flags the TSimTaskLMS sub-task and starts rate-filter measurement.
 * CreateStreamProc runs a long-lived task that repeatedly reads REALTIME_INFO under mobject, keeps
 * the last copy in realTimeInfo and passes it to transferRealtimeData subscribers until streamCts
 * is cancelled. The remaining methods set the tracker's environment values, run sigma
 * measurements, switch modes, read the serial number and offer to close other processes found from
 * a list of paths.
 */
using APITrackerWrapper;
using System;
using System.Threading;
using NordeRio;
using TorsaTec;
using XWindriver;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace Tracker
{
    public partial class TSimMgrLMS : NordeRio.CSimManager
    {
        /// <summary>
        /// Gets or sets the other application path.
        /// </summary>
        public List<string> OtherAppPath{ get; private set; } = new List<string>();
        Stack<int> taskResIDStack = new Stack<int>();
        /// <summary>
        /// Inits the specified ip.
        /// </summary>
        /// <param name="gszIP">The gsz ip.</param>
        /// <returns></returns>
        protected override bool Init(string gszIP)
        {


            // The module object is created before connecting and is otherwise kept only in this
            // field.
            pWinnerDriverModule = new TWinnerModule();
            short sRet = -1;
            maPIDevice = new APIDevice();
            int mdwChannelsNumber = 0;
            CallBackDelegate mCallback = new CallBackDelegate(ConnectCallback);
            IntPtr mpChannelList = System.IntPtr.Zero;//Channel address ID pointer

            // A return code of 0 counts as success (see the check after the wait loop); the code
            // is only tested after the connection wait below has finished.
            sRet = (short)maPIDevice.Connect(null, mdwChannelsNumber, mCallback, mpChannelList, gszIP);//Tracker and Simulator share the same connection channel
            bool isConnectedTrack = true;

            Stopwatch st = new Stopwatch();
            int timeoutlimit = 20;
            TimeSpan timeout = new TimeSpan(0, 0, timeoutlimit);

            st.Start();
            // isConnectedTrack is true while the device still reports not connected. An exception
            // from IsConnected is logged and polling continues, so only the 20-second stopwatch
            // limit ends a wait that never connects, returning false.
            while (isConnectedTrack)
            {
                try
                {
                    isConnectedTrack = !maPIDevice.IsConnected();

                }
                catch (Exception ep)
                {
                    Console.WriteLine(ep);
                }
                if (st.Elapsed > timeout)
                {
                    return false;
                }
                Thread.Sleep(100);
            }
            // Even when the link came up, a non-zero code from Connect makes Init fail.
            if (sRet != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Connections the callback.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="pvoid">The pvoid.</param>
        private void ConnectCallback(IntPtr param, IntPtr pvoid)
        {

            // Copies the native structure that param points to into a managed TASK_RESULT before
            // any field is read.
            TASK_RESULT taskRes  = (TASK_RESULT)Marshal.PtrToStructure(param, typeof(TASK_RESULT));
            // m_lckTaskRes guards the taskResult field, which TaskResult exposes to other threads.
            lock (m_lckTaskRes)
            {
                //Set element  
                taskResult = new TASK_RESULT
                {
                    dwSize = taskRes.dwSize,
                    iTaskID = taskRes.iTaskID,
                    bSuccess = taskRes.bSuccess,
                    iErrorCode = taskRes.iErrorCode,
                    iResult1 = taskRes.iResult1,
                    iResult2 = taskRes.iResult2,
                    fv3 = taskRes.fv3
                };
            }
            int iTaskID = taskRes.iTaskID;

            if (iTaskID == 3)//Warm up 
            {
                ((TSimTaskLMS)base.SimTask).hasWarmUp = true;
                // Runs on the callback's thread; the sub-task must already be a TSimTaskLMS,
                // because the cast above throws otherwise.
                maPIDevice.StartRateFilterMeasure(300, false);
            }

        }

        /// <summary>
        /// Quits this instance.
        /// </summary>
        protected override void Quit()
        {
            if (rtTimer != null)
            {
                rtTimer = null;
            }
            // disconn keeps the Disconnect return code, or -1 when there is no device to
            // disconnect.
            disconn = (short)(maPIDevice?.Disconnect() ?? -1);
            // Called after Disconnect; the device, timer and streaming task references are cleared
            // so a later Init builds new ones.
            APIDevice.ReleaseObject();
            maPIDevice = null;
            getDatatask = null;
        }
        /// <summary>
        /// Reset Tracker Without connecting to Tracker again.
        /// </summary>
        /// <returns></returns>
        protected override bool HotReset()
        {
            // Moves the sub-task's origin to its latest filtered, transformed point without
            // touching the connection; the result is always true.
            bool bRet = true;
            (base.SimTask as TSimTaskLMS)?.SetOriginalOffset();
            return bRet;
        }
        bool admauto = true;

        /// <summary>
        /// Start the subTask thread in base class.
        /// </summary>
        /// <param name="interval"></param>
        private void CreateStreamProc(int interval)
        {
            // A stream whose token is still live is left running, so repeated starts never create
            // a second reader task.
            if (streamCts != null && !streamCts.IsCancellationRequested)
            {
                return;
            }

            // The lambda captures this source in cts, so it keeps watching the token it was
            // started with even after streamCts is replaced by a later start.
            CancellationTokenSource cts = streamCts = new CancellationTokenSource();
            getDatatask = new Task(() =>
            {
                DateTime st = DateTime.Now;
                // Waits at most 5 seconds for the connection; on timeout it cancels its own token,
                // so the read loop below never runs.
                while (!maPIDevice.IsConnected())
                {
                    if ((DateTime.Now - st).TotalMilliseconds > 5000)
                    {
                        cts.Cancel();
                        break;
                    }
                    Thread.Sleep(100);
                }

                while (!cts.IsCancellationRequested)//Unless cancel
                {
                    // Each pass reads under mobject and then hands the struct to subscribers, whose
                    // exceptions are logged so the loop keeps running; the 1 ms sleep keeps the loop
                    // from spinning.
                    GetRtData(null);
                    try
                    {
                        transferRealtimeData?.Invoke(realTimeInfo);
                    }
                    catch (Exception ep)
                    {
                        Console.WriteLine(ep);
                    }
                    Thread.Sleep(1);
                }
            }, streamCts.Token, TaskCreationOptions.LongRunning);
            // LongRunning asks the scheduler for a dedicated thread, because the loop only ends on
            // cancellation.
            getDatatask.Start();
        }
        /// <summary>
        /// Gets the rt data.
        /// </summary>
        /// <param name="rtInfo">The rt information.</param>
        /// <returns></returns>
        public int GetRTData(ref REALTIME_INFO rtInfo)
        {
            
            // Called directly it bypasses the mobject lock that GetRtData takes around the same
            // device call.
            return maPIDevice.GetRTData(ref rtInfo);
        }
        public REALTIME_INFO RealTimeInfo { get { return realTimeInfo; } }
        /// <summary>
        /// Reads into a local under mobject and assigns realTimeInfo only after the call returns,
        /// so RealTimeInfo keeps the previous reading until a read has finished.
        /// </summary>
        private void GetRtData(object sender)
        {
            REALTIME_INFO info = default(REALTIME_INFO);
            int rt =- 1;
            lock (mobject)
            {
                rt = GetRTData(ref info);
            }
            realTimeInfo = info;
        }
        /// <summary>
        /// Homes the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void Home(int index = 0)
        {
            // After homing, admauto (true) is passed by reference to ADMAutoSet and IFM
            // availability is queried into a local.
            maPIDevice.Home(index);
            maPIDevice.ADMAutoSet(ref admauto);
            bool iFMAvailable = false;
            maPIDevice.IsIFMAvailable(ref iFMAvailable);
        }
        protected override void WindUpSetting()
        {
            float pressure = 760f;
            float temperature = 20f;
            float humidity = 50f;
            bool environmentChangeAutoEnabled = true;

            // With WaveComp non-zero or humidity option set, the device gets fixed 760/20/50
            // values with automatic environment updates on, and the task settings are left
            // unchanged.
            if(base.SimTask.Settings.WaveComp!=0||base.SimTask.Settings.Option_Humidity)
            {
                maPIDevice.SetEnvironment(pressure, temperature, humidity, environmentChangeAutoEnabled, 5000);
            }
            else
            {
                // Out-of-range settings are overwritten in the task's Settings, not just for this
                // call: pressure outside 580–800 becomes 760, temperature outside 5–45 becomes 20,
                // and humidity outside 1–100 becomes 50. For example, AirPressure 900 is stored
                // back as 760 before SetEnvironment runs.
                if (base.SimTask.Settings.AirPressure >= 800 || base.SimTask.Settings.AirPressure <= 580)
                {
                    base.SimTask.Settings.AirPressure = pressure;
                }
                if (base.SimTask.Settings.AirTemperature >= 45 || base.SimTask.Settings.AirTemperature <= 5)
                {
                    base.SimTask.Settings.AirTemperature = temperature;
                }
                if (base.SimTask.Settings.RelHumidity <= 1 || base.SimTask.Settings.RelHumidity >= 100)
                {
                    base.SimTask.Settings.RelHumidity = humidity;
                }
                maPIDevice.SetEnvironment((float)base.SimTask.Settings.AirPressure, (float)base.SimTask.Settings.AirTemperature, (float)base.SimTask.Settings.RelHumidity, true, 5000);
            }
        }

        public void SetStaticEnvironment(float airt,float airp,float mat)
        {
            // Fixed values with automatic updates off: the humidity stays at the latest reading,
            // the material temperature goes to the task's settings.
            base.SimTask.Settings.MatTemperature = mat;
            // The parameters arrive as temperature then pressure, but SetEnvironment takes
            // pressure first, so airp and airt are passed in swapped order here.
            maPIDevice.SetEnvironment(airp, airt, realTimeInfo.Air_Humidity, false, 5000);
        }

        public override void SetTrackerEnvironmentWhenStartSampling(bool flag)
        {
            // The base handler runs first. Then false freezes the current realtime readings with
            // automatic updates off, and true restores the 760/20/50 values with automatic updates
            // on.
            base.SetTrackerEnvironmentWhenStartSampling(flag);
            if (!flag)
            {
                maPIDevice.SetEnvironment(realTimeInfo.Air_Pressure, realTimeInfo.Air_Temperature, realTimeInfo.Air_Humidity, false, 5000);
            }
            else
            {
                maPIDevice.SetEnvironment(760f, 20f, 50f, true, 5000);
            }
        }
        /// <summary>
        /// Configs the specified full file path.
        /// </summary>
        /// <param name="fullFilePath">The full file path.</param>
        /// <returns></returns>
        public override LaserCNF Config(string fullFilePath)
        {
            // Returns a new default LaserCNF whatever path is given; the file is not read.
            return new LaserCNF();
        }

        /// <summary>
        /// Reads the serial from device.
        /// </summary>
        /// <returns></returns>
        protected override string ReadSerialFromDevice()
        {
            string serialnum = string.Empty;
            // The file is looked up relative to the current working directory; when it is missing
            // the serial is an empty string.
            if (File.Exists("ngtcker.ini"))
            {
                using (FileStream fileStream = new FileStream("ngtcker.ini", FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(fileStream))
                    {
                        // The first line is split on tabs and single spaces, and each repeated
                        // separator adds an empty field to the count. For "a b c d S1" the result
                        // is "S1". A line with fewer than five fields throws
                        // IndexOutOfRangeException, and an empty file makes ReadLine return null.
                        serialnum = reader.ReadLine().Split('\t', ' ')[4];
                        reader.Close();
                        fileStream.Close();
                        return serialnum;
                    }
                }
            }
            return serialnum;
        }
        /// <summary>
        /// Gets the model number.
        /// </summary>
        /// <returns></returns>
        public override string GetModelNumber()
        {
            return "3D";
        }
        protected override void SetLaserMode(int nLaserMode)
        {
            base.SetLaserMode(nLaserMode);
        }

        public override bool IsDualLevelPresent()
        {
            return base.IsDualLevelPresent();
        }


        /// <summary>
        /// Starts the sigma measurement.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="sigma">The sigma.</param>
        public void StartSigmaMeasurement(ulong time, int sigma)
        {
            SigmaCallback sigmaCallback = delegate (string str)
            {
                Console.WriteLine("Received:" + str);
            };
            // The delegate is stored in a field so it stays reachable while native code holds the
            // function pointer made from it; a collected delegate would leave that pointer
            // dangling.
            sigmaCallbackRef = sigmaCallback;
            IntPtr p = Marshal.GetFunctionPointerForDelegate(sigmaCallback);
            Console.WriteLine("start");
            maPIDevice.StartSigmaMeasure(time, p, sigma);
        }
        /// <summary>
        /// Gets the sigma measurement.
        /// </summary>
        /// <returns></returns>
        public D_VECTOR3 GetSigmaMeasurement()
        {
            // The measurement is stopped before its result is read.
            maPIDevice.StopMeasure();
            D_VECTOR3 point = new D_VECTOR3();
            bool done = false;
            bool sigma = false;
            double probeOffset = 0, bearingAngle = 0, toolAngle = 0;
            maPIDevice.GetSigmaMeasurement(ref point, ref done, ref sigma, ref probeOffset, ref bearingAngle, ref toolAngle);
            Console.WriteLine("bDone: "+done.ToString());
            // Swaps x and y to match the axis order used by RealTime_PreProcessing_Coordinate
            // before the point is mapped into the user frame. PointWithinCoordinate needs the
            // task's vectorsMathLib, which Initpoint creates only while coordinate transformation
            // is active.
            double g = 0.0f;
            g = point.y;
            point.y = point.x;
            point.x = g;
            return (base.SimTask as TSimTaskLMS).PointWithinCoordinate(point);
        }
        /// <summary>
        /// Gets the task result.
        /// </summary>
        /// <value>
        /// The task result.
        /// </value>
        public TASK_RESULT TaskResult { get { return taskResult; } }

        public void GetTheProcesses()
        {
            Process[] proc = Process.GetProcesses();
            List<Process> RelatedApps = new List<Process>();
            List<string> RelatedAppPaths = GetAllTheAppPath(true);
            List<string> RelatedAppPaths_All = OtherAppPath;
            string sProcesslist = string.Empty;
            // Each process's main module path is lowercased and compared by exact string match
            // with both path lists, so entries match only when they are full lowercase paths.
            foreach (Process proce in proc)
            {
                string sRelatedAppPaths_All = string.Empty;
                try
                {
                    // Reading MainModule throws for processes that cannot be inspected or have
                    // already exited; those processes are skipped.
                    sRelatedAppPaths_All = proce.MainModule.FileName.ToLower();
                }
                catch
                {
                    continue;
                }

                if (RelatedAppPaths.Contains(sRelatedAppPaths_All) || RelatedAppPaths_All.Contains(sRelatedAppPaths_All))
                {
                    RelatedApps.Add(proce);
                    sProcesslist += proce.MainModule.ModuleName + "\r\n";
                }
            }
            if (RelatedApps.Count == 0)
            {
                return;
            }
            else
            {
                // The prompt defaults to No; only Yes kills every matched process, and the titles
                // come from application resources.
                if (MessageBox.Show(Application.Current.FindResource("DetectApps").ToString() + "\r\n" + sProcesslist, Application.Current.FindResource("TrackerDiagTool").ToString(),
                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    foreach (Process relatedApp in RelatedApps)
                    {
                        relatedApp.Kill();
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// If the task is canceled the we manually open it.
        /// </summary>
        public override void RestartDataTransfer()
        {
            // Has no effect while a stream is still live, because CreateStreamProc returns early
            // in that case.
            CreateStreamProc(1);
        }

        public override void StopDataTransfer()
        {
            // The read loop stops after its current pass; a later RestartDataTransfer can then
            // start a new stream.
            streamCts?.Cancel();
        }
        /// <summary>
        /// Creates the sub task.
        /// </summary>
        /// <returns></returns>
        protected override CSimTask CreateSubTask()
        {
            // Other code here casts base.SimTask to TSimTaskLMS, so that cast depends on this
            // factory.
            return new TSimTaskLMS();
        }

        /// <summary>
        /// Switches to position.
        /// </summary>
        public void SwitchToPosition()
        {
            maPIDevice.SwitchToPosition();
        }

        /// <summary>
        /// Switches to track.
        /// </summary>
        public void SwitchToTrack()
        {
            maPIDevice.SwitchToTrack();
        }

        XWindriver.CWinnerModule pWinnerDriverModule;
        int m_nLaserMode;
        short disconn = -1;
        /// <summary>
        /// Serializes GetRTData calls made from the streaming task.
        /// </summary>
        object mobject = new object();

        /// <summary>
        /// Null until the first stream starts; a cancelled source allows CreateStreamProc to start
        /// again.
        /// </summary>
        CancellationTokenSource streamCts ;
        APIDevice maPIDevice;
        REALTIME_INFO realTimeInfo = default(REALTIME_INFO);
        Timer rtTimer = null;
        private uint dwActualChannelsNumber = 35;
        object m_lckTaskRes = new object();
        TASK_RESULT taskResult = default(TASK_RESULT);

        Task getDatatask = null;
        private delegate void SigmaCallback(string str);
        SigmaCallback sigmaCallbackRef;
        public TSimMgrLMS() : base()
        {
        }
    }
}
