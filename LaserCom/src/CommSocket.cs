/*
 * Wraps a UdpClient that is bound to a local port and connected to one remote endpoint. It sends
 * command bytes and receives datagrams through that client. Setting StrIP also chooses the local
 * port that SocketConnect binds, so the address must be set before connecting. SendCommand and
 * ReceiveBytes report failure through their return values instead of throwing.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace LaserCom
{
    public class CommSocket
    {
        private const string STRIP = "192.168.0.181";
        private const int PORT = 23;

        protected UdpClient      m_udpClient;        // UDP client

        protected IPEndPoint        m_ipEndPoint;

        public string StrIP
        {
            get { return strIP; }
            set
            {
                strIP = value;
                m_ipEndPoint.Address = IPAddress.Parse(strIP);
                if (value == STRIP)
                    localPort = PORT;
                else
                    localPort = int.Parse(strIP.Substring(strIP.LastIndexOf('.') + 1)) * 100;
            }
        }
        public int UsPort
        {
            get { return usPort; }
            set
            {
                usPort = value;
                m_ipEndPoint.Port = usPort;
            }
        }

        int localPort = 23;
        private string strIP = "192.168.0.181";
        private int usPort = 23;

        public CommSocket() 
        {
            // The endpoint is built here first because the StrIP and UsPort setters write into it.
            m_ipEndPoint = new IPEndPoint(IPAddress.Parse(StrIP), UsPort);
            m_pRecvBuf = null;
            m_dwRecvBufLen = 0;
        }
        public CommSocket(string strIP, int port):
            this()
        {
            // StrIP is set here, and with it the local port. That port is bound only later, in
            // SocketConnect.
            StrIP = strIP;
            UsPort = port;
        }

        ~CommSocket()
        {
            if (m_udpClient != null)
            {
                m_udpClient.Close();
                m_udpClient.Dispose();
                m_udpClient = null;
            }
        }
        public bool SocketConnect()
        {
            try
            {
                // A second call while a client exists returns false and does not bind again.
                if (m_udpClient == null)
                {
                    m_udpClient = new UdpClient(localPort);

                    m_udpClient.Connect(m_ipEndPoint);

                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                // Any failure, such as the local port already being in use, is replaced by an
                // exception with this fixed message.
                throw new Exception("XD Laser has been connected!");
            }
        }
        public void SocketDisconnect()
        {
            if (m_udpClient != null)
            {
                m_udpClient.Close();
                m_udpClient = null;
            }
        }
        public int ReceiveBytes(out byte[] pRecv, int rcvTimeout = 0)
        {
            try
            {
                if (m_udpClient == null)
                {
                    // When not connected, the call returns -1 with a one-byte array. Other
                    // failures return -1 with null, so callers must check the return value before
                    // using pRecv.
                    pRecv = new byte[1];
                    return -1;
                }
                // A timeout of 0 or -1 leaves the socket's current timeout in place. The finally
                // block resets it to 0 (wait forever), so a given timeout applies to this call
                // only.
                if (rcvTimeout != 0 && rcvTimeout != -1)
                {
                    m_udpClient.Client.ReceiveTimeout = rcvTimeout;
                }
                // Receive replaces m_ipEndPoint with the address of the datagram's sender.
                pRecv = m_udpClient.Receive(ref m_ipEndPoint);
                return pRecv.Length;
            }
            catch
            {
                pRecv = null;
                return -1;
            }
            finally
            {
                if(m_udpClient != null && m_udpClient.Client != null)
                {
                    m_udpClient.Client.ReceiveTimeout = 0;
                }
            }
        }
        public bool SendCommand(byte[] pCmd, int len)
        {
            try
            {
                if(m_udpClient != null)
                {
                    m_udpClient.Send(pCmd, len);
                    return true;
                }
                return false;
            }
            catch 
            {
                return false;
            }

        }

        protected byte[]           m_pRecvBuf;
        protected uint              m_dwRecvBufLen;

    }
}
