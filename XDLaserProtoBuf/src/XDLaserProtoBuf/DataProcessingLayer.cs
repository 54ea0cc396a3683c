/*
 * Packs outgoing control commands into framed UDP payloads and unpacks incoming frames from the
 * laser into one shared DataStorehouse. An outgoing command is serialized and given a 6-byte
 * header holding the frame ID, the payload length and a 16-bit byte-sum checksum. It is then
 * queued on the UdpComm passed to GetUdpComObject, which must be called before any send. Incoming
 * bytes enter through ParserRecvFram and are checked by CmdParse, then decoded first as realtime
 * data and then as a command response. Realtime frames are copied field by field into mHskp and
 * announced through UpdateHouseKeeping, while responses update the connection flag or report the
 * serial number through UpdateSerialNo.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Google.Protobuf;
using XDDataModel;
using XdLaserComm;
using NordeRio;
using RawData = XdLaserComm.RawData;
using ProcessedData = XdLaserComm.ProcessedData;

namespace XDLaserProtoBuf
{
    /// <summary>
    /// 处理XD-Laser发出的数据帧
    /// </summary>
    public class DataProcessingLayer
    {
        // Parameter and Variables for Device Communication
        UdpComm mUdpComm;
        XDCommand xDCommand;
        Thread sendMsgThread;
        Thread recvMsgThread;

        /// <summary>
        /// Fixed frame ID written as the first two header bytes of every outgoing frame; CmdParse
        /// discards any incoming frame whose first two bytes hold a different value.
        /// </summary>
        private const ushort ID_XDCOMMFRM = 38742;
        private int error = -1;
        /// <summary>
        /// Written only by the Connect response in ParseResponseFrm and read through IsConnected,
        /// which PSimMgrLMS polls while Init waits for the laser.
        /// </summary>
        private bool m_bIsXdConnect = false;

        /// <summary>
        /// 暂时添加的。
        /// </summary>
        public DataStorehouse mHskp;

        /// <summary>
        /// Raised with the first return value of a successful GetSerialNum response; a handler must
        /// be attached before that command is sent.
        /// </summary>
        public System.Action<uint> UpdateSerialNo;
        /// <summary>
        /// Raised at the end of every frame whose message type is realtime data, always with the
        /// same mHskp object.
        /// </summary>
        public Action<DataStorehouse> UpdateHouseKeeping;

        public DataProcessingLayer()
        {
            // The one storehouse lives as long as this object; each realtime frame overwrites only
            // the fields it carries, so values from earlier frames stay until replaced.
            mHskp = new DataStorehouse();
        }

        /// <summary>
        /// 获取UDP通信对象实例
        /// </summary>
        /// <param name="m_UdpComm"></param>
        public void GetUdpComObject(UdpComm m_UdpComm)
        {
            mUdpComm = m_UdpComm;
        }

        /// <summary>
        /// 检查激光器是否连接  
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return m_bIsXdConnect;
        }

        /// <summary>
        /// 将编译好帧发送
        /// </summary>
        /// <returns></returns>
        public bool SendXdCtlCmdFrame(ref CtrlCmd XdCtrlCmd)
        {
            // Size of the serialized command; a message with no fields set serializes to zero
            // bytes and is refused below without sending anything.
            int DataLen = XdCtrlCmd.CalculateSize();
            XDCommFrm xd = new XDCommFrm();
            xd.FrmData = new byte[DataLen];

            if (DataLen < 1)
            {
                return false;
            }
            xd.FrmID = ID_XDCOMMFRM;
            xd.DataLen = (ushort)DataLen;
            xd.FrmData = XdCtrlCmd.ToByteArray();

            // Checksum is the byte sum of the payload, and only its low 16 bits reach the header:
            // 300 bytes of 0xFF sum to 76500, which goes out as 76500 − 65536 = 10964.
            for (int i = 0; i < DataLen; i++)
            {
                xd.ChkCode += (ushort)(xd.FrmData[i]);
            }

            // Frame layout: bytes 0–1 frame ID, 2–3 payload length, 4–5 checksum, then the
            // payload, each header value in the machine's byte order from BitConverter; a 10-byte
            // command makes a 16-byte frame.
            byte[] sendMsg = new byte[DataLen + 6];
            Array.Copy(BitConverter.GetBytes(xd.FrmID), 0, sendMsg, 0, 2);
            Array.Copy(BitConverter.GetBytes(xd.DataLen), 0, sendMsg, 2, 2);
            Array.Copy(BitConverter.GetBytes(xd.ChkCode), 0, sendMsg, 4, 2);
            Array.Copy(xd.FrmData, 0, sendMsg, 6, DataLen);

            // 通信接口发送Buffer：
            mUdpComm.SendDataFrame(sendMsg, DataLen + 6);
            // True means the frame was queued; UdpComm's send loop transmits it later, so this
            // does not report whether it reached the laser.
            return true;
        }

        /// <summary>
        /// 激光器数据帧解析入口
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="recvlen"></param>
        public void ParserRecvFram(byte[] buffer, int recvlen)
        {
            // Empty receives are dropped here; CmdParse also rejects anything shorter than the
            // 6-byte header.
            if (recvlen < 1)
            {
                return;
            }
            CmdParse(buffer, recvlen);
        }

        /// <summary>
        /// 激光器数据帧解析
        /// </summary>
        /// <param name="btRecvBuff"></param>
        /// <param name="ulBuffLen"></param>
        /// <returns></returns>
        public bool CmdParse(byte[] btRecvBuff, int ulBuffLen)
        {
            // A frame needs at least the 6-byte header, and the stated length may not exceed the
            // array it came in.
            if (btRecvBuff == null || ulBuffLen < 6 || ulBuffLen > btRecvBuff.Length)
            {
                return false;
            }

            XDCommFrm xd = new XDCommFrm();
            xd.FrmID = BitConverter.ToUInt16(btRecvBuff, 0);
            if (xd.FrmID != ID_XDCOMMFRM)
            {
                return false;
            }
            xd.DataLen = BitConverter.ToUInt16(btRecvBuff, 2);
            xd.ChkCode = BitConverter.ToUInt16(btRecvBuff, 4);
            // The payload must fit in what was received, and bytes after the declared payload are
            // ignored: with 20 bytes received, DataLen 14 passes and DataLen 15 is refused.
            if (xd.DataLen > ulBuffLen - 6)
            {
                return false;
            }
            // Copies exactly DataLen bytes starting right after the header.
            xd.FrmData = btRecvBuff.ToList().GetRange(6, xd.DataLen).ToArray();

            // The sum is kept in an int here and reduced to 16 bits before it is compared with the
            // received checksum, matching the wrap the sender applies.
            int chkcode = 0;
            for (int i = 0; i < xd.DataLen; i++)
            {
                chkcode += xd.FrmData[i];
            }

            // 校验不通过，丢弃测数据帧
            if (xd.ChkCode != (ushort)chkcode)
            {
                return false;
            }
            try
            {
                // The payload is decoded as realtime data first, then as a response, each parser
                // checking the decoded MsgType. True comes back for realtime frames and for frames
                // of neither type, and false for handled responses and malformed protobuf.
                if (ParseRealtimeFrm(xd))
                {
                    return true;
                }
                else if (ParseResponseFrm(xd))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (InvalidProtocolBufferException)
            {
                // MergeFrom raises this on a payload that is not valid protobuf, and the frame is
                // discarded.
                return false;
            }
        }

        /// <summary>
        /// Returns false without touching mHskp when the message type is not realtime, otherwise
        /// copies each present block into mHskp and returns true. A repeated field is read only
        /// when it holds enough entries for every index used, so a short array leaves the old
        /// values in place.
        /// </summary>
        private bool ParseRealtimeFrm(XDCommFrm pXdCommFrm)
        {
            RealtimeData RData = new RealtimeData();
            RData.MergeFrom(pXdCommFrm.FrmData);
            
            if (RData.MsgType != XdMsgType.XdRealtimeData)
            {
                return false;
            }
            
            // 解析实时原始数据
            if (RData.RXdData != null)
            {
                RawData TempRxd = RData.RXdData;

                if (TempRxd.RXd3D != null)
                {
                    // RealTimeBuffer is replaced by a fresh object for each 3D raw block, so its
                    // fields not set below fall back to defaults rather than keeping earlier
                    // values.
                    Xd3dRaw rXd3D = TempRxd.RXd3D;
                    //将激光处理后结果赋值到激光料仓的原始数据。

                    mHskp.RealTimeBuffer = new RealtimeBuffer();

                    // Every AQB entry is written to the console, separated by spaces, but only the
                    // first one is stored.
                    string aqb = "AQB:";
                    if (rXd3D.AQB.Count > 0)
                    {
                        for (int j = 0; j < rXd3D.AQB.Count; j++)
                        {
                            aqb += $"{rXd3D.AQB[j].ToString()} ";
                        }
                        mHskp.RealTimeBuffer.AQB = (long)rXd3D.AQB[0];
                    }
                    Console.WriteLine(aqb);

                    // 输出激光状态
                    if (rXd3D.HasStatus == true)
                    {
                        mHskp.RealTimeBuffer.LaserStatus = (long)rXd3D.Status;
                    }

                    // The raw straightness values are only written to the console, not stored.
                    string straightness = "straightness:";
                    if (rXd3D.Straightness.Count > 0)
                    {
                        for (int j = 0; j < rXd3D.Straightness.Count; j++)
                        {
                            straightness += $"{rXd3D.Straightness[j].ToString()} ";
                        }
                    }
                    Console.WriteLine(straightness);
                }
            }

            // 解析实时处理数据
            if (RData.PXdData != null)
            {
                ProcessedData TempRxd = RData.PXdData;

                // 激光器头部数据
                if (TempRxd.PXd3D != null)
                {
                    // 读取距离、直线度等坐标数据
                    if (TempRxd.PXd3D.RtData != null)
                    {
                        // 实时坐标、状态、监控值
                        RtProcData rtData = TempRxd.PXd3D.RtData;
                        // Laser holds distance, status and intensity in that order, and none is
                        // copied unless all three entries are present.
                        if (rtData.Laser.Count > 2)
                        {
                            mHskp.ProcessedData.LaserDistance = rtData.Laser[0];
                            mHskp.ProcessedData.LaserStatus = (LaserStatus)(int)rtData.Laser[1];
                            mHskp.ProcessedData.LaserIntensity = rtData.Laser[2];
                        }
                        if (rtData.Straightness.Count > 2)
                        {
                            mHskp.ProcessedData.StraightXX = rtData.Straightness[0];
                            mHskp.ProcessedData.StraightYY = rtData.Straightness[1];
                            mHskp.ProcessedData.StraightIntensity = rtData.Straightness[2];
                            
                        }
                        if (rtData.LatchedData.Count > 0)
                        {
                            mHskp.ProcessedData.AirCompOnly = rtData.LatchedData[0];
                        }
                        // The four temperatures need four entries; with three or fewer, none is
                        // updated.
                        if (rtData.InternalTemp.Count > 3)
                        {
                            mHskp.ProcessedData.TubeTemperature = rtData.InternalTemp[0];
                            mHskp.ProcessedData.NoseTemperature = rtData.InternalTemp[1];
                            mHskp.ProcessedData.BracketTemperature = rtData.InternalTemp[2];
                            mHskp.ProcessedData.BaseTemperature = rtData.InternalTemp[3];
                        }
                        // ProcessedDataNew gets distance and straightness under looser length
                        // checks than ProcessedData above, so a two-entry Straightness updates
                        // only this copy.
                        if (rtData.Laser.Count > 0)
                        {
                            mHskp.ProcessedDataNew.LaserDistance = rtData.Laser[0];
                        }
                        if (rtData.Straightness.Count > 1)
                        {
                            mHskp.ProcessedDataNew.StraightXX = rtData.Straightness[0];
                            mHskp.ProcessedDataNew.StraightYY = rtData.Straightness[1];
                        }
                    }

                    // 读取滤波后的坐标数据
                    if (TempRxd.PXd3D.FltData != null)
                    {
                        // 实时滤波后的坐标、状态、监控值
                        FltProcData fltData = TempRxd.PXd3D.FltData;
                        // This filtered block runs after the raw block, so when a frame carries
                        // both, the filtered values replace what the raw block wrote to the same
                        // fields. ProcessedData keeps the raw distance and straightness because
                        // the filtered block writes those only to ProcessedDataNew.
                        if (fltData.Laser.Count > 2)
                        {
                            mHskp.ProcessedDataNew.LaserDistance = fltData.Laser[0];
                            mHskp.ProcessedData.LaserStatus = (LaserStatus)(int)fltData.Laser[1];
                            mHskp.ProcessedData.LaserIntensity = fltData.Laser[2];
                        }
                        if (fltData.Straightness.Count > 2)
                        {
                            mHskp.ProcessedDataNew.StraightXX = fltData.Straightness[0];
                            mHskp.ProcessedDataNew.StraightYY = fltData.Straightness[1];
                            mHskp.ProcessedData.StraightIntensity = fltData.Straightness[2];
                        }
                    }
                }

                // 温湿度气压数据
                if (TempRxd.PXdTemp != null)
                {
                    // Temperatures, humidity and pressure are each written only when present, so a
                    // block lacking one of them keeps the earlier value instead of writing zero.
                    XdTempProcessed xdTempPrc = TempRxd.PXdTemp;
                    // 环境温度、物体温度
                    if (xdTempPrc.Temperatue.Count > 1)
                    {
                        mHskp.ProcessedData.AirTemperature = xdTempPrc.Temperatue[0];
                        mHskp.ProcessedData.MaterialTemperature = xdTempPrc.Temperatue[1];
                    }
                    // 湿度
                    if (xdTempPrc.HasHumidity)
                    {
                       mHskp.ProcessedData.RelativeHumidity = xdTempPrc.Humidity;
                    }
                    // 气压
                    if (xdTempPrc.HasPressure)
                    {
                        mHskp.ProcessedData.AirPressure = xdTempPrc.Pressure;  
                    }
                }

                // 小角度数据
                if (TempRxd.PXdAngle != null)
                {
                    XdAngleProcessed xdAnglePrc = TempRxd.PXdAngle;
                    // 两路角度
                    if (xdAnglePrc.Angle.Count > 1)
                    {
                        mHskp.ProcessedData.AngleA = xdAnglePrc.Angle[0];
                        mHskp.ProcessedData.AngleB = xdAnglePrc.Angle[1];

                        mHskp.ProcessedDataNew.AngleA = xdAnglePrc.Angle[0];
                        mHskp.ProcessedDataNew.AngleB = xdAnglePrc.Angle[1];
                    }
                    // 角度能量信号强度
                    if (xdAnglePrc.HasIntensity)
                    {
                        mHskp.ProcessedData.AngleIntensity = xdAnglePrc.Intensity;
                    }
                }

                //  挠度数据
                if (TempRxd.PXdLevel != null)
                {
                    XdLevelProcessed xdLevelPrc = TempRxd.PXdLevel;
                    // 测量光路、基准光路
                    if (xdLevelPrc.Level.Count > 1)
                    {
                        // Level readings are written only to ProcessedDataNew.
                        mHskp.ProcessedDataNew.LevelMeasurement = xdLevelPrc.Level[0];
                        mHskp.ProcessedDataNew.LevelReference = xdLevelPrc.Level[1];
                    }
                }
            }

            // Raised even when the frame carried no data blocks; handlers get the shared mHskp,
            // which the next frame overwrites in place.
            UpdateHouseKeeping?.Invoke(mHskp);
            return true;
        }

        /// <summary>
        /// Returns false when the payload is not a response or carries no command ID. Otherwise it
        /// handles the known IDs and returns true, even for IDs without a case.
        /// </summary>
        private bool ParseResponseFrm(XDCommFrm pXdCommFrm)
        {
            Response RData = new Response();
            RData.MergeFrom(pXdCommFrm.FrmData);

            if (RData.MsgType != XdMsgType.XdCmdResponse)
            {
                return false;
            }
            
            if (!RData.HasCmdID)
            {
                return false;
            }

            switch (RData.CmdID)
            {
                // 建立连接
                case CtrlCmdID.Connect:
                    {
                        // The flag changes only on an error-free reply with at least one return
                        // value: zero clears it and any other value sets it. A nonzero error code
                        // or an empty return list leaves the flag as it was.
                        if (RData.ErrCode == 0)// 指令应答正确
                        {
                            if (RData.RetValue.Count > 0)
                            {
                                if (RData.RetValue[0] == 0)
                                {
                                    m_bIsXdConnect = false;
                                }
                                else
                                {
                                    m_bIsXdConnect = true;
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("连接失败");
                        }
                    }
                    break;

                // 获取激光器序列号
                case CtrlCmdID.GetSerialNum:
                    {
                        if (RData.ErrCode == 0)
                        {
                            if (RData.RetValue.Count > 0)
                            {
                                // PSimMgrLMS handles this by storing the serial and starting
                                // realtime data transfer.
                                this.UpdateSerialNo.Invoke(RData.RetValue[0]);
                            }
                        }
                        else
                        {
                            Console.WriteLine("获取干涉仪序列号失败");
                        }
                    }
                    break;

                    // 配置文件指令回应
                case CtrlCmdID.DownloadIniParam:
                    {  

                        string log = "Ini Param:";
                        if (RData.RetValue.Count > 0)
                        {
                            for (int i = 0; i < RData.RetValue.Count; i++)
                            {
                                log += RData.RetValue[i].ToString();
                            }
                        }
                        

                    }
                    break;


                // 输出配置参数回应
                case CtrlCmdID.DownloadConfig:
                    {

                    }
                    break;

                // 设置IP地址回应 
                case CtrlCmdID.SetIpaddr:
                    {

                    }
                    break;
            }
            return true;
        }
    }
}
