// A plain stand-in for the swivel checker, not the real device: a TCP server on the given loopback
// address with the command port 18301 and the realtime data port 18300. It keeps the commands it
// receives, answers only the serial-number request, and streams realtime frames whose encoder
// follows the jog commands and whose level stays where it is.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SwivelCheckStub
{
    public class StandInChecker
    {
        public const int DataPort = 18300, CommandPort = 18301;

        readonly TcpListener command_listener_, data_listener_;
        readonly uint serial_;
        readonly List<TcpClient> clients_ = new List<TcpClient>();
        volatile bool running_;
        uint time_stamp_;

        /// <summary>Commands received: the code and its payload (4 bytes, 1 for 0x20).</summary>
        public readonly List<Tuple<byte, byte[]>> Received = new List<Tuple<byte, byte[]>>();
        public volatile float Encoder;
        public float LevelArcSec = 1.5f;
        public int Level1 = 1200, Level2 = 3400;
        public byte OpMode;

        /// <summary>Serials from 27000 stream the 48-byte frame, lower ones the 36-byte frame.</summary>
        public StandInChecker(string address, uint serial = 9700)
        {
            serial_ = serial;
            command_listener_ = new TcpListener(IPAddress.Parse(address), CommandPort);
            data_listener_ = new TcpListener(IPAddress.Parse(address), DataPort);
        }

        public void Start()
        {
            running_ = true;
            foreach (var listener in new[] { command_listener_, data_listener_ })
            {
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
            }
            Run(() => Accept(command_listener_, ServeCommands));
            Run(() => Accept(data_listener_, StreamFrames));
        }

        public void Stop()
        {
            running_ = false;
            command_listener_.Stop();
            data_listener_.Stop();
            lock (clients_) clients_.ForEach(c => c.Close());
        }

        public List<byte> Codes()
        {
            lock (Received) return Received.ConvertAll(r => r.Item1);
        }

        public byte[] LastPayload(byte code)
        {
            lock (Received) return Received.FindLast(r => r.Item1 == code)?.Item2;
        }

        static void Run(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        void Accept(TcpListener listener, Action<NetworkStream> serve)
        {
            try
            {
                while (running_)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients_) clients_.Add(client);
                    Run(() => { try { serve(client.GetStream()); } catch (Exception) { } finally { client.Close(); } });
                }
            }
            catch (SocketException) { }
        }

        static byte[] ReadExact(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count; )
            {
                int n = stream.Read(buffer, got, count - got);
                if (n <= 0) return null;
                got += n;
            }
            return buffer;
        }

        void ServeCommands(NetworkStream stream)
        {
            byte[] code;
            while (running_ && (code = ReadExact(stream, 1)) != null)
            {
                byte[] payload = ReadExact(stream, code[0] == 0x20 ? 1 : 4);
                if (payload == null || ReadExact(stream, 1) == null) return;   // sequence byte
                lock (Received) Received.Add(Tuple.Create(code[0], payload));
                switch (code[0])
                {
                    case 0x01: Encoder = BitConverter.ToSingle(payload, 0); break;    // jog to
                    case 0x02: Encoder += BitConverter.ToSingle(payload, 0); break;   // jog by
                    case 0xF0: OpMode = payload[0]; break;                             // operation mode
                    case 0xF4:                                                         // serial number
                        stream.Write(new byte[] { 0xF4, (byte)serial_, (byte)(serial_ >> 8), 0, 0, 0 }, 0, 6);
                        break;
                }
            }
        }

        void StreamFrames(NetworkStream stream)
        {
            while (running_)
            {
                byte[] frame = serial_ >= 27000 ? Frame48() : Frame36();
                stream.Write(frame, 0, frame.Length);
                Thread.Sleep(10);
            }
        }

        // Layout of RealTimeInfo: encoders as floats at 4 and 8, the rest from 12.
        byte[] Frame36()
        {
            byte[] f = new byte[36];
            Put(f, 4, BitConverter.GetBytes(Encoder));
            Put(f, 8, BitConverter.GetBytes(Encoder));
            return Tail(f, 12);
        }

        // Layout of RealTimeInfoNew: encoders as doubles at 8 and 16, the rest from 24.
        byte[] Frame48()
        {
            byte[] f = new byte[48];
            Put(f, 8, BitConverter.GetBytes((double)Encoder));
            Put(f, 16, BitConverter.GetBytes((double)Encoder));
            return Tail(f, 24);
        }

        byte[] Tail(byte[] f, int at)
        {
            f[0] = 0x80;
            Put(f, at, BitConverter.GetBytes(Level1));
            Put(f, at + 4, BitConverter.GetBytes(Level2));
            Put(f, at + 8, BitConverter.GetBytes(LevelArcSec));
            Put(f, at + 12, new byte[] { 10, 20, 30, 40 });                  // sin1, cos1, sin2, cos2
            Put(f, at + 16, BitConverter.GetBytes(time_stamp_ += 10));
            f[at + 20] = OpMode;
            f[at + 22] = 90;                                                   // battery
            return f;
        }

        static void Put(byte[] f, int at, byte[] value)
        {
            Array.Copy(value, 0, f, at, value.Length);
        }

        static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.10.1";
            var stub = new StandInChecker(address, args.Length > 1 ? uint.Parse(args[1]) : 9700);
            stub.Start();
            Console.WriteLine("swivel checker stand-in on " + address + ", ports 18301/18300; Enter stops it");
            Console.ReadLine();
            stub.Stop();
            return 0;
        }
    }
}
