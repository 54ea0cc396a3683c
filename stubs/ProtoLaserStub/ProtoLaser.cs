// A plain stand-in for the protobuf laser of XDLaserProtoBuf, not the real device: it listens on
// (address, 1000) of a loopback address, answers each CtrlCmd with a Response and, while transfer is on,
// streams RealtimeData from a position it moves by a fixed step every 10 ms. It keeps the dead path and the
// weather-station state (0 inactive, 1 active, 2 auto) it is sent.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using XdLaserComm;

namespace ProtoLaserStub
{
    public sealed class ProtoLaser : IDisposable
    {
        public const ushort FrameId = 0x9756;
        public const double Step = 0.01; // mm a frame

        readonly UdpClient udp;
        readonly Thread commands, stream;
        volatile bool running = true, transfer;
        IPEndPoint host;
        double position;

        public uint Serial { get; set; } = 4321;
        public int Resets { get; private set; }
        public uint DeadPath { get; private set; }
        public uint WeatherStation { get; private set; }
        public bool Transfer => transfer;

        public ProtoLaser(string address)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 1000));
            commands = new Thread(Answer) { IsBackground = true };
            stream = new Thread(Stream) { IsBackground = true };
            commands.Start();
            stream.Start();
        }

        public static byte[] Frame(IMessage msg)
        {
            byte[] payload = msg.ToByteArray();
            byte[] frame = new byte[payload.Length + 6];
            BitConverter.GetBytes(FrameId).CopyTo(frame, 0);
            BitConverter.GetBytes((ushort)payload.Length).CopyTo(frame, 2);
            BitConverter.GetBytes((ushort)payload.Sum(b => b)).CopyTo(frame, 4);
            payload.CopyTo(frame, 6);
            return frame;
        }

        void Send(IMessage msg)
        {
            byte[] frame = Frame(msg);
            lock (udp) udp.Send(frame, frame.Length, host);
        }

        void Answer()
        {
            while (running)
            {
                IPEndPoint from = null;
                byte[] frame;
                try { frame = udp.Receive(ref from); }
                catch (Exception) { continue; }
                if (frame.Length < 6 || BitConverter.ToUInt16(frame, 0) != FrameId)
                    continue;
                host = from;
                CtrlCmd cmd = CtrlCmd.Parser.ParseFrom(frame, 6, BitConverter.ToUInt16(frame, 2));
                var reply = new Response { MsgType = XdMsgType.XdCmdResponse, CmdID = cmd.CmdID, ErrCode = 0 };
                uint first = cmd.Parameter.FirstOrDefault();
                switch (cmd.CmdID)
                {
                    case CtrlCmdID.Connect: reply.RetValue.Add(first); break;
                    case CtrlCmdID.GetSerialNum: reply.RetValue.Add(Serial); break;
                    case CtrlCmdID.TransferData: transfer = first == 1; break;
                    case CtrlCmdID.ResetLaser: position = 0; Resets++; break;
                    case CtrlCmdID.SetDeadpath: DeadPath = first; break;
                    case CtrlCmdID.ActiveWeatherStation: WeatherStation = first; break;
                }
                Send(reply);
            }
        }

        void Stream()
        {
            while (running)
            {
                Thread.Sleep(10);
                if (!transfer)
                    continue;
                position += Step;
                var rt = new RtProcData();
                rt.Laser.Add(new[] { position, 0, 80 });
                rt.Straightness.Add(new[] { 0.001, -0.002, 60 });
                var flt = new FltProcData();
                flt.Laser.Add(new[] { position, 0, 80 });
                flt.Straightness.Add(new[] { 0.001, -0.002, 60 });
                var raw = new Xd3dRaw { Status = 0 };
                raw.AQB.Add((int)(position * 1000));
                var temp = new XdTempProcessed { Humidity = 45, Pressure = 1013.25 };
                temp.Temperatue.Add(new[] { 20.5, 20.1 });
                Send(new RealtimeData
                {
                    MsgType = XdMsgType.XdRealtimeData,
                    RXdData = new RawData { RXd3D = raw },
                    PXdData = new ProcessedData { PXd3D = new Xd3dProcessed { RtData = rt, FltData = flt }, PXdTemp = temp }
                });
            }
        }

        public void Dispose()
        {
            running = false;
            udp.Close();
        }

        static void Main(string[] args)
        {
            using (new ProtoLaser(args.Length > 0 ? args[0] : "127.0.9.1"))
            {
                Console.WriteLine("protobuf laser stand-in running; Enter ends it");
                Console.ReadLine();
            }
        }
    }
}
