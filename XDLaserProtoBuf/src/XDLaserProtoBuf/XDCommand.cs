/*
 * Drives a lidar over UDP by building CtrlCmd protobuf messages and handing them to a
 * data-processing layer, which frames and sends them. Callers must first supply the UdpComm and
 * DataProcessingLayer through the two setter methods, because Connect and every Send method
 * dereference them. Connect runs the blocking connect on the thread pool and, only on a zero
 * result, starts three threads: the send loop, the receive loop, and a buffer drain that feeds
 * frames to the parser. Every command method except the connect command goes through SendCmd.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using System.Numerics;
using System.Collections.Concurrent;
using XDDataModel;
using XdLaserComm;
using System.Reflection.Emit;

namespace XDLaserProtoBuf
{
    public class XDCommand
    {
        /// <summary>
        /// Null until GetUdpComObject runs; the connect call and all three worker threads use it.
        /// </summary>
        UdpComm comm;
        /// <summary>
        /// Null until GetDataProcessObject runs; it sends every command frame and parses the frames
        /// that the buffer-drain thread pulls out.
        /// </summary>
        DataProcessingLayer dataProcess;

        /// <summary>
        /// Each of these is set only after a successful Connect; a second successful Connect starts
        /// new threads and replaces these references.
        /// </summary>
        Thread sendMsgThread;
        Thread recvMsgThread;
        Thread recvbuffThread;

        /// <summary>
        /// This is set only when the connect command is built with isDisconnect false, and this class
        /// never reads it.
        /// </summary>
        bool isconn = false;
        public XDCommand()
        {
            
        }
        /// <summary>
        /// 通信模块对象
        /// </summary>
        /// <param name="m_UdpComm"></param>
        public void GetUdpComObject(UdpComm m_UdpComm)
        {
            this.comm = m_UdpComm;
        }
        /// <summary>
        /// 数据解析模块
        /// </summary>
        /// <param name="dataPro"></param>
        public void GetDataProcessObject(DataProcessingLayer dataPro)
        {
            this.dataProcess = dataPro;
        }
        /// <summary>
        /// 连接激光雷达。连接成功后启动相关数据处理线程。
        /// </summary>
        /// <param name="gszIP"></param>
        /// <param name="pfnThreadProc"></param>
        /// <returns></returns>
        public async Task<int> Connect(string gszIP, Action pfnThreadProc = null)
        {
            int error = -1;
            // comm.Connect runs off the caller's thread so the caller is not blocked; if it
            // throws, the await rethrows and no threads start.
            await Task.Run(() => { error = comm.Connect(gszIP); });
            // Any nonzero result, including the initial -1, is returned without starting the
            // worker threads.
            if (error == 0)
            {
                BeginSendThread();
                BeginRecvThread();
                BeginGetMsgBuffThread();
            }
            return error;
        }
        /// <summary>
        /// 启动发送线程
        /// </summary>
        public void BeginSendThread()
        {
            // A thread created with default settings is a foreground thread, so it keeps the
            // process alive while SendMsg is running.
            sendMsgThread = new Thread(() =>
            {
                comm.SendMsg();
            });
            sendMsgThread.Start();
        }
        /// <summary>
        /// 启动数据接收线程
        /// </summary>
        public void BeginRecvThread()
        {
            recvMsgThread = new Thread(() =>
            {
                comm.RecvMsg();
            });
            recvMsgThread.Start();
        }
        /// <summary>
        /// 启动提取接收缓冲数据线程
        /// </summary>
        public void BeginGetMsgBuffThread()
        {
            recvbuffThread = new Thread(() =>
            {
                // Passes the parser method as a callback, so each frame taken from the receive
                // buffer is decoded by the data layer.
                comm.GetRecMsgFromBuff(dataProcess.ParserRecvFram);
            });
            recvbuffThread.Start();
        }

        /// <summary>
        /// 发送控制激光雷达的命令，用于连接激光雷达或断开激光雷达
        /// </summary>
        /// <param name="isDisconnect"></param>
        public void SendConnectLaserCmd(bool isDisconnect)
        {
            var msg = new CtrlCmd
            {
                MsgType = XdMsgType.XdCtrlCmd,
                CmdID = CtrlCmdID.Connect
            };
            if (!isDisconnect)
            {
                // A leading 1 requests a connection, and a second parameter follows it.
                msg.Parameter.Add(1);
                int k = -1062731595;
                // k is a variable, so the cast is unchecked and sends the same 32 bits as an
                // unsigned value instead of throwing.
                msg.Parameter.Add((uint)k);
                isconn = true;
            }
            else
            {
                msg.Parameter.Add(0); //0：断开连接。
            }
            // The message goes by ref, so the callee may replace the local instance.
            dataProcess.SendXdCtlCmdFrame(ref msg);
        }
        /// <summary>
        /// 获取序列号命令发送
        /// </summary>
        /// <param name="param"></param>
        public void SendGetSerialNumCmd(uint param = 1)
        {
            SendCmd(CtrlCmdID.GetSerialNum, param);
        }

        /// <summary>
        /// 发送启动实时数据命令，并且发送设置实时数据类型为原始数据
        /// </summary>
        public void SendStartRTDCmd()
        {
            // Two separate frames go out in order: transfer start first, then the data type set to
            // raw.
            SendTransformCmd(1);  //参数：1 - StartTransformData，0 - StopTransformData
            SendSetRTDataTypeCmd(0); //0 - Raw；1 - PreProcess；2 - ObjectDetect
        }

        /// <summary>
        /// 发送停止实时数据命令
        /// </summary>
        public void SendStopRTDCmd()
        {
            // This sends only the stop-transfer frame; the data type set at start is left
            // unchanged.
            SendTransformCmd(0);
        }
    
        /// <summary>
        /// 实时数据传输控制命令
        /// </summary>
        /// <param name="param">0 - StopTransformData
        ///1 - StartTransformData</param>
        public void SendTransformCmd(uint param)
        {
            SendCmd(CtrlCmdID.TransferData, param);
        }

        /// <summary>
        /// 激光雷达复位命令
        /// </summary>
        /// <param name="param">0 - FactoryReset
        /// 1 - EnterBootloader
        /// 2 - ResetSensor
        /// 3 - SystemIdle
        /// 4 - PerformanceTest</param>
        public void SendResetLaserCmd(uint param)
        {
            SendCmd(CtrlCmdID.ResetLaser, param);
            // Each reset, whatever its mode, is followed by a DownloadIniParam frame with
            // parameter 1.
            SendDownLoadIniParamCmd(1);
        }

        /// <summary>
        ///设置盲区
        /// </summary>
        /// <param name="deadDistance"></param>
        public void SendSetDeadPathCmd(float deadDistance)
        {
            // Convert.ToUInt32 rounds to the nearest integer with ties going to even, so 2.5
            // becomes 2 and 3.7 becomes 4. A distance that rounds below zero or above
            // uint.MaxValue throws OverflowException, and no frame is sent.
            uint param = Convert.ToUInt32(deadDistance);
            SendCmd(CtrlCmdID.SetDeadpath, param);
        }
        /// <summary>
        /// 激活/关闭气象站
        /// </summary>
        /// <param name="param1">0 - Inactive
        /// 1 – Active
        /// 2 - Auto</param>
        /// <param name="param2">延时时间-- 会影响气象站加热时间
        /// 0- 无延时
        /// 1 – 3min
        /// 2 - 5min</param>
        public void SendActiveWeatherStationCmd(uint param1, uint param2)
        {
            SendCmd(CtrlCmdID.ActiveWeatherStation, param1, param2);
        }

        /// <summary>
        /// 设置需要传输的实时数据类型
        /// </summary>
        /// <param name="dataType"></param>
        public void SendSetRTDataTypeCmd(uint dataType)
        {
            SendCmd(CtrlCmdID.SetRtDataType, dataType);
        }

        /// <summary>
        /// 参数上传指令，目前
        /// </summary>
        public void SendUpLoadIniParam()
        {
        }
        public void SendUploadConfigCmd(uint param1, uint param2)
        {
            SendCmd(CtrlCmdID.UploadConfig, param1, param2);
        }
        /// <summary>
        /// 参数下载指令
        /// </summary>
        /// <param name="para1"></param>
        public void SendDownLoadIniParamCmd(uint para1 = 1)
        {
            SendCmd(CtrlCmdID.DownloadIniParam, 1);
        }
        /// <summary>
        /// 文件传输指令，目前只有下载
        /// </summary>
        /// <param name="param1"></param>
        public void SendDownLoadConfigCmd(uint param1)
        {
            SendCmd(CtrlCmdID.DownloadConfig, param1);
        }
        public void SendSetIPAddrCmd(uint param1, uint param2)
        {
            SendCmd(CtrlCmdID.SetIpaddr, param1, param2);
        }
        /// <summary>
        /// Builds a control message with the given command ID, adds one or two unsigned parameters,
        /// and passes it to the data layer for framing and sending.
        /// </summary>
        private void SendCmd(CtrlCmdID cmdID, uint param1, uint? param2 = null)
        {
            var msg = new CtrlCmd
            {
                MsgType = XdMsgType.XdCtrlCmd,
                CmdID = cmdID
            };
            msg.Parameter.Add(param1);
            // With param2 null the frame carries one parameter; otherwise it carries two, in
            // argument order.
            if(param2.HasValue)
                msg.Parameter.Add(param2.Value);
            dataProcess.SendXdCtlCmdFrame(ref msg);
        }
    }
}
