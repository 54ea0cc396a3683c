using APITrackerWrapper;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using TorsaTec;

namespace Tracker
{
    /// <summary>
    /// Handle As3000 connect.
    /// </summary>
    public class TrackerConnect
    {
        /// <summary>
        /// Returns the stored reading; it stays default until the field is assigned.
        /// </summary>
        public REALTIME_INFO RealTimeInfo { get { return realTimeInfo; } }
        /// <summary>
        /// Judge whether a string is ip.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        static bool IsIP(string ip)
        {

            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
        }
        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public short Connect(string ip, APITrackerWrapper.CallBackDelegate callback)
        {
            IsIP(ip);
            maPIDevice = new APIDevice();
            int mdwChannelsNumber = 0;
            IntPtr mpChannelList = IntPtr.Zero;
            // Zero channels and a null channel list are passed; the tracker and the simulator are
            // both reached through this one call, told apart by the address.
            int miRet = maPIDevice.Connect(null, mdwChannelsNumber, callback, mpChannelList, ip);//Tracker and Simulator share the same connection channel

            // The device status is narrowed to short for callers.
            return ((short)miRet);
        }
        /// <summary>
        /// Execute homing.
        /// </summary>
        /// <param name="x"></param>
        public void Home(int x = 0)
        {
            maPIDevice.Home(x);
        }

        /// <summary>
        /// start getting data
        /// </summary>
        /// <param name="interval"></param>
        public void StartStream(int interval)
        {
            // Interval is in milliseconds, as System.Timers.Timer expects, and Elapsed is raised
            // on a thread pool thread.
            getDataTimer = new System.Timers.Timer();
            getDataTimer.Interval = interval;
            getDataTimer.Elapsed += RtTimer_Elapsed;
            getDataTimer.Start();
        }
        private System.Timers.Timer getDataTimer;

        /// <summary>
        /// Gets the rt data.
        /// </summary>
        /// <param name="rtInfo">The rt information.</param>
        /// <returns></returns>
        public int GetRTData(ref REALTIME_INFO rtInfo)
        {
            return maPIDevice.GetRTData(ref rtInfo);
        }
        REALTIME_INFO realTimeInfo;

        private bool isConnected = true;

        CancellationTokenSource m_ctsUpdateRT;
        private void RtTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            GetRTData(ref realTimeInfo);
        }

        TorsaTec.CSimMgrLMS cSimMgrLMS;
        APIDevice maPIDevice;

    }

}
