/*
 * Wraps a TCP socket with send and receive calls that catch socket exceptions and report failure
 * through return values, plus a client subclass that connects to an IPv4 host. Each caught failure
 * raises error_count, and once it passes MAX_ERROR the socket is closed and set to null. Connect
 * recreates a missing socket, so a closed client can be used again by connecting.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace SwivelCheck
{
    /*----------------------------------------------------------------------*/
    public class SimpleTCPSocket
    {
        protected Socket socket_;
        /// <summary>
        /// An instance field that starts at 0, so every constructor runs Init and leaves it at 1.
        /// </summary>
        protected uint nactive_;
        protected int error_count;
        protected const int MAX_ERROR = 50;

        public const int InvalidSocket = -1;

        /*----------------------------------------------------------------------*/
        protected void Init()
        {
            error_count = 0;
            socket_ = new System.Net.Sockets.Socket(
                AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        /*----------------------------------------------------------------------*/
        protected void Cleanup()
        {
        }


         /*----------------------------------------------------------------------*/
        public SimpleTCPSocket()
        {
            socket_ = null;
            if (nactive_ == 0)
            {
                Init();
            }
            nactive_++;
        }

        /*----------------------------------------------------------------------*/
        ~SimpleTCPSocket()
        {
            Close();
            nactive_--;
            if (nactive_ == 0)
            {
                Cleanup();
            }
        }

        /*----------------------------------------------------------------------*/
        /*----------------------------------------------------------------------*/
        public virtual int Send(byte[] buf, int size)
        {
            // Returns the bytes sent, 0 when there is no socket, or InvalidSocket on failure;
            // every byte of the whole buffer is printed in decimal before sending.
            int retval = 0;
            if (socket_ != null)
            {
                try
                {
                    foreach (byte b in buf)
                    {
                        Console.Write(b);
                    }
                    Console.WriteLine();
                    retval = socket_.Send(buf, size, SocketFlags.None);
                }
                catch
                {
                    // Failures count from the last Init, not consecutively: 51 failures raise
                    // error_count from 0 to 51, and the 52nd sees 51 > MAX_ERROR and closes the
                    // socket.
                    if (error_count > MAX_ERROR)
                    {
                        Close();
                    }
                    else
                    {
                        error_count++;
                    }
                    Console.WriteLine("send error");
                    return (int)InvalidSocket;
                }
            }
            return retval;
        }
        /*----------------------------------------------------------------------*/
        public virtual int Recv(byte[] buf, int size, SocketFlags flags)
        {
            // Returns the received byte count, 0 when Receive throws, for example on the timeout
            // set by Connect, or InvalidSocket when there is no socket, so a failure looks like an
            // empty receive.
            int retval = 0;
            if (socket_ != null)
            {
                try
                {
                    retval = socket_.Receive(buf, size, flags);
                }
                catch
                {
                    if (error_count > MAX_ERROR)
                    {
                        Close();
                    }
                    else
                    {
                        error_count++;
                    }
                }
                return retval;
            }
            return (int)InvalidSocket;
        }

        /*----------------------------------------------------------------------*/
        public virtual bool Close()
        {
            // Later calls do nothing and still return true; with socket_ null, Send returns 0 and
            // Recv returns InvalidSocket until Connect runs.
            if (socket_ != null)
            {
                socket_.Close();
                socket_ = null;
            }
            return true;
        }


    };

    /*----------------------------------------------------------------------*/
    public class SimpleTCPClientSocket : SimpleTCPSocket
    {
        /*----------------------------------------------------------------------*/
        public SimpleTCPClientSocket()
        {
        }
        /*----------------------------------------------------------------------*/
        ~SimpleTCPClientSocket()
        {
        }

        /*----------------------------------------------------------------------*/
        public virtual bool Connect(string host, int port, int recvTimeout = 200)
        {
            if (string.IsNullOrEmpty(host))
            {
                // A null or empty host falls back to a fixed default.
                host = "192.168.4.1";
            }
            // Parse runs before the try block, so a host that is not a numeric IP address throws
            // to the caller instead of returning false.
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(host), port);
            try
            {
                // A socket closed by Close or by the error limit is recreated here, which also
                // resets error_count.
                if (socket_ == null)
                {
                    Init();
                }

                if (socket_ != null)
                {
                    // recvTimeout is in milliseconds and applies to each later Recv; connect
                    // errors are printed and return false.
                    socket_.ReceiveTimeout = recvTimeout;
                    socket_.Connect(endpoint);
                    return true;
                }
                return false;
            }
            catch
            {
                Console.WriteLine("tcp connect failed");
                return false;
            }

        }
    };
    /*----------------------------------------------------------------------*/
}
