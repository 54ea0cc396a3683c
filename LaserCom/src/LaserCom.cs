/*
 * Drives a laser station over a MultiChannel connection: it connects, runs the channel's stream
 * procedure, and copies the latest packets from four channels into public LaserDataPackage buffers
 * each time RetrieveUpdateAll is polled. Control requests go out as 12-byte LaserCommand frames
 * with the layout 0x7e 0x5d, flag, length, command ID, sub-ID, four content bytes and a two-byte
 * checksum. Most request methods send a frame, poll ReceiveBytes, then check the 0x7e 0x5d header
 * and the echoed command ID. Configuration and INI uploads build longer frames by hand with the
 * same header and a two-byte sum trailer. ConnectLaser must succeed before any command is sent.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;

namespace LaserCom
{
    /// <summary>
    /// Front end for one laser station. It owns its MultiChannel, and holds the current
    /// weather-station and digital-level channel numbers, which RetrieveUpdateAll can swap at run
    /// time.
    /// </summary>
    public class CLaserCom
    {
        // COMMAND ID AND RELATED RESPONSE ID
        private const short INDEX_DEVICE_ID = 1;

        // values should be obtained from weather station sensor config (xml) file
        private const short WEATHER_STATION_DEVICE_ID = 1;
        /// <summary>
        /// Device IDs that RetrieveUpdateAll compares with byte 1 of an 18-byte payload to decide
        /// which device a channel carries; dual-axis tilt is accepted on the digital-level channel.
        /// </summary>
        private const short DIGITAL_LEVEL_DEVICE_ID = 2;
        private const short DUAL_AXIS_TILT_DEVICE_ID = 3;

        // common command definition
        private const short LASER_COMMAND_LEN = 12;
        /// <summary>
        /// Command IDs written to byte 4 of a frame; the response methods expect the same value
        /// echoed at byte 4 of the reply.
        /// </summary>
        private const short LASER_COMMAND_START_SENDING = 1;
        private const short LASER_COMMAND_STOP_SENDING = 2;
        private const short LASER_COMMAND_LED = 3;
        private const short LASER_COMMAND_SET_SN = 4;
        private const short LASER_COMMAND_READ_SN = 5;
        private const short LASER_COMMAND_SET_IP = 10;
        /// <summary>
        /// Sub-IDs for LASER_COMMAND_SET_IP, placed in byte 5 to choose which address the content
        /// bytes carry; 0 is sent last to ask the device to store the values.
        /// </summary>
        private const short LASER_COMMAND_SET_IP_IP = 2;
        private const short LASER_COMMAND_SET_IP_NETMASK = 4;
        private const short LASER_COMMAND_SET_IP_GATEWAY = 12;
        private const short LASER_COMMAND_SET_IP_IP_WRITE = 0;
        private const short LASER_COMMAND_GET_IP = 11;
        private const short LASER_COMMAND_SET_INI = 12;
        private const short LASER_COMMAND_GET_INI = 13;
        private const short LASER_COMMAND_SAVE_INI = 16;
        private const short LASER_COMMAND_SET_CNF = 14;
        private const short LASER_COMMAND_GET_CNF = 15;

        private const short LASER_RESPONSE_LEN = 12;
        private const short LASER_RESPONSE_READ_SN = 5;
        private const short LASER_RESPONSE_GET_IP = 11;
        /// <summary>
        /// RetrieveIPConfig sends these as the request sub-ID with LASER_COMMAND_GET_IP to select
        /// which address is returned.
        /// </summary>
        private const short LASER_RESPONSE_GET_IP_IP = 3;
        private const short LASER_RESPONSE_GET_IP_NETMASK = 5;
        private const short LASER_RESPONSE_GET_IP_GATEWAY = 21;

        //DATA FROM LASER STATION
        private MultiChannel m_pChannel;
        /// <summary>
        /// Start as 2 and 3, but RetrieveUpdateAll exchanges them whenever a payload's device ID
        /// shows the devices are on each other's channel.
        /// </summary>
        private ushort m_usWeatherStationChannel;
        private ushort m_usDigitalLevelChannel;
        /// <summary>
        /// Public buffers holding the latest accepted packet per device; each UpdateData call here
        /// overwrites the previous contents.
        /// </summary>
        public LaserDataPackage m_p3DData;
        public LaserDataPackage m_pWeatherStationData;
        public LaserDataPackage m_p6DWirelessData;
        public LaserDataPackage m_pDigitalLevelData;

        public CLaserCom()
        {
            m_pChannel = new MultiChannel();
            // Sizes match the receive buffers in RetrieveUpdateAll: 126 bytes for 3D data and 18
            // bytes for each other payload.
            m_p3DData = new LaserDataPackage(126);
            m_pWeatherStationData = new LaserDataPackage(18);
            m_p6DWirelessData = new LaserDataPackage(18);
            m_pDigitalLevelData = new LaserDataPackage(18);

            m_usWeatherStationChannel = 2;
            m_usDigitalLevelChannel = 3;
        }

        ~CLaserCom()
        {
        }

        public bool ConnectLaser(string strIP)
        {
            return m_pChannel.ConnectServer(strIP);
        }

        public void DisconnectLaser()
        {
            m_pChannel.DisconnectServer();
        }

        /// <summary>
        /// Returns 1 whatever the channel does; pfnThreadProc is passed through unchanged, null
        /// included.
        /// </summary>
        public short CreateStreamProc(Action pfnThreadProc = null)
        {
            m_pChannel.CreateStreamProc(pfnThreadProc);
            return 1;
        }

        /// <summary>
        /// Order matters: the stop-sending command goes out while the channel is still running,
        /// then the channel is signalled and its procedure ended. Any exception on the way gives
        /// -1.
        /// </summary>
        public short QuitStreamProc()
        {
            try
            {
                StopDataTransfer();
                m_pChannel.SignalStop();
                m_pChannel.QuitStreamProc();
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Channel 0 is fixed for 3D data and channel 1 for 6D wireless data; the weather and
        /// digital-level readers use the swappable fields.
        /// </summary>
        private uint Retrieve3DLaserPackage(byte[] str, uint len)
        {
            return m_pChannel.QueryPackage(0, str, len);
        }

        private uint RetrieveWeatherStationPackage(byte[] str, uint len)
        {
            return m_pChannel.QueryPackage(m_usWeatherStationChannel, str, len);
        }

        private uint Retrieve6DWirelessPackage(byte[] str, uint len)
        {
            return m_pChannel.QueryPackage(1, str, len);
        }

        private uint RetrieveDigitalLevelPackage(byte[] str, uint len)
        {
            return m_pChannel.QueryPackage(m_usDigitalLevelChannel, str, len);
        }

        /// <summary>
        /// Polls all four channels once, each into a fresh buffer, and stores every packet whose
        /// device ID fits. It returns the sum of the four lengths; for example 126 from 3D, 18 from
        /// weather and 0 from the rest gives 144. Lengths of packets rejected on device ID still
        /// count toward the sum.
        /// </summary>
        public int RetrieveUpdateAll()
        {
            byte[] stream = new byte[126];
            int len3D = (int)Retrieve3DLaserPackage(stream, 126);
            if (len3D > 0)
            {
                // The package is marked updated before its data is replaced.
                m_p3DData.SetUpdated();
                m_p3DData.UpdateData(stream, len3D);
            }

            stream = new byte[18];
            int lenWS = (int)RetrieveWeatherStationPackage(stream, 18);
            if (lenWS > 0)
            {
                // A weather packet is accepted only with ID 1 at byte 1. Any other ID swaps the
                // two channel numbers, and this packet is dropped.
                if(stream[1] == CLaserCom.WEATHER_STATION_DEVICE_ID)
                {
                    m_pWeatherStationData.SetUpdated();
                    m_pWeatherStationData.UpdateData(stream, lenWS);
                }
                else
                {
                    //for suspearable digital level case, config only
                    //exchange channels if payload#1 is from digital level
                    ushort tmpChannel = m_usWeatherStationChannel;
                    m_usWeatherStationChannel = m_usDigitalLevelChannel;
                    m_usDigitalLevelChannel = tmpChannel;
                }
            }

            stream = new byte[18];
            int len6D = (int)Retrieve6DWirelessPackage(stream, 18);
            if (len6D > 0)
            {
                m_p6DWirelessData.SetUpdated();
                m_p6DWirelessData.UpdateData(stream, len6D);
            }

            stream = new byte[18];
            int lenDL = (int)RetrieveDigitalLevelPackage(stream, 18);
            if (lenDL > 0)
            {
                // IDs 2 and 3 are accepted. Anything else swaps the channels back, so two
                // mismatches in one call leave the numbers as they were.
                if (stream[1] == CLaserCom.DIGITAL_LEVEL_DEVICE_ID || stream[1] == CLaserCom.DUAL_AXIS_TILT_DEVICE_ID)
                {
                    m_pDigitalLevelData.SetUpdated();
                    m_pDigitalLevelData.UpdateData(stream, lenDL);
                }
                else
                {
                    //for suspearable digital level case, config only
                    //exchange channels if payload#1 is from digital level
                    ushort tmpChannel = m_usWeatherStationChannel;
                    m_usWeatherStationChannel = m_usDigitalLevelChannel;
                    m_usDigitalLevelChannel = tmpChannel;
                }
            }

            return (len3D + lenWS + len6D + lenDL);
        }

        /// <summary>
        /// Sends a bare command with zeroed content bytes and always returns 0; no reply is read.
        /// </summary>
        public int SendCommand(byte cmd, byte subCmd)
        {
            LaserCommand cmdSend = new LaserCommand(cmd, subCmd);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
            return 0;
        }

        //no CRC check
        public int ReceiveResponse(out byte[] pRecv)
        {
            // Passes the channel's byte count through unchanged, with timeout argument 0; the
            // frame is neither parsed nor checked.
            return (m_pChannel.ReceiveBytes(out pRecv, 0));
        }

        /// <summary>
        /// One LaserCommand is reused for all four frames. Each SetIPAddress overwrites bytes 6 to
        /// 9, and GetCommand recomputes the checksum before every send. An address that fails to
        /// parse returns -1, but frames for the earlier steps have already gone out.
        /// </summary>
        public int SetIPConfig(string ip, string netmask, string gateway)
        {
            //set ip
            LaserCommand cmdIPSend = new LaserCommand();
            cmdIPSend.SetCommandID((byte)LASER_COMMAND_SET_IP, (byte)LASER_COMMAND_SET_IP_IP);
            if (cmdIPSend.SetIPAddress(ip) != 0)
            {
                return -1;
            }
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());
            // Waits one second after each frame before sending the next.
            Thread.Sleep(1000);

            //set mask
            cmdIPSend.SetCommandID((byte)LASER_COMMAND_SET_IP, (byte)LASER_COMMAND_SET_IP_NETMASK);
            if (cmdIPSend.SetIPAddress(netmask) != 0)
            {
                return -1;
            }
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());
            Thread.Sleep(1000);

            //set getway
            cmdIPSend.SetCommandID((byte)LASER_COMMAND_SET_IP, (byte)LASER_COMMAND_SET_IP_GATEWAY);
            if (cmdIPSend.SetIPAddress(gateway) != 0)
            {
                return -1;
            }
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());
            Thread.Sleep(1000);

            //write to file
            cmdIPSend.SetCommandID((byte)LASER_COMMAND_SET_IP, (byte)LASER_COMMAND_SET_IP_IP_WRITE);
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());
            return 0;
        }

        /// <summary>
        /// Three send-and-receive rounds, one per address, each needing a reply of exactly 12
        /// bytes. A later failure overwrites the code of an earlier one, so the last failing round
        /// sets the result: -1 ip, -2 netmask, -3 gateway. Outputs of failed rounds stay empty.
        /// </summary>
        public int RetrieveIPConfig(out string ip, out string netmask, out string gateway)
        {
            ip = netmask = gateway = String.Empty;

            Uint2DoubleWord u2w = new Uint2DoubleWord();
            int iRet = 0;
            LaserCommand cmdIPSend = new LaserCommand();

            cmdIPSend.SetCommandID((byte)LASER_COMMAND_GET_IP, (byte)LASER_RESPONSE_GET_IP_IP);
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());

            byte[] cmdIPRecv;
            if (12 == m_pChannel.ReceiveBytes(out cmdIPRecv, 0))
            {
                // Reverses bytes 6 to 9 to undo SetIPAddress's order. Reply bytes 6 to 9 of 1, 0,
                // 168, 192 become the string 192.168.0.1.
                u2w.Byte = new byte[] { cmdIPRecv[9], cmdIPRecv[8], cmdIPRecv[7], cmdIPRecv[6] };
                ip = String.Join(".", u2w.Byte);
            }
            else
            {
                iRet = -1;
            }

            cmdIPSend.SetCommandID((byte)LASER_COMMAND_GET_IP, (byte)LASER_RESPONSE_GET_IP_NETMASK);
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());

            if (12 == m_pChannel.ReceiveBytes(out cmdIPRecv, 0))
            {
                u2w.Byte = new byte[] { cmdIPRecv[9], cmdIPRecv[8], cmdIPRecv[7], cmdIPRecv[6] };
                netmask = String.Join(".", u2w.Byte);
            }
            else
            {
                iRet = -2;
            }

            cmdIPSend.SetCommandID((byte)LASER_COMMAND_GET_IP, (byte)LASER_RESPONSE_GET_IP_GATEWAY);
            m_pChannel.SendCommand(cmdIPSend.GetCommand(), cmdIPSend.GetCommandLength());

            if (12 == m_pChannel.ReceiveBytes(out cmdIPRecv, 0))
            {
                u2w.Byte = new byte[] { cmdIPRecv[9], cmdIPRecv[8], cmdIPRecv[7], cmdIPRecv[6] };
                gateway = String.Join(".", u2w.Byte);
            }
            else
            {
                iRet = -3;
            }
            return iRet;
        }

        public void StartDataTransfer()
        {
            LaserCommand cmdSend = new LaserCommand();
            cmdSend.SetCommandID((byte)LASER_COMMAND_START_SENDING, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
        }

        public void StopDataTransfer()
        {
            LaserCommand cmdSend = new LaserCommand();
            cmdSend.SetCommandID((byte)LASER_COMMAND_STOP_SENDING, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
        }

        /// <summary>
        /// ledNo goes in the sub-ID byte and ledCmd in content byte 6; always returns 0 without
        /// reading a reply.
        /// </summary>
        public int SendLedCommand(byte ledNo, byte ledCmd)
        {
            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_LED, ledNo);
            cmdSend.SetCommandContent(ledCmd, 0, 0, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
            return 0;
        }

        public int SetLaserSerialNo(ushort num)
        {
            Word2DoubleByte u2w = new Word2DoubleByte();
            u2w.Ushort = num;
            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_SET_SN, 0);
            // The two bytes of num go to content bytes 6 and 7, the order ReadLaserSerialNo reads
            // them back.
            cmdSend.SetCommandContent(u2w.Byte[0], u2w.Byte[1], 0, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
            return 0;
        }
        /// <summary>
        /// Asks for the serial number and mode. It returns 0 on success, -2 if the reply's byte 4
        /// is not 5, the channel's -1 unchanged, and -3 for any other length. pnum is written only
        /// on success.
        /// </summary>
        public int ReadLaserSerialNo(ref ushort pnum, ref int pModeID)
        {
            Word2DoubleByte u2w = new Word2DoubleByte();
            byte[] response = new byte[14];
            int ret = 0;

            // Same effect as assigning -1 outright; pModeID stays -1 on every failure path.
            if (pModeID != -1)
                pModeID = -1;
            //pModeID is set in ReadLaserSerialNo, to distinguish with soft / old protocol
            //pModeID == -1 hardware mode, > 0 old soft mode, = 0 new soft mode

            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_READ_SN, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());

            // At most two reads with timeout argument 3000, stopping as soon as one returns
            // exactly 12 bytes.
            for (int min = 0; min < 2; min++)
            {
                if (12 == (ret = m_pChannel.ReceiveBytes(out response, 3000)))
                {
                    break;
                }
            }

            if (12 == ret)
            {
                if (LASER_RESPONSE_READ_SN == response[4])
                {
                    u2w.Byte = new byte[] { response[6], response[7] };
                    pnum = u2w.Ushort;

                    // Byte 2 of the reply sets the mode reported to the caller.
                    pModeID = response[2];
                }
                else
                {
                    return -2;
                }
            }
            else if (ret == -1)
            {
                return ret;
            }
            else
            {
                return -3;
            }
            return 0;
        }


        /// <summary>
        /// Reads configuration block iCnfNum into pCnfBuff. It returns the reply's byte 2 on
        /// success, -1 for a null buffer, -2 for a bad header or oversized payload, and -3 for a
        /// short reply or a zero length byte.
        /// </summary>
        public int ReadLaserCnf(byte[] pCnfBuff, out int lBuffLenth, int iCnfNum)
        {
            byte[] response = null;
            int ret = 0;
            lBuffLenth = 0;

            if (null == pCnfBuff) { return -1; }

            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_GET_CNF, 0);
            // GetCommand returns the internal array, so byte 3 is set in place. The next
            // GetCommand recomputes the checksum so it covers this byte.
            cmdSend.GetCommand()[3] = (byte)iCnfNum;
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
            // Up to three reads with timeout argument 300, stopping at the first reply of 12 bytes
            // or more.
            for (int mincnt = 0; mincnt < 3; mincnt++)
            {
                if (12 <= (ret = m_pChannel.ReceiveBytes(out response, 300)))
                {
                    break;
                }
            }

            if (4 >= ret)
            {
                return -3;//Connect Timeout.
            }
            else
            {
                if (!(126 == response[0] && 93 == response[1]))//head
                {
                    return -2;//Data Error
                }

                if (0 == response[3])
                {
                    return -3;//Device configuration is empty.
                }
                // Payload is the reply minus 5 header bytes and 2 checksum bytes; a 1007-byte
                // reply yields 1000 bytes copied from offset 5.
                int cnfLength = ret - 7;
                if (cnfLength > pCnfBuff.Length || 5 + cnfLength > response.Length)
                {
                    return -2;//Data Error
                }
                lBuffLenth = cnfLength;
                Array.Copy(response, 5, pCnfBuff, 0, lBuffLenth);
                return response[2];
            }
        }
        /// <summary>
        /// Uploads a configuration block. Byte 2 is 1 and byte 3 is 0 for a 1000-byte block, 1
        /// otherwise, and that byte decides whether a reply is awaited. Success returns 0 for a
        /// 1000-byte block, 1 otherwise.
        /// </summary>
        public int WriteLaserCnf(byte[] pCnfBuff, int lBuffLenth)
        {
            // command package header
            byte[] pkgCmd = new byte[lBuffLenth + 7/* max size*/];
            byte[] response = null;
            int ret = 0;
            if (null == pCnfBuff) { return -1; }

            pkgCmd[0] = 0x7e;
            pkgCmd[1] = 0x5d;
            pkgCmd[2] = 1; // 1:without response
            pkgCmd[3] = (byte)((lBuffLenth == 1000) ? /*0:old device length*/0 : 1);//data length;
            pkgCmd[4] = (byte)LASER_COMMAND_SET_CNF;

            // pCnfBuff must hold at least lBuffLenth bytes; the payload starts at offset 5.
            Array.Copy(pCnfBuff, 0, pkgCmd, 5, lBuffLenth);

            UInt32 sum = 0;
            int i = 2;
            // Sums bytes 2 to 4 plus lBuffLenth and appends the total's high byte, then its low
            // byte; a sum of 0x1234 gives 0x12 then 0x34. i ends as the frame length, lBuffLenth +
            // 7.
            for (; i < lBuffLenth + 5; i++)// head + end
            {
                sum = sum + pkgCmd[i];
            }
            pkgCmd[i++] = (byte)((sum >> 8) & 0xff);
            pkgCmd[i++] = (byte)((sum) & 0xff);


            // Prints the frame to the console as dash-separated hex before sending.
            StringBuilder sbBuilder = new StringBuilder();
            foreach (var item in pkgCmd)
            {
                sbBuilder.Append(Convert.ToString(item, 16) + "-");
            }
            Console.WriteLine(sbBuilder.ToString());

            m_pChannel.SendCommand(pkgCmd, i);
            if (pkgCmd[3] == 1)
            {
                int sleepTimes = 0;
                // Each pass reads once. A reply of 6 to 12 bytes ends the loop; otherwise the
                // counter resets, so it keeps reading until such a reply arrives or about 101
                // reads have been made.
                for (int mincnt = 0; mincnt < 10; mincnt++)
                {
                    ret = m_pChannel.ReceiveBytes(out response, 300);
                    ++sleepTimes;
                    if (ret < 13 && ret > 5)
                    {
                        mincnt = 10;
                    }
                    else
                    {
                        mincnt = 0;
                    }
                    if (sleepTimes > 100)
                    {
                        mincnt = 10;
                    }
                }
                if (5 >= ret)
                {
                    return -3;//Connect Timeout.
                }
                else
                {
                    if (!(126 == response[0] && 93 == response[1]))//head
                    {
                        return -2;//Data Error
                    }
                    else
                    {
                        // A reply must echo LASER_COMMAND_SET_CNF at byte 4; a different ID
                        // returns -3.
                        if (LASER_COMMAND_SET_CNF != response[4])
                        {
                            return -3;//Device configuration is empty.
                        }
                        else
                        {
                            return (lBuffLenth == 1000) ? /*0:old device length*/0  : 1 ;
                        }
                    }
                }
            }
            else
            {
                return (lBuffLenth == 1000) ? /*0:old device length*/0 : 1;
            }
        }
        /// <summary>
        /// Copies lBuffLength bytes of the INI payload into pCnfBuff and returns whether the
        /// reply's byte 2 is nonzero. Up to three reads with timeout argument 0 are made, stopping
        /// at the first reply of 12 bytes or more.
        /// </summary>
        public bool GetLaserIni(byte[] pCnfBuff, int lBuffLength)
        {
            byte[] response = null;
            int ret = 0;

            if (null == pCnfBuff) { return false; }

            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_GET_INI, 0);
            m_pChannel.SendCommand(cmdSend.GetCommand(), cmdSend.GetCommandLength());
            for (int mincnt = 0; mincnt < 3; mincnt++)
            {
                if (12 <= (ret = m_pChannel.ReceiveBytes(out response, 0)))
                {
                    break;
                }
            }

            if (4 >= ret)
            {
                return false;//Connect Timeout.

            }
            else
            {
                if (!(126 == response[0] && 93 == response[1]))//head
                {
                    return false;//Data Error
                }
                else
                {
                    if (0 == response[3])
                    {
                        return false;//Device configuration is empty.
                    }
                    else
                    {
                        // lBuffLength must be non-negative, no more than the reply minus 5 header
                        // bytes, and must fit both arrays; otherwise false is returned.
                        if (lBuffLength < 0 || lBuffLength > ret - 5 || 5 + lBuffLength > response.Length || lBuffLength > pCnfBuff.Length)
                        {
                            return false;//Data Error
                        }
                        Array.Copy(response, 5, pCnfBuff, 0, lBuffLength);
                        return Convert.ToBoolean(response[2]);
                    }
                }
            }
        }
        /// <summary>
        /// Uploads INI data in a hand-built frame with byte 2 set to 2 and byte 3 to 0. Success
        /// requires a reply with a valid header that echoes LASER_COMMAND_SET_INI at byte 4.
        /// </summary>
        public bool SetLaserIni(byte[] pCnfBuff, int lBuffLenth)
        {
            // Fixed 1024-byte frame, so lBuffLenth + 7 must not exceed 1024 or the copy and
            // checksum writes go out of range.
            byte[] pkgCmd = new byte[1024];// command package header
            byte[] response = null;
            int ret = 0;

            if (null == pCnfBuff) { return false; }

            pkgCmd[0] = 0x7e;
            pkgCmd[1] = 0x5d;
            pkgCmd[2] = 2; // with response 
            pkgCmd[3] = 0;
            pkgCmd[4] = (byte)LASER_COMMAND_SET_INI;

            Array.Copy(pCnfBuff, 0, pkgCmd, 5, lBuffLenth);

            // Same checksum as WriteLaserCnf: the sum of bytes 2 to 4 plus lBuffLenth, high byte
            // first.
            UInt32 sum = 0;
            int i = 2;
            for (; i < lBuffLenth + 5; i++)// head + end
            {
                sum = sum + pkgCmd[i];
            }
            pkgCmd[i++] = (byte)((sum >> 8) & 0xff);
            pkgCmd[i++] = (byte)((sum) & 0xff);

            m_pChannel.SendCommand(pkgCmd, i);
            for (int mincnt = 0; mincnt < 3; mincnt++)
            {
                if (12 <= (ret = m_pChannel.ReceiveBytes(out response, 0)))
                {
                    break;
                }
            }

            // A reply of 5 bytes or fewer after the retries counts as a timeout.
            if (5 >= ret)
            {
                return false;//Connect Timeout.
            }
            else
            {
                if (!(126 == response[0] && 93 == response[1]))//head
                {
                    return false;//Data Error
                }
                else
                {
                    if (LASER_COMMAND_SET_INI != response[4])
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a standard 12-byte save command; success requires a reply echoing
        /// LASER_COMMAND_SAVE_INI at byte 4.
        /// </summary>
        public bool SaveLaserIni()
        {
            byte[] response = null;
            int ret = 0;
            byte[] pkgCmd;// command package header
            LaserCommand cmdSend = new LaserCommand((byte)LASER_COMMAND_SAVE_INI, 0);
            pkgCmd = cmdSend.GetCommand();
            m_pChannel.SendCommand(pkgCmd, cmdSend.GetCommandLength());
           for (int mincnt = 0; mincnt < 3; mincnt++)
           {
               if (12 <= (ret = m_pChannel.ReceiveBytes(out response, 0)))
               {
                   break;
               }
           }

           if (5 >= ret)
           {
               return false;//Connect Timeout.
           }
           else
           {
                if (!(126 == response[0] && 93 == response[1]))//head
                {
                    return false;//Data Error
                }
                else
                {
                    if (LASER_COMMAND_SAVE_INI != response[4])
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        public void SignalStop()
        {
            m_pChannel.SignalStop();
        }

        public void SignalStart()
        {
            m_pChannel.SignalStart();
        }
    }

    /// <summary>
    /// Builds one fixed 12-byte command frame: header 0x7e 0x5d, byte 2 set to 1, byte 3 to 0,
    /// command and sub-ID at bytes 4 and 5, content at 6 to 9, and checksum at 10 and 11.
    /// </summary>
    public class LaserCommand
    {
        protected byte[] m_pstrCmd;
        protected readonly short m_csCmdLen;

        public LaserCommand()
        {
            m_csCmdLen = 12;
            m_pstrCmd = new byte[m_csCmdLen];
            Array.Clear(m_pstrCmd, 0, m_csCmdLen);
            m_pstrCmd[0] = 0x7e;
            m_pstrCmd[1] = 0x5d;
            m_pstrCmd[2] = 0x01;
            m_pstrCmd[3] = 0x00;
        }

        /// <summary>
        /// Chains to the default constructor, so the header and zeroed body are set before the IDs
        /// are written.
        /// </summary>
        public LaserCommand(byte ucCmdID, byte ucSubCmdID)
            : this()
        {
            m_pstrCmd[4] = ucCmdID;
            m_pstrCmd[5] = ucSubCmdID;
        }

        ~LaserCommand()
        {
        }

        public short SetIPAddress(string strIP)
        {

            IPAddress myIP;
            try
            {
                myIP = IPAddress.Parse(strIP);
            }
            catch
            {
                return -1;
            }
            Byte[] ByteIP = myIP.GetAddressBytes();
            m_pstrCmd[9] = ByteIP[0];
            m_pstrCmd[8] = ByteIP[1];
            m_pstrCmd[7] = ByteIP[2];
            m_pstrCmd[6] = ByteIP[3];
            return 0;
        }

        public void SetCommandID(byte cmd, byte subCmd)
        {
            m_pstrCmd[4] = cmd;
            m_pstrCmd[5] = subCmd;
        }

        /// <summary>
        /// Recomputes the checksum on every call and returns the internal array itself, so callers'
        /// edits to it reach the next send.
        /// </summary>
        public byte[] GetCommand()
        {
            CalculateChecksum();
            return m_pstrCmd;
        }

        public short GetCommandLength()
        {
            return m_csCmdLen;
        }

        public void SetCommandContent(byte byte1, byte byte2, byte byte3, byte byte4)
        {
            m_pstrCmd[6] = byte1;
            m_pstrCmd[7] = byte2;
            m_pstrCmd[8] = byte3;
            m_pstrCmd[9] = byte4;

        }

        /// <summary>
        /// Adds bytes 2 to 9 into a ushort; the maximum of 8 × 255 = 2040 cannot overflow. For the
        /// start-sending command the sum is 1 + 1 = 2.
        /// </summary>
        protected short CalculateChecksum()
        {
            Word2DoubleByte u2c = new Word2DoubleByte();
            u2c.Ushort = 0;
            short index = 2;
            for (; index < 10; index++)//从cmd到第四个字节
            {
                u2c.Ushort += m_pstrCmd[index];
            }
            // Byte[1] of the sum goes to offset 10 and Byte[0] to offset 11; both sides of the
            // link must agree on this order.
            m_pstrCmd[index++] = u2c.Byte[1];
            m_pstrCmd[index] = u2c.Byte[0];
            return 0;
        }
    }
}
