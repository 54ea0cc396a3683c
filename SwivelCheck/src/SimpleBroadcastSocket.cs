/*
 * Exchanges UDP broadcast datagrams on the local network through a socket held in the base class.
 * InitBroadcast must run first: it replaces the TCP socket made by the base constructor with a
 * broadcast-enabled UDP socket, and it fixes the destination endpoint that SendBroadcast and Send
 * use. RecvBroadcast stores each sender in recvAddr, and GetBroadcastIpAddr reads it back as text.
 */
using System.Net.Sockets;
using Encoding = System.Text.Encoding;
using System;
using System.Net;

namespace SwivelCheck
{
    public class SimpleBroadcastSocket : SimpleTCPSocket
    {
        private int client_sockfd_;
        /// <summary>
        /// Sender of the latest datagram; it stays null until RecvBroadcast succeeds, so
        /// GetBroadcastIpAddr needs a prior receive.
        /// </summary>
        private IPEndPoint recvAddr;
        private IPAddress sendAddr;
        private IPEndPoint sendEndPoint = null;
        private IPEndPoint recvIPEndPoint = null;
        private string hostIp;
        public SimpleBroadcastSocket()
        {
        }
        /*----------------------------------------------------------------------*/
        ~SimpleBroadcastSocket()
        {
        }

        /// <summary>
        /// Returns the byte count from ReceiveFrom, or InvalidSocket when there is no socket;
        /// exceptions from ReceiveFrom, including an expired receive timeout, are not caught here.
        /// </summary>
        public int RecvBroadcast(byte[] buf, int size, int flags)
        {
            if (socket_ != null)
            {
                EndPoint ep = recvAddr ?? new IPEndPoint(IPAddress.Any, 0);
                int retval = socket_.ReceiveFrom(buf, (SocketFlags)flags, ref ep);
                recvAddr = ep as IPEndPoint;
                // A zero byte goes after the data only when the buffer has room: a 5-byte datagram
                // in a 16-byte buffer sets buf[5] to 0, but a datagram that fills the buffer gets
                // none.
                if (retval >= 0 && retval < buf.Length)
                {
                    buf[retval] = 0;
                }
                return retval;
            }

            return (int)InvalidSocket;
        }

        /// <summary>
        /// Sends the first size bytes to sendEndPoint; any exception, including the null endpoint
        /// left when InitBroadcast has not run, is printed and turned into InvalidSocket.
        /// </summary>
        public int SendBroadcast(byte[] buf, int size)
        {
            if (socket_ != null)
            {
                int option = 1;
                try
                {
                    socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, option);

                    socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, option);
                    return socket_.SendTo(buf, size, SocketFlags.None, sendEndPoint);
                }
                catch (Exception)
                {
                    Console.WriteLine("send data error");
                    return (int)InvalidSocket;
                }
            }
            return (int)InvalidSocket;
        }

        public bool InitBroadcast(int port)
        {
            try
            {

                sendAddr = IPAddress.Parse("192.168.0.255");
                sendEndPoint = new IPEndPoint(sendAddr, port);

                // A datagram socket with a 1 ms receive timeout replaces whatever socket_ held.
                socket_ = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1);
                IPHostEntry addressGetter = Dns.GetHostEntry(Dns.GetHostName());
                if (addressGetter != null)
                {
                    hostIp = addressGetter.AddressList[0].ToString();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        public void GetBroadcastIpAddr(ref string ip)
        {
            ip = recvAddr.Address.ToString();
        }
        public void Init()
        {
        }
        public void CleanUp()
        {
        }

        /// <summary>
        /// Without override, this Send and the Init, Recv and Close here hide the base members, so
        /// calls through a SimpleTCPSocket reference, such as Close in the base finalizer, reach
        /// the base versions; exceptions are not caught.
        /// </summary>
        public int Send(byte[] buf, int size)
        {
            if (socket_ != null)
            {
                int option = 1;
                socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, option);

                socket_.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, option);
                return socket_.SendTo(buf, 0, size, SocketFlags.None, sendEndPoint);
            }
            return (int)InvalidSocket;
        }
        public int Recv()
        {
            return 0;
        }
        public bool Close()
        {
            return false;
        }

    };
}
