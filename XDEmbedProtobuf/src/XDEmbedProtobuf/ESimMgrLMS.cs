using System.Net;
using NordeRio;
using XdLaserComm;

namespace XDEmbedProtobuf
{
    /// <summary>
    /// Joins the embedded laser (XdLaserNew) to the host's CSimManager: its realtime packets go to
    /// the ESimTaskLMS this manager creates.
    /// </summary>
    public class ESimMgrLMS : CSimManager
    {
        /// <summary>
        /// The laser listens on port 1000.
        /// </summary>
        private const int LaserPort = 1000;

        private readonly XdLaserNew xdLaser;
        private readonly Housekeeping m_hskp;
        private int serialNo = -1;

        public ESimMgrLMS() : base()
        {
            this.xdLaser = new XdLaserNew();
            // Every realtime packet goes to the task's recorder once CreateSimTask has set it.
            this.xdLaser.OutputRealtimeData = data => this.transferRealtimeData?.Invoke(data);
            this.m_hskp = new Housekeeping { PLaserParam = new LaserCNF() };
        }

        protected override bool Init(string szIP)
        {
            if (!xdLaser.ConnectAsync(new IPEndPoint(IPAddress.Parse(szIP), LaserPort)).Result)
            {
                return false;
            }
            serialNo = xdLaser.GetSerialNumberAsync().Result;
            return xdLaser.GetErrCode() == ErrorCode.Successful;
        }

        protected override void Quit()
        {
            xdLaser.Disconnect();
        }

        protected override bool HotReset()
        {
            xdLaser.ResetLaser();
            return true;
        }

        protected override string ReadSerialFromDevice()
        {
            // -1 is the laser's "no serial" answer.
            return serialNo < 0 ? string.Empty : serialNo.ToString();
        }

        public override void RestartDataTransfer()
        {
            xdLaser.TransferData(true);
        }

        public override void StopDataTransfer()
        {
            xdLaser.TransferData(false);
        }

        protected override CSimTask CreateSubTask()
        {
            ESimTaskLMS task = new ESimTaskLMS();
            task.SetHousekeeping(m_hskp);
            return task;
        }

        /// <summary>
        /// Hands the task's environment to the laser: the dead path, and the static sensor values
        /// the compensation does not take from the laser's own sensors.
        /// </summary>
        protected override void WindUpSetting()
        {
            Settings settings = this.SimTask.Settings;
            xdLaser.SetDeadPath((float)settings.DeadPathDist);
            StaticSensors sensors = new StaticSensors
            {
                AirTemp = (float)settings.AirTemperature,
                AirPress = (float)settings.AirPressure,
                Humidity = (float)settings.RelHumidity,
                MatTemp1 = (float)settings.MatTemperature,
                MatTemp2 = (float)settings.MatTemperature_II,
                MatTemp3 = (float)settings.MatTemperature_III,
            };
            xdLaser.PickStaticSensors(settings.WaveComp, settings.MaterialComp, settings.Option_Humidity, sensors);
            xdLaser.ActiveWeatherStation(sensors);
        }
    }
}
