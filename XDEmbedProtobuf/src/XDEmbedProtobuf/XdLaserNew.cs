/*
 * Talks to one laser over UDP with protobuf messages inside a 6-byte frame. SendCommand serializes
 * each CtrlCmd, and PackOutBytes prepends a header, a length and a 16-bit byte sum. A long-running
 * loop started by ConnectAsync checks incoming frames with CheckValidData, hands realtime data to
 * OutputRealtimeData, and routes each response either to TriggerError or to the ResponseNotify
 * entry for its command. Query methods send, then block a pool thread for up to 3 seconds on that
 * entry's event. ConnectAsync must run first, since SendCommand silently skips sending without a
 * socket; errCode holds whichever result was written last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using XdLaserComm;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;

namespace XDEmbedProtobuf
{
    /// <summary>
    /// Single-connection client. Callers on several threads share the socket, the ResponseNotify
    /// entries and errCode with no locking.
    /// </summary>
    public class XdLaserNew : IXdLaserAccessor
    {
        /// <summary>
        /// Socket bound to the local port chosen in ConnectAsync and connected to the laser, so
        /// Send needs no endpoint. It is replaced on each ConnectAsync and closed by Disconnect.
        /// </summary>
        private UdpClient udpClient;
        /// <summary>
        /// Set to the laser endpoint on connect, then overwritten by the receive loop with the
        /// sender of each datagram.
        /// </summary>
        private IPEndPoint remoteEndPoint;
        /// <summary>
        /// One ResponseNotify per awaited command, filled once in the constructor. Replies whose
        /// command ID has no entry are dropped by the receive loop.
        /// </summary>
        private Dictionary<XdLaserComm.CtrlCmdID, ResponseNotify> responseNotifyEvent;
        /// <summary>
        /// Last result, written by query waits, by several setters and by connect failures;
        /// GetErrCode returns it without synchronization.
        /// </summary>
        private XdLaserComm.ErrorCode errCode;
        /// <summary>
        /// Cancels the periodic TransferData resend loop; it is replaced only once it has been
        /// cancelled.
        /// </summary>
        private CancellationTokenSource streamCts;
        /// <summary>
        /// Cancels the current receive loop; each ConnectAsync replaces it.
        /// </summary>
        private CancellationTokenSource rcvCts;
        private bool isConnected = false;

        public Action<XdLaserComm.ErrorCode> TriggerError { get; set; }

        public Action<XdLaserComm.RealtimeData> OutputRealtimeData { get; set; }

        /// <summary>
        /// Set only by ConnectAsync and Disconnect, so later timeouts or socket errors leave it
        /// true.
        /// </summary>
        public bool IsConnected => isConnected;

        public XdLaserNew()
        {
            // Only these eight commands are awaited by query methods. The indexer throws
            // KeyNotFoundException for a missing key, so any new awaited command needs an entry
            // here and a case in the receive loop.
            responseNotifyEvent = new Dictionary<CtrlCmdID, ResponseNotify>()
            {
                {XdLaserComm.CtrlCmdID.Connect,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.GetSerialNum,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.GetFwVersion,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.GetMode,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.UploadIniParam,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.UploadConfig,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.GetIpaddr,new ResponseNotify() },
                {XdLaserComm.CtrlCmdID.SetIpaddr,new ResponseNotify() },
            };
        }

        public async Task<bool> ConnectAsync(IPEndPoint ipEndPoint)
        {
            int localPort = ipEndPoint.Port;
            var XBytes = ipEndPoint.Address.GetAddressBytes();
            if(XBytes!=null && XBytes.Length >= 4)
            {
                if(XBytes[3] != 181)
                {
                    localPort = XBytes[3] * 100;
                }
            }
            if(XBytes != null && XBytes.Length >= 4)
            {
                // For a loopback address the remote port is forced to 1000, which also changes the
                // caller's IPEndPoint object.
                if (XBytes[0] == 127)
                {
                    //模拟设备
                    ipEndPoint.Port = 1000;
                }
            }
            // On reconnect, the old loop is cancelled before its socket is closed. When its
            // blocked Receive then throws, the loop sees the cancelled token and exits instead of
            // spinning.
            if((udpClient != null) && (udpClient.Client != null))
            {
                StopRetrieveTask();
                udpClient.Close();
            }
            try
            {
                // Binding fails if the local port is in use. Any exception here leaves errCode at
                // ConnectFailed and no receive loop running.
                udpClient = new UdpClient(localPort);
                // A send blocked longer than 3 seconds surfaces as a SocketException, which
                // SendCommand rewraps.
                udpClient.Client.SendTimeout = 3000;
                udpClient.Connect(ipEndPoint);
                
                remoteEndPoint = ipEndPoint;
            }
            catch (Exception)
            {
                errCode = XdLaserComm.ErrorCode.ConnectFailed;
                return false;
            }
            // 建立接收激光反馈消息的线程
            CreateRunRetrieveTask();

            // 向激光发送连接命令
            var Cmd = new XdLaserComm.CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.Connect };
            SendCommand(Cmd);
            //辨别这个命令码的反馈对象
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];

            // The receive loop replaces the stored Response object, so this only relabels the
            // current one; the wait below depends on the event, not on this ID.
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;//收不到反馈，默认unknown

            //异步IO等待反馈
            await Task.Run(() =>
            {

                // Returns as soon as the receive loop calls Set for a Connect response. The
                // errCode recorded here is overwritten by the serial-number query that follows.
                if (respNotify.AutoReset.WaitOne(3000))//直到信号为激活状态
                {
                    errCode = respNotify.Response.ErrCode;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                }

            }).ConfigureAwait(false);
            // 激光正常应答则连接成功
            await GetSerialNumberAsync();
            // errCode here comes from GetSerialNumberAsync. Connecting therefore succeeds only if
            // a serial-number reply with HasSerialNum arrives within 3 seconds and carries
            // Successful.
            if(errCode == ErrorCode.Successful)
            {
                isConnected = true;
            }
            else
            {
                isConnected = false;
            }
            return isConnected;

        }

        public void Disconnect()
        {
            // Sent before the loop and socket are torn down, and its acknowledgement is not waited
            // for. Without a socket, SendCommand simply returns.
            var Cmd = new XdLaserComm.CtrlCmd() { CmdID = CtrlCmdID.Disconnect };
            SendCommand(Cmd);
            // 销毁xdLaser的接收消息线程
            StopRetrieveTask();
            //关闭传送器
            if ((udpClient != null) && (udpClient.Client != null))
            {
                udpClient.Close();
            }
            isConnected = false;
        }

        public async Task<int> GetSerialNumberAsync()
        {
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.GetSerialNum };
            SendCommand(Cmd);
            // Concurrent calls of the same query share one entry, and each Set releases only one
            // waiter.
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                // A timeout and a reply without a serial number are treated alike: errCode becomes
                // ReceiveTimeout and -1 is returned.
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.HasSerialNum)
                {
                    errCode = respNotify.Response.ErrCode;
                    return respNotify.Response.SerialNum;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return -1;
                }

            }).ConfigureAwait(false);

        }

        public async Task<string> GetFirmwareVersionAsync()
        {
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.GetFwVersion };
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.FwVersion != null)
                {
                    errCode = respNotify.Response.ErrCode;
                    return ($"{respNotify.Response.FwVersion.Ver1}.{respNotify.Response.FwVersion.Ver2}.{respNotify.Response.FwVersion.Ver3}.{respNotify.Response.FwVersion.Ver4}");
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return string.Empty;
                }

            }).ConfigureAwait(false);

        }

        public async Task<XdLaserComm.XdLaserMode> GetModeAsync()
        {
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.GetMode };
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                // On a timeout or a reply without Mode, XdLaserMode.Unknown is returned with
                // errCode ReceiveTimeout.
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.HasMode)
                {
                    errCode = respNotify.Response.ErrCode;
                    return respNotify.Response.Mode;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return XdLaserComm.XdLaserMode.Unknown;
                }

            }).ConfigureAwait(false);

        }
        public void TransferData(bool isStart)
        {
            // Command Semantics:
            // This command is for transferring realtime data;
            // TransferStart == True : start to transfer realtime content;
            // TransferStart == False: stop to tranfer realtime content;

            // return feedback when cmd is processed
            var cmd = new XdLaserComm.CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.TransferData, TransferStart = isStart };
            // errCode is reset to Successful at once; failures of this command arrive later
            // through TriggerError.
            errCode = XdLaserComm.ErrorCode.Successful;
            if(isStart)
            {
                if ((null == udpClient) || (null == udpClient.Client))
                {
                    throw new Exception("Connection is not built.");
                }
                // A source still live from an earlier start is reused. A second start therefore
                // adds another resend loop on the same token, and one stop ends both.
                if ((null == streamCts) || streamCts.IsCancellationRequested)
                {
                    streamCts = new CancellationTokenSource();
                }
                CancellationTokenSource cts = streamCts;

                // Resends the start command every 1.5 seconds until cancelled; the first send
                // failure cancels the source and ends the loop.
                Task.Run(() =>
                {
                    while (!cts.IsCancellationRequested)
                    {
                        try
                        {
                            SendCommand(cmd);
                        }
                        catch
                        {
                            cts.Cancel();
                            break;
                        }
                        Thread.Sleep(1500);
                    }
                }, streamCts.Token);

            }
            else
            {
                // The resend loop checks the token only between sends, so it ends within about 1.5
                // seconds of this call.
                streamCts?.Cancel();
                SendCommand(cmd);

            }
            
        }
        public void ResetLaser()
        {
            // Command Semantics:
            // In this command, laser will reset its parameters;
            // all settings will be inactive; the config pages
            // will return to factory setting;

            // return feedback when cmd is processed
            var Cmd = new XdLaserComm.CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.ResetLaser };
            // errCode is set to Successful right after sending, whatever the laser later answers;
            // a failed acknowledgement reaches only TriggerError.
            SendCommand(Cmd);
            errCode=XdLaserComm.ErrorCode.Successful;
        }

        public void SetDeadPath(float deadPath)
        {
            // Command Semantics:
            // This command is used to set the dead path;
            // deadPath is set by user            
            // return feedback when cmd is processed
            var Cmd = new XdLaserComm.CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SetDeadpath, Deadpath = deadPath };
            // As with ResetLaser, Successful here means only that the command was handed to
            // SendCommand.
            SendCommand(Cmd);
            errCode = XdLaserComm.ErrorCode.Successful;
        }

        public void ActiveWeatherStation(XdLaserComm.StaticSensors staticSensors)
        {
            // Command Semantics:
            // This command is used to active weather station;
            // More detail reference to user manual;            
            // return feedback when cmd is processed
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.ActiveWeatherStation, StaticSensors = new XdLaserComm.StaticSensors() };
            // Copies only the fields the caller has set, so absent readings stay absent in the
            // command; errCode is left unchanged.
            if (staticSensors.HasAirTemp) Cmd.StaticSensors.AirTemp = staticSensors.AirTemp;
            if (staticSensors.HasAirPress) Cmd.StaticSensors.AirPress = staticSensors.AirPress;
            if (staticSensors.HasMatTemp1) Cmd.StaticSensors.MatTemp1 = staticSensors.MatTemp1;
            if (staticSensors.HasMatTemp2) Cmd.StaticSensors.MatTemp2 = staticSensors.MatTemp2;
            if (staticSensors.HasMatTemp3) Cmd.StaticSensors.MatTemp3 = staticSensors.MatTemp3;
            if (staticSensors.HasHumidity) Cmd.StaticSensors.Humidity = staticSensors.Humidity;
            SendCommand(Cmd);
        }

        public void SetRtDataType(XdLaserComm.RealtimeDataType rtContent)
        {
            // Command Semantics:
            // This command is used to set the realtime data type;

            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SetRtDataType, RtDataType = rtContent };
            SendCommand(Cmd);
            errCode = XdLaserComm.ErrorCode.Successful;
        }

        public async Task<XdSystemParameters> UploadIniParamAsync()
        {
            // Command Semantics:
            // This command is used to upload IniParam from laser;

            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.UploadIniParam };
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                // FromUInt32Array rebuilds the parameters from the uploaded word list. null is
                // returned on a timeout or when UploadIniParam is null.
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.UploadIniParam != null)
                {
                    errCode = respNotify.Response.ErrCode;
                    return XdSystemParameters.FromUInt32Array(respNotify.Response.UploadIniParam);
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return null;
                }

            }).ConfigureAwait(false);
        }

        public async Task<XdLaserComm.ConfigContent> UploadConfigAsync(byte pageNumber)
        {
            // Command Semantics:
            // This command is used to upload config parameter;
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.UploadConfig, UploadConfigPageNumber = pageNumber };
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.UploadConfigContent != null)
                {
                    errCode = respNotify.Response.ErrCode;
                    return respNotify.Response.UploadConfigContent;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return null;
                }

            }).ConfigureAwait(false);
        }

        public void DownloadIniParam(XdSystemParameters iniContent)
        {
            // Command Semantics:
            // This command is used to download IniParam to laser;
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.DownloadIniParam };
            // The parameter words are appended to the repeated field of a fresh command. errCode
            // is not touched; only TriggerError reports a failed acknowledgement.
            Cmd.DownloadIniContent.AddRange(iniContent.ToUInt32Array());
            SendCommand(Cmd);
        }

        public void SaveIniParam()
        {
            // Command Semantics:
            // This command is used to save IniParam in laser;
            var cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SaveIniParam };
            // SaveIniParam replies have no ResponseNotify entry, so the receive loop's ContainsKey
            // check drops them and nothing reports the result.
            SendCommand(cmd);
        }

        public void DownloadConfig(XdLaserComm.ConfigContent configContent)
        {
            // Command Semantics:
            // This command is used to download config content;
            if (configContent == null)
            {
                // Rejects null before anything is sent.
                throw new Exception("parameter can not be null.");
            }
            var Cmd = new CtrlCmd { CmdID = XdLaserComm.CtrlCmdID.DownloadConfig, DownloadConfigContent = configContent };
            SendCommand(Cmd);
        }

        public async Task<XdLaserComm.IpParams> SetIPAddr(XdLaserComm.IpParams ipParams)
        {
            // Command Semantics:
            // This command is used to set ipaddr setting;
            var Cmd = new CtrlCmd { CmdID = XdLaserComm.CtrlCmdID.SetIpaddr, SetIp = ipParams };
            // Awaited like a query: the reply's GetSetIp holds the resulting IpParams, which is
            // returned, or null after 3 seconds.
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.GetSetIp != null)
                {
                    errCode = respNotify.Response.ErrCode;
                    return respNotify.Response.GetSetIp;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return null;
                }

            }).ConfigureAwait(false);
        }

        public async Task<XdLaserComm.IpParams> GetIPAddrAsync()
        {
            // Command Semantics:
            // This command is used to get ipaddr setting;
            var Cmd = new CtrlCmd { CmdID = XdLaserComm.CtrlCmdID.GetIpaddr };
            SendCommand(Cmd);
            ResponseNotify respNotify = responseNotifyEvent[Cmd.CmdID];
            respNotify.Response.CmdID = XdLaserComm.CtrlCmdID.Unknowncmd;
            return await Task.Run(() =>
            {
                if (respNotify.AutoReset.WaitOne(3000) && respNotify.Response.GetSetIp != null)
                {
                    errCode = respNotify.Response.ErrCode;
                    return respNotify.Response.GetSetIp;
                }
                else
                {
                    errCode = XdLaserComm.ErrorCode.ReceiveTimeout;
                    return null;
                }

            }).ConfigureAwait(false);
        }

        public void SetMetrics(XdLaserComm.Metrics metric)
        {
            // Command Semantics:
            // This command is used to set metric
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SetMetrics, XdMetric = metric };
            // Replies to SetMetrics, SetCoefficient and SetAngularUnit fall into the receive
            // loop's default case, so neither errCode nor TriggerError reflects them.
            SendCommand(Cmd);
        }

        public void SetCoefficient(float coeff)
        {

            // Command Semantics:
            // This command is used to set temperature coefficient for material
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SetCoefficient, MatCoeff = coeff };
            SendCommand(Cmd);
        }

        public void SetAngularUnit(XdLaserComm.AngularUnit angleUnit)
        {
            // Command Semantics:
            // This command is used to set units of the angle
            var Cmd = new CtrlCmd() { CmdID = XdLaserComm.CtrlCmdID.SetAngularUnit, AngleUnit = angleUnit };
            SendCommand(Cmd);
        }

        public XdLaserComm.ErrorCode GetErrCode()
        {
            // Holds the value from whichever operation wrote last, possibly on another thread,
            // which is not necessarily the caller's own latest call.
            return errCode;
        }
        /// <summary>
        /// Pairs the latest Response for one command with an AutoResetEvent that starts
        /// unsignalled.
        /// </summary>
        private class ResponseNotify
        {
            //线程信号开关
            public AutoResetEvent AutoReset { get; set; } = new AutoResetEvent(false);
            /// <summary>
            /// Placeholder until the first real reply arrives; the receive loop replaces the whole
            /// object.
            /// </summary>
            public XdLaserComm.Response Response { get; set; } = new XdLaserComm.Response() { CmdID = XdLaserComm.CtrlCmdID.Unknowncmd, ErrCode = ErrorCode.Successful };
        }

        /// <summary>
        /// Starts the long-running receive loop, cancelling any previous one. The loop keeps its
        /// own copies of udpClient and rcvCts, so an old loop stops once its token is cancelled.
        /// </summary>
        private void CreateRunRetrieveTask()
        {
            if ((rcvCts != null) && !(rcvCts.IsCancellationRequested))
            {
                rcvCts.Cancel();
            }
            rcvCts = new CancellationTokenSource();
            CancellationTokenSource cts = rcvCts;
            UdpClient client = udpClient;
            Task task = new Task(() =>
            {
                byte[] data = null;
                while (!cts.IsCancellationRequested)
                {
                    // Any exception, whether from a closed socket, a parse error or a callback, is
                    // swallowed, and the loop continues until its token is cancelled.
                    try
                    {
                        // Blocks until a datagram arrives; the ref argument overwrites the shared
                        // remoteEndPoint field with the sender.
                        data = client.Receive(ref remoteEndPoint);
                        if (data != null)
                        {
                            // Frames that fail the header, length or checksum checks are skipped
                            // silently.
                            if (!CheckValidData(data))
                            {
                                continue;
                            }
                            // Each valid frame is first parsed as RealtimeData from byte 6, past
                            // the frame header. Only if its MsgType is not XdRealtimeData is the
                            // same payload parsed again as a Response.
                            var rcToRealtimeData = XdLaserComm.RealtimeData.Parser.ParseFrom(data, 6, (data.Length - 6));
                            if (rcToRealtimeData.MsgType == XdLaserComm.XdMsgType.XdRealtimeData)
                            {
                                // Runs on the receive thread, so a slow handler delays all later
                                // replies and the waits that depend on them.
                                OutputRealtimeData?.Invoke(rcToRealtimeData);
                                continue;
                            }
                            var recAck = XdLaserComm.Response.Parser.ParseFrom(data, 6, (data.Length - 6));
                            if (recAck.MsgType == XdLaserComm.XdMsgType.XdCmdResponse)
                            {

                                switch (recAck.CmdID)
                                {
                                    // These commands have no waiter; only a non-Successful ErrCode
                                    // is reported, through TriggerError.
                                    case XdLaserComm.CtrlCmdID.Unknowncmd:
                                    case XdLaserComm.CtrlCmdID.TransferData:                                        
                                    case XdLaserComm.CtrlCmdID.ResetLaser:                                    
                                    case XdLaserComm.CtrlCmdID.SetDeadpath:                                    
                                    case XdLaserComm.CtrlCmdID.ActiveWeatherStation:                                                                       
                                    case XdLaserComm.CtrlCmdID.SetRtDataType:                                                                       
                                    case XdLaserComm.CtrlCmdID.DownloadIniParam:                                    
                                    case XdLaserComm.CtrlCmdID.DownloadConfig:
                                    case XdLaserComm.CtrlCmdID.Disconnect:
                                        {
                                            if (recAck.ErrCode != ErrorCode.Successful)
                                            {
                                                TriggerError?.Invoke(recAck.ErrCode);
                                            }
                                            break;
                                        }
                                    case XdLaserComm.CtrlCmdID.Connect:
                                    case XdLaserComm.CtrlCmdID.GetSerialNum:
                                    case XdLaserComm.CtrlCmdID.GetFwVersion:
                                    case XdLaserComm.CtrlCmdID.GetMode:
                                    case XdLaserComm.CtrlCmdID.UploadIniParam:
                                    case XdLaserComm.CtrlCmdID.SaveIniParam:
                                    case XdLaserComm.CtrlCmdID.UploadConfig:
                                    case XdLaserComm.CtrlCmdID.GetIpaddr:
                                    case XdLaserComm.CtrlCmdID.SetIpaddr:
                                        {
                                            // The reply is stored before Set, so the released
                                            // waiter reads the new object. A Set with no waiter
                                            // stays signalled and releases the next WaitOne for
                                            // that command at once.
                                            if (responseNotifyEvent.ContainsKey(recAck.CmdID))
                                            {
                                                responseNotifyEvent[recAck.CmdID].Response = recAck;
                                                responseNotifyEvent[recAck.CmdID].AutoReset.Set();//信号激活
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }


                        }


                    }
                    catch
                    {

                    }

                }
            }, rcvCts.Token, TaskCreationOptions.LongRunning);
            // Created cold and started explicitly; LongRunning asks for a dedicated thread because
            // Receive blocks indefinitely.
            task.Start();
        }

        private void StopRetrieveTask()
        {
            // Only signals cancellation; a blocked Receive ends when the socket is closed
            // afterwards.
            if ((null != rcvCts) && (!rcvCts.IsCancellationRequested))
            {
                rcvCts.Cancel();
            }
        }

        private void SendCommand(CtrlCmd ctrlCmd)
        {
            // The command is serialized into an exactly sized buffer before the connection is
            // checked.
            byte[] ctrlCmdBytes = new byte[ctrlCmd.CalculateSize()];
            var outputStream = new Google.Protobuf.CodedOutputStream(ctrlCmdBytes);
            ctrlCmd.WriteTo(outputStream);
            try
            {
                // 发送激光命令
                if ((null == udpClient) || (null == udpClient.Client))
                {
                    // Without a socket the command is dropped silently; only TransferData checks
                    // the connection itself and throws.
                    return;
                }
                byte[] sendData = PackOutBytes(ctrlCmdBytes);
                udpClient?.Send(sendData, sendData.Length);
            }
            catch (NullReferenceException)
            {
                throw new Exception("Connection is not built.");
            }
            catch (SocketException ex)
            {
                // Socket errors, including the 3-second send timeout, are rethrown as a plain
                // Exception with the same message.
                throw new Exception(ex.Message);
            }
            finally
            {
                outputStream.Dispose();
            }

        }

        private byte[] PackOutBytes(byte[] protoBytes)
        {
            // The frame is 2 header bytes, 2 length bytes and 2 checksum bytes, then the payload.
            // BitConverter writes each field in the machine's byte order, little-endian on common
            // platforms, and CheckValidData reads them the same way.
            ushort Header = 0x9756;         //2字节包头
            // A payload over 65535 bytes wraps this length, and the checksum loop below then
            // covers only that many bytes.
            ushort DataLen = (ushort)protoBytes.Length;  //2字节长度
            ushort Sum = 0;                 //2字节校验和

            // 计算校验和
            for (int i = 0; i < DataLen; i++)
            {
                // A 16-bit sum of the payload bytes that wraps on overflow. For example, payload
                // 08 01 gives 9, so the frame reads header, 02 00, 09 00, 08 01.
                Sum += protoBytes[i];
            }

            byte[] sendBytes = new byte[protoBytes.Length + 6];
            byte[] headerBytes = BitConverter.GetBytes(Header);
            byte[] lenBytes = BitConverter.GetBytes(DataLen);
            byte[] sumBytes = BitConverter.GetBytes(Sum);

            // 包头拷贝
            sendBytes[0] = headerBytes[0];
            sendBytes[1] = headerBytes[1];

            // 长度拷贝
            sendBytes[2] = lenBytes[0];
            sendBytes[3] = lenBytes[1];

            // 检验和拷贝
            sendBytes[4] = sumBytes[0];
            sendBytes[5] = sumBytes[1];

            // 数据拷贝
            Array.Copy(protoBytes, 0, sendBytes, 6, protoBytes.Length);

            // 返回打包后数据
            return sendBytes;

        }

        private bool CheckValidData(byte[] rcvDatas)
        {
            int length = rcvDatas.Length;

            // 数据过短
            if (length <= 6)
            {
                // Frames of 6 bytes or fewer, meaning an empty payload, are rejected.
                return false;
            }

            ushort header = BitConverter.ToUInt16(rcvDatas, 0);

            // 检查包头
            if (header != 0x9756)
            {
                return false;
            }

            // 检查长度
            ushort lenBytes = BitConverter.ToUInt16(rcvDatas, 2);
            // The length field must equal the exact payload size, so truncated or padded datagrams
            // are rejected.
            if ((rcvDatas.Length - 6) != lenBytes)
            {
                return false;
            }

            // 检查校验和
            ushort Sum = BitConverter.ToUInt16(rcvDatas, 4);
            ushort Chksum = 0;

            // 计算校验和
            for (int i = 6; i < rcvDatas.Length; i++)
            {
                // Uses the same wrapping byte sum as PackOutBytes, over byte 6 to the end.
                Chksum += rcvDatas[i];
            }

            if (Chksum != Sum)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Clears in place the readings the selectors exclude, so that ActiveWeatherStation, which
        /// copies only set fields, leaves them out.
        /// </summary>
        public void PickStaticSensors(uint waveComp, uint materialComp, bool opHumidity, XdLaserComm.StaticSensors sensors)
        {
            // waveComp acts as two flags: bit 0 clears AirPress and bit 1 clears AirTemp. 0 keeps
            // both, and any value above 3 clears both.
            switch (waveComp)
            {
                case 0:
                    break;
                case 1:
                    {
                        sensors.ClearAirPress();
                        break;
                    }
                case 2:
                    {
                        sensors.ClearAirTemp();
                        break;
                    }
                case 3:
                default:
                    {
                        sensors.ClearAirPress();
                        sensors.ClearAirTemp();
                        break;
                    }
            }
            // materialComp acts as three flags: bit 0 clears MatTemp3, bit 1 clears MatTemp2 and
            // bit 2 clears MatTemp1. For example, 5 clears MatTemp1 and MatTemp3, and values above
            // 7 clear all three.
            switch (materialComp)
            {
                case 0:
                    break;
                case 1:
                    {
                        sensors.ClearMatTemp3();
                        break;
                    }
                case 2:
                    {
                        sensors.ClearMatTemp2();
                        break;
                    }
                case 3:
                    {
                        sensors.ClearMatTemp2();
                        sensors.ClearMatTemp3();
                        break;
                    }
                case 4:
                    {
                        sensors.ClearMatTemp1();
                        break;
                    }
                case 5:
                    {
                        sensors.ClearMatTemp1();
                        sensors.ClearMatTemp3();
                        break;
                    }
                case 6:
                    {
                        sensors.ClearMatTemp1();
                        sensors.ClearMatTemp2();
                        break;
                    }
                case 7:
                default:
                    {
                        sensors.ClearMatTemp1();
                        sensors.ClearMatTemp2();
                        sensors.ClearMatTemp3();
                        break;
                    }
            }
            // true clears humidity, so the flag removes that reading rather than selecting it.
            if (opHumidity)
            {
                sensors.ClearHumidity();
            }
        }
    }
}
