/*
 * Talks to a device over two connections that the Communication base class holds. Connect opens
 * the command port, and StartRTData opens the data port and starts a background loop that reads
 * 1024-byte blocks and maps each one onto one of two record layouts. Each command method checks
 * deviceConnceted, packs its argument into a small payload and passes it to AssembleCommand, which
 * frames it as opcode, payload and a rolling packet number; the base class then sends the frame.
 * Parsed records go into a one-entry circular buffer that getRtData drains and, while dumping is
 * on, into a list that StartStopRealTimeDataDump writes out as CSV. The serial number stored by
 * GetDeviceSerialNumber picks the record layout, so records parsed before that call use the layout
 * chosen by the starting value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SwivelCheck.Common;

using System.Net.NetworkInformation;
using System.Security.Policy;
using System.Reflection.Emit;

namespace SwivelCheck
{
    /// <summary>
    /// Inherits the socket handling from Communication and adds device commands, real-time record
    /// parsing, a CSV dump and a timestamp-gap quality figure on top of it.
    /// </summary>
    public class SwivelCheckCommunication : Communication
    {
        /// <summary>
        /// Host for the data port. StartRTData only gets this far after a successful Connect, and
        /// Connect has already overwritten this value with the caller's host or the default one.
        /// </summary>
        private string ip = "192.168.4.1";

        /// <summary>
        /// Gates StartRTData and every command method. A successful Connect sets it, and StopRTData
        /// clears it, after which every command returns DeviceNotConnected until Connect succeeds
        /// again.
        /// </summary>
        private bool deviceConnceted;

        /// <summary>
        /// Chooses the record layout in ProcessRTData: 27000 or more selects RealTimeInfoNew, and
        /// anything lower selects RealTimeInfo. The starting value 9700 therefore selects
        /// RealTimeInfo, and so does a reply of 0 stored by GetDeviceSerialNumber.
        /// </summary>
        private int serial_number = 9700;

        private const int MAXIMUM_CAPACITY = 1;
        /// <summary>
        /// With a capacity of one, the buffer holds a single parsed record between getRtData calls.
        /// What Add does to a full buffer is decided by CircularBuffer.
        /// </summary>
        public CircularBuffer<object> rt_info_q_ = new CircularBuffer<object>(MAXIMUM_CAPACITY);
        /// <summary>
        /// These references are kept alongside the same sockets handed to the base constructor. The
        /// methods here reach the connections through the base helpers.
        /// </summary>
        private SimpleBroadcastSocket mbroadcast_socket;
        private SimpleTCPClientSocket mcommand_socket;
        private SimpleTCPClientSocket mreal_time_data_socket;

        /// <summary>
        /// A new source is created on each StartRTData. DataProc polls this field on every pass,
        /// and StopRTData cancels it.
        /// </summary>
        private CancellationTokenSource cts;

        private SwivelCheckRealTimeData swivelCheckRealTimeData = new SwivelCheckRealTimeData();

        private TcpClient tcpClient;
        private UdpClient udpClient;
        private NetworkStream netstream;

        //Data Dump
        private bool firstData;
        /// <summary>
        /// Holds the timestamp of the previous parsed record, so the next record can be subtracted
        /// from it to get signalQuality.
        /// </summary>
        private uint preTimeStamp;
        /// <summary>
        /// While true, ProcessRTData also appends each record to dumpRealTimeList.
        /// </summary>
        private bool dump_data_enabled;
        private string rt_data_log_file_name_;
        /// <summary>
        /// Typed as dynamic so that records of either layout can be stored and their fields read by
        /// name when the CSV is written.
        /// </summary>
        private List<dynamic> dumpRealTimeList;
        /// <summary>
        /// Gap between the timestamps of the last two records. For example, a previous stamp of
        /// 1000 followed by 1010 gives 10. It stays 0 until a second record arrives, and
        /// GetSignalQuality reports 0 as not connected.
        /// </summary>
        private int signalQuality;

        /// <summary>
        /// Rolling counter written as the last byte of every framed command. AssembleCommand
        /// increments it for each recognised identifier.
        /// </summary>
        private int packet_identifier;

        /// <summary>
        /// Hands the three sockets to the base class and also keeps its own references to them.
        /// </summary>
        public SwivelCheckCommunication(SimpleBroadcastSocket broadcast_socket, SimpleTCPClientSocket command_socket, SimpleTCPClientSocket real_time_data_socket) : base(
            broadcast_socket, command_socket, real_time_data_socket)
        {
            mbroadcast_socket = broadcast_socket;
            mcommand_socket = command_socket;
            mreal_time_data_socket = real_time_data_socket;
        }

        ~SwivelCheckCommunication()
        {
        }

        /// <summary>
        /// Connects the command socket on port 18301 of ip_address (the device's fixed address when
        /// none is given) with a 2000 ms timeout. Only this method and StartRTData set
        /// deviceConnceted, and every command checks it before building a frame.
        /// </summary>
        public ErrorType Connect(string ip_address = null)
        {
            // An empty string is treated like null, so it also falls back to
            // CommunicationDefine.Ip.
            ip = string.IsNullOrEmpty(ip_address) ? CommunicationDefine.Ip : ip_address;

            // If the command port fails to connect, deviceConnceted keeps its previous value and
            // the caller gets a timeout code.
            if (!ConnectCommandClient(18301, 2000, ip) )
            {
                return ErrorType.ErrorType_TaskOperationTimeout;
            }

            // Set only after the command port is up. The command methods rely on this flag alone
            // before building frames.
            deviceConnceted = true;

            return ErrorType.ErrorType_Success; 
        }

        public ErrorType Disconnect()
        {
            // Closes the command connection first and then the data connection, and reports
            // success whatever either call does.
            DisconnectCommandClient();
            DisconnectDataClient();
            return ErrorType.ErrorType_Success; 
        }

        public ErrorType StartRTData()
        {
            // When the device is not connected this method does nothing and still returns Success,
            // so callers cannot tell a skipped start from a real one.
            if (deviceConnceted)
            {
                // Connects the data port 18300 on the host saved by Connect, allowing a longer
                // 5000 ms timeout than the command port's 2000 ms.
                if (!ConnectDataClient(18300, 5000, ip))
                {
                    return ErrorType.ErrorType_FailedToConnectToRealTimeDataPort;
                }
                // A fresh source is needed on each start, because a source cancelled by StopRTData
                // stays cancelled.
                cts = new CancellationTokenSource();
                CancellationToken cancellationToken = cts.Token;


                // The token only stops the task if cancellation comes before it starts. After
                // that, DataProc ends by checking cts itself on each pass.
                Task.Run(() => DataProc(), cancellationToken);
                deviceConnceted = true;
            }
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// Runs on a pool thread until cts is cancelled, parsing every block that the receive
        /// reports as read.
        /// </summary>
        private void DataProc()
        {
            // Reset here so that the first record after each start only records its timestamp and
            // does not produce a gap from an earlier session.
            firstData = false;

            while (!cts.IsCancellationRequested)
            {
                int size = 1024;
                // A new zeroed buffer is taken on each pass, so bytes from an earlier read can
                // never leak into the next record.
                byte[] msg = new byte[size];

                // The base. prefix calls the inherited receive method. Its boolean result decides
                // whether the block is parsed.
                if (base.ReceiveMessage(msg, size))
                {
                    ProcessRTData(msg);
                }
            }
        }

        /// <summary>
        /// Reads up to size bytes from netstream into msg. It returns false only when the read
        /// throws, and true for any read that completes.
        /// </summary>
        private async Task<bool> ReceiveMessage(byte[] msg, int size)
        {
            try
            {
                int res = await netstream.ReadAsync(msg, 0, size);
                string data = string.Empty;
                data += "(";
                foreach (byte b in msg)
                {
                    data = data + b + " ";
                }
                data += ")\n";

                if (res != -1) return true;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the whole block to unmanaged memory and reads the chosen struct from its start.
        /// The struct therefore occupies the first bytes of the block, and the rest of the 1024
        /// bytes is ignored.
        /// </summary>
        private bool ProcessRTData(byte[] msg)
        {
            IntPtr ptr = Marshal.AllocHGlobal(msg.Length);
            Marshal.Copy(msg, 0, ptr, msg.Length);
            // Declared dynamic so that time_stamp_ can be read below from either struct type, with
            // the member lookup done at run time.
            dynamic item = new object();

            // For example, a stored serial number of 27000 reads RealTimeInfoNew, while 26999 or
            // the starting 9700 reads RealTimeInfo.
            if (serial_number >= 27000)
            {
                item = (RealTimeInfoNew)Marshal.PtrToStructure(ptr, typeof(RealTimeInfoNew));
            }
            else
            {
                item = (RealTimeInfo)Marshal.PtrToStructure(ptr, typeof(RealTimeInfo));
            }

            // The unmanaged copy is freed straight after the struct has been read out, because the
            // returned struct is a managed value that no longer needs it.
            Marshal.FreeHGlobal(ptr);

            // The newest record goes into the one-slot buffer that getRtData drains.
            rt_info_q_.Add(item);

            if (dump_data_enabled) dumpRealTimeList.Add(item);
            if (firstData == false)
            {
                firstData = true;
            }
            else
            {
                // Gap between consecutive record timestamps, for example 1010 minus 1000 gives 10.
                // It is cast to int for signalQuality.
                signalQuality = (int)(item.time_stamp_ - preTimeStamp);
            }

            // Stored on every record, including the first, so the next record always has a
            // previous stamp to compare with.
            preTimeStamp = item.time_stamp_;

            // Returns true on every path that finishes, because nothing above reports failure
            // through the return value.
            return true;
        }

        /// <summary>
        /// Unlike ProcessRTData, this copies only as many bytes as the struct needs, so a longer
        /// array is accepted and only its leading bytes are used.
        /// </summary>
        public static object BytesToStuct(byte[] bytes, Type type)
        {        //得到结构体的大小
            int size = System.Runtime.InteropServices.Marshal.SizeOf(type);
            //byte数组长度小于结构体的大小
            if (size > bytes.Length)
            {        //返回空
                return null;
            }
            //分配结构体大小的内存空间
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            //将byte数组拷到分配好的内存空间
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体
            object obj = System.Runtime.InteropServices.Marshal.PtrToStructure(structPtr, type);
            //释放内存空间
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);
            //返回结构体
            return obj;
        }
        /// <summary>
        /// Cancels the receive loop and clears the connected flag. The connections themselves stay
        /// open until Disconnect is called. The null-conditional call makes this harmless before
        /// any StartRTData.
        /// </summary>
        public ErrorType StopRTData()
        {
            cts?.Cancel();
            deviceConnceted = false;
            return ErrorType.ErrorType_Success; 
        }

        public ErrorType StartDiagData()
        {
            return ErrorType.ErrorType_Success; 
        }

        public ErrorType StopDiagData()
        {
            return ErrorType.ErrorType_Success; 
        }

        /// <summary>
        /// Sends the float as its four BitConverter bytes in the machine's byte order. On a
        /// little-endian host, 1.0f becomes 00 00 80 3F, so the frame is 0x02, 00 00 80 3F, then
        /// the packet number.
        /// </summary>
        public ErrorType JogBy(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            // Each command method after this one repeats the same steps: check the flag, copy four
            // argument bytes, frame with AssembleCommand, then map the send result to Success or
            // DataNotUpdating.
            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.JOG_BY, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }
        /// <summary>
        /// Same framing as JogBy under opcode 0x01. It also writes the requested value to the
        /// console before sending.
        /// </summary>
        public ErrorType JogTo(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

			Console.WriteLine("SDK Jog to:" + val.ToString());

			for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.JOG_TO, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// An int also gives four bytes, so the sizeof(float) bound copies all of them. On a
        /// little-endian host, SetEncoderPGain(5) sends 0x03, 05 00 00 00, then the packet number.
        /// </summary>
        public ErrorType SetEncoderPGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_ENCODER_P, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer gain sent as four raw bytes under opcode 0x04.
        /// </summary>
        public ErrorType SetEncoderIGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_ENCODER_I, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer gain sent as four raw bytes under opcode 0x05.
        /// </summary>
        public ErrorType SetEncoderDGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_ENCODER_D, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Float target sent as its four BitConverter bytes under opcode 0x06.
        /// </summary>
        public ErrorType LevelJogTo(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.LEVEL_JOG_TO, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer gain sent as four raw bytes under opcode 0x07.
        /// </summary>
        public ErrorType SetLevelPGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_LEVEL_P, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer gain sent as four raw bytes under opcode 0x08.
        /// </summary>
        public ErrorType SetLevelIGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_LEVEL_I, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer gain sent as four raw bytes under opcode 0x09.
        /// </summary>
        public ErrorType SetLevelDGain(int val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_LEVEL_D, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// The mode is passed as a float, so the device receives its IEEE bytes, not an integer. On
        /// a little-endian host, 1.0f goes out as 00 00 80 3F.
        /// </summary>
        public ErrorType SetMotorOpMode(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_MOTOR_OP_MODE, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Float gain sent as its four BitConverter bytes under opcode 0x0b.
        /// </summary>
        public ErrorType SetTachGain(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_TACH_GAIN, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Float value sent as its four BitConverter bytes under opcode 0x0c.
        /// </summary>
        public ErrorType SetEncoderCommand(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_ENCODER_COMMAND, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer offset sent as four raw bytes. Its opcode is 0x11, while the matching cosine
        /// offset uses 0x10.
        /// </summary>
        public ErrorType SetEnc1SinOff(int enc1_SinOff_Val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(enc1_SinOff_Val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }
            AssembleCommand(CommandIdentfier.SET_ENC1_SINOFF, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer offset sent as four raw bytes under opcode 0x10.
        /// </summary>
        public ErrorType SetEnc1CosOff(int enc1_CosOff_Val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(enc1_CosOff_Val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }
            AssembleCommand(CommandIdentfier.SET_ENC1_COSOFF, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer offset sent as four raw bytes under opcode 0x13, paired with 0x12 for the second
        /// cosine offset.
        /// </summary>
        public ErrorType SetEnc2SinOff(int enc2_SinOff_Val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(enc2_SinOff_Val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }
            AssembleCommand(CommandIdentfier.SET_ENC2_SINOFF, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Integer offset sent as four raw bytes under opcode 0x12.
        /// </summary>
        public ErrorType SetEnc2CosOff(int enc2_CosOff_Val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(enc2_CosOff_Val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }
            AssembleCommand(CommandIdentfier.SET_ENC2_COSOFF, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }
        /// <summary>
        /// Float value sent as its four BitConverter bytes under opcode 0x0d.
        /// </summary>
        public ErrorType SetMotorDriveStrength(float val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = BitConverter.GetBytes(val);

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_MANUAL_MOTOR_DRIVE_STRENGTH, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Has no argument. It sends four zero bytes as the payload so that the frame keeps the
        /// same length as the other commands.
        /// </summary>
        public ErrorType SwitchToPIDControl()
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            byte[] val_buffer = new byte[4] { 0, 0, 0, 0 };

            for (uint i = 0; i < sizeof(float); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SWITCH_TO_ENCODER_PID, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }
        public ErrorType SetSendLissajousCurve(bool val)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            var val_buffer = new byte[4] { 0, 0, 0, 0 };
            if (val)
            {
                val_buffer[0] = 1;
            }
            else
            {
                val_buffer[0] = 0;
            }


            // sizeof(bool) is 1, so only the first byte goes into the payload. The frame is 0x20,
            // then 1 or 0, then the packet number.
            for (uint i = 0; i < sizeof(bool); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SEND_LISSAJOUS_DATA, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                // The console line is written only when the send fails, with the requested value.
                Console.WriteLine("SetLissajousCurveData:" + val.ToString());
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        public ErrorType SetOperationMode(OperationMode op_mode)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            // Only the low byte carries the enum value, and the other three stay zero. An enum
            // value of 3 is therefore sent as 03 00 00 00 on any host, and values above 255 lose
            // their high bits.
            byte[] val_buffer = new byte[4];
            val_buffer[0] = (byte)op_mode;

            for (uint i = 0; i < sizeof(UInt32); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.OP_MODE, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }


        public ErrorType SetPhysicalSetup(PhysicalSetup op_mode)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            // Same four-byte encoding as SetOperationMode, sent under opcode 0xf1. sizeof(uint)
            // and sizeof(UInt32) are both 4.
            byte[] val_buffer = new byte[4];
            val_buffer[0] = (byte)op_mode;

            for (uint i = 0; i < sizeof(uint); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.PHYSICAL_MODE, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }


        public ErrorType LEDControl(LEDIndicatorLights light)
        {
            if (!deviceConnceted)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            // The light value is sent as its low byte followed by three zero bytes, under opcode
            // 0xf3.
            byte[] val_buffer = new byte[4];
            val_buffer[0] = (byte)light;

            for (uint i = 0; i < sizeof(UInt32); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.SET_LED_LIGHTS, payload_out, payload_serialize);

            if (SerializeAndSend(payload_out))
            {
                return ErrorType.ErrorType_Success;
            }
            else
            {
                return ErrorType.ErrorType_DataNotUpdating;
            }
        }

        /// <summary>
        /// Passing true starts a fresh capture list. Passing false stops capturing, writes every
        /// captured record to a CSV and empties the list. A false call therefore needs an earlier
        /// true call, because only that call creates the list.
        /// </summary>
        public ErrorType StartStopRealTimeDataDump(bool start_or_stop)
        {
            if (start_or_stop)
            {
                dumpRealTimeList = new List<dynamic>();
                dump_data_enabled = true;
            }
            else
            {
                dump_data_enabled = false;

                DateTime cd = DateTime.Now;
                // The file name is built from the current local time so that successive dumps get
                // different names.
                string date = cd.ToString("%d-%M-%yyyy_%H-%m-%s");

                // This is a relative path, so the file lands in the process's current directory.
                // FileMode.Create overwrites any file that already has the same name.
                rt_data_log_file_name_ = "SW_RealTime_" + date + ".csv";
                using (FileStream fs = new FileStream(rt_data_log_file_name_, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        // Writes one header row whose ten columns match, in order, the ten fields
                        // written for each record below. Every cell is right-aligned to 12
                        // characters.
                        sw.WriteLine("Timestamp".PadLeft(12) + "," +
                                "Encoder".PadLeft(12) + "," + "Encoder_Raw".PadLeft(12) + "," +
                                "Level1_Raw".PadLeft(12) + "," + "Level2_Raw".PadLeft(12) + "," +
                                "Level_Arc_sec".PadLeft(12) + "," + "Cos1".PadLeft(12) + "," + "Sin1".PadLeft(12)
                                + "," + "Cos2".PadLeft(12) + "," + "Sin2".PadLeft(12)
                       );
                        for (int i = 0; i < dumpRealTimeList.Count; i++)
                        {
                            // The fields are read through dynamic, so every stored record must
                            // have all ten members, whichever layout it was parsed with. Encoder
                            // values are written with six decimals.
                            sw.WriteLine(((dumpRealTimeList[i].time_stamp_).ToString()).PadLeft(12) + "," +
                                        ((dumpRealTimeList[i].encoder_).ToString("F6")).PadLeft(12) + "," + ((dumpRealTimeList[i].encoder_raw_).ToString("F6")).PadLeft(12) + "," +
                                        ((dumpRealTimeList[i].level_1_).ToString()).PadLeft(12) + "," + ((dumpRealTimeList[i].level_2_).ToString()).PadLeft(12) + "," +
                                        ((dumpRealTimeList[i].level_arc_sec_).ToString()).PadLeft(12) + "," + ((dumpRealTimeList[i].cos1).ToString()).PadLeft(12) + "," + (dumpRealTimeList[i].sin1).ToString().PadLeft(12)
                                        + "," + ((dumpRealTimeList[i].cos2).ToString()).PadLeft(12) + "," + ((dumpRealTimeList[i].sin2).ToString()).PadLeft(12)
                );
                        }

                        sw.Close();
                        fs.Close();
                    }
                }
                // Cleared after writing so that the next capture starts empty. Records that arrive
                // after dump_data_enabled was cleared are not added.
                dumpRealTimeList.Clear();
            }
            return ErrorType.ErrorType_Success;
        }

        /// <summary>
        /// The incoming val is ignored and overwritten with the device's reply. The method sends
        /// four zero bytes under opcode 0xf4, and when not connected it returns 0 without touching
        /// serial_number.
        /// </summary>
        public int GetDeviceSerialNumber(int val)
        {
            if (!deviceConnceted)
            {
                return 0;
            }

            List<byte> payload_out = new List<byte>();
            List<byte> payload_serialize = new List<byte>();

            var val_buffer = new byte[4] { 0, 0, 0, 0 };

            for (uint i = 0; i < sizeof(UInt32); i++)
            {
                payload_serialize.Add(val_buffer[i]);
            }

            AssembleCommand(CommandIdentfier.GET_DEVICE_SN, payload_out, payload_serialize);

            val = SerializeAndSendSn(payload_out);
            // Stored even when the reply is 0, and this choice drives the record layout that
            // ProcessRTData uses for every later block.
            serial_number = val;
            if (val != 0)
            {
                return val;
            }
            else
            {
                return 0;
            }

        }
        /// <summary>
        /// Takes the buffered record, if there is one, and returns whatever CircularBuffer's Remove
        /// reports.
        /// </summary>
        public bool getRtData(out object rt_dat)
        {
            return rt_info_q_.Remove(out rt_dat);
        }

        /// <summary>
        /// Prints the given record only while a dump capture is running. Otherwise it does nothing.
        /// </summary>
        public void DumpData(RealTimeInfo rtdata)
        {
            if (dump_data_enabled)
            {
                rtdata.Print();
            }
        }

        /// <summary>
        /// Always hands back the last timestamp gap. A gap of 0, whether no second record has
        /// arrived yet or two records shared a timestamp, is reported as DeviceNotConnected.
        /// </summary>
        public ErrorType GetSignalQuality(out int signal)
        {
            signal = signalQuality;
            if (signalQuality == 0)
            {
                return ErrorType.ErrorType_DeviceNotConnected;
            }
            else
            {
                return ErrorType.ErrorType_Success;
            }
        }
        /// <summary>
        /// Builds a frame in payload_out: one opcode byte, then payload_serialize, then the low
        /// byte of packet_identifier. CONNECT adds nothing to the frame but still advances the
        /// counter, and an identifier with no case returns false, leaving payload_out empty and the
        /// counter unchanged.
        /// </summary>
        public bool AssembleCommand(CommandIdentfier identifier, List<byte> payload_out, List<byte> payload_serialize)
        {
            switch (identifier)
            {
                case CommandIdentfier.REALTIME_DATA:
                    payload_out.Add((byte)0xf2);
                    break;
                case CommandIdentfier.OP_MODE:
                    payload_out.Add((byte)0xf0);
                    break;
                case CommandIdentfier.PHYSICAL_MODE:
                    payload_out.Add((byte)0xf1);
                    break;
                case CommandIdentfier.JOG_TO:
                    payload_out.Add((byte)0x01);
                    break;
                case CommandIdentfier.JOG_BY:
                    payload_out.Add((byte)0x02);
                    break;
                case CommandIdentfier.SET_ENCODER_P:
                    payload_out.Add((byte)0x03);
                    break;
                case CommandIdentfier.SET_ENCODER_I:
                    payload_out.Add((byte)0x04);
                    break;
                case CommandIdentfier.SET_ENCODER_D:
                    payload_out.Add((byte)0x05);
                    break;
                case CommandIdentfier.LEVEL_JOG_TO:
                    payload_out.Add((byte)0x06);
                    break;
                case CommandIdentfier.LEVEL_JOG_BY:
                    payload_out.Add((byte)0x01);
                    break;
                case CommandIdentfier.SET_LEVEL_P:
                    payload_out.Add((byte)0x07);
                    break;
                case CommandIdentfier.SET_LEVEL_I:
                    payload_out.Add((byte)0x08);
                    break;
                case CommandIdentfier.SET_LEVEL_D:
                    payload_out.Add((byte)0x09);
                    break;
                case CommandIdentfier.SET_MOTOR_OP_MODE:
                    payload_out.Add((byte)0x0a);
                    break;
                case CommandIdentfier.SET_TACH_GAIN:
                    payload_out.Add((byte)0x0b);
                    break;
                case CommandIdentfier.SET_ENCODER_COMMAND:
                    payload_out.Add((byte)0x0c);
                    break;
                case CommandIdentfier.SET_MANUAL_MOTOR_DRIVE_STRENGTH:
                    payload_out.Add((byte)0x0d);
                    break;
                case CommandIdentfier.SWITCH_TO_ENCODER_PID:
                    payload_out.Add((byte)0x0e);
                    break;
                case CommandIdentfier.SEND_LISSAJOUS_DATA:
                    payload_out.Add((byte)0x20);
                    break;
                case CommandIdentfier.SET_LED_LIGHTS:
                    payload_out.Add((byte)0xf3);
                    break;
                case CommandIdentfier.GET_DEVICE_SN:
                    payload_out.Add((byte)0xf4);
                    break;
                case CommandIdentfier.SET_ENC1_COSOFF:
                    payload_out.Add((byte)0x10);
                    break;
                case CommandIdentfier.SET_ENC1_SINOFF:
                    payload_out.Add((byte)0x11);
                    break;
                case CommandIdentfier.SET_ENC2_COSOFF:
                    payload_out.Add((byte)0x12);
                    break;
                case CommandIdentfier.SET_ENC2_SINOFF:
                    payload_out.Add((byte)0x13);
                    break;
                // CONNECT has no opcode. It skips the payload and counter byte below but still
                // falls through to the increment.
                case CommandIdentfier.CONNECT:
                    break;
                default:
                    // Returns before the increment, so an identifier that is not listed here does
                    // not use up a packet number.
                    return false;
            }

            if (identifier != CommandIdentfier.CONNECT)
            {
                payload_out.AddRange(payload_serialize);
                // The cast keeps only the low eight bits, so the number wraps every 256 commands.
                // For example, a counter of 257 is sent as 1.
                payload_out.Add((byte)packet_identifier);
            }

            // Incremented after the byte is written, so the first command sent carries 0.
            packet_identifier++;

            return true;
        }
    }
}
