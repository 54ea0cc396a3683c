/*
 * Drives a laser sensor through a single driver module and keeps its calibration state in one
 * housekeeping record. The constructor stops any stream left running, registers the laser and
 * allocates the record's buffers. Config then reads a .cnf configuration, either from a local file
 * or downloaded in chunks from the device, token by token into a fresh parameter object. It fills
 * spline tables and compensation flags in the record and publishes the object as PLaserParam. The
 * same record goes to every CSimTaskLMS made by Config or CreateSubTask, so the task reads what
 * Config stores. WindUpSetting, GetDefaultSensorStatus and GetSysCalibrationDate read SimTask or
 * PLaserParam directly, so they need Config to have run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace TorsaTec
{
    /// <summary>
    /// Specialises CSimManager for the laser sensor. Device calls made here go through
    /// pWinnerDriverModule, and calibration state is kept in m_hskp rather than in fields of this
    /// class.
    /// </summary>
    public class CSimMgrLMS : NordeRio.CSimManager
    {

        /// <summary>
        /// Used in two unrelated ways: as the 100 ms pause before and after stopping a leftover
        /// stream in the constructor, and as the retry cap in the heartbeat wait inside
        /// TranferData.
        /// </summary>
        private const int FILTER_WAIT_TICKS_TIME = 100;
        private const uint MAX_SLID_WINDOW_SIZE_HF = 10000;

        private const int DEFAULT_SLID_WINDOW_SIZE = 50;
        /// <summary>
        /// Sizes the seven double sliding-window buffers allocated in the constructor. Changing it
        /// changes the capacity seen by every task that shares m_hskp.
        /// </summary>
        private const int MAX_SLID_WINDOW_SIZE = 10000;
        /// <summary>
        /// Threshold used by Tridiag: an elimination factor whose magnitude is at or below 1e-20 is
        /// treated as zero.
        /// </summary>
        public const double NEAR_ZERO = 1e-20;


        /// <summary>
        /// Assigned once in the constructor and never reassigned. The reference returned by
        /// GetHousekeeping and stored in each task therefore stays the same object, and Config
        /// reloads change only its contents.
        /// </summary>
        private NordeRio.Housekeeping m_hskp = null;


        int m_nLaserMode = 0;
        /// <summary>
        /// Driver module created in the constructor. Header, HeartBeat and the message queue read
        /// elsewhere in this class all come from this one instance.
        /// </summary>
        XWindriver.CWinnerModule pWinnerDriverModule;

        /// <summary>
        /// Cancellation source for the RestartDataTransfer loop. It is null until the first
        /// restart, is replaced only after it has been cancelled, and is cancelled by
        /// StopDataTransfer.
        /// </summary>
        private System.Threading.CancellationTokenSource handleDataCts;
        private uint clock_HeartBeat;

        public CSimMgrLMS() : base()
        {
            
            // Has to exist before the try block below, which calls StopDataTransfer,
            // DisableTransmission and Quit on it.
            this.pWinnerDriverModule = new XWindriver.CWinnerModule();

            try
            {
                // Shuts down any stream left running before registering, waiting 100 ms around the
                // stop. Errors here are ignored so construction still proceeds.
                if (IsPortStrapped && IsTxfStarted)
                {
                    System.Threading.Thread.Sleep(FILTER_WAIT_TICKS_TIME);
                    this.pWinnerDriverModule.StopDataTransfer();
                    System.Threading.Thread.Sleep(FILTER_WAIT_TICKS_TIME);
                    this.pWinnerDriverModule.DisableTransmission();
                }
                // Quit runs only when the port had been initialised. The stop sequence shares the
                // same try, so an exception from it also skips Quit.
                if (wasPortInitialized)
                {
                    this.pWinnerDriverModule.Quit();
                }
            }
            catch
            {
            }

            // Registration sits outside the try, so a failure here propagates out of the
            // constructor instead of being swallowed like the cleanup errors.
            this.pWinnerDriverModule.Register(XWindriver.SensorType.Laser);
            // The sliding-window buffers hold up to 10000 samples. The ambient buffers hold 300.
            this.m_hskp = new NordeRio.Housekeeping
            {                
                PLaserParam = null,
                Gbuffer_LevelMeasurement = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_LevelReference = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_StrXX = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_StrYY = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_AA = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_BB = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_LIN = new double[MAX_SLID_WINDOW_SIZE],
                Gbuffer_AmbientMT2 = new int[300],
                Gbuffer_AmbientMT3 = new int[300],
                Gbuffer_AmbientRH = new int[300],
                Time_Lapse = 0,
                Last_AQB = 0,
                Add_AQB = 0,
                Diff_AQB = 500,   //500*2ms = 1sec
                //--------------------------------------------
                Pre_Count = 0,
                ImbStartTemp = -110,
                RollAxis_LevelSensor = false,
                ControlBox = false,
                NumberOfReferenceDataPoints = 0,
                NumberOfMeasurementDataPoints = 0,
                PRef_Xv = null,
                PRef_Coeff = null,
                PMea_Xv = null,
                PMea_Coeff = null,
                AmbientAT = 20.0,
                AmbientAP = 760.0,
                AmbientMT1 = 20.0,
                AmbientMT2 = 20.0,
                AmbientMT3 = 20.0,
                AmbientRH = 50.0,
                BAmbientMT2Active = false,
                BAmbientMT3Active = false,
                AngleUsePiecewise = false,
                NumberOfPiecewiseCalPointsAA = 0,
                NumberOfPiecewiseCalPointsBB = 0,
                PAA_Xv = null,
                PAA_Coeff = null,
                PBB_Xv = null,
                PBB_Coeff = null,
            };
            // These are the same three indexes that WindUpSetting zeroes. A new sliding-window
            // index would need resetting in both places.
            m_hskp.SlidDataIndexWS = 0;
            m_hskp.SlidDataIndexLevel = 0;
            m_hskp.SlidDataIndex4D = 0;
        }

        ////---------------------------------------------------
        public  bool GetMatTemp2IsAvaliable()
        {
            // Mirrors BMatFactors_II, which Config sets from the absolute sum of the six Sx3
            // coefficients. For example, Sx3 = {0.00002, 0, 0, 0, 0, 0} sums to 2e-5, which is
            // above the 1e-5 threshold, so this reports true.
            return m_hskp != null && m_hskp.BMatFactors_II;
        }


        //---------------------------------------------------
        public  bool GetMatTemp3IsAvaliable()
        {
            // Same test for BMatFactors_III, which Config derives from the absolute sum of the Sx4
            // coefficients.
            return m_hskp != null && m_hskp.BMatFactors_III;
        }

        //----------------------------------------------
        // Support Functions
        //----------------------------------------------
        protected override void WindUpSetting()
        {
            // Resets the sliding-window indexes so new data starts at the beginning of the
            // buffers.
            this.SimTask.Settings.Option_Humidity = (m_hskp.PLaserParam.HumiditySensor == 1);   // Humidity Sensor
            // The Option_Humidity line above becomes true only for a HumiditySensor value of
            // exactly 1. That line dereferences both SimTask and PLaserParam, so this step only
            // works after Config.
            m_hskp.SlidDataIndexWS = 0;                             // Long Range S/W reset to zero 07/04/2005
            m_hskp.SlidDataIndexLevel = 0;
            m_hskp.SlidDataIndex4D = 0;
        }

        public override string GetModelNumber()
        {
            string sModelNumber;
            // The header value is preferred over the base-class fallback and is formatted in base
            // 10, so a Model of 1234 gives "1234".
            if (this.pWinnerDriverModule.Header != null)
                sModelNumber = System.Convert.ToString(this.pWinnerDriverModule.Header.Model, 10);
            else
            {
                sModelNumber = base.GetModelNumber();

            }
            // Parameters from the .cnf file override the model number from the device header.
            if (m_hskp.PLaserParam != null)
            {
                sModelNumber = m_hskp.PLaserParam.Model;
            }
            return sModelNumber;
        }
        protected override string ReadSerialFromDevice()
        {
            // Uses the live header first, then the loaded file, and otherwise returns an empty
            // string.
            if (this.pWinnerDriverModule.Header != null)
                return System.Convert.ToString(this.pWinnerDriverModule.Header.Serial, 10); //ToString() function is not right 
            else
            {
                if (m_hskp.PLaserParam != null)
                {
                    // SerialNo is the integer Config parsed from the file, so a device without a
                    // header still reports the file's serial after Config.
                    return System.Convert.ToString(m_hskp.PLaserParam.SerialNo, 10);
                }

            }
            return string.Empty;
        }

        public override string GetLicenseOwner()
        {
            // The licence owner exists only in the loaded parameters. Before Config has run, the
            // base class answers instead.
            if (m_hskp.PLaserParam == null)
                return base.GetLicenseOwner();
            else
                return m_hskp.PLaserParam.LicenseOwner;
        }
        //----------------------------------------------
        protected override bool Init(string szIP)
        {
            // Hands ThreadHandler to the driver module as its callback and returns the module's
            // own success flag unchanged.
            return this.pWinnerDriverModule.Init(szIP, ThreadHandler);

        }


        private void ThreadHandler()
        {
            // The realtime callback runs under a lock on this instance, so deliveries are
            // serialised. A null transferRealtimeData makes the call a no-op.
            lock (this)
            {
                // RetrieveRealtimeData returns null when the driver has no message, and that null
                // is still passed on to the callback.
                object obj = RetrieveRealtimeData();
                // The delegate field is read once into a local, so the null test and the call both
                // use the same value even if the field is replaced in between.
                Action<object> call = transferRealtimeData;
                if (call == null)
                {
                    return;
                }
                call(obj);
            }
        }

        protected override void Quit()
        {
            this.pWinnerDriverModule.Quit();
        }

        //----------------------------------------------
        protected override bool ColdReset()
        {
            // A cold reset reloads the acquisition timing defaults. Diff_AQB 500 corresponds to 1
            // second at 2 ms per tick.
            this.m_hskp.Clock_Ambient = 48;
            this.m_hskp.Diff_AQB = 500;
            this.m_hskp.Add_AQB = 1000;
            // Both reset methods report success unconditionally. ColdReset only rewrites timing
            // fields in the record and does not call the device.
            return true;
        }

        //----------------------------------------------
        protected override bool HotReset()
        {
            // A hot reset restores only Diff_AQB, so Clock_Ambient and Add_AQB keep their current
            // values. The laser reset runs only when SimTask is a CSimTaskLMS, because the as-cast
            // yields null otherwise.
            this.m_hskp.Diff_AQB = 500;
            (this.SimTask as CSimTaskLMS)?.ResetLaser();  // 05/05/2005
            return true;
        }


        /// <summary>
        /// Builds the laser parameters from a .cnf file, read locally if it exists and otherwise
        /// downloaded from the device. Fields are read strictly in file order by token, so the read
        /// sequence must match the file layout exactly. Any parse or read exception turns into
        /// E_OPENING_FILE with a null result.
        /// </summary>
        public override NordeRio.LaserCNF Config(string FullFilePath)     //10/08/2003
        {
            // Codes stored in errorMessNum: 0 for success, 25 when identification never succeeds,
            // and 15 when no path can be built or reading and parsing fail.
            const int 
                SUCCESS = 0,

                E_IDREQ_FAILED = 25,
                E_OPENING_FILE = 15;


            short iErrorNum = SUCCESS;
            string szLibPath;
            // A serial that is neither numeric nor tagged "(API)" makes int.Parse throw before the
            // try. That exception reaches the caller rather than becoming E_OPENING_FILE.
            string SerialNumber = this.GetSerialNumber();
            int sn;
            // Serial numbers tagged "(API)" are not numeric. -1 marks that case, and the serial is
            // then taken from the file itself.
            if(!SerialNumber.Contains("(API)"))
            {
                sn = int.Parse(SerialNumber);
            }
            else
            sn = -1;


            // Declared outside the try so the finally block can close whichever reader was opened,
            // whether the local file or the downloaded text.
            FileStream frIn = null;
            TextReader fileText = null;


            // Only on first load: identification is requested up to 11 times until AdAxis is no
            // longer 1. Exhausting every try returns E_IDREQ_FAILED.
            if (this.m_hskp.PLaserParam == null) {
                int id_reqTryCounter;
                // Each pass issues a fresh IdRqst and then reads Header.AdAxis, so the test looks
                // at the header as it stands after that request.
                for (id_reqTryCounter = 10; id_reqTryCounter >= 0; id_reqTryCounter--)
                {
                    this.pWinnerDriverModule.IdRqst();
                    if (this.pWinnerDriverModule.Header.AdAxis != 1)
                        break;
                }

                // The counter ends at -1 only when the loop ran out without a break. A success on
                // the last try leaves it at 0 and passes this check.
                if (id_reqTryCounter < 0)
                {
                    iErrorNum = E_IDREQ_FAILED;

                    // errorMessNum is set before leaving, so callers can tell an identification
                    // failure (25) from a path or parse failure (15).
                    errorMessNum = iErrorNum;
                    return null;
                }

                // A control box is recognised by serial 1 together with AdAxis 16, and it always
                // uses the fixed file 5-d.cnf.
                m_hskp.ControlBox = (sn == 1) && (pWinnerDriverModule.Header.AdAxis == 16);
              
            }

            // ControlBox is computed only on the first load, so later reloads keep that first
            // decision. The path is chosen in order: control box, then the caller's path, then
            // "<serial>.cnf" in the current directory. For example, serial "1234" with an empty
            // path gives CurrentDirectory\1234.cnf.
            if (m_hskp.ControlBox == true)
            {
                szLibPath = "5-d.cnf";
            }
            else if (FullFilePath.Length != 0)
                szLibPath = FullFilePath;
            else if (sn != -1)
                szLibPath = Environment.CurrentDirectory + "\\" + SerialNumber + ".cnf";
            else
            {
                // Reached for an "(API)" serial with no explicit path and no control box. There is
                // no file name to build, so Config fails before any I/O.
                iErrorNum = E_OPENING_FILE;
                errorMessNum = iErrorNum;
                return null;
            }


            try
            {
                int i;
                string szSerialNumber;


                double Sx2Max = 0, Sx3Max = 0, Sx4Max = 0, Sy3Max = 0, Sy4Max = 0, Sy5Max = 0;

                // An existing local file takes precedence over the device copy, and the download
                // runs only when File.Exists fails. The relative name "5-d.cnf" is resolved
                // against the current directory.
                if (File.Exists(szLibPath) == true)
                {
                    frIn = new FileStream(szLibPath, FileMode.Open, FileAccess.Read);
                    fileText = new StreamReader(frIn);
                    Console.WriteLine("Read local cnf: " + szLibPath);
                }
                else
                {

                    // Streaming is stopped before the download, because the configuration read
                    // shares the device link.
                    this.StopDataTransfer();        //Stop before downloading cnf file

                    // 5 KB receive buffer. ReadLaserCnf places each chunk at the running offset,
                    // and only the first lengthCnf bytes are decoded.
                    byte[] cnf_buff = new byte[5 * 1024];
                    bool bResult = false;
                    int lengthCnf = 0;
                    // Up to three attempts are made, stopping at the first successful download,
                    // which is the one that gets parsed.
                    for (int tryCnfCounter = 0; tryCnfCounter < 3; tryCnfCounter++)
                    {
                        Console.WriteLine("Begin DownLoad cnf");
                        bResult = this.ReadLaserCnf(cnf_buff, out lengthCnf);
                        if (bResult)
                        {
                            // The device text is decoded as ASCII and wrapped in a StringReader,
                            // so both sources are consumed through the same TextReader calls
                            // below.
                            string str = System.Text.Encoding.ASCII.GetString(cnf_buff, 0, lengthCnf);
                            fileText = new StringReader(str);
                            Console.WriteLine(str);
                            break;
                        }
                        else
                            System.Threading.Thread.Sleep(50);
                    }
                    // Returning here still runs the finally block but skips the errorMessNum
                    // assignment at the end. Config does not restart the streaming it stopped
                    // above.
                    if (!bResult)
                        return null;
                }



                ////------------------------
                if (SimTask == null)
                {
                    // Creating the task here on the first Config gives it the same m_hskp
                    // instance, so every table and flag filled below is visible to it. Its
                    // communication type starts from the driver's current mode.
                    SimTask = new CSimTaskLMS { housekeeping = m_hskp };                                             //05/05/2005
                    SimTask.Settings.LaserCommunicationType = (NordeRio.LaserCommunicationType) pWinnerDriverModule.GetLaserMode();
               
                }
           

                // All fields are parsed into this new object while the old PLaserParam stays
                // readable. On a reload, the ambient values further down are copied from the old
                // object into this one.
                NordeRio.LaserCNF pTemporaryParam = new NordeRio.LaserCNF();
                MemoryStream MyMemoryStream = new MemoryStream();


                //-----------------------
                pTemporaryParam.WaveLength =
                    System.Convert.ToDouble(TscanD(fileText));
                // Tokens whose values are not kept are still parsed, which keeps the read position
                // aligned with the file layout.
                System.Convert.ToInt32(TscanD(fileText));

                // Every TscanD call consumes one token. At end of input the token is empty and the
                // Convert call throws FormatException, so a truncated file ends in the catch with
                // E_OPENING_FILE.
                pTemporaryParam.LinearUnitNo =
                    System.Convert.ToUInt32(TscanD(fileText));

                pTemporaryParam.AngleUnitNo =
                    System.Convert.ToUInt32(TscanD(fileText));

                pTemporaryParam.StraightUnitNo =
                    System.Convert.ToUInt32(TscanD(fileText));

                pTemporaryParam.SystemNo =
                        System.Convert.ToUInt32(TscanD(fileText));

                pTemporaryParam.NoDimension =
                        System.Convert.ToUInt32(TscanD(fileText));

                // A second integer that is parsed and discarded. Like every other token, it still
                // has to be numeric or the load fails.
                System.Convert.ToInt32(TscanD(fileText));

                pTemporaryParam.HardwareVersion =
                    System.Convert.ToUInt32(TscanD(fileText));
                pTemporaryParam.SubdivisionNo =
                         System.Convert.ToUInt32(TscanD(fileText));

                pTemporaryParam.TravelLength =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Increment =
                    System.Convert.ToDouble(TscanD(fileText));
                // NoRuns, DwellTime and NoAverage are Int16 conversions, so a token outside
                // -32768..32767 throws OverflowException and fails the load.
                pTemporaryParam.NoRuns =
                    System.Convert.ToInt16(TscanD(fileText));
                pTemporaryParam.DwellTime =
                    System.Convert.ToInt16(TscanD(fileText));
                pTemporaryParam.NoAverage =
                    System.Convert.ToInt16(TscanD(fileText));
                pTemporaryParam.DwellWindow =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.FilterWeight =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.ExpanCoeff =
                    System.Convert.ToDouble(TscanD(fileText));
                // WaveComp and MaterialComp are unsigned, so a token such as -1 throws
                // OverflowException and fails the load.
                pTemporaryParam.WaveComp =
                    System.Convert.ToUInt32(TscanD(fileText));
                pTemporaryParam.MaterialComp =
                    System.Convert.ToUInt32(TscanD(fileText));
                pTemporaryParam.GainAngleA =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.GainAngleB =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.GainStrX =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.GainStrY =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.MaxLaserInt =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.MinLaserIntLimit =
                    System.Convert.ToDouble(TscanD(fileText));

                // Five numeric placeholders. They are read only to advance the reader and are
                // overwritten later in the parse.
                double tempvalue1, tempvalue2, tempvalue3, tempvalue4, tempvalue5;
                tempvalue1 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue2 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue3 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue4 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue5 = System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.MaxAngleInt =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.MaxStrInt =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.RelHumidity =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.TravelAngle =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.AngleIncrement =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.IniPosition =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sync_flag =
                    System.Convert.ToInt32(TscanD(fileText));
                pTemporaryParam.HumiditySensor =
                    System.Convert.ToUInt32(TscanD(fileText));
                pTemporaryParam.PentaPrismDelta =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.FilterTime =
                    System.Convert.ToUInt32(TscanD(fileText));
                System.Convert.ToInt32(TscanD(fileText));

                pTemporaryParam.LinearAnaType =
                    System.Convert.ToInt32(TscanD(fileText));

                // Twelve six-element tables follow, Ax1 to Ax6 and then Ay1 to Ay6, giving 72
                // numbers in this fixed order. LaserCNF must provide each array with at least six
                // slots.
                pTemporaryParam.Ax1[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax1[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax1[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax1[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax1[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax1[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ax2[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax2[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax2[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax2[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax2[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax2[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ax3[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax3[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax3[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax3[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax3[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax3[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ax4[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax4[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax4[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax4[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax4[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax4[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ax5[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax5[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax5[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax5[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax5[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax5[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ax6[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax6[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax6[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax6[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax6[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ax6[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay1[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay1[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay1[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay1[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay1[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay1[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay2[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay2[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay2[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay2[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay2[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay2[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay3[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay3[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay3[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay3[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay3[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay3[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay4[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay4[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay4[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay4[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay4[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay4[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay5[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay5[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay5[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay5[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay5[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay5[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Ay6[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay6[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay6[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay6[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay6[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Ay6[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                // Six A limits follow the Ay tables, read in order LimitA1 to LimitA6.
                pTemporaryParam.LimitA1 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitA2 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitA3 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitA4 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitA5 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitA6 =
                    System.Convert.ToDouble(TscanD(fileText));

                // Another 72 numbers follow: Sx1 to Sx6, then Sy1 to Sy6. Sx2, Sx3, Sx4, Sy3, Sy4
                // and Sy5 are summed later to decide which compensation flags are set.
                pTemporaryParam.Sx1[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx1[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx1[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx1[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx1[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx1[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sx2[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx2[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx2[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx2[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx2[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx2[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sx3[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx3[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx3[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx3[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx3[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx3[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sx4[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx4[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx4[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx4[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx4[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx4[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sx5[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx5[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx5[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx5[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx5[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx5[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sx6[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx6[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx6[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx6[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx6[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sx6[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy1[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy1[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy1[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy1[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy1[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy1[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy2[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy2[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy2[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy2[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy2[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy2[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy3[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy3[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy3[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy3[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy3[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy3[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy4[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy4[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy4[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy4[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy4[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy4[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy5[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy5[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy5[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy5[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy5[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy5[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                pTemporaryParam.Sy6[0] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy6[1] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy6[2] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy6[3] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy6[4] =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.Sy6[5] =
                    System.Convert.ToDouble(TscanD(fileText));

                // Six S limits close the coefficient block, read in order LimitS1 to LimitS6.
                pTemporaryParam.LimitS1 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitS2 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitS3 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitS4 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitS5 =
                    System.Convert.ToDouble(TscanD(fileText));
                pTemporaryParam.LimitS6 =
                    System.Convert.ToDouble(TscanD(fileText));

                // Six discarded numbers follow. tempvalue5 is simply read twice.
                tempvalue1 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue2 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue3 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue4 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue5 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue5 = System.Convert.ToDouble(TscanD(fileText));

                // Date and Model are single tokens, so they cannot contain spaces or tabs. Model
                // is later searched for the characters 5 and 6.
                pTemporaryParam.Date = TscanD(fileText);
                pTemporaryParam.Model = TscanD(fileText);

                // Models containing 5 or 6 switch to communication mode 1 if the mode is still 0.
                // This only takes effect once SimTask exists, which was ensured above.
                if (pTemporaryParam.Model.Contains("5") || pTemporaryParam.Model.Contains("6"))
                {
                    if (GetLaserMode() == 0)
                    {
                        SetLaserMode(1);
                    }
                }

                // The serial token must be an integer. Anything else throws, and the catch reports
                // E_OPENING_FILE.
                szSerialNumber = TscanD(fileText);
                pTemporaryParam.SerialNo = System.Convert.ToInt32(szSerialNumber);
                Console.WriteLine("pTemporaryParam.SerialNo:" + pTemporaryParam.SerialNo);
                // PentaprismId and LicenseOwner are also single tokens taken verbatim.
                pTemporaryParam.PentaprismId = TscanD(fileText);
                pTemporaryParam.LicenseOwner = TscanD(fileText);
                // Four string tokens and four numbers are skipped here, which keeps the position
                // aligned for the optional fields that follow.
                szSerialNumber = TscanD(fileText);
                szSerialNumber = TscanD(fileText);
                szSerialNumber = TscanD(fileText);
                szSerialNumber = TscanD(fileText);
                tempvalue1 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue2 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue3 = System.Convert.ToDouble(TscanD(fileText));
                tempvalue4 = System.Convert.ToDouble(TscanD(fileText));
                // Older files stop before these fields. If the token is not numeric, the defaults
                // of 3600 and 2.0 apply and both PSD angles are zero. That token has then been
                // consumed.
                szSerialNumber = TscanD(fileText);
                double value;
                if (double.TryParse(szSerialNumber, out value))
                {
                    // MaxImbCompTime is present, so the next token is taken as the coefficient. A
                    // further numeric token, if there is one, starts the two PSD angles.
                    pTemporaryParam.MaxImbCompTime = value;
                    pTemporaryParam.ImbCompCoef = System.Convert.ToDouble(TscanD(fileText));
                    szSerialNumber = TscanD(fileText);
                    double psdTheta;
                    if (double.TryParse(szSerialNumber, out psdTheta))
                    {
                        pTemporaryParam.PsdTheta = psdTheta;
                        pTemporaryParam.PsdBeta = System.Convert.ToDouble(TscanD(fileText));
                    }
                    else
                    {
                        // A non-numeric token after ImbCompCoef also zeroes both angles, for
                        // example text from the next section. That token has been consumed either
                        // way.
                        pTemporaryParam.PsdTheta = 0;
                        pTemporaryParam.PsdBeta = 0;
                    }
                }
                else
                {
                    pTemporaryParam.MaxImbCompTime = 3600;
                    pTemporaryParam.ImbCompCoef = 2.0;
                    pTemporaryParam.PsdTheta = 0;
                    pTemporaryParam.PsdBeta = 0;
                }

                // Sanitises values: a humidity of 1 or below becomes 50, and FilterTime is raised
                // to at least 500.
                if (pTemporaryParam.RelHumidity <= 1) pTemporaryParam.RelHumidity = 50;
                // For example, a FilterTime of 300 becomes 500 and 800 stays. A RelHumidity of 0.5
                // becomes 50, while 1.5 is kept.
                if (pTemporaryParam.FilterTime <= 500)
                    pTemporaryParam.FilterTime = 500;

                /*------------------------------------------------*/
                if (m_hskp.PLaserParam == null)
                {
                    // On the first load, ambient and material values get defaults and seed
                    // IntermediateData slots 0 to 6; slot 3 takes the file's humidity and slot 4
                    // is zero. On a reload the previous parameters' values carry over instead, and
                    // slots 0 to 6 keep their current contents.
                    pTemporaryParam.AirTemperature = 20;
                    pTemporaryParam.AirPressure = 760;
                    pTemporaryParam.MatTemperature = 19.999998092651367;

                    pTemporaryParam.MatTemperature_II = 19.999998092651367;
                    pTemporaryParam.MatTemperature_III = 19.999998092651367;
                    pTemporaryParam.DeadPathDist = 0;

                    m_hskp.IntermediateData[0] = pTemporaryParam.AirTemperature;
                    m_hskp.IntermediateData[1] = pTemporaryParam.AirPressure;
                    m_hskp.IntermediateData[2] = pTemporaryParam.MatTemperature;
                    m_hskp.IntermediateData[3] = pTemporaryParam.RelHumidity;
                    m_hskp.IntermediateData[4] = 0;

                    m_hskp.IntermediateData[5] = pTemporaryParam.MatTemperature_II;
                    m_hskp.IntermediateData[6] = pTemporaryParam.MatTemperature_III;
                }
                else
                {
                    pTemporaryParam.AirTemperature = m_hskp.PLaserParam.AirTemperature;
                    pTemporaryParam.AirPressure = m_hskp.PLaserParam.AirPressure;
                    pTemporaryParam.MatTemperature = m_hskp.PLaserParam.MatTemperature;
                    pTemporaryParam.MatTemperature_II = m_hskp.PLaserParam.MatTemperature_II;
                    pTemporaryParam.MatTemperature_III = m_hskp.PLaserParam.MatTemperature_III;
                    pTemporaryParam.DeadPathDist = m_hskp.PLaserParam.DeadPathDist;
                }

                // Slots 7 to 10 are zeroed on every pass through this point, whether first load or
                // reload.
                m_hskp.IntermediateData[7] = m_hskp.IntermediateData[8] = m_hskp.IntermediateData[9] = m_hskp.IntermediateData[10] = 0;

                // Hardware 5-8 uses divider 2 with four times the subdivision. Hardware 2-4 uses
                // divider 8 with the subdivision as read. Anything else uses divider 1, and
                // Sub_Division is left unchanged.
                if (pTemporaryParam.HardwareVersion == 5 ||
                    pTemporaryParam.HardwareVersion == 6 ||
                    pTemporaryParam.HardwareVersion == 7 ||
                    pTemporaryParam.HardwareVersion == 8)
                {
                    // For example, HardwareVersion 6 with SubdivisionNo 64 gives Ramda_Divider 2
                    // and Sub_Division 256. Version 3 with 64 gives divider 8 and Sub_Division 64.
                    m_hskp.Ramda_Divider = 2;
                    m_hskp.Sub_Division = pTemporaryParam.SubdivisionNo * 4;
                }
                else if (pTemporaryParam.HardwareVersion == 2 ||
                    pTemporaryParam.HardwareVersion == 3 ||
                    pTemporaryParam.HardwareVersion == 4)
                {
                    m_hskp.Ramda_Divider = 8;
                    m_hskp.Sub_Division = pTemporaryParam.SubdivisionNo;
                }
                else m_hskp.Ramda_Divider = 1;

                /*-------------------------------------------*/
                Sy4Max = 0; Sy3Max = 0; Sy5Max = 0;
                Sx2Max = 0; Sx3Max = 0; Sx4Max = 0;
                // A compensation channel counts as present when its six coefficients sum beyond
                // 1e-5. The Sx sums use absolute values, so opposite signs cannot cancel there,
                // while the Sy sums are signed.
                for (i = 0; i < 6; i++)
                {
                    Sy3Max += pTemporaryParam.Sy3[i];
                    Sy4Max += pTemporaryParam.Sy4[i];
                    Sy5Max += pTemporaryParam.Sy5[i];
                    Sx2Max += Math.Abs(pTemporaryParam.Sx2[i]);
                    Sx3Max += Math.Abs(pTemporaryParam.Sx3[i]);
                    Sx4Max += Math.Abs(pTemporaryParam.Sx4[i]);
                }
                // Sy4 sets BAirFactors, Sy3 BPrsFactors, Sy5 BMatFactors, Sx3 BMatFactors_II, Sx4
                // BMatFactors_III and Sx2 BRHFactors. With Sy4 = {0.00002, -0.00002, 0, 0, 0, 0},
                // the signed sum is 0 and BAirFactors is false. The same values in Sx2 sum to 4e-5
                // and set BRHFactors.
                m_hskp.BAirFactors = Math.Abs(Sy4Max) > 0.00001;
                m_hskp.BPrsFactors = Math.Abs(Sy3Max) > 0.00001;
                m_hskp.BMatFactors = Math.Abs(Sy5Max) > 0.00001;
                m_hskp.BMatFactors_II = Math.Abs(Sx3Max) > 0.00001;
                m_hskp.BMatFactors_III = Math.Abs(Sx4Max) > 0.00001;
                m_hskp.BRHFactors = Math.Abs(Sx2Max) > 0.00001;

                //---------------------------------------------
                if (sn == -1 || (!m_hskp.ControlBox && sn == 1))
                    sn = pTemporaryParam.SerialNo;

                // Level sensor tables are read only when the file's serial matches the device
                // serial. Model "6" enables the roll-axis level sensor through the assignment
                // inside the condition.
                if ((sn == pTemporaryParam.SerialNo) && (!m_hskp.ControlBox))
                {
                    // Just above, sn was replaced by the file's SerialNo for an "(API)" serial or
                    // for serial 1 on a unit that is not a control box, so in those cases the
                    // check passes by construction. A device serial 1234 with file serial 1235
                    // skips the tables. When the check fails, this line is not reached and
                    // RollAxis_LevelSensor keeps its previous value.
                    if (m_hskp.RollAxis_LevelSensor = pTemporaryParam.Model.Contains("6") == true)
                    {
                        // Read Linear Interpolation or Spiline Factors for Reference Data
                        double[] yArray = null;
                        // With a count of 0, no pairs or spline are read, but the three trailing
                        // values are still read into slots 0 to 2 of PRef_Xv.
                        m_hskp.NumberOfReferenceDataPoints = System.Convert.ToInt32(TscanD(fileText));
                        // Arrays are allocated only if they are null. A reload with more points
                        // than the first load will overflow them.
                        if (m_hskp.PRef_Xv == null) m_hskp.PRef_Xv = new double[m_hskp.NumberOfReferenceDataPoints + 3];
                        if (m_hskp.NumberOfReferenceDataPoints > 0)
                        {
                            //  Read Reference Data
                            yArray = new double[m_hskp.NumberOfReferenceDataPoints];
                            if (m_hskp.PRef_Coeff == null) m_hskp.PRef_Coeff = new double[m_hskp.NumberOfReferenceDataPoints * 4];
                            for (i = 0; i < m_hskp.NumberOfReferenceDataPoints; i++)
                            {
                                m_hskp.PRef_Xv[i] = System.Convert.ToDouble(TscanD(fileText));
                                yArray[i] = System.Convert.ToDouble(TscanD(fileText));
                            }
                            // Each table holds N (x, y) pairs, followed by three trailing values
                            // stored after the points in the same x array.
                            CubicSplines(m_hskp.PRef_Xv, yArray, m_hskp.NumberOfReferenceDataPoints - 1, m_hskp.PRef_Coeff);
                        }
                        // The trailing values sit right after the points. With 5 points, x values
                        // fill slots 0 to 4, Min_Pos goes to 5, Step to 6 and Max_Pos to 7, in an
                        // array of length 8. CubicSplines has already run, so these slots do not
                        // feed the fit.
                        m_hskp.PRef_Xv[m_hskp.NumberOfReferenceDataPoints] = System.Convert.ToDouble(TscanD(fileText));       //Min_Pos
                        m_hskp.PRef_Xv[m_hskp.NumberOfReferenceDataPoints + 1] = System.Convert.ToDouble(TscanD(fileText));   //Step
                        m_hskp.PRef_Xv[m_hskp.NumberOfReferenceDataPoints + 2] = System.Convert.ToDouble(TscanD(fileText));   //Max_Pos

                        // LevelReferenceId is one token, and the token after it is read and
                        // dropped before the measurement count.
                        pTemporaryParam.LevelReferenceId = TscanD(fileText);
                        szSerialNumber = TscanD(fileText);

                        // Read Spiline Factors for Measurement Data
                        m_hskp.NumberOfMeasurementDataPoints = System.Convert.ToInt32(TscanD(fileText));
                        // The measurement table uses the same layout as the reference table:
                        // count, N pairs, three trailing values, then LevelMeasurementId.
                        if (m_hskp.PMea_Xv == null) m_hskp.PMea_Xv = new double[m_hskp.NumberOfMeasurementDataPoints + 3];
                        if (m_hskp.NumberOfMeasurementDataPoints > 0)
                        {
                            yArray = new double[m_hskp.NumberOfMeasurementDataPoints];
                            if (m_hskp.PMea_Coeff == null) m_hskp.PMea_Coeff = new double[m_hskp.NumberOfMeasurementDataPoints * 4];
                            //  Read Measurement Data
                            for (i = 0; i < m_hskp.NumberOfMeasurementDataPoints; i++)
                            {
                                m_hskp.PMea_Xv[i] = System.Convert.ToDouble(TscanD(fileText));
                                yArray[i] = System.Convert.ToDouble(TscanD(fileText));
                            }
                            CubicSplines(m_hskp.PMea_Xv, yArray, m_hskp.NumberOfMeasurementDataPoints - 1, m_hskp.PMea_Coeff);
                        }

                        m_hskp.PMea_Xv[m_hskp.NumberOfMeasurementDataPoints] = System.Convert.ToDouble(TscanD(fileText));       //Min_Pos
                        m_hskp.PMea_Xv[m_hskp.NumberOfMeasurementDataPoints + 1] = System.Convert.ToDouble(TscanD(fileText));   //Step
                        m_hskp.PMea_Xv[m_hskp.NumberOfMeasurementDataPoints + 2] = System.Convert.ToDouble(TscanD(fileText));   //Max_Pos

                        pTemporaryParam.LevelMeasurementId = TscanD(fileText);

                    }       // End for RollAxis_LevelSensor          
                }




                //--------------------------

                if(pTemporaryParam.Model.Contains("6") || pTemporaryParam.Model.Contains("5"))
                {
                    
                    // For models containing 5 or 6, the reader switches from tokens to whole
                    // lines. The first ReadLine discards text up to the next line break: the rest
                    // of the last token's line, or a whole line when TscanD already consumed that
                    // line's CRLF.
                    string szReadBuffer = null;
                    double[] yArray = null;
                    bool bAngularPiecewiseAA = false;
                    bool bAngularPiecewiseBB = false;
                    bool bCrosstalkCompAngle = false;
                    /* Read Angular Piecewise Calibration Data for AA channel */
                    szReadBuffer = fileText.ReadLine();
                    // Scans for the AA point count, stopping early if the crosstalk section comes
                    // first.
                    while ((szReadBuffer = fileText.ReadLine()) != null)
                    {
                        // Tags are matched with Contains and must appear exactly, case included.
                        // The AA and BB count tags even need the spaces around '='.
                        if (szReadBuffer.Contains("[CROSSTALK_COMPENSATION_ANGLE]"))
                        {
                            bCrosstalkCompAngle = true;
                            break;
                        }

                        if (szReadBuffer.Contains("[ANGLE_AA_CAl_POINTS] = "))
                        {
                            StringReader stringStm = new StringReader(szReadBuffer);
                            // Skips the tag and the '=' tokens to reach the point count.
                            szSerialNumber = TscanD(stringStm);
                            szSerialNumber = TscanD(stringStm);

                            // A count of zero does not stop the scan, so a later AA line with a
                            // positive count can still be picked up.
                            m_hskp.NumberOfPiecewiseCalPointsAA = System.Convert.ToInt32(TscanD(stringStm));
                            if (m_hskp.NumberOfPiecewiseCalPointsAA > 0)
                            {
                                bAngularPiecewiseAA = true;
                                break;
                            }
                        }
                    }
                    // Without AA points the BB section is never searched, and AngleUsePiecewise
                    // keeps whatever value it had. A model 5 or 6 file with only BB data therefore
                    // gets no piecewise correction.
                    if (bAngularPiecewiseAA)
                    {
                        yArray = new double[m_hskp.NumberOfPiecewiseCalPointsAA];
                        // Same layout as the level tables: N pairs, then three trailing slots. The
                        // arrays are allocated only on the first load that has points.
                        if (m_hskp.PAA_Xv == null) m_hskp.PAA_Xv = new double[m_hskp.NumberOfPiecewiseCalPointsAA + 3];
                        if (m_hskp.PAA_Coeff == null) m_hskp.PAA_Coeff = new double[m_hskp.NumberOfPiecewiseCalPointsAA * 4];
                        for (i = 0; i < m_hskp.NumberOfPiecewiseCalPointsAA; i++)
                        {
                            m_hskp.PAA_Xv[i] = System.Convert.ToDouble(TscanD(fileText));   // Raw Angle
                            yArray[i] = System.Convert.ToDouble(TscanD(fileText));          // Angle calculated by laser using cnf file without Piecewise calibration.
                        }
                        CubicSplines(m_hskp.PAA_Xv, yArray, m_hskp.NumberOfPiecewiseCalPointsAA - 1, m_hskp.PAA_Coeff);

                        m_hskp.PAA_Xv[m_hskp.NumberOfPiecewiseCalPointsAA] = System.Convert.ToDouble(TscanD(fileText));         // Clip_Min
                        m_hskp.PAA_Xv[m_hskp.NumberOfPiecewiseCalPointsAA + 1] = System.Convert.ToDouble(TscanD(fileText));     // 0 - value is ignored
                        m_hskp.PAA_Xv[m_hskp.NumberOfPiecewiseCalPointsAA + 2] = System.Convert.ToDouble(TscanD(fileText));     // Clip_Max
                        /* Read Angular Piecewise Calibration Data for BB channel */
                        while ((szReadBuffer = fileText.ReadLine()) != null)
                        {
                            // Order matters here. This scan ignores the crosstalk tag, so the
                            // crosstalk section has to follow the BB block to be found by the
                            // later search.
                            if (szReadBuffer.Contains("[ANGLE_BB_CAl_POINTS] = "))
                            {
                                StringReader stringStm = new StringReader(szReadBuffer);
                                szSerialNumber = TscanD(stringStm);
                                szSerialNumber = TscanD(stringStm);

                                m_hskp.NumberOfPiecewiseCalPointsBB = System.Convert.ToInt32(TscanD(stringStm));
                                if (m_hskp.NumberOfPiecewiseCalPointsBB > 0)
                                {
                                    bAngularPiecewiseBB = true;
                                    break;
                                }
                            }
                        }
                        if (bAngularPiecewiseBB)
                        {
                            yArray = new double[m_hskp.NumberOfPiecewiseCalPointsBB];
                            if (m_hskp.PBB_Xv == null) m_hskp.PBB_Xv = new double[m_hskp.NumberOfPiecewiseCalPointsBB + 3];
                            if (m_hskp.PBB_Coeff == null) m_hskp.PBB_Coeff = new double[m_hskp.NumberOfPiecewiseCalPointsBB * 4];
                            for (i = 0; i < m_hskp.NumberOfPiecewiseCalPointsBB; i++)
                            {
                                m_hskp.PBB_Xv[i] = System.Convert.ToDouble(TscanD(fileText));   // Raw Angle
                                yArray[i] = System.Convert.ToDouble(TscanD(fileText));          // Angle calculated by laser using cnf file without Piecewise calibration.
                            }
                            CubicSplines(m_hskp.PBB_Xv, yArray, m_hskp.NumberOfPiecewiseCalPointsBB - 1, m_hskp.PBB_Coeff);
                            m_hskp.PBB_Xv[m_hskp.NumberOfPiecewiseCalPointsBB] = System.Convert.ToDouble(TscanD(fileText));       // Clip_Min
                            m_hskp.PBB_Xv[m_hskp.NumberOfPiecewiseCalPointsBB + 1] = System.Convert.ToDouble(TscanD(fileText));   // 0 - value is ignored
                            m_hskp.PBB_Xv[m_hskp.NumberOfPiecewiseCalPointsBB + 2] = System.Convert.ToDouble(TscanD(fileText));   // Clip_Max
                        }
                        // Piecewise angle correction is enabled only when both AA and BB have
                        // points.
                        if ((m_hskp.NumberOfPiecewiseCalPointsAA > 0) && (m_hskp.NumberOfPiecewiseCalPointsBB > 0))
                        {
                            m_hskp.AngleUsePiecewise = true;
                        }
                    }
                    // If the crosstalk tag was not met while scanning for AA, the search continues
                    // from the current position. When the tag is absent, all four terms are zero.
                    if (!bCrosstalkCompAngle)
                    {
                        while ((szReadBuffer = fileText.ReadLine()) != null)
                        {
                            if (szReadBuffer.Contains("[CROSSTALK_COMPENSATION_ANGLE]"))
                            {
                                bCrosstalkCompAngle = true;
                                break;
                            }
                        }
                    }
                    if (bCrosstalkCompAngle)
                    {
                        // The four crosstalk values are the next tokens after the tag line, read
                        // in order 0 to 3.
                        pTemporaryParam.CrosstalkXY[0] = System.Convert.ToDouble(TscanD(fileText));
                        pTemporaryParam.CrosstalkXY[1] = System.Convert.ToDouble(TscanD(fileText));
                        pTemporaryParam.CrosstalkXY[2] = System.Convert.ToDouble(TscanD(fileText));
                        pTemporaryParam.CrosstalkXY[3] = System.Convert.ToDouble(TscanD(fileText));
                    }
                    else
                    {
                        pTemporaryParam.CrosstalkXY[0] = 0;
                        pTemporaryParam.CrosstalkXY[1] = 0;
                        pTemporaryParam.CrosstalkXY[2] = 0;
                        pTemporaryParam.CrosstalkXY[3] = 0;
                    }
                
                }


                //---------
                if (iErrorNum != 0)
                {
                    pTemporaryParam = null;
                }
                else
                {
                    // The parsed parameters replace the stored ones only when no error was
                    // recorded.
                    if (this.m_hskp.PLaserParam != null)
                        this.m_hskp.PLaserParam = null;
                    // Tasks reach the parameters through m_hskp, so this single assignment makes
                    // them see the new object.
                    this.m_hskp.PLaserParam = pTemporaryParam;
                }


            }
            catch (Exception)
            {
                // Format, overflow, index and I/O exceptions all land here. PLaserParam keeps its
                // previous object, but housekeeping fields written before the failure, such as
                // flags, dividers, IntermediateData and tables, keep their new values.
                iErrorNum = E_OPENING_FILE;
            } 
            finally
            {
                // StreamReader.Close also closes its FileStream, so the later frIn.Close only
                // matters if the reader was never created.
                if (fileText != null)
                    fileText.Close();
                if (frIn != null)
                    frIn.Close();


            }
            // A failure returns null but leaves the previously loaded parameters in place.
            errorMessNum = iErrorNum;
            return iErrorNum == SUCCESS ? this.m_hskp.PLaserParam : null;
        }


        /// <summary>
        /// Returns the shared record itself rather than a copy, so callers see and change the same
        /// buffers as the tasks.
        /// </summary>
        public override NordeRio.Housekeeping GetHousekeeping()
        {
            return this.m_hskp;
        }


        /// <summary>
        /// Reads the next whitespace-delimited token from the reader. Spaces and tabs only end a
        /// token once it has content, so runs of blanks are skipped. A '\r' also consumes the
        /// following character, assumed to be '\n', and ends a non-empty token. At end of input it
        /// returns whatever was gathered, which is an empty string when nothing is left.
        /// </summary>
        private static string TscanD(TextReader sr)
        {
            string str = string.Empty;
            // Peek returns -1 at end of input, which ends the loop and returns whatever partial
            // token was gathered.
            while (sr.Peek() >= 0)
            {
                // For example, on "  12.5\t3\r\n" the first call skips two spaces and returns
                // "12.5" at the tab, and the second returns "3" and consumes the CRLF. Only space,
                // tab and '\r' separate tokens, so a bare '\n' is kept inside a token.
                char ch = (char)sr.Read();
                if (ch == ' ' || ch == '\t')
                {
                    if (str != string.Empty) break;
                }
                else if (ch == '\r') 
                {
                    // Swallows the '\n' of a CRLF pair. With bare '\r' line endings this would eat
                    // the first character of the next token.
                    sr.Read();
                    if (str != string.Empty) break;
                }
                else
                {
                    str += ch.ToString();
                }
            }

            return str;
        }




        protected override NordeRio.CSimTask CreateSubTask()
        {
            // Each subtask gets the shared m_hskp and the current header reference. Its
            // communication type is read from the driver, not copied from the previous SimTask.
            return new CSimTaskLMS { housekeeping = m_hskp, header = pWinnerDriverModule.Header, Settings = { LaserCommunicationType = (NordeRio.LaserCommunicationType)this.pWinnerDriverModule.GetLaserMode() } };
        }


        /**********************************************
        *本方法直接启动数据传输任务，即不会StopDataTransfer
        * **********************************************/
        public override void RestartDataTransfer()
        {
            // Reuses the token source unless it was cancelled, so a second restart without a stop
            // runs a second loop on the same token.
            if (handleDataCts == null || handleDataCts.IsCancellationRequested)
            {
                handleDataCts = new System.Threading.CancellationTokenSource();
            }

            // The loop runs on a long-running task: one IdRqst, then an enable and start every 2
            // seconds until the source is cancelled. Cancellation is checked only between passes,
            // not during TranferData.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
            {
                this.pWinnerDriverModule.IdRqst();
                while (!handleDataCts.IsCancellationRequested)
                {
                    TranferData(true);
                    System.Threading.Thread.Sleep(2000);
                }
                return;
            }, handleDataCts.Token, System.Threading.Tasks.TaskCreationOptions.LongRunning);

            // Start returns at once, and callers do not wait for the first enable and start pair.
            task.Start();
        }


        /// <summary>
        /// Cancelling only ends the restart loop after its current 2-second sleep. The stop request
        /// itself is issued right away.
        /// </summary>
        public override void StopDataTransfer()
        {
            // Cancelling only when not already cancelled means repeated stops cancel once, while
            // the stop sequence below runs on every call.
            if (handleDataCts != null && !handleDataCts.IsCancellationRequested)
                handleDataCts.Cancel();
            // Returns immediately, because TranferData(false) queues the heartbeat wait and the
            // stop on the thread pool.
            TranferData(false);
        }

        /// <summary>
        /// Stopping runs in the background: it waits until the heartbeat counter holds still
        /// between two reads 50 ms apart, then disables transmission. Transmission is disabled
        /// before data transfer is stopped, which is the reverse of the start order.
        /// </summary>
        private void TranferData(bool isStart)
        {
    
            if (!isStart)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    //等待心跳停止再断电
                    System.UInt32 currentHeartBeat;
                    int tryCount = 0;
                    do
                    {
                        // Samples the counter and sleeps 50 ms, then the loop condition compares
                        // the sample with a fresh read. Equal values mean no heartbeat arrived in
                        // that interval.
                        currentHeartBeat = this.pWinnerDriverModule.HeartBeat;
                        // Borrows constants for timing: 50 ms between heartbeat samples and at
                        // most about 100 retries, roughly 5 seconds, before giving up and stopping
                        // anyway.
                        System.Threading.Thread.Sleep(DEFAULT_SLID_WINDOW_SIZE);
                        // The check runs before the increment, so the wait gives up on its 102nd
                        // pass, after about 5.1 seconds of sleeps. The stop still goes ahead after
                        // giving up.
                        if (tryCount > FILTER_WAIT_TICKS_TIME)
                        {
                            break;
                        }
                        tryCount++;
                    } while (currentHeartBeat != this.pWinnerDriverModule.HeartBeat);


                    this.pWinnerDriverModule.DisableTransmission();
                    this.pWinnerDriverModule.StopDataTransfer();
                });
            }
            else
            {
                // Starting is synchronous and ordered enable then start. It runs on the caller's
                // thread, which is the restart loop's task when called from there.
                this.pWinnerDriverModule.EnableTransmission();
                this.pWinnerDriverModule.StartDataTransfer();
            }




        }


        protected override void SetLaserMode(int nLaserMode)
        {
            // With no SimTask the call is dropped entirely, and the driver is not told either.
            if (this.SimTask == null)
                return;
          
            this.SimTask.Settings.LaserCommunicationType = (NordeRio.LaserCommunicationType)nLaserMode;
            this.pWinnerDriverModule.SetLaserMode(nLaserMode);
        }



        protected override int GetLaserMode()
        {
            if (this.SimTask == null)
                return 0 ;
            // Reports the mode stored in the task's settings rather than querying the driver.
            // Before a task exists it returns 0.
            return (int)this.SimTask.Settings.LaserCommunicationType;
        }



        protected override void SetVelocityMode(bool bVelocityMode)
        {
            // Clears the per-channel filter state for all 8 channels before the mode changes, so
            // the filters restart on new data.
            if (this.GetLaserMode() >= 0)
            {
                // GetLaserMode returns 0 when no task exists, so the guard above also passes
                // before Config. Reset_Filter and Over_FilterBand need at least 8 entries.
                for (int userIndex = 0; userIndex < 8; ++userIndex)
                {
                    this.m_hskp.Reset_Filter[userIndex] = false;
                    this.m_hskp.Over_FilterBand[userIndex] = false;
                }
                // Pre_Count and Time_Lapse restart from zero together with the filters.
                this.m_hskp.Pre_Count = 0;
                this.m_hskp.Time_Lapse = 0.0;
                this.pWinnerDriverModule.SetVelocityMode(bVelocityMode);
            }
        }



        public override bool IsDualLevelPresent()
        {
            if (this.SimTask == null)
                return false;
            // Refreshes the cached dual-level flag from the driver on every call. It returns false
            // before the task exists.
            this.SimTask.Settings.DualAxis_LevelSensor = this.pWinnerDriverModule.IsDualLevelPresent();
            return this.SimTask.Settings.DualAxis_LevelSensor;
        }

        public override int GetWirelessSignal()
        {
            // Unlike GetDeviceMode and GetSensorType, this reads Header without a null test, so a
            // header must already be present.
            return (int)this.pWinnerDriverModule.Header.WirelessStatus;
        }


        public override void GetDefaultSensorStatus(out bool pMat2, out bool pMat3, out bool pRelHumidity)
        {
            // pMat2 and pMat3 mirror BAmbientMT2Active and BAmbientMT3Active, which the
            // constructor initialises to false.
            if (this.m_hskp.BAmbientMT2Active)
            {
                pMat2 = true;
            }
            else
            {
                pMat2 = false;
            }

            if (this.m_hskp.BAmbientMT3Active)
            {
                pMat3 = true;
            }
            else
            {
                pMat3 = false;
            }

            // Requires SimTask to exist, because Option_Humidity is read from its settings.
            if (this.SimTask.Settings.Option_Humidity)
            {
                pRelHumidity = true;
            }
            else
            {
                pRelHumidity = false;
            }
        }

        private object RetrieveRealtimeData()
        {
            XWindriver.CWinResponse response;
            // The response is returned boxed as object, the type the callback in ThreadHandler
            // takes. A false result from GetMessage yields null.
            if (this.pWinnerDriverModule.GetMessage(out response))
                return response;

            return null;
        }


        public override void SetLaserSerialNo(UInt16 num)
        {
            this.pWinnerDriverModule.SetLaserSerialNo(num);
        }

        public override int SetIPConfig(string ip, string netmask, string gateway)
        {
            // Returns the driver's integer status unchanged.
            return this.pWinnerDriverModule.SetIPConfig(ip, netmask,gateway);
        }
        public override int RetrieveIPConfig(out string ip, out string netmask, out string gateway)
        {
          return  this.pWinnerDriverModule.RetrieveIPConfig(out ip, out netmask,out gateway);
        }


        public override string GetSensorType()
        {
            string sensorType = "UnKnown";
            if (this.pWinnerDriverModule.Header != null)
            {
                // Each known sensor type maps to its name, and any other value gives "UnKnown".
                switch (this.pWinnerDriverModule.Header.Title)
                {
                    case XWindriver.SensorType.BallBar:
                        sensorType = "BallBar";
                        break;
                    case XWindriver.SensorType.Laser:
                        sensorType = "Laser";
                        break;
                    case XWindriver.SensorType.Tilt:
                        sensorType = "Tilt";
                        break;
                    case XWindriver.SensorType.Probe:
                        sensorType = "Probe";
                        break;
                    case XWindriver.SensorType.Collimator:
                        sensorType = "Collimator";
                        break;
                    case XWindriver.SensorType.Compliance:
                        sensorType = "Compliance";
                        break;
                    case XWindriver.SensorType.Spindle:
                        sensorType = "Spindle";
                        break;

                    case XWindriver.SensorType.Swivel:
                        sensorType = "Swivel";
                        break;
                    default:
                        sensorType = "UnKnown";
                        break;
                }
            }
            else
            {
                // When there is no header, the result is a distinct string ending in "(API)", the
                // same marker Config tests for in serial numbers.
                sensorType = "No Data Available (API)";
            }
            return sensorType;
        }



        public override string GetSysCalibrationDate()
        {
            // Only valid after Config has loaded the parameters.
            return m_hskp.PLaserParam.Date;
        }


        public override int GetDeviceMode()
        {
            // -1 means no header has been received yet.
            if (this.pWinnerDriverModule.Header == null)
                return -1;
            return (int)this.pWinnerDriverModule.Header.Devmode;
        }

        public override void SetLedBlank(bool bIsBlank = true)
        {
            this.pWinnerDriverModule.SetLedBlank(bIsBlank);
        }


        public override bool ReadLaserCnf(byte[] pCnfBuff, out int lBuffLenth)
        {
            int readLength = 0;
            int tryCount = 0;
            int result;
            int length = 0;
            byte[] floatBytes;
            do
            {
                floatBytes = new byte[1024];
                // tryCount is the chunk index passed to the driver, starting at 0. Each call fills
                // a fresh 1024-byte buffer and reports its length.
                result = this.pWinnerDriverModule.ReadLaserCnf(floatBytes, out length, tryCount);
                // Copies only the bytes reported for this chunk. This overflows pCnfBuff if the
                // total exceeds its length.
                Array.Copy(floatBytes, 0, pCnfBuff, readLength, length);
                tryCount++;
                // The chunk is copied before the result is checked, so the bytes from the call
                // that ends the loop are kept too. For example, chunks of 1024, 1024 and 300 bytes
                // with results 0, 0 and 1 give lBuffLenth 2348 and true.
                readLength += length;

            } while (result == 0);
             lBuffLenth = readLength;

            // Only a negative result counts as failure, and any positive value ends the loop
            // successfully. lBuffLenth is set in both cases.
            if (result < 0)
            {
                return false;
            }

            return true;

        }


        public override bool WriteLaserCnf(byte[] pCnfBuff, int lBuffLenth)
        {

            int currentNeedWriteLength, result, lenAdd = 0;
            do
            {
                // Writes in chunks of at most 1000 bytes, so 2500 bytes go out as 1000, 1000 and
                // 500. The loop continues while the driver returns 0, so the driver's result, not
                // the byte count, decides when it ends.
                if (lBuffLenth - lenAdd > 1000)
                    currentNeedWriteLength = 1000;
                else
                    currentNeedWriteLength = lBuffLenth - lenAdd;
                // A new array is allocated per chunk, sized to exactly the bytes being sent.
                byte[] floatBytes = new byte[currentNeedWriteLength];
                Array.Copy(pCnfBuff, lenAdd, floatBytes, 0, currentNeedWriteLength);

                result = this.pWinnerDriverModule.WriteLaserCnf(floatBytes, currentNeedWriteLength);
                lenAdd += currentNeedWriteLength;
            } while (result == 0);

          
            // Negative results fail, and any positive result counts as success.
            if(result<0)
            {
                return false;
            }
            return true;
        }

        public override bool GetLaserIni(byte[] pCnfBuff, int lBuffLenth)
        {
            return this.pWinnerDriverModule.GetLaserIni(pCnfBuff,lBuffLenth);
        }

        public override bool SetLaserIni(byte[] pCnfBuff, int lBuffLenth)
        {
            return this.pWinnerDriverModule.SetLaserIni(pCnfBuff, lBuffLenth);
        }

        public override bool SaveLaserIni()
        {
            return this.pWinnerDriverModule.SaveLaserIni();
        }

        public override void XDLaserSWCommunication(Action<NordeRio.DataStorehouse> updateData)
        {
            // The callback is stored on the current task only. With no task it is dropped, and a
            // task made later by CreateSubTask starts without it.
            if (this.SimTask != null)
            {
                this.SimTask.UpdateXDDataToSW = updateData;
            }
        }

        /***************************************************************************
*/
/*! \brief <BR><DD>Functional					:[Function] Cubic Spline fitting algometrics*/
/*<BR><DD>									 [Function] Initialize the Cubic Spline coefficients*/
/*<BR><DD>Specification			:		   		xv - array containing the reference x axis points*/
/*<BR><DD>									 	yv - array containing the reference y axis points*/
/*<BR><DD>								 		n  - the number of data - 1 (number of elements in the array - 1). */
/*<BR><DD>									 	s  - the resulting array of cubic spline coefficients.*/
/*<BR><DD>Remarks				:*/
/*<BR><DD>Revision History		:[Revision01]	This IC is first released on 11/12/2002*/
/* *	@Last Updated: 17/01/2003*/
/*!**************************************************************************/
        private void CubicSplines(double[] xv, double[] yv, int n, double[] s)
        {
            // Fits a natural cubic spline through n+1 points and writes four coefficients per
            // interval i at s[i*4]: y, b, c and d. This gives S(x) = y[i] + b(x-x[i]) +
            // c(x-x[i])^2 + d(x-x[i])^3. s needs (n+1)*4 slots, and row n is left unwritten.
            int i = 0, isn = 0;
            double sl1 = 0.0, a1 = 0.0, a2 = 0.0;
            double fv1 = 0.0, fv2 = 0.0, sf2 = 0.0, fe = 0.0;

            // ws holds one row of the tridiagonal system per point, as [diagonal, upper,
            // right-hand side, lower], at offset i*4. Rows 0 and n are left at zero.
            double[] ws = new double[(n + 1) * 4];
            // vec receives the c values and ys holds the interval widths h[i] = x[i+1]-x[i]. The x
            // values are expected to be strictly increasing; an h of zero makes the divisions
            // yield infinities or NaN, which raise no exception.
            double[] vec = new double[n + 1];
            double[] ys = new double[n + 1];

            //Create all h's
            for (i = 0; i < n; i++)
                ys[i] = xv[i + 1] - xv[i];

              //Tridiagonial matrix
            sl1 = ys[0];
            fv1 = yv[0];
            // At least two points are needed. With a single point, yv[1] is out of range, and the
            // exception ends Config in its catch.
            sf2 = yv[1];


            for (i = 1; i < n; i++)
            {
                isn = i * 4;
                // fv1, fv2 and sf2 hold y[i-1], y[i] and y[i+1] as the loop slides forward, while
                // sl1 and fe hold h[i-1] and h[i].
                fv2 = sf2;
            //Create the matrix -- diagonal part
                sf2 = yv[i + 1];
                fe = ys[i];

                // Right-hand side 3*(slope of the right interval - slope of the left interval).
                // For example, points (0,0),(1,1),(2,4) give h = 1, 1 and 3*(3-1) = 6.
                ws[isn + 2] = 3 * (((sf2 - fv2)/ fe) - ((fv2 - fv1)/ sl1));

                // Diagonal 2*(h[i-1]+h[i]). In the three-point example this is 4, so c[1] = 6/4 =
                // 1.5.
                ws[isn] = 2.0 * (sl1 + fe);
            ws[isn + 3] = sl1;   //Create the matrix -- elements to the left and right of the diagonal
            ws[isn + 1] = fe;
                sl1=fe;
                fv1 = fv2;
            }

            // Solves only the interior unknowns 1..n-1. vec[0] and vec[n] stay zero, which gives
            // the natural end conditions.
            Tridiag(ws, n-1, vec );

            // With two points, n is 1 and Tridiag gets order 0. It writes only vec[0], which is
            // never read, so c stays 0 and the fit is the straight line through both points.
            a2 = 0;              // a2 is S''[0]
            sl1=ys[0];
            s[2] = a2;     // First column of "s" is filled in s[i,2] - C[i]

            s[0] = yv[0];   //Second column of "s" is filled in s[i,0] - Y reference (yv)

//Calculate the value of S'[0], and the coefficients d[0] (s[0,3]) and b[0] (s[0,1])
            a1 = (yv[1]- s[0])/sl1 - 
                 (vec[1] * sl1 / 3.0);

    
            // In the three-point example, c[1] = 1.5 gives b[0] = (1 - 0)/1 - 1.5*1/3 = 0.5.
            s[1] = a1;

//The calculation of d[i], b[i] and S'[i] is done in the for loop
            for (i = 1; i < n; i++)
            {

                // Continuing the example at i = 1: c[1] = 1.5 and y[1] = 1. Then b[1] = (1.5 +
                // 0)*1 + 0.5 = 2 and d[0] = (1.5 - 0)/3 = 0.5, so interval 0 is 0.5x + 0.5x^3,
                // which equals 1 at x = 1.
                isn = i * 4;
                s[isn + 2] = vec[i];
        s[isn ] = yv[i];
                // Carries the slope forward with b[i] = b[i-1] + (c[i-1]+c[i])*h[i-1]. This relies
                // on sl1 still holding h[i-1] at this point.
                a1 = ((s[isn+2] + a2) * sl1)  +  a1;   //13-01-2003
                s[isn + 1] = a1; //s[i, 1] =(s[i, 2] + a2) * h[i - 1] + a1;
                // Fills d of the previous interval now that both its c values are known.
                s[(i-1)*4 + 3] = (s[isn+2]  - a2) / (3.0*sl1);  // s[i - 1, 3] = (s[i, 2] - a2) / (3.0 * h[i - 1]);
                a2 = s[isn+2];
                // sl1 becomes h[i] for the next pass, and after the loop it serves the last
                // interval's d. Finishing the example: d[1] = -1.5/3 = -0.5, so interval 1 is 1 +
                // 2t + 1.5t^2 - 0.5t^3, which reaches 4 at t = 1.
                sl1 = ys[i];
            }

            // The last interval ends with c = 0, so its d is -c[n-1]/(3*h[n-1]).
            s[(n-1) * 4 + 3] = (-a2 ) / (3.0*sl1);
        }

        /***************************************************************************
        */
        /*! \brief <BR><DD>Functional					:[Routine] Cubic Spline fitting algometrics*/
        /*<BR><DD>                                       [Function] Solving triagonial matrix recursively*/
        /*<BR><DD>Specification			:               1. input,  mat[m x 4]: tridiagonal matrix*/
        /*<BR><DD>							            	2. input,  n: order of matrix*/
        /*<BR><DD>                   						3. output, vec[m]: FitXYarray*/
        /*<BR><DD>Remarks				:*/
        /*<BR><DD>Revision History		:[Revision01]	This IC is first released on 11/12/2002*/
        /***************************************************************************/
        private void Tridiag(double[] mat, int n, double[] vec)
        {
            // Solves rows 1 to n of a tridiagonal system in place, by forward elimination and then
            // back substitution. Row 0 and row 1's lower entry are not used. The diagonals,
            // right-hand sides and lower slots in mat are overwritten.
            int i;
            int isn;
            double d1, a, a1 = 0, a2 = 0;

            for (i = 1; i < n; i++)
            {
                isn = i * 4;
                int isnp = (i + 1) * 4;

                // Row i's diagonal, upper entry and current right-hand side eliminate row i+1's
                // lower entry: diag[i+1] -= a*upper[i] and rhs[i+1] -= a*rhs[i].
                d1=mat[isn ];
                a1 = mat[isn + 1];  //  s[i,1]
                a2 = mat[isn + 2];
                // Elimination factor for the lower entry of the next row. It is stored back into
                // that row's lower slot.
                a = mat[isnp+3] / d1;
                // A factor this close to zero leaves the next row unchanged and records zero.
                if (Math.Abs(a) > NEAR_ZERO)
                {

                    mat[isnp + 3] = a;
                    mat[isnp] = mat[isnp] - a * a1;
                    mat[isnp + 2] = mat[isnp + 2] - a * a2;

                }
                else
                {
                    mat[isnp + 3] = 0;
                }

            }
            // The last row has no upper neighbour, so it is solved directly from its right-hand
            // side.
            vec[n] = mat[n * 4 + 2] / mat[n * 4 ];

            // Back substitution walks upward with x[i] = (rhs[i] - upper[i]*x[i+1]) / diag[i]. For
            // example, rows (diag 4, upper 1, rhs 6) and (lower 1, diag 4, rhs 6) give a = 0.25,
            // so row 2 becomes diag 3.75 and rhs 4.5. Then x[2] = 1.2 and x[1] = (6 - 1.2)/4 =
            // 1.2.
            for (i = n - 1; i >= 1; i--)
            {
                isn = i * 4;
                vec[i] = (mat[isn + 2] -
                          mat[isn + 1] * vec[i + 1]) / mat[isn];
            }
        }






    }
}
