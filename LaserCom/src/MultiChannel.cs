/*
 * Reads a byte stream from a CommSocket on a background task and splits it into frames for four
 * channel buffers: slot 0 is a FrameCheckWord and slots 1 to 3 are FrameCheckByte objects.
 * CreateStreamProc must run first. It creates the two ManualResetEvents and the cancellation
 * source, starts NewCommProc, and can hook a callback onto channel 0. The task then waits on the
 * events in 10 ms slices and reads and decodes only while SignalStart has left the collect event
 * set. It ends on QuitStreamProc and records the elapsed time. Partial headers and frames are kept
 * in the task's locals between receives, so one frame may span several socket reads. WordPackage
 * adds 16-bit word reads on top of BytePackage.
 */
using System;
using System.Threading;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace LaserCom
{
    /// <summary>
    /// Owns the channel buffers, the socket and the receive task. Channel numbers read from the
    /// stream index m_pchBuf directly, so the check against m_sNumChBuf is what keeps them inside
    /// the filled slots.
    /// </summary>
    public class MultiChannel
    {
        /// <summary>
        /// Ten slots, but only the first m_sNumChBuf are filled; the rest stay null. Each index
        /// used in this class is checked against m_sNumChBuf, or is the fixed slot 0, before the
        /// array is read.
        /// </summary>
        ChannelBuffer[] m_pchBuf = new ChannelBuffer[10];
        CommSocket m_pclsSocket;
        /// <summary>
        /// m_sNumChBuf is the count of live channels (4) and bounds every channel check;
        /// m_csMaxChBuf is the array capacity and only drives the null-filling loop.
        /// </summary>
        short m_sNumChBuf, m_csMaxChBuf;

        /// <summary>
        /// While set, the comm task reads the socket each time round its loop. While reset, WaitAny
        /// times out after 10 ms and nothing is read.
        /// </summary>
        public ManualResetEvent m_hEventCollectData;
        /// <summary>
        /// Signalling this makes WaitAny return index 1, which breaks out of the comm loop.
        /// </summary>
        public ManualResetEvent m_hEventCommProcExit;

        private Task m_hCommThread = null;
        private CancellationTokenSource m_hCommThreadToken = null;

        /// <summary>
        /// A comm proc resets both to 0 when it starts. Bytes are added after each successful
        /// receive, and the time in milliseconds from Environment.TickCount is written only when
        /// the loop ends or throws.
        /// </summary>
        public int m_lTotalBytesReceived = 0;
        public int m_dwTotalTime = 0;

        public MultiChannel()
        {
            // 22 bytes, + 4 bytes for CFGA // 12, IR WorkCW 
            // 22 bytes, + 4 bytes for CFGB // 13, IR MTD Buff0
            // 22 bytes, + 4 bytes for CFGC // 14, IR MTD Buff1

            m_csMaxChBuf = 10;
            short i = 0;

            m_sNumChBuf = 4;

            // The order here fixes which class decodes which channel number: channel 0 is a
            // FrameCheckWord sized 130, and channels 1 to 3 are FrameCheckByte sized 22.
            m_pchBuf[i++] = new FrameCheckWord(130);
            m_pchBuf[i++] = new FrameCheckByte(18+4);
            m_pchBuf[i++] = new FrameCheckByte(18 + 4);
            m_pchBuf[i++] = new FrameCheckByte(18 + 4);

            for (; i < m_csMaxChBuf; i++)
            {
                m_pchBuf[i] = null;
            }
            m_pclsSocket = new CommSocket();
        }

        /// <summary>
        /// A channel byte from the stream is valid only in 0..m_sNumChBuf-1, which is 0 to 3 here;
        /// byte arguments widen to short.
        /// </summary>
        public bool IsValidChannel(short nChannel)
        {
            if (nChannel < m_sNumChBuf && nChannel >= 0) return true;
            else return false;
        }
        public bool ConnectServer()
        {
            return m_pclsSocket.SocketConnect();
        }
        /// <summary>
        /// The overloads store the address, and the port, on the socket before connecting; the
        /// parameterless one connects with whatever the socket already holds.
        /// </summary>
        public bool ConnectServer(string strIP)
        {
            m_pclsSocket.StrIP = strIP;
            return m_pclsSocket.SocketConnect();
        }
        public bool ConnectServer(string strIP, int port)
        {
            m_pclsSocket.StrIP = strIP;
            m_pclsSocket.UsPort = port;
            return m_pclsSocket.SocketConnect();
        }
        public void DisconnectServer()
        {
            m_pclsSocket?.SocketDisconnect();
        }

        /// <summary>
        /// The events start unsignalled, so the new task idles in 10 ms timeouts until SignalStart.
        /// The optional callback goes to channel 0 only and is attached after the task has started.
        /// </summary>
        public void CreateStreamProc(Action pfnThreadProc = null)
        {
            m_hEventCollectData = new ManualResetEvent(false);
            m_hEventCommProcExit = new ManualResetEvent(false);
            // Create the cancellation token.
            m_hCommThreadToken = new CancellationTokenSource();
            // Start the communcation thread.
            m_hCommThread = Task.Factory.StartNew(NewCommProc, this.m_hCommThreadToken.Token);

            if (pfnThreadProc != null)
            {
                m_pchBuf[0].SetCallback(pfnThreadProc);
            }
        }
        /// <summary>
        /// Does not wait for the task. The exit event wakes WaitAny at once, the cancellation stops
        /// the loop at its next check, and the task then writes m_dwTotalTime.
        /// </summary>
        public void QuitStreamProc()
        {
            m_hEventCommProcExit?.Set();
            m_hCommThreadToken?.Cancel();
        }

        /// <summary>
        /// Pausing leaves the task's parser state alone, so a frame half read before SignalStop
        /// continues with the next bytes after SignalStart.
        /// </summary>
        public void SignalStop()
        {
            if (m_hEventCollectData != null) m_hEventCollectData.Reset();
        }

        public void SignalStart()
        {
            if (m_hEventCollectData != null) m_hEventCollectData.Set();
        }


        public void WriteLogFiles()
        {
            // Empty body, nothing to do
        }

        ///////////////////////////////////////////////////////////////////////////////
        // Comm proc, using pointers, decoding all channels
        private void NewCommProc()
        {
            // record the receive status
            int nReceived = 0;
            byte[] recvBytes = null;

            // current time
            int nCurrticks, nCurrticks1;
            WaitHandle[] hEvents = new WaitHandle[2];
            object objLock = new object();

            m_lTotalBytesReceived = 0;
            m_dwTotalTime = 0;
            int totalBytesIterated = 0;

            hEvents[0] = m_hEventCollectData;
            hEvents[1] = m_hEventCommProcExit;

            // Start mark for m_dwTotalTime, taken once per run of the proc.
            nCurrticks = Environment.TickCount;

            const int RCV_TIMEOUT = 10;//ms

            // header
            byte[] header = new byte[4];
            // Counts how many header bytes have matched so far (0 to 4) and does not name a
            // channel; the channel is kept in header[1]. Frames are a length byte of at least 4, a
            // channel byte, m_cucHeaderByte1, m_cucHeaderByte2 and then data.
            byte channelID = 0;

            // Copy buffer
            byte[] copiedBuffer = null;
            // Non-null means the header is complete and only data remains. copiedBytes is how much
            // of the frame is filled, and both survive into the next receive.
            int copiedBytes = 0;

            try
            {
                while (!m_hCommThreadToken.IsCancellationRequested)
                {
                    // Returns 0 when collecting, 1 on exit, or WaitHandle.WaitTimeout after 10 ms;
                    // a timeout just loops, so cancellation is checked again.
                    int returnValue = WaitHandle.WaitAny(hEvents, RCV_TIMEOUT);
                    if (returnValue == 0)
                    {
                        lock (objLock)
                        {
                            nReceived = m_pclsSocket.ReceiveBytes(out recvBytes);
                            totalBytesIterated = 0;
                            if (nReceived > 0)
                            {
                                while (totalBytesIterated < nReceived)
                                {
                                    // Header matcher; it runs until four header bytes match or the
                                    // buffer ends. On any mismatch the scan resumes at the byte
                                    // just after the rejected length byte, so a false length
                                    // cannot hide a real frame start.
                                    while (channelID < 4 && totalBytesIterated < nReceived)
                                    {
                                        // Stage 0: frame length, at least the header size
                                        if (channelID == 0)
                                        {
                                            // Bytes below 4 cannot be a length and are skipped.
                                            // The byte is consumed whether it matches or not.
                                            if (recvBytes[totalBytesIterated] >= 4)
                                            {
                                                header[channelID]
                                                                = recvBytes[totalBytesIterated];
                                                ++channelID;
                                            }

                                            ++totalBytesIterated;
                                            continue;
                                        }
                                        // header[1] stores the channelID
                                        if (channelID == 1)
                                        {
                                            // Not advancing on failure makes this same byte the
                                            // next length candidate.
                                            if (IsValidChannel(recvBytes[totalBytesIterated])) // 0..3
                                            {
                                                header[channelID]
                                                                = recvBytes[totalBytesIterated];
                                                ++channelID;
                                                ++totalBytesIterated;
                                            }
                                            else
                                            {
                                                channelID = 0;
                                            }
                                            continue;
                                        }
                                        // wrong backword fe
                                        if (channelID == 2)
                                        {
                                            if (recvBytes[totalBytesIterated] == ChannelBuffer.m_cucHeaderByte1)
                                            {
                                                header[channelID]
                                                    = recvBytes[totalBytesIterated];
                                                ++channelID;
                                                ++totalBytesIterated;
                                            }
                                            else
                                            {
                                                // Steps back to the channel byte so it is tried
                                                // again as a length. The step stops at 0 when the
                                                // header began in an earlier receive.
                                                if (totalBytesIterated > 0) --totalBytesIterated;
                                                channelID = 0;
                                            }
                                            continue;
                                        }
                                        // wrong backword ff
                                        if (recvBytes[totalBytesIterated] != ChannelBuffer.m_cucHeaderByte2)
                                        {
                                            // From the fourth header byte, going back two lands on
                                            // the old channel byte. Math.Max clamps at the buffer
                                            // start when earlier header bytes came from a previous
                                            // read.
                                            totalBytesIterated = Math.Max(0, totalBytesIterated - 2);
                                            channelID = 0;

                                            continue;
                                        }
                                        else // need move back to data section
                                        {
                                            // The length byte sizes the whole frame and counts
                                            // both marker bytes. For example, a header of 22, 1,
                                            // m_cucHeaderByte1, m_cucHeaderByte2 gives a 22-byte
                                            // buffer: the two marker bytes plus 20 data bytes. The
                                            // length and channel bytes are not copied.
                                            copiedBuffer = new byte[header[0]];
                                            copiedBuffer[0] = header[2];
                                            copiedBuffer[1] = ChannelBuffer.m_cucHeaderByte2;
                                            copiedBytes = 2; // Because of copiedBtuffer[0],[1]
                                        }

                                        // Storing the fourth byte makes channelID 4, which ends
                                        // the inner loop with copiedBuffer set.
                                        header[channelID] = recvBytes[totalBytesIterated];
                                        ++channelID;
                                        ++totalBytesIterated;
                                    }
                                    if (copiedBuffer != null)
                                    {
                                        // header[0] - copiedBytes is what the frame still lacks;
                                        // in the example it is 20 bytes straight after a fresh
                                        // header.
                                        if (nReceived - totalBytesIterated >= (header[0] - copiedBytes))
                                        {
                                            Array.Copy(recvBytes, totalBytesIterated, copiedBuffer, copiedBytes, header[0] - copiedBytes);
                                            // The finished frame goes to the channel in header[1],
                                            // which passed IsValidChannel in stage 1, along with
                                            // the frame length.
                                            m_pchBuf[header[1]].ByteStreamDecode(copiedBuffer, header[0]);
                                            totalBytesIterated += header[0] - copiedBytes;
                                            copiedBuffer = null;
                                            channelID = 0;
                                            // Clearing header and channelID restarts matching at
                                            // the next byte.
                                            for (int i=0; i< header.Length;i++)
                                            {
                                                header[i] = 0;
                                            }
                                        }
                                        else
                                        {
                                            // Too few bytes: take them all and keep copiedBuffer,
                                            // so the next receive skips the header loop (channelID
                                            // is 4) and continues here. Example: a 22-byte frame
                                            // with 12 data bytes in this read leaves copiedBytes
                                            // at 14, with 8 bytes still owed.
                                            Array.Copy(recvBytes, totalBytesIterated, copiedBuffer, copiedBytes, nReceived - totalBytesIterated);
                                            copiedBytes += (nReceived - totalBytesIterated);
                                            totalBytesIterated = nReceived;
                                        }
                                    }
                                }
                                // Counts every byte read, including bytes skipped while resyncing.
                                m_lTotalBytesReceived += nReceived;
                            } // nReceived > 0
                        } // lock 

                        continue;
                    }
                    else if (returnValue == 1)
                    { // exit
                        break;
                    }
                } // while loop
                nCurrticks1 = Environment.TickCount;
                m_dwTotalTime = (int)(nCurrticks1 - nCurrticks);
            }
            catch (Exception e) { 
                // An exception ends the task; the elapsed time is still recorded and the exception
                // is only traced.
                m_dwTotalTime = Environment.TickCount - nCurrticks;
                System.Diagnostics.Trace.WriteLine(e);
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        // Comm proc, using pointers, decoding all channels
        public void CommProc()
        {
            // record the receive status
            int nReceived = 0;
            // The socket's out parameter replaces this array on every receive.
            byte[] recvBytes = new byte[1024];

            // current time
            uint nCurrticks, nCurrticks1;
            WaitHandle[] hEvents = new WaitHandle[2];
            int dwBytesProcessed = 0;
            int totalBytesIterated = 0;
            object objLock = new object();

            m_lTotalBytesReceived = 0;
            m_dwTotalTime = 0;

            // State carried across receives. dwExpectBytes is how many bytes of a frame are still
            // due, sExpectChannel is that frame's channel (-1 when unknown), sExpectLen is the
            // channel-0 frame length, and expectedFirstCfg marks a read that ended on a lone
            // length byte.
            int dwExpectBytes = 0;
            short sExpectChannel = -1;
            short sExpectLen = 0;
            int dwPkgNum = 0;
            bool expectedFirstCfg = false;

            hEvents[0] = m_hEventCollectData;
            hEvents[1] = m_hEventCommProcExit;
            nCurrticks = (uint)Environment.TickCount;

            const int RCV_TIMEOUT = 10;//ms

            try
            {
                // This parser expects frames of a length byte, a channel byte and that many data
                // bytes, with no marker bytes. It relies on CreateStreamProc having created the
                // events and the cancellation source.
                while (!m_hCommThreadToken.IsCancellationRequested)
                {
                    int returnValue = WaitHandle.WaitAny(hEvents, RCV_TIMEOUT);
                    if (returnValue == 0)
                    {
                        lock (objLock)
                        {
                            nReceived = m_pclsSocket.ReceiveBytes(out recvBytes);
                            totalBytesIterated = 0;
                            if (nReceived > 0)
                            {
                                // The previous read ended with only a length byte, so the first
                                // byte here is the channel. Its frame length is set to 38 rather
                                // than read from the stream.
                                if (expectedFirstCfg)
                                {
                                    sExpectChannel = recvBytes[0];
                                    sExpectLen = 38;
                                    totalBytesIterated += 1;
                                    expectedFirstCfg = false;

                                }
                                // Finishes a frame left from the last read, but only when all
                                // dwExpectBytes have arrived in this one. Channel 0 gets
                                // sExpectLen as its frame length and the other channels get 24.
                                if (dwExpectBytes > 0 && nReceived - totalBytesIterated >= dwExpectBytes && IsValidChannel(sExpectChannel))
                                {
                                    if (sExpectChannel == 0)
                                        m_pchBuf[sExpectChannel].DwFrameLength = (UInt32)sExpectLen;
                                    else
                                        m_pchBuf[sExpectChannel].DwFrameLength = 24;
                                    // The decoder receives everything from the current position to
                                    // the end of recvBytes and is told how many of those bytes
                                    // belong to this frame.
                                    byte[] b = new byte[recvBytes.Length - totalBytesIterated];
                                    Array.Copy(recvBytes, totalBytesIterated, b, 0, recvBytes.Length - totalBytesIterated);
                                    m_pchBuf[sExpectChannel].ByteStreamDecode(b, (UInt32)dwExpectBytes);
                                    dwBytesProcessed += dwExpectBytes;
                                    totalBytesIterated += dwExpectBytes;
                                }
                                // Whole frames: at least three bytes must remain, and the length
                                // byte must fit in what follows the two-byte header. Example: a
                                // 12-byte read starting 5, 2 decodes five bytes for channel 2 and
                                // moves to position 7.
                                while ((totalBytesIterated < nReceived - 2) && (recvBytes[totalBytesIterated] <= nReceived - totalBytesIterated - 2))
                                {
                                    sExpectChannel = recvBytes[totalBytesIterated + 1];
                                    sExpectLen = recvBytes[totalBytesIterated];
                                    if (IsValidChannel(sExpectChannel))
                                    {
                                        if (sExpectChannel == 0)
                                            m_pchBuf[sExpectChannel].DwFrameLength = (UInt32)sExpectLen;
                                        else
                                            m_pchBuf[sExpectChannel].DwFrameLength = 22;
                                        byte[] b = new byte[recvBytes.Length - totalBytesIterated - 2];
                                        Array.Copy(recvBytes, totalBytesIterated + 2, b, 0, recvBytes.Length - totalBytesIterated - 2);
                                        m_pchBuf[sExpectChannel].ByteStreamDecode(b, recvBytes[totalBytesIterated]);
                                        dwBytesProcessed += recvBytes[totalBytesIterated];
                                        totalBytesIterated += recvBytes[totalBytesIterated] + 2;
                                    }
                                    else
                                    {
                                        // An unknown channel byte means the position is lost. The
                                        // rest of this read is dropped, so the switch sees a
                                        // remainder of 0.
                                        totalBytesIterated = nReceived;
                                        break;
                                    }
                                }
                                // The leftover byte count sets the carry-over state: case 1 keeps
                                // a lone length byte, case 2 keeps a length and a channel, and the
                                // default case handles a frame cut short.
                                switch (nReceived - totalBytesIterated)
                                {
                                    case 0:
                                        dwExpectBytes = 0;
                                        sExpectChannel = -1;
                                        break;
                                    case 1:
                                        dwExpectBytes = recvBytes[totalBytesIterated];
                                        sExpectChannel = -1;
                                        expectedFirstCfg = true;
                                        break;
                                    case 2:
                                        dwExpectBytes = recvBytes[totalBytesIterated];
                                        sExpectChannel = recvBytes[totalBytesIterated + 1];
                                        break;
                                    default:
                                        // Continuing the example, if position 7 holds 30, 1
                                        // followed by three bytes that end the read, those three
                                        // bytes are decoded now for channel 1 with frame length
                                        // 18. dwExpectBytes then becomes 30 - 3 = 27.
                                        sExpectChannel = recvBytes[totalBytesIterated + 1];
                                        sExpectLen = recvBytes[totalBytesIterated];
                                        if (IsValidChannel(sExpectChannel))
                                        {
                                            if (sExpectChannel == 0)
                                                m_pchBuf[sExpectChannel].DwFrameLength = (UInt32)sExpectLen;
                                            else
                                                m_pchBuf[sExpectChannel].DwFrameLength = 18;
                                            byte[] b = new byte[recvBytes.Length - totalBytesIterated - 2];
                                            Array.Copy(recvBytes, totalBytesIterated + 2, b, 0, recvBytes.Length - totalBytesIterated - 2);
                                            m_pchBuf[sExpectChannel].ByteStreamDecode(b, (UInt32)(nReceived - totalBytesIterated - 2));
                                            dwBytesProcessed += (nReceived - totalBytesIterated - 2);
                                            dwExpectBytes = recvBytes[totalBytesIterated] - (nReceived - totalBytesIterated - 2);
                                        }
                                        else
                                        {
                                            // An invalid channel clears the carry-over, so the
                                            // next read starts by looking for a fresh header.
                                            dwExpectBytes = 0;
                                            sExpectChannel = -1;
                                        }
                                        break;

                                }

                                m_lTotalBytesReceived += nReceived;
                                if (nReceived >= 42)
                                    dwPkgNum += 1;
                            } // nReceived > 0
                        } // lock 
                        continue;
                    }
                    else if (returnValue == 1)
                    { // exit
                        break;
                    }
                } // while loop
                nCurrticks1 = (uint)Environment.TickCount;
                m_dwTotalTime = (int)(nCurrticks1 - nCurrticks);
            }
            catch (Exception e)
            {
                // The subtraction is done in uint to match how nCurrticks was stored.
                m_dwTotalTime = (int)((uint)Environment.TickCount - nCurrticks);
                System.Diagnostics.Trace.WriteLine(e);
            }
        }

        public uint WriteMsgStringFiles()
        {
            return 0;
        }


        /// <summary>
        /// Delegates to the channel's own QueryPackage. A channel number of m_sNumChBuf or more
        /// returns 0 without touching the buffers, and ushort rules out negative numbers.
        /// </summary>
        public uint QueryPackage(ushort num, byte[] str, uint len)
        {
            if (num < m_sNumChBuf)
                return m_pchBuf[num].QueryPackage(str, len);
            else
                return 0;
        }


        /// <summary>
        /// Reads the socket directly and bypasses the channel decoding; rcvTimeout is passed
        /// through unchanged.
        /// </summary>
        public int ReceiveBytes(out byte[] pRecv, int rcvTimeout = 0)
        {
            return m_pclsSocket.ReceiveBytes(out pRecv, rcvTimeout);
        }

        public bool SendCommand(byte[] pCmd, int len)
        {
            return m_pclsSocket.SendCommand(pCmd, len);
        }
    }

    /// <summary>
    /// Adds 16-bit word reads on top of BytePackage's byte reads; the counts returned are in bytes,
    /// not words.
    /// </summary>
    public class WordPackage : BytePackage
    {
        public WordPackage()
        { }

        public WordPackage(UInt32 dwSize) : base(dwSize)
        {
        }


        /// <summary>
        /// Reads dwl words as dwl*2 bytes into a temporary array, then block-copies the bytes
        /// actually read into p in the machine's byte order. For example, with dwl 3 and a
        /// ReadBytes result of 4, p[0] and p[1] are filled and 4 is returned. An odd count leaves
        /// the last word half written.
        /// </summary>
        public UInt32 ReadWords(UInt16[] p, UInt32 dwl)
        {
            byte[] b = new byte[dwl * 2];
            var result = ReadBytes(b, dwl * 2);
            Buffer.BlockCopy(b, 0, p, 0, (int)result);
            return result;
        }

        public UInt32 ReadWordsFresh(UInt16[] p, UInt32 dwl)
        {
            UInt32 dwReturn = 0;
            // Interlocked.Exchange sets m_lFreshData to 1 and returns its old value, so only a
            // caller that finds 0 reads. Later calls return 0 until the flag is set back to 0.
            if (Interlocked.Exchange(ref m_lFreshData, 1) == 0)
                dwReturn = ReadWords(p, dwl);

            return dwReturn;
        }
    }
}
