/*
 * Drives one laser unit over a LaserCom TCP link and turns its data-word streams into queued
 * CWinResponse packets. Init connects, reads the serial number and device mode into Header, and
 * registers TcpByteStreamProc with the link as its stream procedure. Each TcpByteStreamProc run
 * decodes the 3D, weather, wireless and digital-level words into the shared CNewLaserData. The
 * same run updates Header status through ParseLaserStatus, builds a response array, pushes it onto
 * the bounded FIFO that GetMessage pops, and then invokes the optional callback. Init must run
 * before GetMessage or the configuration wrappers, because those use the queue and the link
 * without null checks.
 */
using System.Threading;
using System;

namespace XWindriver
{
   public class CWinnerModule
   {
      const uint BOUNDARY_32_BITS = 0x80000000;
      /// <summary>
      /// Used as the jump threshold when deciding whether the new absolute AQB value wrapped around
      /// relative to the previous one.
      /// </summary>
      const Int32 MAX_32BITS_LONG = 2147483647;
      const Int32 MIN_32BITS_LONG = -2147483648;
      /// <summary>
      /// Once m_nWirelessLostCounter exceeds this, ParseLaserStatus reports no wireless signal. The
      /// counter goes up by one for each stream pass in laser mode 1 that finds no wireless packet.
      /// </summary>
      const int WIRELESS_WATCHDOG_COUNT = 150;// ~5sec

      const int DEFAULT_BUFFER_SIZE = 1024;
      const char ANY = (char)176;
      const char BALLBAR = (char)177;
      const char LASER_ENCODER = (char)178;
      const char TILT = (char)179;
      const char PROBE = (char)180;
      const char AUTOCOLLIMATOR = (char)181;
      const char COMPLIANCE = (char)182;
      const char SPINDLE = (char)183;
      const char SWIVEL = (char)184;
      const char ALL = (char)191;
      const char MODEL_POWER = (char)209;
      const char SERIAL = (char)210;
      const char DATE = (char)211;
      const char CHANNELS = (char)212;
      const char SYNC_ID = (char)223;
      const char SYNCHRO_TRIGGER_DATA = (char)215;
      const char ANY_ERROR = (char)224;
      const char TRIGGER = (char)225;
      const char BATTERY_LOW = (char)228;
      const char BATTERY_DEAD = (char)229;
      const char LASER_ERROR = (char)230;
      const char SYNCHRO_TRIGGER = (char)231;
      const char ENVIRON_DATA_SEND = (char)166;
      const char WIRELESS_ERROR = (char)233;
      const char ID_RECEIVED = (char)128;
      const char WAKE_UP = (char)129;
      const char STOP_DATA_TRANSFER = (char)130;
      const char ENABLE_TRANSMIT = (char)131;
      const char DISABLE_TRANSMIT = (char)132;
      const char ID_RQST = (char)133;
      const char START_DATA_TRANSFER = (char)136;
      const char SEND_DATA = (char)136;
      const char STOP_DATA_COLLECT = (char)137;
      const char RST_LASER = (char)138;
      const char SLEEP = (char)143;
      const char AQB0_32BIT_TRANSMIT_ENABLED_RQ = (char)240;
      const char AQB0_32BIT_TRANSMIT_ENABLED_ACK = (char)241;
      const int SYNC_BUFFER_SIZE = 512;

      const int TIMEOUT = 2000;

      bool m_bVelocityMode;

      /// <summary>
      /// Reset to 0 by every received wireless packet and incremented by every miss in laser mode
      /// 1.
      /// </summary>
      int m_nWirelessLostCounter;

 

      SensorType sensor;
      /// <summary>
      /// Circular buffer read by RetrieveSyncData. sync_ndx_base is the oldest unread slot and
      /// sync_counter is the number of unread values. Both are changed under synchroBufferLock.
      /// </summary>
      int[] sync_trigger_data = new int[SYNC_BUFFER_SIZE];


      LaserCom.CLaserCom m_pLaserTcpCom;
      CNewLaserData m_newLaserData;

      int sync_ndx_base;
      int sync_counter;

      UInt32 myByte;

      UInt32 aqbDataCt;
      UInt32 adDataCt;

      Mutex hWaitForReply;


      Header header;
      /// <summary>
      /// Incremented once per pushed response. The value before the increment becomes that
      /// response's DataTimeStamp, and HeartBeat exposes the current value.
      /// </summary>
      UInt32 datapacketIdx = 0;
      /// <summary>
      /// Created by Init with room for 1024 responses. When the queue is full, each Push drops the
      /// oldest response before adding the new one.
      /// </summary>
      FIFO<CWinResponse> respQue;

      Action m_pCallBackFn = null;

      object synchroBufferLock;

      /// <summary>
      /// Read by TcpByteStreamProc. In mode 0 the 3D stream always refreshes the straightness
      /// fields. In mode 1 the wireless stream is polled as well.
      /// </summary>
      int m_iLaserMode = 0;
      int m_iDevMode = 1;

      bool m_bDualLevelSensor;

      
      /// <summary>
      /// Static, so the flicker toggle state and its call count are shared by every instance.
      /// </summary>
      static bool m_bIsBlank = false;
      static int m_iCnt = 0;
      public System.Diagnostics.Stopwatch m_watch = null;

      UInt32[] laserDatas;

      public Header Header
      {
         get { return this.header; }
      }
      public UInt32 HeartBeat
      {
         get { return datapacketIdx; }
      }

      public UInt32[] LaserDatas
      {
         get { return laserDatas; }
      }

      /// <summary>
      /// Starts with the link null and the queue unset. Init supplies both, along with
      /// Header.Serial and Header.Devmode.
      /// </summary>
      public CWinnerModule()
      {
         sensor = SensorType.API_UNKNOWN;
         datapacketIdx = 0;
         m_pCallBackFn = null;
         synchroBufferLock = new object();
         hWaitForReply = new Mutex();
         myByte = 0;
         aqbDataCt = adDataCt = 0;

         header = new Header();
         header.SpindleSpeed = new Int_32();
         header.Title = SensorType.API_LASER_ENCODER;
         header.Model = 0;
         header.Serial = 0;
         header.Year = header.Month = 0;
         header.Axis = header.AdAxis = header.AqbAxis = header.DynaAxis = header.ThermoAxis = 0;
         header.Power = PowerType.UNKNOWN;
         header.Trigger = TrigStatType.DISABLE;
         header.LaserStatus = LaserStatType.ERRORS;
         header.BatteryStatus = BattStatType.NORMAL;
         header.WirelessStatus = WirelessStatType.WIRELESS_NOSIGNAL;
         header.MaxSystemRate = header.MinSystemRate = 0;
         header.MaxThermoRate = 0;
         header.MaxDataSize = 0;

         m_pLaserTcpCom = null;
         m_newLaserData = new CNewLaserData();
         m_iLaserMode = 0;
         m_iDevMode = 1;
         m_bVelocityMode = true;

         m_nWirelessLostCounter = 0;
         m_bDualLevelSensor = false;
      }
      public void SetVelocityMode(bool bVelocityMode)
      {
         this.m_bVelocityMode = bVelocityMode;
      }
      /// <summary>
      /// Decodes bits 15, 14 and 0 of the status word into LED commands and Header fields. Bit 15
      /// set with bit 14 clear turns LED 1 off and LED 0 on, and reports ERRORS. Bit 15 clear
      /// blinks LED 0 and reports battery LOW. For example, 0xC000 takes the OK branch.
      /// </summary>
      public void ParseLaserStatus(UInt16 status)
      {
         bool bAlwaysOn = ((status & 0x8000) > 0) ? true : false;
         // The sense is inverted: a clear bit 14 makes bItnBlink true, which selects the error
         // path.
         bool bItnBlink = ((status & 0x4000) > 0) ? false : true;

         bool bFlicker = ((status & 0x0001) > 0) ? true : false;

         if (bAlwaysOn)
         {
            if (bItnBlink)
            {
               m_pLaserTcpCom.SendLedCommand(1, 0);//off
               m_pLaserTcpCom.SendLedCommand(0, 1);//on
               this.header.LaserStatus = LaserStatType.ERRORS;
            }
            else
            {
               // Device mode 2 comes from the serial-number read in Init.
               if (this.header.Devmode == 2u)
               {
                  if (bFlicker)
                  {
                     // Each call with bit 0 set counts up, and every 500 such calls flip
                     // m_bIsBlank. LED 1 therefore alternates between on and off in runs of about
                     // 500 stream passes.
                     if (m_iCnt >= 500)
                     {
                        m_bIsBlank = !m_bIsBlank;
                        m_iCnt = 0;
                     }
                     m_iCnt++;
                     // Convert.ToByte maps true to 1 and false to 0.
                     m_pLaserTcpCom.SendLedCommand(1, Convert.ToByte(m_bIsBlank));
                  }
                  else
                  {
                     m_pLaserTcpCom.SendLedCommand(1, 1);
                  }
                  m_pLaserTcpCom.SendLedCommand(0, 0);
               }
               else
               {
                  m_pLaserTcpCom.SendLedCommand(0, 0);
                  m_pLaserTcpCom.SendLedCommand(1, 1);
               }
               this.header.LaserStatus = LaserStatType.OK;
            }
            this.header.BatteryStatus = BattStatType.NORMAL;
         }
         else
         {
            m_pLaserTcpCom.SendLedCommand(1, 0);//off
            m_pLaserTcpCom.SendLedCommand(0, 3);//blink
            this.header.LaserStatus = LaserStatType.OK;
            this.header.BatteryStatus = BattStatType.LOW;
         }
         // The counter is tested before this pass's wireless read at the end of TcpByteStreamProc.
         // The reported status therefore reflects the misses counted up to the previous pass.
         if (this.m_nWirelessLostCounter > WIRELESS_WATCHDOG_COUNT)
            this.header.WirelessStatus = WirelessStatType.WIRELESS_NOSIGNAL;
            
         else
            this.header.WirelessStatus = WirelessStatType.WIRELESS_SIGNAL;
      }

      public void SetLaserMode(int iMode)
      {
         this.m_iLaserMode = iMode;
      }
      public int GetLaserMode()
      {
         return (m_iLaserMode);
      }

      /// <summary>
      /// Sets or clears bit 0 of the stored status. TcpByteStreamProc carries that bit forward when
      /// it merges in a new status word, and ParseLaserStatus reads it as the flicker bit.
      /// </summary>
      public void SetLedBlank(bool bIsBlank)
      {
         if (bIsBlank)
            m_newLaserData.m_sLaserStatus |= 0x01;
         else
            m_newLaserData.m_sLaserStatus &= Convert.ToUInt16(0xFFFE);
      }
      public bool IsDualLevelPresent()
      {
         return m_bDualLevelSensor;
      }

      /// <summary>
      /// Returns false if a new link cannot connect, or if the serial read returns nonzero, in
      /// which case it disconnects first. The optional callback is kept only when it is non-null,
      /// so a second Init without one keeps the earlier callback.
      /// </summary>
      public bool Init(string gszIP, Action pfnThreadProc = null)
      {
         
         ushort serial = 0;
         int devmode = -1;
         // Recreated on every call, so responses not yet read from the previous queue are
         // discarded.
         respQue = new FIFO<CWinResponse>(DEFAULT_BUFFER_SIZE);

         if (pfnThreadProc != null)
         {
            m_pCallBackFn = pfnThreadProc;
         }

         if (m_pLaserTcpCom == null)
         {
            m_pLaserTcpCom = new LaserCom.CLaserCom();

            bool bStatus = m_pLaserTcpCom.ConnectLaser(gszIP);
            if (bStatus == false)
            {
               return (bStatus);
            }
         }
         else
         {
            // On a repeated Init the existing link is reconnected and streaming is stopped. This
            // path continues whatever ConnectLaser returns, and the serial read below decides the
            // result.
            m_pLaserTcpCom.DisconnectLaser();
            m_pLaserTcpCom.ConnectLaser(gszIP);
            // A clean slate.
            m_pLaserTcpCom.StopDataTransfer();
         }

         int ret = m_pLaserTcpCom.ReadLaserSerialNo(ref serial, ref devmode);
         if (ret == 0)
         {
            // The unsigned serial is cast to short, so serial numbers above 32767 are stored as
            // negative values, for example 65535 becomes -1.
            this.header.Serial = (short)serial;
            this.header.Devmode = (uint)devmode;
         }
         else
         {
            m_pLaserTcpCom.DisconnectLaser();
            return false;
         }
        
         m_pLaserTcpCom.CreateStreamProc(TcpByteStreamProc);
         return (true);
      }
      public void Quit()
      {
         if (m_pLaserTcpCom != null)
         {
            m_pLaserTcpCom.QuitStreamProc();
            m_pLaserTcpCom.DisconnectLaser();
         }
      }

      public void Register(SensorType sensorType)
      {
         this.sensor = sensorType;
      }

      public void EnableTransmission()
      {
         if (m_pLaserTcpCom != null)
         {
            m_pLaserTcpCom.SignalStart();
         }
      }

      public void DisableTransmission()
      {
         if (m_pLaserTcpCom != null)
         {
            m_pLaserTcpCom.SignalStop();
         }
      }

      public void StartDataTransfer()
      {
         if (m_pLaserTcpCom != null)
         {
            m_pLaserTcpCom.StartDataTransfer();
         }
      }

      public bool StopDataTransfer()
      {
         if (m_pLaserTcpCom != null)
         {
            m_pLaserTcpCom.StopDataTransfer();
         }


         return (true);
      }

      /// <summary>
      /// Only empties the response queue and always reports true.
      /// </summary>
      public bool IdRqst()
      {
         respQue.Flush();
         return true;
      }


      /// <summary>
      /// Returns -1 with a length of 0 when no link exists. Otherwise it returns whatever the link
      /// returns.
      /// </summary>
      public int ReadLaserCnf(byte[] pCnfBuff, out int lBuffLenth, int iCnfNum)
      {
         int ret = -1;
         if (m_pLaserTcpCom != null)
         {
            ret = m_pLaserTcpCom.ReadLaserCnf(pCnfBuff, out lBuffLenth, iCnfNum);
         }
         else
         {
            lBuffLenth = 0;
         }

         return ret;
      }

      public int WriteLaserCnf(byte[] pCnfBuff, int lBuffLenth)
      {
         return m_pLaserTcpCom.WriteLaserCnf(pCnfBuff, lBuffLenth);
      }

      public bool GetLaserIni(byte[] pCnfBuff, int lBuffLenth)
      {
         return m_pLaserTcpCom.GetLaserIni(pCnfBuff, lBuffLenth);
      }

      public bool SetLaserIni(byte[] pCnfBuff, int lBuffLenth)
      {
         return m_pLaserTcpCom.SetLaserIni(pCnfBuff, lBuffLenth);
      }
      public bool SaveLaserIni()
      {
         return m_pLaserTcpCom.SaveLaserIni();
      }

      public int SetLaserSerialNo(UInt16 num)
      {
         return m_pLaserTcpCom.SetLaserSerialNo(num);
      }

      public int SetIPConfig(string ip, string netmask, string gateway)
      {
         return m_pLaserTcpCom.SetIPConfig(ip, netmask, gateway);
      }

      public int RetrieveIPConfig(out string ip, out string netmask, out string gateway)
      {
         return(m_pLaserTcpCom.RetrieveIPConfig(out ip, out netmask, out gateway));
      }

      public int ReadLaserSerialNo(ref UInt16 pnum, ref int pModeID)
      {
         return m_pLaserTcpCom.ReadLaserSerialNo(ref pnum,ref pModeID);
      }

      /// <summary>
      /// Returns false with a null response when the queue is empty. Otherwise it removes and
      /// returns the oldest response.
      /// </summary>
      public bool GetMessage(out CWinResponse p)
      {
         return respQue.Pop(out p);
      }

      public CNewLaserData RetrieveLaserData()
      {
         return (this.m_newLaserData);
      }

      public virtual int GetNumberSyncPoints()
      {
         return(sync_counter);
      }

      /// <summary>
      /// Fetch and remove sync data from the queue.
      /// </summary>
      public bool RetrieveSyncData(Int32[] buf, int numPoints)
      {
         bool gotEnough = false;
         // Copies nothing and returns false unless at least numPoints values are pending. For
         // example, with a base of 510 and 4 points, it reads slots 510, 511, 0 and 1, and the
         // base becomes 2.
         if (sync_counter >= numPoints && sync_counter != (-1))
         {
            lock (synchroBufferLock)
            {
               for (int i = 0; i < numPoints; i++)
               {
                  buf[i] = sync_trigger_data[(sync_ndx_base + i) % SYNC_BUFFER_SIZE];
               }
               sync_ndx_base = (sync_ndx_base + numPoints) % SYNC_BUFFER_SIZE;
               sync_counter -= numPoints;
            }
            gotEnough = true;



         }
         return(gotEnough);
      }


      public bool ClearSyncBuffer()
      {
         // Resets the read position and discards all pending values. The slot contents are not
         // cleared.
         lock (synchroBufferLock)
         {
            sync_ndx_base = 0;
            sync_counter = 0;
         }
         return(true);  // always works.
      }





      // methods
      static bool g_bWeatherStationDataReceived = false;
      /// <summary>
      /// These are static, so once any instance receives a wireless packet, the 3D stream stops
      /// writing straightness fields in every instance unless laser mode is 0.
      /// </summary>
      static bool g_bWirelessDataReceived = false;
      static int g_dwPushCounter = 0;

      /// <summary>
      /// Counts consecutive passes without a weather packet. Any received packet resets it to 0.
      /// </summary>
      static int g_nWeatherStationDataAbort = 0;
      /// <summary>
      /// One pass of the stream procedure registered in Init. It decodes whatever words each stream
      /// has available, then always builds and queues exactly one response and calls the callback.
      /// Fields whose stream had no new data keep their previous values.
      /// </summary>
      private void TcpByteStreamProc()
      {
         int lchDataLenMax = 64;
         ushort[] st16_Data = new ushort[lchDataLenMax];
         Int_32 i4Data = new Int_32();
         Int_32 u4Data = new Int_32();


         m_pLaserTcpCom.RetrieveUpdateAll();
         CWinResponse response = new CWinResponse();
         
         // These word counters are reset on every pass, so they count only this pass's data: 6 to
         // start, plus 9 for a 3D block and 6 for a wireless block.
         adDataCt = aqbDataCt = myByte = 0;
         adDataCt += 6;

         g_dwPushCounter = 0;


         if (m_pLaserTcpCom != null)
         {

            int tmp = GetLaserMode();
            if (this.m_pLaserTcpCom.m_p3DData.RetrieveDataWord(st16_Data, lchDataLenMax) > 0)
            {
               if (g_bWirelessDataReceived == false || tmp == 0) //if dual mode...
               {
                  // Raw words are divided by 4 and offset by 8192 to give a signed value from
                  // -8192 to 8191. For example, 32768 gives 0 and 65535 gives 8191.
                  m_newLaserData.m_sStrYY    = (short)((st16_Data[0]) / 4 - 8192);
                  m_newLaserData.m_sStrXX    = (short)((st16_Data[1]) / 4 - 8192);
                  // The intensity uses the opposite sign, 8192 minus word/4, so a raw 0 gives
                  // 8192. YY intensity copies the XX intensity.
                  m_newLaserData.m_sStrXXInt = (short)(8192 - (st16_Data[2]) / 4);
                  m_newLaserData.m_sStrYYInt = m_newLaserData.m_sStrXXInt;

               }

               m_newLaserData.m_sDutyCycle   = (short)((st16_Data[3]) / 4);
               m_newLaserData.m_sNoseTemp    = st16_Data[4];
               m_newLaserData.m_sTubeTemp    = st16_Data[5];
               m_newLaserData.m_sAQBSin      = (short)((st16_Data[6]) / 4 - 8192);
               m_newLaserData.m_sAQBCos      = (short)((st16_Data[7]) / 4 - 8192);

               m_newLaserData.m_sLevelRef    = (short)((st16_Data[8]) / 4 - 8192);


               // Words 9 and 10 form a signed 32-bit value, high word first. The shift can yield a
               // negative int when word 9 is 0x8000 or higher.
               Int32 val = (((st16_Data[9]) & 0xFFFF) << 16) | ((st16_Data[10]) & 0xFFFF);
               // If the new value differs from the previous absolute value by at least
               // Int32.MaxValue, 0xFFFFFFFF is added before truncating to UInt32. For example,
               // with a previous value of 0 and a new value of -2147483648, the result is
               // 2147483647. The normal path would give 0x80000000.
               if (Math.Abs(m_newLaserData.m_lAQBAbsolute - val) >= MAX_32BITS_LONG)
               {
                  m_newLaserData.m_dwRealTimeAQB = (uint)(0xFFFFFFFFL + val);
               }
               else
               {
                  m_newLaserData.m_dwRealTimeAQB = (uint)(val);
               }

               // Stored only so that the next pass has a value to compare against.
               m_newLaserData.m_lAQBAbsolute = val;

               i4Data.Int32 = (((st16_Data[11]) & 0xFFFF) << 16) | ((st16_Data[12]) & 0xFFFF);
               m_newLaserData.m_lLatchedAQB = i4Data.Int32;

               u4Data.Int32 = (((st16_Data[13]) & 0xFFFF) << 16) | ((st16_Data[14]) & 0xFFFF);
               m_newLaserData.m_lLatchedTimeStamp = u4Data.Int32;

               m_newLaserData.m_usTrigCounter = (ushort)st16_Data[15];

               // Keeps bit 0, the LED blank flag set by SetLedBlank, and takes every other bit
               // from word 16 of the packet.
               m_newLaserData.m_sLaserStatus = (UInt16)(m_newLaserData.m_sLaserStatus & 0x1);
               m_newLaserData.m_sLaserStatus |= (UInt16)(st16_Data[16] & 0xFFFE);
               this.ParseLaserStatus(m_newLaserData.m_sLaserStatus);

               m_newLaserData.m_sHardcheck = (short)st16_Data[17];

               m_newLaserData.m_sTubeInt = (UInt16)st16_Data[18];
               // Words 19 and 20 hold the raw bits of a float, high word first. The float is
               // scaled by 417/14, and 0.5 is added before truncation so that positive results
               // round to nearest.
               float tempFloat = DriverDataTypes.IntToFloat((st16_Data[19] << 16) | (UInt16)(st16_Data[20]));
               m_newLaserData.m_lItnAirPres = (Int32)(tempFloat * 417.0f / 14.0f + 0.5);
               m_newLaserData.m_sIntrTemp = st16_Data[21];
               m_newLaserData.m_lTimeStampHigh = ((uint)(st16_Data[22]) << 16) | (uint)st16_Data[23];

               m_newLaserData.m_lTimeStampLow = ((uint)(st16_Data[24]) << 16) | (uint)st16_Data[25];
               m_newLaserData.m_sBaseTemp = st16_Data[26];
               m_newLaserData.m_sBaseDuty = (short)st16_Data[27];

               aqbDataCt++;
               adDataCt += 9;
            }
            // The counter widens to uint, so the first pass never matches the all-ones initial
            // value and reports SYNC_TRIGGER. After that, each pass reports a trigger only if the
            // counter differs from the one stored on the previous change.
            if (CNewLaserData.PRE_SYNC_TRIGGER_COUNTER != m_newLaserData.m_usTrigCounter)
            {
               this.header.Trigger = TrigStatType.SYNC_TRIGGER;
               CNewLaserData.PRE_SYNC_TRIGGER_COUNTER = (uint)m_newLaserData.m_usTrigCounter;
            }
            else
            {
               this.header.Trigger = TrigStatType.DISABLE;
            }





            /*
             * Compile lasertracker data
             */


            if (m_bVelocityMode)
            {
               ushort[] st16_WeatherData = new ushort[lchDataLenMax];
               // Weather words 2 to 8 map to air temperature, three material temperatures,
               // pressure, humidity and timestamp. Pressure comes from index 6, not in order.
               if (this.m_pLaserTcpCom.m_pWeatherStationData.RetrieveDataWord(st16_WeatherData, lchDataLenMax) > 0)
               {
                  m_newLaserData.m_sAirPres = (short)st16_WeatherData[6];
                  m_newLaserData.m_sAirTemp = (short)st16_WeatherData[2];
                  m_newLaserData.m_sMatTemp1 = (short)st16_WeatherData[3];
                  m_newLaserData.m_sMatTemp2 = (short)st16_WeatherData[4];
                  m_newLaserData.m_sMatTemp3 = (short)st16_WeatherData[5];
                  m_newLaserData.m_sHumidity = (short)st16_WeatherData[7];

                  m_newLaserData.m_sTimeStamp = st16_WeatherData[8];

                  g_bWeatherStationDataReceived = true;
                  g_nWeatherStationDataAbort = 0;
               }
               else
               {
                  //lost packet protection. Between complete dropout we will keep the last known value.
                  // NOTE This is not exactly correct behavior. Since 99% of the packetloss will be a random packet drop
                  // we will keep updating the weather data somewhat.
                  // This is 'safe' since we're using the laser timestamp and the weather data is used for environment correction

                  int WEATHERDATA_ABORT_THRESHOLD_COUNTER = 5000;
                  // The last weather values are held through up to 5000 consecutive passes without
                  // a weather packet. On the 5001st miss, and on every miss after it, the fields
                  // are zeroed.
                  g_nWeatherStationDataAbort++;
                  if (g_nWeatherStationDataAbort > WEATHERDATA_ABORT_THRESHOLD_COUNTER)
                  {
                     m_newLaserData.m_sAirPres = 0;
                     m_newLaserData.m_sAirTemp = 0;
                     m_newLaserData.m_sMatTemp1 = 0;
                     m_newLaserData.m_sMatTemp2 = 0;
                     m_newLaserData.m_sMatTemp3 = 0;
                     m_newLaserData.m_sHumidity = 0;
                     m_newLaserData.m_sTimeStamp = 0;
                  }
               }

               // In laser mode 1 the wireless stream overwrites the straightness fields and fills
               // the angle, level and battery fields.
               if (tmp == 1)
               {
                  if (this.m_pLaserTcpCom.m_p6DWirelessData.RetrieveDataWord(st16_Data, lchDataLenMax) > 0)
                  {
                     // Wireless words are only divided by 4, with no 8192 offset, unlike the 3D
                     // decoding above.
                     m_newLaserData.m_sStrXX = (short)(st16_Data[0] / 4);
                     m_newLaserData.m_sStrXXInt = (short)(st16_Data[2] / 4);

                     m_newLaserData.m_sStrYY = (short)(st16_Data[1] / 4);
                     m_newLaserData.m_sStrYYInt = m_newLaserData.m_sStrXXInt;

                     m_newLaserData.m_sAngAA = (short)(st16_Data[3] / 4);
                     m_newLaserData.m_sAngAAInt = (short)(st16_Data[5] / 4);

                     m_newLaserData.m_sAngBB = (short)(st16_Data[4] / 4);
                     m_newLaserData.m_sAngBBInt = m_newLaserData.m_sAngAAInt;

                     // When a dual-level sensor was seen, the level measurement comes only from
                     // the digital-level stream below.
                     if (!IsDualLevelPresent())
                        m_newLaserData.m_sLevelMeasure = (short)(st16_Data[6] / 4);
                     m_newLaserData.m_sBattery = (short)st16_Data[7];

                     adDataCt += 6;

                     this.m_nWirelessLostCounter = 0;
                     g_bWirelessDataReceived = true;
                  }
                  else
                  {
                     this.m_nWirelessLostCounter++;
                  }
               }


               if (m_pLaserTcpCom.m_pDigitalLevelData.RetrieveDataWord(st16_Data, lchDataLenMax) > 0)
               {
                  // Access type bits.
                  if (st16_Data[0 * 2] == 0x0300) // Dual-level
                  {
                     // Dual-level data averages words 2 and 4 for the measurement, and words 3 and
                     // 5 for the reference, then subtracts 32768. For example, 32768 and 32770
                     // give 1. The sum is computed as an int, so it cannot overflow a ushort.
                     m_newLaserData.m_sLevelMeasure = (short)((((st16_Data[1 * 2] + st16_Data[2 * 2]) / 2) - 32768));
                     m_newLaserData.m_sLevelRef = (short)((((st16_Data[3] + st16_Data[5]) / 2) - 32768));
                     m_bDualLevelSensor = true;
                  }
                  else // 1-D
                  {
                     // For a single-axis level, the measurement is zeroed once any wireless data
                     // has been received, and only the reference comes from this stream.
                     if (g_bWirelessDataReceived)
                        m_newLaserData.m_sLevelMeasure = 0;
                     m_newLaserData.m_sLevelRef = (short)(st16_Data[1 * 2] / 4);
                     m_bDualLevelSensor = false;
                  }
               }





               // Set up the full potential packet size -- HACK.
               g_dwPushCounter = 34;

               // The length is set to 34, so the loop below reads indices 0 through 33 in
               // ReadByIndex order. Index 34, the weather timestamp, falls outside this range.
               m_newLaserData.SetTotalData(g_dwPushCounter);
               // Must follow SetTotalData, so the copy starts at index 0 whatever cursor position
               // the previous pass left.
               m_newLaserData.ResetDataPoint();

               response.NumParam = g_dwPushCounter;

               response.ArrParam = new UInt32[response.NumParam];

               for (short j = 0; j < response.NumParam; j++)
               {
                  // Reading index 11 here is what consumes CNewLaserData's first-read flag. The
                  // trigger comparison above has already run by this point.
                  response.ArrParam[j] = m_newLaserData.ReadSequenceData();
               }
            }
            else
            {
               // Position-only mode
               // Access 5D data stream
               g_dwPushCounter = 5;

               // Position-only packets are built from the fields directly, so the cursor is not
               // used. The length is changed only for later readers of the shared data object.
               m_newLaserData.SetTotalData(5);

               response.NumParam = g_dwPushCounter;
               response.ArrParam = new UInt32[response.NumParam];
               response.ArrParam[0] = m_newLaserData.m_dwRealTimeAQB;
               response.ArrParam[1] = (UInt32)m_newLaserData.m_sHardcheck;
               response.ArrParam[2] = m_newLaserData.m_lTimeStampLow;
               response.ArrParam[3] = m_newLaserData.m_lTimeStampHigh;
               response.ArrParam[4] = m_newLaserData.m_sLaserStatus;
            }


            response.Status = CommStatus.DATARDY;

            // Post-increment: the first response gets 0, and HeartBeat then reads 1.
            response.DataTimeStamp = this.datapacketIdx++;

            // Push always succeeds. When 1024 responses are waiting, the oldest one is dropped to
            // make room.
            respQue.Push(response);

            // Runs on whatever thread LaserCom uses to invoke this procedure, after the response
            // is already in the queue.
            if (m_pCallBackFn != null)
               m_pCallBackFn.Invoke();

         }
      }
   }

   
}
