/*
 * Drives the laser through the base manager's overrides, owning one command object, one frame
 * processor and one UDP channel that Init links together before connecting. The constructor routes
 * decoded realtime data to the current task and the serial-number reply to GetSerialNo, which
 * starts realtime transfer. The usual order is therefore Init, then Config to request the serial,
 * after which data flows until StopDataTransfer or Quit.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using Google.Protobuf;
using XDDataModel;
using NordeRio;
using XWindriver;

namespace XDLaserProtoBuf
{
    public class PSimMgrLMS : CSimManager
    {
        CWinnerModule pWinnerDriverModule;
        
        XDCommand xDCommand;
        DataProcessingLayer dataProcess;
        UdpComm udpComm;

        public PSimMgrLMS() : base()
        {
            this.xDCommand = new XDCommand();
            this.dataProcess = new DataProcessingLayer();
            this.udpComm = new UdpComm();

            this.dataProcess.UpdateSerialNo += GetSerialNo; // 获取激光器序列号
            // Each decoded realtime frame goes to the current task's recorder.
            this.dataProcess.UpdateHouseKeeping += house => this.transferRealtimeData?.Invoke(house);
        }

        protected override bool Init(string szIP)
        {
            pWinnerDriverModule = new CWinnerModule();

            this.dataProcess.GetUdpComObject(this.udpComm);
            this.xDCommand.GetDataProcessObject(this.dataProcess);
            this.xDCommand.GetUdpComObject(this.udpComm);          

            bool ifConnected = false;
            // The laser is asked to connect, on a separate task, only when the connect call yields
            // 0. Init then spins for up to 10 seconds until the Connect response sets the flag,
            // returning false on timeout or on a failed connect.
            if (xDCommand.Connect(szIP, null).Result == 0)
            {
                Task.Run(() =>
                {
                    this.xDCommand.SendConnectLaserCmd(false);
                });

                
                Stopwatch watch = new Stopwatch();
                int timeout = 10;//设置超时查找时间
                TimeSpan ts = new TimeSpan(0, 0, timeout);
                watch.Start();
                while (watch.Elapsed < ts)
                {
                    ifConnected = dataProcess.IsConnected();
                    if (ifConnected) break;
                }
                watch.Stop();
            }
            return ifConnected;
        }

        protected override void Quit()
        {
            // The one-second spin sits between queuing the stop command and DisConnect; closing
            // the socket ends UdpComm's send loop, and frames still queued then stay unsent.
            this.xDCommand.SendStopRTDCmd();
            Stopwatch watch = new Stopwatch();
            int timeout = 1;//设置超时查找时间
            TimeSpan ts = new TimeSpan(0, 0, timeout);
            watch.Start();
            while (watch.Elapsed < ts)
            {
            }
            udpComm.DisConnect();
        }

        public override LaserCNF Config(string fullFilePath)
        {
            LaserCNF T = new LaserCNF();
            // Only requests the serial number and returns a default LaserCNF; the reply arrives
            // later through GetSerialNo.
            this.xDCommand.SendGetSerialNumCmd(1u);
            return T;
        }

        protected override string ReadSerialFromDevice()
        {
            return pWinnerDriverModule.Header.Serial.ToString();
        }

        public override string GetModelNumber()
        {

            return "T6D";
        }

        public void GetSerialNo(uint serialno)
        {
            // The serial is stored as a short, so values above 32767 wrap: 40000 becomes −25536.
            this.pWinnerDriverModule.Header.Serial = (short)serialno;
            this.pWinnerDriverModule.Header.Model = 3;
            // Realtime transfer starts once the serial reply has arrived, not when Config returns.
            this.xDCommand.SendStartRTDCmd();

        }

        public override void RestartDataTransfer()
        {
            this.xDCommand.SendStartRTDCmd();
        }

        public override void StopDataTransfer()
        {
            this.xDCommand.SendStopRTDCmd();
        }

        /// <summary>
        /// Hands the task's environment to the laser: the dead path, and its weather station active
        /// when the wave compensation takes the laser's sensors, inactive when it is entered by hand.
        /// </summary>
        protected override void WindUpSetting()
        {
            this.xDCommand.SendSetDeadPathCmd((float)this.SimTask.Settings.DeadPathDist);
            this.xDCommand.SendActiveWeatherStationCmd(this.SimTask.Settings.WaveComp == 0 ? 0u : 1u, 0u);
        }

        protected override CSimTask CreateSubTask()
        {
            return new PSimTaskLMS();
        }

        protected override bool HotReset()
        {
            // Returns true as soon as the reset command is queued, without waiting for any reply.
            this.xDCommand.SendResetLaserCmd(1u);
            return true;
        }
    }


}
