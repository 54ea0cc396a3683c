/*
 * Carries frames between this machine and the laser over one UDP socket bound to local port 1001
 * and aimed at port 1000 of the given address. Outgoing frames wait in a locked FIFO list that
 * SendMsg drains. RecvMsg appends each received datagram to recvBuff, and GetRecMsgFromBuff hands
 * them in arrival order to a parser. Each of the three loops captures the socket when it starts
 * and runs until msocket no longer holds that socket, so Connect must come first and each loop
 * needs its own thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using XDDataModel;

namespace XDLaserProtoBuf
{
    /// <summary>
    /// UDP网络通讯类
    /// </summary>
    public class UdpComm
    {
        int error = 0;

        //current connect 
        volatile Socket msocket = null;
        IPEndPoint miPEndPoint;
        IPEndPoint targetIPEndPoint;
        int targetPort = 1000;
        int localPort = 1001;

        object msenderObj;
        object savebuffObj;
        BuffModel SendBuff;
        List<BuffModel> m_lstSender;
        public List<BuffModel> recvBuff;

        bool sendEvent = false;
        public UdpComm()
        {
            msenderObj = new object();
            savebuffObj = new object();
            SendBuff = new BuffModel();
            m_lstSender = new List<BuffModel>();
            recvBuff = new List<BuffModel>();
        }

        ~UdpComm()
        {
            msocket?.Dispose();
            msocket = null;
        }


        #region 与激光器连接状态
        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        public int Connect(string gszIP)
        {
            // 若socket已经创建则不连接
            if (msocket == null)
            {
                try
                {
                    msocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // The local bind takes any address of this machine; the device's address is
                    // the target.
                    miPEndPoint = new IPEndPoint(IPAddress.Any, this.localPort);
                    targetIPEndPoint = new IPEndPoint(IPAddress.Parse(gszIP), this.targetPort);
                    //绑定需要 
                    msocket.Bind(miPEndPoint);
                }
                catch (SocketException ex)
                {
                    error = ex.ErrorCode;
                    Console.WriteLine(ex.Message);
                }
            }
            else
            {
                // Calling Connect again while a socket exists returns -1 and leaves the target and
                // binding unchanged.
                error = -1;
            }
            return error;
        }

        /// <summary>
        /// 取消连接
        /// </summary>
        public void DisConnect()
        {

            if (msocket != null)
            {
                // The worker threads end once their socket is no longer the current one.
                msocket.Close();
                msocket = null;
            }
        }

        #endregion

        #region 发送数据帧

        /// <summary>
        /// 发送Thread
        /// </summary>
        public void SendMsg()
        {
            // One buffer serves every frame: GetSendDataFrame copies each queued frame into it and
            // sets EachSendLen to that frame's length.
            byte[] EachSendFrm = new byte[1472];
            int EachSendLen = 1472;
            Socket socket = msocket;
            // Polls the queue without pausing and ends when DisConnect clears msocket or the
            // socket is disposed during a send.
            while (socket == msocket)
            {
                if (GetSendDataFrame(ref EachSendFrm, ref EachSendLen))
                {
                    try
                    {
                        socket.SendTo(EachSendFrm, EachSendLen, SocketFlags.None, targetIPEndPoint);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region 接受数据帧
        /// <summary>
        /// 接受 需开启另一个线程
        /// </summary>
        public void RecvMsg()
        {
            EndPoint endPoint = new IPEndPoint(IPAddress.Any, this.targetPort);
            Socket socket = msocket;
            while (socket == msocket)
            {
                
                // Each datagram needs a fresh buffer because recvBuff keeps the array itself, and
                // a shared one would overwrite frames still waiting to be parsed.
                byte[] buf = new byte[1472];
                try
                {
                    int len = socket.ReceiveFrom(buf, ref endPoint);
                    // Datagrams of zero or one byte are dropped.
                    if (len > 1)
                    {
                        lock (savebuffObj)
                        {
                            recvBuff.Add(new BuffModel { buf = buf, len = len });
                        }
                    }
                }
                catch (SocketException ex)
                {
                    // The socket error is recorded and receiving continues; only disposal ends the
                    // loop.
                    error = ex.ErrorCode;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        public void GetRecMsgFromBuff(Action<byte[], int> ParserRecvFram)
        {
            Socket socket = msocket;
            while (socket == msocket)
            {
                // The count is read outside the lock and the parser runs inside it, so RecvMsg
                // waits to add frames while one is being parsed.
                if (recvBuff.Count > 0)
                {
                    lock (savebuffObj)
                    {
                        int len = recvBuff[0].len;
                        ParserRecvFram?.Invoke(recvBuff[0].buf, len);
                        recvBuff.RemoveAt(0);
                    }
                }
            }
        }

        #endregion

        #region 内部方法调用
        public bool SendDataFrame(byte[] btSendBuff, int ulBuffLen)
        {
            lock (msenderObj)
            {
                // Each frame gets its own BuffModel, so frames queued back to back stay apart.
                BuffModel frame = new BuffModel { buf = new byte[ulBuffLen], len = ulBuffLen };
                // The caller's array is copied, so the caller may reuse it as soon as this
                // returns.
                Array.Copy(btSendBuff, frame.buf, ulBuffLen);
                m_lstSender.Add(frame);
               
            }
            return true; 
        }

        public bool GetSendDataFrame(ref byte[] btSendBuff ,ref int ulBuffLen)
        {
            lock (msenderObj)
            {
                // An empty queue returns false and leaves the caller's buffer and length
                // unchanged.
                if (m_lstSender.Count == 0)
                {
                    sendEvent = true;
                    return false;
                }
                SendBuff = m_lstSender[0];
                this.m_lstSender.RemoveAt(0);
                Array.Copy(this.SendBuff.buf, btSendBuff, this.SendBuff.len);
                ulBuffLen = this.SendBuff.len;
            }
            return true; 
        }
        #endregion
    }
}
