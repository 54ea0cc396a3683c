// A plain stand-in for the laser head, not the device: it speaks the UDP protocol of LaserCom
// (CommSocket, CLaserCom, MultiChannel) on a loopback address, port 23, streams frames computed from
// a position it keeps, raises their trigger counter (word 15), from FirstPulse on, every SamplesPerPulse
// (100) samples as a sync pulse, serves its .cnf text and stores what the SET commands send.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LaserHeadStub
{
    public class LaserHead : IDisposable
    {
        public const int Port = 23;
        /// <summary>Head clock: 50 MHz; one sample every 0.5 ms, 2000 samples a second.</summary>
        public const long TicksPerSample = 25000;
        /// <summary>Samples between sync pulses: 100, a pulse every 50 ms.</summary>
        public const int SamplesPerPulse = 100;
        const int SamplesPerSecond = 2000, CnfChunk = 1000, MaxFramesPerDatagram = 40;

        readonly UdpClient socket;
        readonly Thread commandThread, streamThread;
        volatile bool running = true, streaming;
        IPEndPoint host;
        readonly MemoryStream pendingCnf = new MemoryStream();
        long sample;

        public ushort Serial { get; set; } = 1234;
        public byte DeviceMode { get; set; } = 1;
        public string Cnf { get; set; }
        public byte[] Ini { get; set; } = Encoding.ASCII.GetBytes("STAND-IN INI 0000000000000000000");
        public byte[] SavedIni { get; private set; }
        public string[] IpConfig { get; } = { "", "", "" };   // address, netmask, gateway
        /// <summary>Position in interferometer counts, and counts added each sample.</summary>
        public double Position { get; set; }
        public double Velocity { get; set; }
        /// <summary>Trigger counter at the first sample.</summary>
        public ushort FirstPulse { get; set; }

        public LaserHead(string address, string cnfPath)
        {
            Cnf = File.ReadAllText(cnfPath);
            IPAddress ip = IPAddress.Parse(address);
            if (!IPAddress.IsLoopback(ip))
                throw new ArgumentException("the stand-in binds loopback addresses only", nameof(address));
            socket = new UdpClient(new IPEndPoint(ip, Port));
            commandThread = new Thread(CommandLoop) { IsBackground = true };
            streamThread = new Thread(StreamLoop) { IsBackground = true };
            commandThread.Start();
            streamThread.Start();
        }

        public void Dispose()
        {
            running = false;
            socket.Close();
            streamThread.Join();
        }

        void CommandLoop()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (running)
            {
                byte[] c;
                try { c = socket.Receive(ref from); }
                catch (Exception) { if (running) continue; return; }
                if (c.Length < 6 || c[0] != 0x7E || c[1] != 0x5D)
                    continue;
                switch (c[4])
                {
                    case 1: host = from; streaming = true; break;
                    case 2: streaming = false; break;
                    case 4: Serial = (ushort)(c[6] | c[7] << 8); break;
                    case 5: Reply(from, Frame(DeviceMode, 0, 5, new byte[] { 0, (byte)Serial, (byte)(Serial >> 8), 0, 0 })); break;
                    case 10:
                        int set = c[5] == 2 ? 0 : c[5] == 4 ? 1 : c[5] == 12 ? 2 : -1;
                        if (set >= 0) IpConfig[set] = $"{c[9]}.{c[8]}.{c[7]}.{c[6]}";
                        break;
                    case 11:
                        int get = c[5] == 3 ? 0 : c[5] == 5 ? 1 : 2;
                        byte[] a = IPAddress.TryParse(IpConfig[get], out var ip) ? ip.GetAddressBytes() : new byte[4];
                        Reply(from, Frame(1, 0, 11, new byte[] { c[5], a[3], a[2], a[1], a[0] }));
                        break;
                    case 12: Ini = Slice(c, 5, c.Length - 7); Reply(from, Frame(1, 0, 12, new byte[5])); break;
                    case 13: Reply(from, Frame(1, 1, 13, Ini)); break;
                    case 14:   // WRITE_CNF: chunks of 1000 bytes carry 0 in byte 3, the last one 1 and gets a reply
                        pendingCnf.Write(c, 5, c.Length - 7);
                        if (c[3] != 0)
                        {
                            Cnf = Encoding.ASCII.GetString(pendingCnf.ToArray());
                            pendingCnf.SetLength(0);
                            Reply(from, Frame(1, 0, 14, new byte[5]));
                        }
                        break;
                    case 15:   // GET_CNF chunk c[3]: byte 2 is 0 while more chunks follow
                        byte[] cnf = Encoding.ASCII.GetBytes(Cnf);
                        int offset = c[3] * CnfChunk, length = Math.Max(0, Math.Min(CnfChunk, cnf.Length - offset));
                        byte[] chunk = new byte[Math.Max(length, 5)];
                        for (int i = 0; i < chunk.Length; i++) chunk[i] = i < length ? cnf[offset + i] : (byte)' ';
                        Reply(from, Frame((byte)(offset + CnfChunk >= cnf.Length ? 1 : 0), (byte)(c[3] + 1), 15, chunk));
                        break;
                    case 16: SavedIni = Ini; Reply(from, Frame(1, 0, 16, new byte[5])); break;
                }
            }
        }

        /// <summary>7E 5D, flag, byte 3, id, data from byte 5, then the sum of bytes 2.. big-endian.</summary>
        static byte[] Frame(byte flag, byte b3, byte id, byte[] data)
        {
            byte[] f = new byte[data.Length + 7];
            f[0] = 0x7E; f[1] = 0x5D; f[2] = flag; f[3] = b3; f[4] = id;
            Array.Copy(data, 0, f, 5, data.Length);
            int sum = 0;
            for (int i = 2; i < f.Length - 2; i++) sum += f[i];
            f[f.Length - 2] = (byte)(sum >> 8);
            f[f.Length - 1] = (byte)sum;
            return f;
        }

        void Reply(IPEndPoint to, byte[] f)
        {
            try { socket.Send(f, f.Length, to); } catch (Exception) { }
        }

        static byte[] Slice(byte[] b, int start, int length)
        {
            byte[] s = new byte[Math.Max(0, length)];
            Array.Copy(b, start, s, 0, s.Length);
            return s;
        }

        void StreamLoop()
        {
            var clock = Stopwatch.StartNew();
            long due = 0;
            while (running)
            {
                Thread.Sleep(2);
                long now = clock.ElapsedMilliseconds * SamplesPerSecond / 1000;
                if (!streaming) { due = now; continue; }
                var datagram = new MemoryStream();
                for (int n = 0; due < now && n < MaxFramesPerDatagram; n++, due++)
                    AddSubFrame(datagram, 0, LaserWords(), true);
                AddSubFrame(datagram, 2, WeatherWords(), false);
                Reply(host, datagram.ToArray());
            }
        }

        /// <summary>The 63 words of channel 0, in the order CWinnerModule.TcpByteStreamProc reads them.</summary>
        ushort[] LaserWords()
        {
            Position += Velocity;
            long ticks = ++sample * TicksPerSample;
            uint aqb = (uint)(int)Math.Round(Position);
            var w = new ushort[63];
            w[0] = 32768; w[1] = 32768;          // straightness numerators 0
            w[2] = (8192 - 4000) * 4;            // straightness intensity 4000
            w[3] = 2000;                         // duty cycle
            w[4] = 877; w[5] = 50645;            // nose 20 °C, tube 25 °C
            w[6] = (4000 + 8192) * 4;            // quadrature X 4000, Y 0: phase 0
            w[7] = 32768;
            w[8] = 32768;
            w[9] = (ushort)(aqb >> 16); w[10] = (ushort)aqb;
            w[11] = w[9]; w[12] = w[10];
            w[13] = (ushort)(ticks >> 16); w[14] = (ushort)ticks;
            w[15] = (ushort)(FirstPulse + sample / SamplesPerPulse); // trigger counter, one count a pulse
            w[16] = 0xC000;                      // powered, no internal error
            w[17] = (ushort)(ticks / 512);       // hard-check counter, 10.24 µs a count
            w[18] = 3000;
            w[21] = 877;
            w[22] = (ushort)(ticks >> 48); w[23] = (ushort)(ticks >> 32);
            w[24] = (ushort)(ticks >> 16); w[25] = (ushort)ticks;
            w[26] = 877; w[27] = 100;
            return w;
        }

        /// <summary>Weather station, device id 1: air 20 °C, materials 20 °C, 760 mmHg, 50 % RH.</summary>
        ushort[] WeatherWords()
        {
            return new ushort[] { 0x0100, 0, 20954, 20954, 20954, 20954, 30185, 2500, (ushort)sample };
        }

        /// <summary>[L][channel] 7E 5D payload checksum; channel 0 sums words, the others bytes with the header.</summary>
        static void AddSubFrame(MemoryStream s, byte channel, ushort[] words, bool wordSum)
        {
            int sum = wordSum ? 0 : 0x7E + 0x5D;
            s.WriteByte((byte)(words.Length * 2 + 4));
            s.WriteByte(channel);
            s.WriteByte(0x7E);
            s.WriteByte(0x5D);
            foreach (ushort word in words)
            {
                s.WriteByte((byte)(word >> 8));
                s.WriteByte((byte)word);
                sum += wordSum ? word : (word >> 8) + (word & 0xFF);
            }
            s.WriteByte((byte)(sum >> 8));
            s.WriteByte((byte)sum);
        }
    }
}
