// A plain stand-in for the embedded protobuf laser that XDEmbedProtobuf (XdLaserNew) talks
// to; not the real device. It binds one loopback address, port 1000, answers each CtrlCmd with a
// Response from that address and port, and after TransferStart streams RealtimeData of the chosen
// type, computed from a position it moves. It keeps what the set commands send and answers the
// get commands from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Google.Protobuf;
using XdLaserComm;

namespace EmbeddedLaserStub
{
    public class StubLaser : IDisposable
    {
        public const int Port = 1000;
        /// <summary>Milliseconds between two realtime packets.</summary>
        public const int Cycle = 8;

        private readonly UdpClient udp;
        private readonly object sendLock = new object();
        private readonly DateTime started = DateTime.UtcNow;
        private List<byte[]> incomingPages = new List<byte[]>();
        private IPEndPoint streamTo;
        private volatile bool streaming;
        private volatile bool running = true;

        public int SerialNumber { get; set; } = 60123;
        public XdLaserMode Mode { get; set; } = XdLaserMode.Xd6D;
        /// <summary>Range state reported for every axis of the processed data.</summary>
        public RangeStatus Range { get; set; } = RangeStatus.Within;
        /// <summary>Where the position goes each cycle.</summary>
        public double Step { get; set; } = 0.5;
        public double Position { get; private set; } = 1000.0;
        /// <summary>Packets streamed so far; the unfiltered values jitter by ±0.2 from one to the next.</summary>
        public int Packets { get; private set; }

        public float DeadPath { get; private set; }
        public StaticSensors Sensors { get; private set; }
        /// <summary>Set by SetRtDataType, or here as on the laser's own panel.</summary>
        public RealtimeDataType RtDataType { get; set; }
        public Metrics Metric { get; private set; }
        public float MatCoeff { get; private set; }
        public AngularUnit AngleUnit { get; private set; }
        public uint[] IniParam { get; private set; } = new uint[11];
        public bool IniSaved { get; private set; }
        public List<byte[]> ConfigPages { get; private set; }
        public IpParams Ip { get; private set; }

        public StubLaser(IPAddress address)
        {
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("the stand-in binds loopback addresses only");
            }
            udp = new UdpClient(new IPEndPoint(address, Port));
            byte[] a = address.GetAddressBytes();
            Ip = new IpParams { Addr1 = a[0], Addr2 = a[1], Addr3 = a[2], Addr4 = a[3], Submask1 = 255, Submask2 = 0, Submask3 = 0, Submask4 = 0 };
            Factory();
            new Thread(Receive) { IsBackground = true }.Start();
            new Thread(Stream) { IsBackground = true }.Start();
        }

        /// <summary>The settings a ResetLaser returns to.</summary>
        private void Factory()
        {
            DeadPath = 0f;
            Sensors = new StaticSensors();
            RtDataType = RealtimeDataType.Processed;
            Metric = Metrics.Metric;
            MatCoeff = 11.7f;
            AngleUnit = AngularUnit.Arcsec;
            ConfigPages = new List<byte[]> { Encoding.ASCII.GetBytes("[Laser]\r\nModel=XD6D\r\n"), Encoding.ASCII.GetBytes("[Filter]\r\nWindow=50\r\n") };
        }

        private void Receive()
        {
            while (running)
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] frame = udp.Receive(ref from);
                    if (frame.Length <= 6 || BitConverter.ToUInt16(frame, 0) != 0x9756 || BitConverter.ToUInt16(frame, 2) != frame.Length - 6
                        || BitConverter.ToUInt16(frame, 4) != (ushort)frame.Skip(6).Sum(b => b))
                    {
                        continue;
                    }
                    Send(Answer(CtrlCmd.Parser.ParseFrom(frame, 6, frame.Length - 6), from), from);
                }
                catch (Exception)
                {
                    // A closed socket ends the loop; a bad datagram is dropped.
                }
            }
        }

        private Response Answer(CtrlCmd cmd, IPEndPoint from)
        {
            Response resp = new Response { MsgType = XdMsgType.XdCmdResponse, CmdID = cmd.CmdID, ErrCode = ErrorCode.Successful };
            switch (cmd.CmdID)
            {
                case CtrlCmdID.Connect: break;
                case CtrlCmdID.GetSerialNum: resp.SerialNum = SerialNumber; break;
                case CtrlCmdID.GetFwVersion: resp.FwVersion = new FirmwareVersion { Ver1 = 2, Ver2 = 1, Ver3 = 0, Ver4 = 7 }; break;
                case CtrlCmdID.GetMode: resp.Mode = Mode; break;
                case CtrlCmdID.TransferData:
                    streamTo = from;
                    streaming = cmd.TransferStart;
                    break;
                case CtrlCmdID.ResetLaser: Factory(); break;
                case CtrlCmdID.SetDeadpath:
                    if (cmd.Deadpath < 0f) resp.ErrCode = ErrorCode.ParamInvaild;
                    else DeadPath = cmd.Deadpath;
                    break;
                case CtrlCmdID.ActiveWeatherStation: Sensors = cmd.StaticSensors ?? new StaticSensors(); break;
                case CtrlCmdID.SetRtDataType: RtDataType = cmd.RtDataType; break;
                case CtrlCmdID.DownloadIniParam:
                    IniParam = cmd.DownloadIniContent.ToArray();
                    IniSaved = false;
                    break;
                case CtrlCmdID.UploadIniParam: resp.UploadIniParam.Add(IniParam); break;
                case CtrlCmdID.SaveIniParam: IniSaved = true; break;
                case CtrlCmdID.DownloadConfig:
                    // Pages come one a command; the last one replaces the stored set.
                    incomingPages.Add(cmd.DownloadConfigContent.ConfigStr.ToByteArray());
                    if (cmd.DownloadConfigContent.IsLastPage)
                    {
                        ConfigPages = incomingPages;
                        incomingPages = new List<byte[]>();
                    }
                    break;
                case CtrlCmdID.UploadConfig:
                    int page = (int)cmd.UploadConfigPageNumber;
                    resp.UploadConfigContent = new ConfigContent { IsLastPage = page >= ConfigPages.Count - 1, ConfigStr = ByteString.Empty };
                    if (page < ConfigPages.Count) resp.UploadConfigContent.ConfigStr = ByteString.CopyFrom(ConfigPages[page]);
                    else resp.ErrCode = ErrorCode.ConfigHasNoMorePage;
                    break;
                case CtrlCmdID.SetIpaddr:
                    // Kept for the next start; this socket stays where it is.
                    Ip = cmd.SetIp;
                    resp.GetSetIp = Ip;
                    break;
                case CtrlCmdID.GetIpaddr: resp.GetSetIp = Ip; break;
                case CtrlCmdID.SetMetrics: Metric = cmd.XdMetric; break;
                case CtrlCmdID.SetCoefficient: MatCoeff = cmd.MatCoeff; break;
                case CtrlCmdID.SetAngularUnit: AngleUnit = cmd.AngleUnit; break;
                case CtrlCmdID.Disconnect: streaming = false; break;
                default: resp.ErrCode = ErrorCode.CmdNotSupport; break;
            }
            return resp;
        }

        private void Stream()
        {
            while (running)
            {
                Thread.Sleep(Cycle);
                if (!streaming || RtDataType == RealtimeDataType.None)
                {
                    continue;
                }
                Position += Step;
                Packets++;
                double ms = (DateTime.UtcNow - started).TotalMilliseconds;
                RealtimeData data = new RealtimeData { MsgType = XdMsgType.XdRealtimeData };
                if (RtDataType == RealtimeDataType.Raw)
                {
                    data.RXdData = RawSample(ms);
                }
                else
                {
                    data.PXdData = ProcessedSample(ms, RtDataType == RealtimeDataType.ProcessedWithFilter);
                }
                try
                {
                    Send(data, streamTo);
                }
                catch (Exception)
                {
                    streaming = false;
                }
            }
        }

        /// <summary>A static value the host sent, else the laser's own sensor.</summary>
        private float Sensor(bool isStatic, float value, float own) => isStatic ? value : own;

        private ProcessedData ProcessedSample(double ms, bool filtered)
        {
            StaticSensors s = Sensors;
            float noise = Packets % 2 == 0 ? 0.2f : -0.2f;
            ProcessedData p = new ProcessedData
            {
                PXd3D = new Xd3dProcessed
                {
                    Timestamp = ms,
                    XdMetric = Metric,
                    RtData = new RtProcData
                    {
                        LaserPos = Position + noise, LaserStatus = RtProcData.Types.XdLaserStatus.LaserNormal, LaserInt = 80f,
                        PosRange = Range, LatchedPos = Position, TubeTemp = 30f, NoseTemp = 25f, BracketTemp = 22f, BaseTemp = 21f,
                        StraightnessXX = 1.5f, StraightnessYY = -0.5f, StraightnessInt = 60f, StrXXRange = Range, StrYYRange = Range,
                    },
                },
                PXdTemp = new XdTempProcessed
                {
                    AirTemp = Sensor(s.HasAirTemp, s.AirTemp, 20.3f), Pressure = Sensor(s.HasAirPress, s.AirPress, 760.5f),
                    Humidity = Sensor(s.HasHumidity, s.Humidity, 48f), Mat1Temp = Sensor(s.HasMatTemp1, s.MatTemp1, 20.1f),
                    Mat2Temp = Sensor(s.HasMatTemp2, s.MatTemp2, 20.2f), Mat3Temp = Sensor(s.HasMatTemp3, s.MatTemp3, 20f),
                },
                PXdAngle = new XdAngleProcessed { AngleA = 3f + noise, AngleB = -2f, Intensity = 70f, AngleARange = Range, AngleBRange = Range },
                PXdLevel = new XdLevelProcessed { MeaLevel = 0.4f, RefLevel = 0.1f, MeaLevelRange = Range, RefLevelRange = Range },
            };
            if (filtered)
            {
                // The filter takes the jitter out.
                p.PXd3D.FltData = new FltProcData { LaserPos = Position, StraightnessXX = 1.5f, StraightnessYY = -0.5f, AngleA = 3f, AngleB = -2f, MeaLevel = 0.4f, RefLevel = 0.1f };
            }
            return p;
        }

        private RawData RawSample(double ms)
        {
            uint counts = (uint)(Position * 10.0);
            return new RawData
            {
                RXd3D = new Xd3dRaw
                {
                    Timestamp = (ulong)ms, AQB = counts, Sin = (int)(1000 * Math.Sin(Position)), Cos = (int)(1000 * Math.Cos(Position)),
                    Intensity = 2000, Status = 0, LatchedCounter = 0, LatchedAQB = counts, LatchedTimestamp = (uint)ms, Dutycycle = 50,
                    TubeTemp = 3000, NoseTemp = 2500, BracketTemp = 2200, BaseTemp = 2100,
                },
                RXdTemp = new XdTempRaw { AirTemp = 2030, Mat1Temp = 2010, Mat2Temp = 2020, Mat3Temp = 2000, Pressure = 76050, Humidity = 4800 },
                RXdAngle = new XdAngleRaw { AngleA = 300, AngleB = -200, Intensity = 7000 },
                RXdLevel = new XdLevelRaw { MeaLevel = 40, RefLevel = 10 },
            };
        }

        /// <summary>One datagram a message: magic 0x9756, payload length, byte sum, payload.</summary>
        private void Send(IMessage message, IPEndPoint to)
        {
            byte[] payload = message.ToByteArray();
            byte[] frame = new byte[payload.Length + 6];
            BitConverter.GetBytes((ushort)0x9756).CopyTo(frame, 0);
            BitConverter.GetBytes((ushort)payload.Length).CopyTo(frame, 2);
            BitConverter.GetBytes((ushort)payload.Sum(b => b)).CopyTo(frame, 4);
            payload.CopyTo(frame, 6);
            lock (sendLock)
            {
                udp.Send(frame, frame.Length, to);
            }
        }

        public void Dispose()
        {
            running = false;
            udp.Close();
        }
    }
}
