/*
 * Wraps three sockets for one device: a broadcast socket that reports the device IP and takes an
 * 8-byte broadcast message, a command TCP client, and a real-time data TCP client for
 * length-prefixed or flagged messages. Command sends share startTime, so each send first waits
 * until 300 ms have passed since the previous send attempt. The serial-number send variant also
 * reads a reply and stores a value taken from it in serialNum, which SerializeAndSendSn returns.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace SwivelCheck
{
    public class Communication
    {
        private SimpleBroadcastSocket mbroadcast_socket;
        private SimpleTCPClientSocket mcommand_socket;
        private SimpleTCPClientSocket mreal_time_data_socket;

        /// <summary>
        /// Set after every command send attempt; its default DateTime.MinValue lets the first send
        /// go out without waiting.
        /// </summary>
        private DateTime startTime;
        private int recvMsgLength = 0;
        private int serialNum = 0;
        private int SOCKETERROR = -1;
        private bool broadcast_worker_running_;
        private string broadcast_buffer_;
        private int broadcast_buffer_size_;
        private string ip_address;
        private int current_Task;

        public Communication(SimpleBroadcastSocket broadcast_socket, SimpleTCPClientSocket command_socket,
                             SimpleTCPClientSocket real_time_data_socket)
        {
            this.mbroadcast_socket = broadcast_socket;
            this.mcommand_socket = command_socket;
            this.mreal_time_data_socket = real_time_data_socket;
        }

        ~Communication()
        {

        }

        
        public bool WaitForCommandCompletion()
        {
            // Gives the 300 ms spacing the send methods wait for; a send at 0 ms blocks the next
            // one until more than 300 ms have passed.
            if ((DateTime.Now - startTime).TotalMilliseconds > 300)
            {
                return true;
            }
            return false;

        }

        public bool BroadcastWorketProc()
        {
            string buffer = String.Empty;
            int limit_count = 0;

            while (broadcast_worker_running_)
            {
                /* let's get the message. */
                byte[] byteData = new byte[1024];
                int numOfBytes;
                try
                {
                    numOfBytes = this.mbroadcast_socket.RecvBroadcast(byteData, 8, 0);
                }
                catch (SocketException)
                {
                    // The 1 ms receive timeout ended with nothing waiting; try again.
                    continue;
                }
                limit_count = limit_count + numOfBytes;
                // Any read that is not exactly 8 bytes adds the Base64 of the whole 1024-byte
                // array to the local buffer, not just the bytes received.
                if (numOfBytes != 8)
                {
                    buffer = buffer + System.Convert.ToBase64String(byteData);
                }
                else if (numOfBytes != SOCKETERROR)
                {
                    // The whole 1024-byte array is encoded, so the stored string is always 1368
                    // characters, while broadcast_buffer_size_ keeps the real count of 8.
                    this.broadcast_buffer_ = System.Convert.ToBase64String(byteData);
                    this.broadcast_buffer_size_ = numOfBytes;
                    this.broadcast_worker_running_ = false;
                    return true;

                }
            }


            return false;
        }
        /// <summary>
        /// The size argument is not used as input; it is overwritten from the peeked prefix.
        /// </summary>
        public bool ReceiveVideoMessage(ref string mes, int size)
        {
            byte[] Desc = new byte[4];
            // Peek leaves the 4-byte length prefix in the socket, so the read below takes the
            // prefix and the body together.
            if (this.mreal_time_data_socket.Recv(Desc, 4, SocketFlags.Peek) == SOCKETERROR)
            {
                return false;
            }
            // Reads the prefix in the machine's byte order.
            size = BitConverter.ToInt32(Desc, 0);
            // The upper bound keeps size + 4 from overflowing; on a bad length only the prefix is
            // consumed, to drop it.
            if (size <= 0 || size > int.MaxValue - 4)
            {
                this.mreal_time_data_socket.Recv(Desc, 4, SocketFlags.None);
                return false;
            }

            /* let's get the message. */
            byte[] byteData = new byte[size + 4];
            if (this.mreal_time_data_socket.Recv(byteData, size + 4, SocketFlags.None) != SOCKETERROR)
            {
                mes = String.Empty;
                // Each byte becomes the char with the same code, so a prefix of 10 gives a
                // 14-character string that starts with the prefix.
                for (int i = 0; i < (size + 4); i++)
                    mes += (System.Convert.ToChar(byteData[i])).ToString();

                return true;
            }
            return false;
        }
        public bool ReceiveMessage(byte[] mes, int size)
        {
            // Reads from the real-time data socket, not the command socket; if the read fails,
            // mes[0] still holds its earlier content.
            int ret = this.mreal_time_data_socket.Recv(mes, size, SocketFlags.None);

            this.recvMsgLength = ret;
            if (mes[0] == 0x80 || mes[0] == 0xA0)
            {
                return true;
            }

            return false;
        }

        public string GetIpAdress()
        {
            string ip = string.Empty;
            // The address found is also kept in ip_address.
            this.mbroadcast_socket.GetBroadcastIpAddr(ref ip);
            this.ip_address = ip;
            return ip_address;
        }

        public bool ConnectCommandClient(int port, int timeout, string ip)
        {
            if (!this.mcommand_socket.Connect(ip, port, timeout))
            {
                return false;
            }
            return true;
        }
        public bool ConnectDataClient(int port, int timeout, string ip)
        {

            if (!this.mreal_time_data_socket.Connect(ip, port, timeout))
            {
                return false;
            }
            return true;
        }

        public bool DisconnectCommandClient()
        {
            this.mcommand_socket.Close();
            return true;
        }

        public bool DisconnectDataClient()
        {
            this.mreal_time_data_socket.Close();
            return true;
        }

        public bool SerializeAndSend(List<byte> mes)
        {
            int sz = mes.Count;
            if (!this.SendPacketAndWaitForAck(mes, sz))
            {
                return false;
            }
            return true;
        }

        public int SerializeAndSendSn(List<byte> mes)
        {
            int sz = mes.Count;
            // A failed send returns 0, the same value given when the reply is not 6 bytes long.
            if (!this.SendPacketAndWaitForAckSn(mes, sz))
            {
                return 0;
            }
            return serialNum;
        }

        
        public bool SendPacketAndWaitForAck(List<byte> mes, int size)
        {
            // Busy-waits in 1 ms sleeps until the 300 ms gap has passed.
            while (!this.WaitForCommandCompletion())
            {
                Thread.Sleep(1);
            }
            int act_del1;
            byte[] byteData = mes.ToArray();
            if ((act_del1 = this.mcommand_socket.Send(byteData, size)) == SOCKETERROR)
            {
                // The timer is reset on failure too, so a failed send also delays the next one.
                startTime = DateTime.Now;
                return false;
            }
            startTime = DateTime.Now;
            return true;
        }

        public bool SendPacketAndWaitForAckSn(List<byte> mes, int size)
        {
            while (!this.WaitForCommandCompletion())
            {
                Thread.Sleep(1);
            }
            int act_del1;
            byte[] byteData = mes.ToArray();
            if ((act_del1 = this.mcommand_socket.Send(byteData, size)) == SOCKETERROR)
            {
                startTime = DateTime.Now;
                return false;
            }
            // The reply overwrites the sent bytes in byteData, and at most as many bytes are read
            // as were sent.
            int ret = this.mcommand_socket.Recv(byteData, size, SocketFlags.None);
            // The branch depends on the sent size, not on how many bytes the reply held.
            if (size == 6)
            {
                int b0 = System.Convert.ToInt32(byteData[0]);
                int b1 = System.Convert.ToInt32(byteData[1]);
                int b2 = System.Convert.ToInt32(byteData[2]);
                int b3 = System.Convert.ToInt32(byteData[3]);
                int b4 = System.Convert.ToInt32(byteData[4]);
                int b5 = System.Convert.ToInt32(byteData[5]);
                // Reduces to b2 * 256 + b1, bytes 1 and 2 read as a little-endian 16-bit value: b1
                // = 0x34 and b2 = 0x12 give 4096 + 512 + 48 + 4 = 4660.
                serialNum = (((b2 / 16) * 16) * 16) * 16 + (((b2 % 16) * 16) * 16) + (b1 / 16) * 16 + b1 % 16;
            }
            else
            {
                serialNum = 0;
            }

            // Reset after the reply is read, so the next 300 ms gap counts from the reply.
            startTime = DateTime.Now;
            if (ret == SOCKETERROR)
            {
                return false;
            }
            return true;
        }
    }
}
