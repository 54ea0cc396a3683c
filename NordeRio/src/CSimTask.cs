/*
 * Simulates a channel-sampling acquisition task whose configuration calls must come in order:
 * DCsetup picks the channels, EXsetNumberExec sizes the record FIFO, an EVset*Store method picks
 * the trigger and StartSimTask begins execution, each reporting through
 * CSimManager.ErrorMessageNumber. A derived class implements RealTime_PreProcessing, and
 * RecordTaskData calls it once per incoming message to refresh the shared DataStorehouse,
 * evaluates the trigger and, while executing, copies the selected channels into the FIFO via
 * BufferFillingRoutine. Other threads raise triggers through the volatile triggerFired code, which
 * RecordTaskData clears after every message. Results come back through DRretrieveRecord,
 * MONgetData and the diagnostic time and distance lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace NordeRio
{
    /// <summary>
    /// The lifecycle methods and the EVset*Store methods take lock(this), the same lock
    /// RecordTaskData holds while it handles a message, so their state changes cannot land in the
    /// middle of a message being processed; MONgetData uses the separate monGetData lock instead.
    /// </summary>
    public abstract class CSimTask
    {
        /// <summary>
        /// Upper clamp that TaskEnvironment applies to Settings.SlidWindowSize; the lower clamp
        /// there is 4.
        /// </summary>
        private const int MAX_SLID_WINDOW_SIZE_HF = 10000;
        private const uint TRY_NUMBER = 3;
        /// <summary>
        /// Sentinel-terminated channel list that only MONgetData fills, kept apart from
        /// m_pSelectedChannelNumbersForSample so monitor reads do not disturb the recording list.
        /// </summary>
        private uint[] m_SelectedChannelNumbersForRealTime = new uint[128]; /* 128 is (MAX_NUMBER_CHANNEL * 2). */
        private const int DEFAULT_SLID_WINDOW_SIZE_HF = 200;
        /// <summary>
        /// Width of each channel mask in DCsetup and the offset added to processed-channel bit
        /// positions, so processed bit 2 becomes channel 66.
        /// </summary>
        private const int CHANNEL_NUMBER = 64;

        private FIFORecord[] m_pBufferForFIFO;         /* Points to the FIFO buffer. */
        private FIFORecord[] m_ptrFIFOrecordIn = null; /* *ptrFIFOrecordIn points to the buffer where NEW record may be placed. */
        private FIFORecord[] m_ptrFIFOrecordOut = null;/* *ptrFIFOrecordOut points to the buffer where OLD record may be retrieved. */
        /// <summary>
        /// Write position in the FIFO array counted in FIFORecord entries, one per channel, so each
        /// stored record advances it by m_iPacketSize.
        /// </summary>
        private int m_ptrFIFOrecordInIndex;
        /// <summary>
        /// Read position counterpart; DRretrieveRecord advances it one entry per channel, and
        /// retrieval is refused once it reaches the write position.
        /// </summary>
        private int m_ptrFIFOrecordOutIndex;
        protected LaserStateType laserPath;
        protected BatteryStateType batteryState;

        private int m_iPacketSize;               /* Number of FIFO record channels to be sampled. */
        private int m_iNumber_of_RetrievedData;   /* Equal to [m_iSequence_of_Task_Execution - (number of remained records in the FIFO)] */
        private uint[] m_pSelectedChannelNumbersForSample;  /* Channel numbers, to be sampled, are stored in this variable. */

        private TaskStatusLMS m_tsTaskingStatus; /* Current status of tasking. */
        private int m_iNumber_of_Task_Execution; /* Number of records to be obtaned by sampling. */
        private volatile int m_iSequence_of_Task_Execution; /* Number of records still to be sampled. */
        /// <summary>
        /// Set by RecordTaskData to whether the message it just processed produced a trigger.
        /// </summary>
        private volatile bool m_bTriggerFired = false;

        private int m_tPriorTimer;               /* Requested time (in millisecond) before the start of execution. */
        private int m_tTriggerInterval;          /* Requested time (in millisecond) between two triggers. **/

        /// <summary>
        /// Ring buffer of the most recent timer-triggered records taken before motion is detected;
        /// EVsetTimerStore sizes it to m_iNumberOfCacheExecution records.
        /// </summary>
        private FIFORecord[] m_ptrFIFOrecordCache = null;
        private int m_ptrFIFOrecordCacheIndex = 0; /* Current array index for writing data when size is unknown. */
        private int m_iNumberOfCacheExecution = 0;   /* Number of cached executions, cache for the very first records. */
        private int m_ptrCacheStart = 0;             /* Starting point of the cache data that need to be copied. */
        /// <summary>
        /// Once this streak exceeds 10, RecordTaskData switches to normal recording and moves the
        /// cached records into the FIFO.
        /// </summary>
        private int m_iNumberOfMovingVelocity = 0;   /* Reset to 0 if |raw_velocity| < MinVelocity**, increase by 1... */

        /// <summary>
        /// Velocity magnitude a timer-triggered sample must reach to extend the moving streak; both
        /// timer store methods leave it at 0.
        /// </summary>
        protected double MinVelocityE;
        /// <summary>
        /// Number of incoming messages per timer trigger, set by the timer store methods as
        /// ceil(interval / timeCycle).
        /// </summary>
        protected int triIntervalTimes = 0;
        /// <summary>
        /// Message counter that TimerTriggerCondition runs from 1 up to triIntervalTimes before
        /// firing and restarting at 1.
        /// </summary>
        protected int triggeredCount;

        /// <summary>
        /// Environment.TickCount value before which AutoTriggerCondition will not fire; pushed 500
        /// ms ahead on each sample outside the acceptance window.
        /// </summary>
        int triggerDwell = 0;
        bool measuringDirection;
        /// <summary>
        /// True after the automatic trigger reverses at an end of its range; it blocks triggering
        /// until the position has gone past that end by more than the window half-width.
        /// </summary>
        bool roundingPosition;
        /// <summary>
        /// Automatic trigger parameters: elements 0 and 1 bound the range, 2 is the signed step, 3
        /// the half-width of the acceptance window and 4 the next target position.
        /// </summary>
        private readonly double[] automaticTriggerInformation = new double[5];

        protected object monGetData;
        protected bool startMeasurement = false;
        /// <summary>
        /// Per-message period the timer store methods divide the requested interval by; with 0.5, a
        /// 2 ms interval becomes 4 messages.
        /// </summary>
        protected double timeCycle;
        protected double velocitySolution;
        protected bool isOverSpeedXD;
        public TriggerType TriggerType { get; set; }
        /// <summary>
        /// Results of Velocity_Calculation for the recording path: element 0 the rounded sample
        /// interval, 1 the velocity, 2 the acceleration; RunInfoMonitor holds the same for the
        /// monitor path, so polling through MONgetData leaves the recording results untouched.
        /// </summary>
        protected double[] RunInfoInterrupt = new double[3];
        protected double[] RunInfoMonitor = new double[3];



        /// <summary>
        /// False while a timer task waits for motion and fills only the cache; true means each
        /// trigger writes straight into the FIFO. It starts true, so non-timer triggers record from
        /// the first trigger unless an earlier timer setup left it false.
        /// </summary>
        private volatile bool m_bStartMoving;
        private List<FIFORecord> m_ptrFIFOrecordCacheVel;
        private List<double> m_ptrFIFOCacheVelDis;
        private List<double> m_ptrFIFOCacheVelTime;
        private double setTravelLowVel;
        private bool islowVelMode = false;//Use t to div the vel calibration
        /// <summary>
        /// Distance and time captured from the first message after low-velocity mode is armed;
        /// DRretrieveRecordLowVec measures against them.
        /// </summary>
        private double lowVecIniPos;
        private double lowVecIniTime;
        /// <summary>
        /// Cleared by EVsetTimeStore2 so that the next RecordTaskData call captures the
        /// low-velocity start values exactly once.
        /// </summary>
        private bool isInitPos = false;
        private int ncount = 0;
        /// <summary>
        /// Stays null until SetSignal_Index(0) creates it, so that call must come before collection
        /// is switched on with SetSignal_Index(1).
        /// </summary>
        private List<double> dislist = null;
        private List<double> startpos = null;
        private double testvalue = 0;
        private List<double> timelist = new List<double>();
        private List<DataStorehouse> dtimelist;
        /// <summary>
        /// Invoked with the shared DataStorehouse after each message is preprocessed, on the thread
        /// running RecordTaskData and while it holds lock(this).
        /// </summary>
        public System.Action<DataStorehouse> UpdateXDDataToSW;

        public bool StartMoving { get { return this.m_bStartMoving; } }

        public Settings Settings { get; protected set; }

        /// <summary>
        /// Incremented once per message handed to RecordTaskData, including messages whose
        /// processing later throws.
        /// </summary>
        public int RcvStreamCount { get; private set; }

        private Thread collectDataThread;
        private double unitNum = 1;//in, turn inch to mm
        public bool TrackerEnvironmentFlag = true;
        protected uint clock_Switch;
        /// <summary>
        /// Construct a task object.
        /// </summary>
        public CSimTask() /* Constructor */
        {
            // Starts idle with no channels, no FIFO and no trigger type, so DCsetup,
            // EXsetNumberExec and a trigger store call are all needed before StartSimTask can
            // succeed.
            this.isOverSpeedXD = false;

            this.preSampleTimeForInterrupt = 0.0;
            this.preDistanceForInterrupt = 0.0;
            this.TriggerType = TriggerType.NOT_SELECTED;
            this.m_iNumber_of_Task_Execution = 0; /* Intialize to zero. */
            this.m_iNumber_of_RetrievedData = 0; /* Intialize to zero. */
            this.m_iSequence_of_Task_Execution = -1; /* Task execution unspecified. */
            this.m_iPacketSize = 0; /* Intialize to zero. */
            this.m_pSelectedChannelNumbersForSample = null; /* Intialize to NULL. */
            m_pBufferForFIFO = null;    /* Points to FIFO buffer for data records. */
            m_ptrFIFOrecordIn = null;  /* *m_ptrFIFOrecordIn points to a buffer for NEW record. */
            m_ptrFIFOrecordOut = null; /* *m_ptrFIFOrecordOut points to a buffer for OLD record. */
            this.m_tsTaskingStatus = TaskStatusLMS.TASK_IDLE; /* Intialize to idle state. */
            this.triggeredCount = 1;  /* if trigger interval is less or equal to 0.5s ,trigger every time */
            this.m_bStartMoving = true;
            this.MinVelocityE = 0.16;
            this.timeCycle = 0.5;
            this.velocitySolution = 0.16;
            this.clock_Switch = 5;

            // Defaults to ControllerMode 4 with ApplicationMode true, the same pair
            // TaskControlMode sets for dual-axis mode; TemperatureUnit and PressureUnit true are
            // the units TaskEnvironment stores without conversion.
            Settings = new Settings()
            {
                ControllerMode = 4,
                FilterApply = true,
                UsePolygon = false,
                TemperatureUnit = true,
                PressureUnit = true,
                ExpanCoeff = 12.1d,
                Option_Humidity = false,
                ApplicationMode = true,
                LaserCommunicationType = LaserCommunicationType.TCP_3D,
                DualAxis_LevelSensor = false,
                SlidWindowSize = DEFAULT_SLID_WINDOW_SIZE_HF
            };
            // Shared sample store that RealTime_PreProcessing refreshes on every message and
            // BufferFillingRoutine reads from.
            dataStorehouse = new DataStorehouse();
            // Separate lock object for MONgetData, so monitor reads do not wait for the recording
            // lock.
            this.monGetData = new object();
        }

        /// <summary>
        /// Moves the task to execution: allowed only from the idle, complete or aborted states and
        /// only after a trigger type is chosen; otherwise it sets error 15 or 17 and changes
        /// nothing.
        /// </summary>
        internal bool StartSimTask()
        {
            bool status = true;
            int error_message_number = 0;

            lock (this)
            {
                if ((m_tsTaskingStatus == TaskStatusLMS.TASK_IDLE) || (m_tsTaskingStatus == TaskStatusLMS.TASK_COMPLETE) || (m_tsTaskingStatus == TaskStatusLMS.TASK_ABORT))
                {
                    if (this.TriggerType != TriggerType.NOT_SELECTED)
                    {
                        this.m_tsTaskingStatus = TaskStatusLMS.TASK_EXECUTE;
                        // The countdown of records still to take; RecordTaskData decrements it per
                        // stored record and marks the task complete when it reaches 0.
                        this.m_iSequence_of_Task_Execution = this.m_iNumber_of_Task_Execution;
                        this.m_iNumber_of_RetrievedData = 0;
                        // Rewinds both FIFO positions to the start of the main buffer, discarding
                        // records from any earlier run and re-pointing the write array after
                        // low-velocity mode replaced it.
                        m_ptrFIFOrecordIn = m_pBufferForFIFO;
                        m_ptrFIFOrecordOut = m_pBufferForFIFO;
                        m_ptrFIFOrecordInIndex = 0;
                        m_ptrFIFOrecordOutIndex = 0;
                        // Seeds the recording-path velocity baseline with the latest sample, so
                        // the first velocity is measured from the start position rather than from
                        // a stale value.
                        this.preDistanceForInterrupt = this.laserDistance;
                        this.preVelocityForInterrupt = 0;
                        this.preSampleTimeForInterrupt = this.sampleTime;
                    }
                    else
                    {
                        status = false;
                        error_message_number = 17;
                    }
                }
                else
                {
                    status = false; /* Data acquisition is being executed or paused. */
                    error_message_number = 15;
                }

                // Written on success too, so the error number always describes the latest call.
                CSimManager.ErrorMessageNumber = error_message_number;

            }
            return status;
        }

        /// <summary>
        /// Aborts an executing or paused task; RecordTaskData stores only in the execute state, so
        /// recording stops from the next message. Any other state gives error 15.
        /// </summary>
        internal bool StopSimTask()
        {
            bool status = true;
            int error_message_number = 0;

            lock (this)
            {
                if ((m_tsTaskingStatus == TaskStatusLMS.TASK_EXECUTE) || (m_tsTaskingStatus == TaskStatusLMS.TASK_PAUSE) /* executing or paused */)
                {
                    m_tsTaskingStatus = TaskStatusLMS.TASK_ABORT;
                }
                else
                {
                    status = false; /* Command the stop without being started */
                    error_message_number = 15;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            // Discards a trigger that was posted but not yet consumed.
            triggerFired = 0;//reset
            return status;
        }

        /// <summary>
        /// Only a paused task can resume; the FIFO positions and countdown are kept, so recording
        /// continues where it stopped.
        /// </summary>
        internal bool ResumeSimTask()
        {
            bool status = true;
            int error_message_number = 0;

            lock (this)
            {
                if (m_tsTaskingStatus == TaskStatusLMS.TASK_PAUSE)
                {
                    this.m_tsTaskingStatus = TaskStatusLMS.TASK_EXECUTE;
                }
                else
                {
                    status = false;
                    error_message_number = 15;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return status;
        }

        /// <summary>
        /// Only an executing task can pause. While paused, RecordTaskData still evaluates triggers,
        /// so timer counts and automatic targets keep advancing, but it stores nothing.
        /// </summary>
        internal bool PauseSimTask()
        {
            bool status = true;
            int error_message_number = 0;

            lock (this)
            {
                if (m_tsTaskingStatus == TaskStatusLMS.TASK_EXECUTE)
                {
                    m_tsTaskingStatus = TaskStatusLMS.TASK_PAUSE;
                }
                else
                {
                    status = false;
                    error_message_number = 15;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return status;
        }


        /// <summary>
        /// Releases nothing; it only clears the error number and reports success.
        /// </summary>
        internal bool DeleteSimTask()
        {
            bool status = true;
            int error_message_number = 0;

            lock (this)
            {
                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return status;
        }


        /// <summary>
        /// Applies environment settings from the ControlSwitch bit field and the manual values.
        /// Bits come in groups where selecting two options of one group is rejected with error 21;
        /// every group is still processed, so valid groups are applied even when the call returns
        /// false. The unit groups are decoded before the value checks because those checks use the
        /// units just chosen.
        /// </summary>
        internal bool TaskEnvironment(EnvironmentConfig envVar)
        {
            bool status = true;
            int error_message_number = 0;

            // Bits 0 and 23 choose the wave compensation mode 0 to 3; bits 0 and 1 together, or
            // bits 23 and 24 together, are rejected and leave WaveComp unchanged. Example:
            // 0x800001 gives 3, 0x1 alone gives 2, 0x800000 alone gives 1.
            if ((envVar.ControlSwitch & 0x3u) == 0x3u || (envVar.ControlSwitch & 0x1800000u) == 0x1800000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x800001u) == 0x800001u)
            {
                this.Settings.WaveComp = 3;
            }
            else if ((envVar.ControlSwitch & 0x800001u) == 0x1u)
            {
                this.Settings.WaveComp = 2;
            }
            else if ((envVar.ControlSwitch & 0x800001u) == 0x800000u)
            {
                this.Settings.WaveComp = 1;
            }
            else
            {
                this.Settings.WaveComp = 0;
            }

            // Bit 2 selects measured humidity and bit 3 manual; with neither set, Option_Humidity
            // keeps its previous value.
            if ((envVar.ControlSwitch & 0xCu) == 0xCu)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x4u) != 0)
            {
                this.Settings.Option_Humidity = true;
            }
            else if ((envVar.ControlSwitch & 0x8u) != 0)
            {
                this.Settings.Option_Humidity = false;
            }

            // Material compensation combines bit 4 or 5 with bits 25 to 28; conflicting pairs are
            // rejected, and the first full match in this order wins, so 0x14000010 gives 4. Any
            // other combination falls to 0, where all three material temperatures are entered
            // manually.
            if ((envVar.ControlSwitch & 0x30u) == 0x30u ||
               (envVar.ControlSwitch & 0x6000000u) == 0x6000000u ||
               (envVar.ControlSwitch & 0x18000000u) == 0x18000000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0xA000010u) == 0xA000010u)
            {
                this.Settings.MaterialComp = 7;
            }
            else if ((envVar.ControlSwitch & 0x12000010u) == 0x12000010u)
            {
                this.Settings.MaterialComp = 6;
            }
            else if ((envVar.ControlSwitch & 0xC000010u) == 0xC000010u)
            {
                this.Settings.MaterialComp = 5;
            }
            else if ((envVar.ControlSwitch & 0x14000010u) == 0x14000010u)
            {
                this.Settings.MaterialComp = 4;
            }
            else if ((envVar.ControlSwitch & 0xA000020u) == 0xA000020u)
            {
                this.Settings.MaterialComp = 3;
            }
            else if ((envVar.ControlSwitch & 0x12000020u) == 0x12000020u)
            {
                this.Settings.MaterialComp = 2;
            }
            else if ((envVar.ControlSwitch & 0xC000020u) == 0xC000020u)
            {
                this.Settings.MaterialComp = 1;
            }
            else
            {
                this.Settings.MaterialComp = 0;
            }

            // Bit 6 requests monitor mode and bit 7 dual-axis mode through TaskControlMode, which
            // also holds the thread for about 200 ms.
            if ((envVar.ControlSwitch & 0xC0u) == 0xC0u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x40u) != 0)
            {
                if ((error_message_number = TaskControlMode(false)) != 0)
                    status = false;
            }
            else if ((envVar.ControlSwitch & 0x80u) != 0)
            {
                if ((error_message_number = TaskControlMode(true)) != 0)
                    status = false;
            }

            // Bits 8 and 9 choose inch or mm; this must run before the dead-path conversion below,
            // which reads the unit.
            if ((envVar.ControlSwitch & 0x300u) == 0x300u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x100u) != 0)
            {
                this.Settings.LinearUnitNo = 3; /* inch */
            }
            else if ((envVar.ControlSwitch & 0x200u) != 0)
            {
                this.Settings.LinearUnitNo = 4; /* mm */
            }

            // Bits 10, 11 and 12 each pick one angle unit; the rejected values cover every
            // combination of two or three of them.
            if ((envVar.ControlSwitch & 0x1C00u) == 0xC00u || (envVar.ControlSwitch & 0x1C00u) == 0x1400u ||
                (envVar.ControlSwitch & 0x1C00u) == 0x1800u || (envVar.ControlSwitch & 0x1C00u) == 0x1C00u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x400u) != 0)
            {
                this.Settings.AngleUnitNo = 1; /* arc second */
            }
            else if ((envVar.ControlSwitch & 0x1000u) != 0)
            {
                this.Settings.AngleUnitNo = 2; /* micro radian */
            }
            else if ((envVar.ControlSwitch & 0x800u) != 0)
            {
                this.Settings.AngleUnitNo = 3; /* um per m */
            }

            // The remaining pairs follow one pattern: one bit per option, both bits is error 21,
            // neither leaves the setting unchanged.
            if ((envVar.ControlSwitch & 0x6000u) == 0x6000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x2000u) != 0)
            {
                this.Settings.StraightUnitNo = 1;
            }
            else if ((envVar.ControlSwitch & 0x4000u) != 0)
            {
                this.Settings.StraightUnitNo = 2;
            }

            if ((envVar.ControlSwitch & 0x18000u) == 0x18000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x8000u) != 0)
            {
                this.Settings.TemperatureUnit = false;
            }
            else if ((envVar.ControlSwitch & 0x10000u) != 0)
            {
                this.Settings.TemperatureUnit = true;
            }

            if ((envVar.ControlSwitch & 0x60000u) == 0x60000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x20000u) != 0)
            {
                this.Settings.PressureUnit = false;
            }
            else if ((envVar.ControlSwitch & 0x40000u) != 0)
            {
                this.Settings.PressureUnit = true;
            }

            if ((envVar.ControlSwitch & 0x180000u) == 0x180000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x80000u) != 0)
            {
                this.Settings.FilterApply = true;
            }
            else if ((envVar.ControlSwitch & 0x100000u) != 0)
            {
                this.Settings.FilterApply = false;
            }

            if ((envVar.ControlSwitch & 0x600000u) == 0x600000u)
            {
                status = false;
                error_message_number = 21;
            }
            else if ((envVar.ControlSwitch & 0x200000u) != 0)
            {
                this.Settings.UsePolygon = false;
            }
            else if ((envVar.ControlSwitch & 0x400000u) != 0)
            {
                this.Settings.UsePolygon = true;
            }

            // The dead-path distance is kept in mm: an inch value is multiplied by 25.4, so 2
            // becomes 50.8, and a unit other than inch or mm zeroes it. Negative input is
            // rejected.
            if (envVar.Dead_Path_Distance >= 0.0)
            {
                this.Settings.DeadPathDist = envVar.Dead_Path_Distance;
                if (this.Settings.LinearUnitNo == 3)
                    this.Settings.DeadPathDist = this.Settings.DeadPathDist * 25.4f;
                else if (this.Settings.LinearUnitNo != 4)
                    this.Settings.DeadPathDist = 0;
            }
            else
            {
                status = false;
                error_message_number = 21;
            }

            // The coefficient must lie above 0 and below 40 when TemperatureUnit is true, or below
            // 22 otherwise; in the second case it is multiplied by 1.8, so 10 becomes 18.
            if ((envVar.MaterialCoefficient > 0f) &&
                    (envVar.MaterialCoefficient < (this.Settings.TemperatureUnit ? 40f : 22f)))
            {
                this.Settings.ExpanCoeff = (this.Settings.TemperatureUnit ? envVar.MaterialCoefficient : envVar.MaterialCoefficient * 1.8f);
            }
            else
            {
                status = false;
                error_message_number = 21;
            }

            // A manual humidity is needed only when humidity is not measured, and it must lie
            // strictly between 1 and 100.
            if (this.Settings.Option_Humidity == false)
            {
                if (envVar.Man_RelativeHumidity > 1d && envVar.Man_RelativeHumidity < 100d)
                {
                    this.Settings.RelHumidity = envVar.Man_RelativeHumidity;
                }
                else
                {
                    status = false;
                    error_message_number = 21;
                }
            }

            // WaveComp decides which of air temperature and air pressure are validated as manual
            // entries; mode 3 checks neither.
            switch (this.Settings.WaveComp)
            {
                case 0: /* Both Temperature and Pressure are MANUALLY entered. */
                    // Temperatures are stored in Celsius: an entry in the other unit must lie
                    // within 32 to 117.86 and is converted as (F − 32) × 5/9, so 68 becomes 20.
                    if ((envVar.Man_AirTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_AirTemperature <= (this.Settings.TemperatureUnit ? 47.7f : 117.86f)))
                    {
                        this.Settings.AirTemperature = (this.Settings.TemperatureUnit ? envVar.Man_AirTemperature :
                            (envVar.Man_AirTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    // Pressure in the second unit must lie within 16.24 to 31.49 and is multiplied
                    // by 25.4, which maps that range onto about the 412.5 to 800 accepted in the
                    // first unit.
                    if ((envVar.Man_AirPressure >= (this.Settings.PressureUnit ? 412.5f : 16.24f)) &&
                        (envVar.Man_AirPressure <= (this.Settings.PressureUnit ? 800f : 31.49f)))
                    {
                        this.Settings.AirPressure = (this.Settings.PressureUnit ? envVar.Man_AirPressure :
                             envVar.Man_AirPressure * 25.4f);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 1:/* Temperature is MANUALLY entered and Pressure is MEASURED. */

                    if ((envVar.Man_AirTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_AirTemperature <= (this.Settings.TemperatureUnit ? 47.7f : 117.86f)))
                    {
                        this.Settings.AirTemperature = (this.Settings.TemperatureUnit ? envVar.Man_AirTemperature :
                            (envVar.Man_AirTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    break;
                case 2:/* Temperature is MEASURED and Pressure is MANUALLY entered. */

                    if ((envVar.Man_AirPressure >= (this.Settings.PressureUnit ? 412.5f : 16.24f)) &&
                        (envVar.Man_AirPressure <= (this.Settings.PressureUnit ? 800f : 31.49f)))
                    {
                        this.Settings.AirPressure = (this.Settings.PressureUnit) ? envVar.Man_AirPressure :
                             envVar.Man_AirPressure * 25.4f;
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 3:
                    break;
            }

            // MaterialComp decides which of the three material temperatures need a manual value;
            // each is range-checked and converted like the air temperature, with upper limits of
            // 47.77778 or 118. Mode 7 checks none.
            switch (this.Settings.MaterialComp)
            {
                case 0:/* Material temperatures I, II and III are MANUALLY entered. */

                    if ((envVar.Man_MatTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature :
                           (envVar.Man_MatTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    if ((envVar.Man_MatTemperature_II >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_II <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_II = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_II :
                           (envVar.Man_MatTemperature_II - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    if ((envVar.Man_MatTemperature_III >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_III <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_III = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_III :
                            (envVar.Man_MatTemperature_III - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    break;
                case 1: /* Material temperatures I and II are MANUALLY entered. */

                    if ((envVar.Man_MatTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature :
                            (envVar.Man_MatTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    if ((envVar.Man_MatTemperature_II >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_II <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_II = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_II :
                            (envVar.Man_MatTemperature_II - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    break;
                case 2:/* Material temperatures I and III are MANUALLY entered. */

                    if ((envVar.Man_MatTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature :
                            (envVar.Man_MatTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    if ((envVar.Man_MatTemperature_III >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_III <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_III = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_III :
                            (envVar.Man_MatTemperature_III - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 3: /* Material temperature I is MANUALLY entered. */

                    if ((envVar.Man_MatTemperature >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature :
                            (envVar.Man_MatTemperature - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 4: /* Material temperatures II and III are MANUALLY entered. */

                    if ((envVar.Man_MatTemperature_II >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_II <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_II = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_II :
                            (envVar.Man_MatTemperature_II - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }

                    if ((envVar.Man_MatTemperature_III >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_III <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_III = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_III :
                            (envVar.Man_MatTemperature_III - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 5:/* Material temperature II is MANUALLY entered. */

                    if ((envVar.Man_MatTemperature_II >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_II <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_II = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_II :
                           (envVar.Man_MatTemperature_II - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 6:/* Material temperature III is MANUALLY entered. */

                    if ((envVar.Man_MatTemperature_III >= (this.Settings.TemperatureUnit ? 0f : 32f)) &&
                        (envVar.Man_MatTemperature_III <= (this.Settings.TemperatureUnit ? 47.77778f : 118f)))
                    {
                        this.Settings.MatTemperature_III = (this.Settings.TemperatureUnit ? envVar.Man_MatTemperature_III :
                            (envVar.Man_MatTemperature_III - 32d) * 5d / 9d);
                    }
                    else
                    {
                        status = false;
                        error_message_number = 21;
                    }
                    break;
                case 7: /* All material temperatures are measured. */
                    break;
            }
            // The window size is clamped to 4..10000 rather than rejected, so 2 becomes 4 and
            // 20000 becomes 10000.
            this.Settings.SlidWindowSize = envVar.SlidWindowSize;
            if (this.Settings.SlidWindowSize >= MAX_SLID_WINDOW_SIZE_HF)
                this.Settings.SlidWindowSize = MAX_SLID_WINDOW_SIZE_HF;
            if (this.Settings.SlidWindowSize <= 4)
                this.Settings.SlidWindowSize = 4;
            // When several groups fail, the number left here is the one from the last assignment.
            CSimManager.ErrorMessageNumber = error_message_number;
            return (status);
        }
        /// <summary>
        /// Calibration mode
        /// RequestedRunningMode is true, controllerModel is dual axis
        /// RequestedRunningMode is false, controllerModel is normal
        /// </summary>
        /// <param name="RequestedRunningMode"> true: dual axis, false: normal (ATP mode)</param>
        /// <returns></returns>
        private int TaskControlMode(bool RequestedRunningMode)
        {
            // Resets all six over-limit flags of the shared store to WITHIN before switching,
            // between two 100 ms sleeps; it always returns 0.
            Thread.Sleep(100);
            dataStorehouse.OverLimit.AngleA = RangeStatus.WITHIN;
            dataStorehouse.OverLimit.AngleB = RangeStatus.WITHIN;
            dataStorehouse.OverLimit.StraightnessXX = RangeStatus.WITHIN;
            dataStorehouse.OverLimit.StraightnessYY = RangeStatus.WITHIN;
            dataStorehouse.OverLimit.LevelMeasure = RangeStatus.WITHIN;
            dataStorehouse.OverLimit.LevelReference = RangeStatus.WITHIN;
            if (RequestedRunningMode)
            {
                /* Dual-axis mode requested. */
                this.Settings.ApplicationMode = true;
                this.Settings.ControllerMode = 4;
            }
            else
            {
                /* Motion-monitor mode requested. */
                this.Settings.ApplicationMode = false;
                // Seeds the monitor-path velocity baseline with the current sample, so the first
                // MONgetData velocity after the switch spans one real interval.
                preDistanceForMonitor = this.laserDistance;
                preVelocityForMonitor = 0.0;
                preSampleTimeForMonitor = this.sampleTime;
                this.Settings.ControllerMode = 0;
            }

            Thread.Sleep(100);
            return (0);
        }

        /// <summary>
        /// Writes one record: for each channel in the 255-terminated list, the value goes to
        /// pBuffer[index + i], so index must be the entry offset of the record slot. Raw channels
        /// fill Raw and processed channels fill Processed. Many channels give 0 in controller modes
        /// that do not provide them, and some leave their slot unchanged. Interrupt_Routine picks
        /// which velocity baseline and RunInfo array are used.
        /// </summary>
        protected void BufferFillingRoutine(bool Interrupt_Routine, uint[] ptrChannelList, FIFORecord[] pBuffer, int index = 0)
        {
            bool vel_velCalFlag = false;

            // i counts list positions, not channel numbers, so the record layout follows the order
            // of the list.
            for (uint i = 0; ptrChannelList[i] != 255;  /*Last value is 255 indicating the end of the selected channel list.*/  i++)
            {
                switch (ptrChannelList[i])
                {
                    case ((uint)RAW_CHANNELS.AQB_15_BIT_CH): /* 0-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.AQB;
                        break;
                    case ((uint)RAW_CHANNELS.TUBE_INTENSITY_CH):/* 1-bit */
                        // In monitor mode, ControllerMode 0, this channel carries the hard-check
                        // value instead of tube intensity.
                        pBuffer[(index) + i].Raw = (this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.TubeIntensity : dataStorehouse.RealTimeBuffer.HardCheck;
                        break;
                    case ((uint)RAW_CHANNELS.TUBE_TEMPERATURE_CH):/* 2-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.TubeTemperature : 0);
                        break;
                    case ((uint)RAW_CHANNELS.BASE_TEMPERATURE_CH):/* 3-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.BaseTemperature : 0);
                        break;
                    case ((uint)RAW_CHANNELS.AQB_4_BIT_CH):/* 4-bit is LASERCURVEX */
                        //LaserCurveX for 2-axis capability.
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.LaserCurveX : 0);
                        break;
                    case ((uint)RAW_CHANNELS.CUBE_INTENSITY_CH):/* 5-bit is LASERCURVEY */
                        //LaserCurveY for 2-axis capability.
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.LaserCurveY : 0);
                        break;
                    case ((uint)RAW_CHANNELS.STRAIGHT_XNUM_RAW_CH):/* 6-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.StrXnum : 0);
                        break;
                    case ((uint)RAW_CHANNELS.STRAIGHT_XDEN_RAW_CH):/* 7-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.StrXden : 0);
                        break;
                    case ((uint)RAW_CHANNELS.STRAIGHT_YNUM_RAW_CH):/* 8-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.StrYnum : 0);
                        break;
                    case ((uint)RAW_CHANNELS.STRAIGHT_YDEN_RAW_CH): /* 9-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.StrYden : 0);
                        break;
                    case ((uint)RAW_CHANNELS.LASER_STATUS_CH):/* 10-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.LaserStatus;
                        break;
                    case ((uint)RAW_CHANNELS.TRIGGER_COUNTER_CH):/* 11-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.TriggerCounter;
                        break;
                    case ((uint)RAW_CHANNELS.LTIMESTAMP_CH):/* 12-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.LatchedTimeStamp;
                        break;
                    case ((uint)RAW_CHANNELS.LAQB_CH):/* 13-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.LatchedAQB;
                        break;
                    case ((uint)RAW_CHANNELS.HARD_CHECK_CH): /* 14-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.HardCheck : 0);
                        break;
                    case ((uint)RAW_CHANNELS.AIR_PRESSURE_CH):/* 15-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AirPressure : 0);
                        break;
                    case ((uint)RAW_CHANNELS.AIR_TEMPERATURE_CH):/* 16-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AirTemperature : 0);
                        break;
                    case ((uint)RAW_CHANNELS.MAT_TEMPERATURE_CH):/* 17-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.MatTemperature : 0);
                        break;
                    case ((uint)RAW_CHANNELS.MAT_TEMPERATURE_II_CH):/* 18-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.MatTemperature_II : 0);
                        break;
                    case ((uint)RAW_CHANNELS.MAT_TEMPERATURE_III_CH):/* 19-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.MatTemperature_III : 0);
                        break;
                    case ((uint)RAW_CHANNELS.HUMIDITY_CH):/* 20-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.Humidity : 0);
                        break;
                    case ((uint)RAW_CHANNELS.SPARE_CH):/* 21-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.Reserved : 0);
                        break;
                    case ((uint)RAW_CHANNELS.LEVEL_MEASURE_CH):/* 22-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.LevelMeasurement : 0);
                        break;
                    case ((uint)RAW_CHANNELS.LEVEL_REFERENCE_CH):/* 23-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.LevelReference : 0);
                        break;
                    case ((uint)RAW_CHANNELS.ANGLE_A_XNUM_RAW_CH):/* 24-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AngAnum : 0);
                        break;
                    case ((uint)RAW_CHANNELS.ANGLE_A_XDEN_RAW_CH):/* 25-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AngAden : 0);
                        break;
                    case ((uint)RAW_CHANNELS.ANGLE_B_YNUM_RAW_CH):/* 26-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AngBnum : 0);
                        break;
                    case ((uint)RAW_CHANNELS.ANGLE_B_YDEN_RAW_CH): /* 27-bit */
                        pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.AngBden : 0);
                        break;
                    case ((uint)RAW_CHANNELS.WIRELESS_BATTERY_VOLTAGE_CH):/* 28-bit */
                        // Only the two listed communication types write this slot; for any other
                        // type it keeps its earlier content.
                        switch (this.Settings.LaserCommunicationType)
                        {
                            case 0:
                                pBuffer[(index) + i].Raw = 0;
                                break;
                            case LaserCommunicationType.TCP_WIRELESS:
                                pBuffer[(index) + i].Raw = ((this.Settings.ControllerMode != 0) ? dataStorehouse.RealTimeBuffer.WirelessBatteryVoltage : 0);
                                break;
                        }
                        break;
                    case ((uint)RAW_CHANNELS.BRACKET_TEMPERATURE_CH):/* 29-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.BracketTemperature;
                        break;
                    case ((uint)RAW_CHANNELS.HEARTBEAT_LOW_CH):/* 30-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.HeartBeatLow;
                        break;
                    case ((uint)RAW_CHANNELS.HEARTBEAT_HIGH_CH):/* 31-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.HeartBeatHigh;
                        break;
                    case ((uint)RAW_CHANNELS.AMBIENT_BASE_TEMPERATURE_CH):/* 32-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.BaseTemperature;
                        break;
                    case ((uint)RAW_CHANNELS.AMBIENT_BASE_DUTY_CH):/* 33-bit */
                        pBuffer[(index) + i].Raw = dataStorehouse.RealTimeBuffer.BaseDuty;
                        break;
                    // Processed channels start at 64; in non-zero controller modes channels 66,
                    // 67, 69 and 70 carry AngleA, AngleB, StraightXX and StraightYY from
                    // ProcessedDataNew.
                    case ((uint)PROCESSED_CHANNELS.LASER_STATUS_16_CH):/* 64 */
                        pBuffer[(index) + i].Processed = (int)dataStorehouse.ProcessedData.LaserStatus;
                        break;
                    case ((uint)PROCESSED_CHANNELS.LASER_DISTANCE_CH):/* 65 */
                        pBuffer[(index) + i].Processed = dataStorehouse.ProcessedData.LaserDistance;
                        break;
                    case ((uint)PROCESSED_CHANNELS.VELOCITY_CH):/* 66 */
                        {
                            if (this.Settings.ControllerMode != 0)
                            {
                                pBuffer[(index) + i].Processed = dataStorehouse.ProcessedDataNew.AngleA;
                            }
                            else
                            {
                                // Marks that velocity was computed during this call, so channels
                                // 68 to 70 report time values instead of 0.
                                vel_velCalFlag = true;
                                //此处是修改过的修改点，若出现数据异常，这里需要注意
                                this.Velocity_Calculation(Interrupt_Routine);

                                if (Interrupt_Routine)
                                {
                                    pBuffer[(index) + i].Processed = this.RunInfoInterrupt[1];
                                }
                                else
                                {
                                    pBuffer[(index) + i].Processed = this.RunInfoMonitor[1];
                                    //考虑到实时更新XD的问题，这里需要增加readrecord/readonerecord时赋值一些信息
                                    dataStorehouse.ProcessedData.SamplingInterval = this.RunInfoMonitor[0];
                                    dataStorehouse.ProcessedData.Velocity = this.RunInfoMonitor[1];
                                    dataStorehouse.ProcessedData.Acceleration = this.RunInfoMonitor[2];
                                }
                            }
                            break;
                        }
                    case ((uint)PROCESSED_CHANNELS.ACCELERATION_CH):/* 67 */
                        {
                            //Use anyone of velocity channels to calculate velocity
                            if (this.Settings.ControllerMode != 0)
                            {
                                pBuffer[(index) + i].Processed = dataStorehouse.ProcessedDataNew.AngleB;
                            }
                            else
                            {
                                // Computes velocity here only when channel 66 has not already done
                                // so in this call; either way the slot gets the acceleration
                                // element of the RunInfo array for the path.
                                if (vel_velCalFlag == false)
                                {
                                    vel_velCalFlag = true;
                                    Velocity_Calculation(Interrupt_Routine);

                                    if (Interrupt_Routine)
                                    {
                                        pBuffer[(index) + i].Processed = this.RunInfoInterrupt[2];
                                    }
                                    else
                                    {
                                        pBuffer[(index) + i].Processed = this.RunInfoMonitor[2];
                                        //考虑到实时更新XD的问题，这里需要增加readrecord/readonerecord时赋值一些信息
                                        dataStorehouse.ProcessedData.SamplingInterval = this.RunInfoMonitor[0];
                                        dataStorehouse.ProcessedData.Velocity = this.RunInfoMonitor[1];
                                        dataStorehouse.ProcessedData.Acceleration = this.RunInfoMonitor[2];
                                    }
                                }
                                else
                                {
                                    // Channel 66 already did the calculation on this path.
                                    pBuffer[(index) + i].Processed = Interrupt_Routine ? this.RunInfoInterrupt[2] : this.RunInfoMonitor[2];
                                }
                            }
                            break;
                        }
                    // Channel 68 depends on the mode: distance range in mode 1, the sum or
                    // difference of the two level readings in modes 2 and up (sum when
                    // DualAxis_LevelSensor is set), and in mode 0 the sample time if velocity was
                    // computed earlier in this call, otherwise 0.
                    case ((uint)PROCESSED_CHANNELS.GAUGE_DISTANCE_CH):/* 68 */
                        if (this.Settings.ControllerMode == 1)
                        {
                            pBuffer[(index) + i].Processed = dataStorehouse.ProcessedData.DistanceRange;
                        }
                        else if (this.Settings.ControllerMode >= 2)
                        {
                            if (this.Settings.DualAxis_LevelSensor)
                            {
                                pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedDataNew.LevelMeasurement + dataStorehouse.ProcessedDataNew.LevelReference);
                            }
                            else
                            {
                                pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedDataNew.LevelMeasurement - dataStorehouse.ProcessedDataNew.LevelReference);
                            }
                        }
                        else
                        {
                            // DCsetup and MONgetData list channels in ascending order, so 66 or 67
                            // always comes before 68 to 70 and the flag is already set when either
                            // was selected.
                            if (vel_velCalFlag == true)
                                pBuffer[(index) + i].Processed = dataStorehouse.ProcessedData.Time;
                            else
                                pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.SAMPLE_TIME_CH):/* 69 */
                        //Straightness XX
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = dataStorehouse.ProcessedDataNew.StraightXX;
                        }
                        else
                        {
                            if (vel_velCalFlag == true)
                                pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.SamplingInterval);
                            else
                                pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.TIME_STAMP_CH):/* 70 */
                        //Straightness YY
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = dataStorehouse.ProcessedDataNew.StraightYY;
                        }
                        else
                        {
                            if (vel_velCalFlag == true)
                                pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.LTimeStamp);
                            else
                                pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LASER_INTENSITY_CH):/* 71 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.LaserIntensity);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.CUBE_INTENSITY_CH):/* 72 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AngleIntensity);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.STRAIGHT_INTENSITY_CH):/* 73 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.StraightIntensity);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.AIR_TEMP_CH):/* 74 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AirTemperature);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.AIR_PRESS_CH):/* 75 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AirPressure);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.REL_HUMIDITY_CH):/* 76 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.RelativeHumidity);
                        }
                        else
                        {
                            // In monitor mode the manually configured humidity is reported instead
                            // of a measured one.
                            pBuffer[(index) + i].Processed = (this.Settings.RelHumidity);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.MAT_TEMP_CH):/* 77 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.MaterialTemperature);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.DISTANCE_RANGE_CH):/* 78 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = dataStorehouse.ProcessedData.DistanceRange;
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.CUBE_OVERLIMIT_CH):/* 79 */
                        //"Cube Over-Limit"
                        if (this.Settings.ControllerMode != 0 && this.Settings.ControllerMode != 4)
                        {
                            pBuffer[(index) + i].Processed = (int)dataStorehouse.OverLimit.AngleA;
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.CUBE2_OVERLIMIT_CH):/* 80 */
                        //"Cube2 Over-Limit"
                        if (this.Settings.ControllerMode != 2 && this.Settings.ControllerMode != 4)
                        {
                            pBuffer[(index) + i].Processed = (int)dataStorehouse.OverLimit.AngleB;
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.STRAIGHTX_OVERLIMIT_CH):/* 81 */
                        //"Straightness X Over-Limit"
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (int)dataStorehouse.OverLimit.StraightnessXX;
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.STRAIGHTY_OVERLIMIT_CH): /* 82 */
                        //"Straightness Y Over-Limit"
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (int)dataStorehouse.OverLimit.StraightnessYY;
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    // Mode 1 reports the tilt flag; modes 2 and up report 1 when either level flag
                    // is non-zero and 0 when both are 0.
                    case ((uint)PROCESSED_CHANNELS.TILT_OVERLIMIT_CH):/* 83 */
                        //"Level Over-Limit" in motion-controller mode.
                        if (this.Settings.ControllerMode == 1)
                        {
                            pBuffer[(index) + i].Processed = (int)dataStorehouse.OverLimit.Tilt;
                        }
                        else if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = ((((int)dataStorehouse.OverLimit.LevelMeasure == 0) &&
                                ((int)dataStorehouse.OverLimit.LevelReference == 0)) ? 0 : 1);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVEL_MEASURE_CH):/* 84 */
                        //"Level Measurement"
                        if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = ((dataStorehouse.ProcessedDataNew.LevelMeasurement));
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVEL_REFERENCE_CH):/* 85 */
                        //"Level Reference"
                        if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = ((dataStorehouse.ProcessedDataNew.LevelReference));
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVELMEAS_OVERLIMIT_CH):/* 86 */
                        //"Level Measurement Over-Limit"
                        if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = ((int)dataStorehouse.OverLimit.LevelMeasure);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVELREF_OVERLIMIT_CH):/* 87 */
                        //"Level Reference Over-Limit"
                        if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = ((int)dataStorehouse.OverLimit.LevelReference);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.MAT_TEMPERATURE_II_CH):/* 88 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.MaterialTemperature_II);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.MAT_TEMPERATURE_III_CH):/* 89 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.MaterialTemperature_III);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.WIRELESS_BATTERY_VOLTAGE_CH):/* 90 */
                        if (this.Settings.ControllerMode >= 2)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.WirelessBatteryVoltage);
                        }
                        else
                        {
                            pBuffer[(index) + i].Processed = 0;
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LASER_DISTANCE_RAW_CH):/* 91 */
                        pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedDataNew.LaserDistance);
                        break;
                    case ((uint)PROCESSED_CHANNELS.LATCHED_TIME_STAMP_CH):/* 92 */
                        pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.LTimeStamp);
                        break;
                    case ((uint)PROCESSED_CHANNELS.BRACKET_TEMPERATURE_CH):/* 93 */
                        pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.BracketTemperature);
                        break;
                    case ((uint)PROCESSED_CHANNELS.BASE_TEMPERATURE_CH):/* 94 */
                        pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.BaseTemperature);
                        break;
                    case ((uint)PROCESSED_CHANNELS.AIR_COMP_ONLY_CH):/* 95 */
                        pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AirCompOnly);
                        break;
                    case ((uint)PROCESSED_CHANNELS.ANGLE_A_CH):/* 96 */
                        // Channels 96 to 104 are written only in non-zero modes; in mode 0 their
                        // slots keep whatever they held.
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AngleA);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.ANGLE_B_CH):/* 97 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.AngleB);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.STRAIGHT_XX_CH):/* 98 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.StraightXX);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.STRAIGHT_YY_CH):/* 99 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.StraightYY);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVEL_MEAS_CH):/* 100 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.LevelMeasurement);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LEVEL_REF_CH):/* 101 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.LevelReference);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.LATCHED_AQB_CH):/* 102 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.RealTimeBuffer.LatchedAQB);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.NOSE_TEMPERATURE_CH):/* 103 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = (dataStorehouse.ProcessedData.NoseTemperature);
                        }
                        break;
                    case ((uint)PROCESSED_CHANNELS.TUBE_MAT_TEMPERATURE_CH):/* 104 */
                        if (this.Settings.ControllerMode != 0)
                        {
                            pBuffer[(index) + i].Processed = dataStorehouse.ProcessedData.TubeTemperature;
                        }
                        break;
                    // Unlisted channel numbers leave their slot unchanged.
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Fires on every triIntervalTimes-th call: with triIntervalTimes 4 the counter goes 1, 2,
        /// 3, 4, fires on the fourth call and restarts at 1.
        /// </summary>
        private void TimerTriggerCondition(out bool pTrigger)
        {
            pTrigger = false;
            if (this.triggeredCount == triIntervalTimes)
            {
                this.triggeredCount = 1;
                pTrigger = true;
            }
            else
            {
                this.triggeredCount++;
            }
        }

        /// <summary>
        /// Fires when the distance has stayed within plus or minus element 3 of the target for over
        /// 500 ms, then moves the target one step. Example: range 0 to 10, step 2, window 0.1 gives
        /// targets 0, 2, … 10; after 10 the target would be 12, so the step flips to −2, the target
        /// returns to 10 and the sweep runs back down.
        /// </summary>
        private void AutoTriggerCondition(out bool pTrigger)
        {
            pTrigger = false;
            uint stable = 0;
            // The window test is strict on both sides, and a pending reversal blocks triggering
            // even inside the window.
            if (((automaticTriggerInformation[4] + automaticTriggerInformation[3]) > laserDistance) &&
                ((automaticTriggerInformation[4] - automaticTriggerInformation[3]) < laserDistance) &&
                stable == 0 && roundingPosition == false)
            {
                // triggerDwell is refreshed on every sample outside the window, so this passes
                // only after 500 ms of continuous samples inside it.
                if ((triggerDwell < Environment.TickCount))
                {
                    pTrigger = true;

                    automaticTriggerInformation[4] += automaticTriggerInformation[2];
                    // Checks whether the new target has left the range in the current direction of
                    // travel.
                    if (((automaticTriggerInformation[2] > 0) && (Math.Max(automaticTriggerInformation[0], automaticTriggerInformation[1]) < automaticTriggerInformation[4])) ||
                        ((automaticTriggerInformation[2] < 0) && (Math.Min(automaticTriggerInformation[0], automaticTriggerInformation[1]) > automaticTriggerInformation[4])))
                    {
                        automaticTriggerInformation[2] *= -1;
                        roundingPosition = true;

                        // Undoes the overshooting step with the reversed step, so the end position
                        // is targeted again on the way back.
                        automaticTriggerInformation[4] += automaticTriggerInformation[2];

                        return;
                    }
                }
            }
            else
            {
                // During a reversal, once the distance has passed the end by more than the window
                // half-width, the flag clears and the dwell is not refreshed on this sample.
                if (((automaticTriggerInformation[2] < 0) && (Math.Max(automaticTriggerInformation[0], automaticTriggerInformation[1]) + automaticTriggerInformation[3] < laserDistance)) ||
                    ((automaticTriggerInformation[2] > 0) && (Math.Min(automaticTriggerInformation[0], automaticTriggerInformation[1]) - automaticTriggerInformation[3] > laserDistance)))
                {
                    if (roundingPosition == true)
                    {
                        roundingPosition = false;
                        return;
                    }
                }
                // Any other sample outside the window restarts the 500 ms dwell.
                triggerDwell = Environment.TickCount + 500;
            }
        }

        /// <summary>
        /// Rebuilds the sampled channel list from two bit masks and clears everything sized by it:
        /// execution count, FIFO, cache and trigger type, so EXsetNumberExec and a trigger store
        /// call must follow. Both masks zero gives error 19. While a task is executing or paused
        /// nothing is changed, and the call still returns true.
        /// </summary>
        public bool DCsetup(long maskOfRawDataChannel, long maskOfProcessedDataChannel)
        {
            bool status = true;
            int error_message_number = 0;

            if ((maskOfRawDataChannel | maskOfProcessedDataChannel) == 0)
            {
                status = false;
                error_message_number = 19;
            }
            else if ((m_tsTaskingStatus != TaskStatusLMS.TASK_EXECUTE) && (m_tsTaskingStatus != TaskStatusLMS.TASK_PAUSE))
            {
                // Room for all 64 raw and 64 processed channels.
                uint[] selectedChannelList = new uint[128];
                uint num_channels = 0;
                uint idx = 0;

                // Raw bit n becomes channel n and processed bit n channel 64 + n, in ascending
                // order. Example: raw mask 0x5 and processed mask 0x3 give 0, 2, 64, 65 and a
                // packet size of 4.
                for (; idx < CHANNEL_NUMBER; idx++)
                {
                    if ((maskOfRawDataChannel & 0x1) != 0)
                    {
                        selectedChannelList[num_channels++] = idx;
                    }
                    maskOfRawDataChannel = maskOfRawDataChannel >> 1;
                }

                for (idx = 0; idx < CHANNEL_NUMBER; idx++)
                {
                    if ((maskOfProcessedDataChannel & 0x1) != 0)
                    {
                        selectedChannelList[num_channels++] = idx + CHANNEL_NUMBER;
                    }
                    maskOfProcessedDataChannel = maskOfProcessedDataChannel >> 1;
                }

                if (m_pSelectedChannelNumbersForSample != null)
                {
                    m_pSelectedChannelNumbersForSample = null;
                }
                this.m_iPacketSize = ((int)num_channels);
                // One extra element holds the 255 end marker, which cannot clash with a channel
                // because channel numbers stop at 127.
                this.m_pSelectedChannelNumbersForSample = new uint[this.m_iPacketSize + 1];
                uint[] p = this.m_pSelectedChannelNumbersForSample;
                for (idx = 0; idx < num_channels; idx++)
                {
                    p[idx] = selectedChannelList[idx];
                }
                p[idx] = 255;

                this.m_iNumber_of_Task_Execution = 0;
                this.m_iNumber_of_RetrievedData = 0;
                this.m_iSequence_of_Task_Execution = -1;
                this.TriggerType = TriggerType.NOT_SELECTED;
                // The cache is dropped only when a FIFO existed; the counters below are reset
                // either way.
                if (m_pBufferForFIFO != null)
                {
                    m_pBufferForFIFO = null;
                    m_ptrFIFOrecordIn = null;
                    m_ptrFIFOrecordOut = null;
                    m_ptrFIFOrecordInIndex = 0;
                    m_ptrFIFOrecordOutIndex = 0;
                    //set records of cache to null object
                    m_ptrFIFOrecordCache = null;
                    //reset index and all parameters of the record
                    m_ptrFIFOrecordCacheIndex = 0;
                }
                // Reset so a new timer run starts with an empty moving streak and an unwrapped
                // cache.
                m_iNumberOfCacheExecution = 0;
                m_ptrCacheStart = 0;
                m_iNumberOfMovingVelocity = 0;
            }

            CSimManager.ErrorMessageNumber = error_message_number;

            return (status);
        }



        /// <summary>
        /// Selects switch triggering: a record is taken on the message after
        /// CommandedTrigger(false) posts code 2.
        /// </summary>
        public bool EVsetTriggerStore()
        {
            bool status = true;
            int error_message_number = 0;

            // Waits outside the lock while a trigger is pending, so RecordTaskData can take the lock
            // and clear it; then the trigger mode changes.
            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    TriggerType = TriggerType.TRIGGER_SWITCH;
                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);
        }
        /// <summary>
        /// Selects timer triggering: every ceil(interval / timeCycle) messages a trigger fires, but
        /// recording waits for motion, so the first records go into a cache. The interval must be
        /// 0.5 to 60000, otherwise error 27.
        /// </summary>
        public bool EVsetTimerStore(double timingInterval)
        {
            bool status = true;
            int error_message_number = 0;
            // Waits for a pending trigger to be consumed, as in EVsetTriggerStore, before changing
            // trigger state.
            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    TriggerType = TriggerType.TRIGGER_TIMER;
                    m_bStartMoving = false;
                    if (timingInterval >= 0.5 && timingInterval <= 60000)
                    {
                        // Example: 2 ms gives 4 messages per trigger; 0.7 ms gives ceil(1.4) = 2.
                        triIntervalTimes = (int)Math.Ceiling(timingInterval / this.timeCycle);// /0.5(ms)
                        // The cache holds about 100 ms of records, truncated, and at least one
                        // record. Example: 0.5 ms gives 200 records, 2000 ms gives 1.
                        m_iNumberOfCacheExecution = Math.Max(1, (int)(100 / timingInterval));/* Number of cached executions, cache for the very first records. */
                        this.triggeredCount = 1;
                        // The cache holds m_iNumberOfCacheExecution whole records, so 200 records
                        // of 3 channels take 600 entries; it depends on m_iPacketSize, so DCsetup
                        // must come first.
                        m_ptrFIFOrecordCache = new FIFORecord[m_iNumberOfCacheExecution * m_iPacketSize];
                        m_ptrFIFOrecordCacheIndex = 0;
                        MinVelocityE = velocitySolution / triIntervalTimes;
                        // With the threshold at 0 every timer trigger counts as moving, so
                        // recording starts on the eleventh trigger.
                        MinVelocityE = 0;


                    }
                    else
                    {
                        error_message_number = 27;
                        status = false;
                    }
                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);

        }

        /// <summary>
        /// Arms low-velocity mode: instead of filling the FIFO, the start position and time are
        /// captured on the next message, and DRretrieveRecordLowVec later derives distance, elapsed
        /// time and velocity from them. It forces one execution and timer triggering with a default
        /// 2000 ms interval.
        /// </summary>
        public bool EVsetTimeStore2(double travel, double timingInterval = 2000)
        {
            bool status = true;
            int error_message_number = 0;
            // Setting one execution here means the m_iNumber_of_Task_Execution > 0 test below
            // always passes.
            m_iNumber_of_Task_Execution = 1;
            setTravelLowVel = travel;
            // unitNum becomes 1/25.4 for inch and 1 for mm; any other unit number keeps the
            // previous value.
            switch (this.Settings.LinearUnitNo)
            {
                case 3: /* inch */
                    unitNum = 0.03937007874015748;
                    break;
                case 4: /* mm */
                    unitNum = 1;
                    break;
            }
            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    TriggerType = TriggerType.TRIGGER_TIMER;
                    //for calculate vel
                    m_ptrFIFOrecordCacheVel = new List<FIFORecord>();
                    m_ptrFIFOCacheVelDis = new List<double>();
                    m_ptrFIFOCacheVelTime = new List<double>();
                    m_ptrFIFOrecordIn = new FIFORecord[1];
                    //New mode use t to calculate
                    islowVelMode = true;
                    m_bStartMoving = false;
                    if (timingInterval >= 0.5 && timingInterval <= 60000)
                    {
                        triIntervalTimes = (int)Math.Ceiling(timingInterval / this.timeCycle);// /0.5(ms)
                        m_iNumberOfCacheExecution = (int)(100 / timingInterval);/* Number of cached executions, cache for the very first records. */
                        this.triggeredCount = 1;
                        MinVelocityE = 0;
                    }
                    else
                    {
                        error_message_number = 27;
                        status = false;
                    }
                    // Reads the current sample into a seven-entry buffer through the recording
                    // path, so the selected list must hold no more than seven channels. Slot 6
                    // becomes the start time here, though RecordTaskData replaces it with the next
                    // message's value.
                    m_ptrFIFOrecordIn = new FIFORecord[7];
                    this.BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordIn, 0);
                    lowVecIniTime = m_ptrFIFOrecordIn[6].Processed;
                    isInitPos = false;
                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);

        }

        /// <summary>
        /// Selects software-commanded triggering: a record is taken on the message after
        /// CommandedTrigger(true) posts code 1.
        /// </summary>
        public bool EVsetCommandedStore()
        {
            bool status = true;
            int error_message_number = 0;

            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    TriggerType = TriggerType.TRIGGER_COMMAND;
                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);
        }

        /// <summary>
        /// Selects automatic triggering at positions stepping from element 0 toward element 1. A
        /// start equal to the end, or a step or window not above zero, gives error 27.
        /// </summary>
        public bool EVsetAutomaticStore(double[] pAutomaticTriggerInfo)
        {
            bool status = true;
            int error_message_number = 0;

            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    this.TriggerType = TriggerType.TRIGGER_AUTO;
                    if ((pAutomaticTriggerInfo[0] == pAutomaticTriggerInfo[1]) || (pAutomaticTriggerInfo[2] <= 0) ||
                       (pAutomaticTriggerInfo[3] <= 0))
                    {
                        error_message_number = 27;
                        status = false;
                    }
                    else
                    {
                        // Only the first four caller values are used; the target in element 4 is
                        // derived below.
                        for (int i = 0; i < 4; i++)
                        {
                            automaticTriggerInformation[i] = pAutomaticTriggerInfo[i];
                        }
                        // A descending range negates the step, so start 10, end 0, step 2 gives
                        // targets 10, 8, … 0.
                        measuringDirection = automaticTriggerInformation[0] < automaticTriggerInformation[1];
                        if (measuringDirection == false)
                            automaticTriggerInformation[2] *= -1;
                        automaticTriggerInformation[4] = pAutomaticTriggerInfo[0];

                        // Arms the dwell and clears any reversal left from an earlier run.
                        triggerDwell = Environment.TickCount + 500;
                        roundingPosition = false;
                    }

                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);
        }

        /// <summary>
        /// Selects sync triggering, which fires only when triggerFired holds 5.
        /// </summary>
        public bool EVsetSyncStore()
        {
            bool status = true;
            int error_message_number = 0;

            while (triggerFired != 0)
            {
                Thread.Sleep(50);
            }
            lock (this)
            {
                if (m_iNumber_of_Task_Execution > 0)
                {
                    TriggerType = TriggerType.TRIGGER_SYNC;
                }
                else
                {
                    error_message_number = 17; /* Number of task executions must be specified beforehand.*/
                    status = false;
                }

                CSimManager.ErrorMessageNumber = error_message_number;
            }
            return (status);
        }

        /// <summary>
        /// Define the length of data to be acquied.
        /// </summary>
        /// <param name="numberOfTaskExecutions">The FIFO size in number of records to be acquired. </param>
        /// <returns></returns>
        public bool EXsetNumberExec(int numberOfTaskExecutions)
        {
            bool status = true;
            int error_message_number = 0;

            // Requires a channel list from DCsetup. A count of -1 means 8192 records. The FIFO
            // holds count × packet-size entries, so 100 records of 4 channels take 400. Refused
            // while executing or paused (error 17). The countdown goes back to -1, so StartSimTask
            // must run before data can be read.
            if (this.m_iPacketSize > 0)
            {
                if ((numberOfTaskExecutions > 0) || (numberOfTaskExecutions == -1))
                {
                    if ((m_tsTaskingStatus != TaskStatusLMS.TASK_EXECUTE) && (m_tsTaskingStatus != TaskStatusLMS.TASK_PAUSE))
                    {
                        if (m_pBufferForFIFO != null)
                        {
                            m_pBufferForFIFO = null;
                        }
                        m_iNumber_of_RetrievedData = 0;
                        m_iNumber_of_Task_Execution = (numberOfTaskExecutions == -1) ? 8192
                                                        : numberOfTaskExecutions;
                        m_pBufferForFIFO = new FIFORecord[m_iNumber_of_Task_Execution * m_iPacketSize];
                        m_ptrFIFOrecordIn = m_pBufferForFIFO;
                        m_ptrFIFOrecordOut = m_pBufferForFIFO;
                        m_ptrFIFOrecordInIndex = 0;
                        m_ptrFIFOrecordOutIndex = 0;
                        m_iSequence_of_Task_Execution = -1;
                    }
                    else
                    {
                        error_message_number = 17;
                        status = false;
                    }
                }
                else
                {
                    error_message_number = 17;
                    status = false;
                }
            }
            else
            {
                error_message_number = 17;
                status = false;
            }

            CSimManager.ErrorMessageNumber = error_message_number;

            return (status);
        }



        // Commanded Data Acquisition.
        internal void CommandedTrigger(bool bSoftwareTrigger = true)
        {
            // Waits until RecordTaskData has consumed any earlier trigger, then posts 1 for a
            // software or 2 for a hardware trigger; the code only fires when it matches the
            // selected trigger type and is cleared after the next message either way.
            while (triggerFired != 0)
            {
                Thread.Sleep(1);
            }
            if (bSoftwareTrigger)
            {
                triggerFired = 1;
            }
            else
            {
                triggerFired = 2;
            }
        }

        /// <summary>
        /// Returns a copy of the newest stored record, or with isFirst the first record slot of the
        /// cache; null when the write array is missing or holds no more than one record.
        /// </summary>
        public FIFORecord[] RetrieveOneRecord(bool isFirst = false)
        {
            FIFORecord[] result = null;
            if (m_ptrFIFOrecordIn != null && m_ptrFIFOrecordIn.Length > m_iPacketSize)
            {
                result = new FIFORecord[m_iPacketSize];
                if (isFirst)
                {
                    Array.Copy(m_ptrFIFOrecordCache, result, result.Length);
                }
                else
                {
                    // The record just before the write position is the newest one stored.
                    Array.Copy(m_ptrFIFOrecordIn, m_ptrFIFOrecordInIndex - m_iPacketSize, result, 0, result.Length);
                }
            }
            return result;
        }

        //monitor mode, but not motion monitor mode
        public bool MONgetData(long maskOfRawDataChannel, long maskOfProcessedDataChannel, FIFORecord[] pLocationForRetrievedData, int recordSizesMatchCheck)
        {
            // Builds a temporary channel list from the masks, like DCsetup but without touching
            // the recording list, and fills the caller's array with current values through the
            // monitor path. recordSizesMatchCheck must equal the number of selected channels
            // (error 23); a null array gives error 20 and both masks zero error 19.
            lock (monGetData)
            {

                bool status = true;
                int error_message_number = 0;

                if ((maskOfRawDataChannel | maskOfProcessedDataChannel) == 0)
                {
                    status = false;
                    error_message_number = 19;
                }
                else
                {
                    uint[] selectedChannelList = new uint[128];
                    uint nr_channels = 0;
                    uint idx = 0;

                    for (; idx < 64; idx++) /* 64 is MAX_NUMBER_CHANNEL. */
                    {
                        if ((maskOfRawDataChannel & 0x1) != 0)
                        {
                            selectedChannelList[nr_channels++] = idx;
                        }
                        maskOfRawDataChannel = maskOfRawDataChannel >> 1;
                    }

                    for (idx = 0; idx < 64; idx++) /* 64 is MAX_NUMBER_CHANNEL. */
                    {
                        if ((maskOfProcessedDataChannel & 0x1) != 0)
                        {
                            selectedChannelList[nr_channels++] = idx + 64;
                        }
                        maskOfProcessedDataChannel = maskOfProcessedDataChannel >> 1;
                    }

                    if (pLocationForRetrievedData == null)
                    {
                        status = false;
                        error_message_number = 20;
                    }
                    else
                    {
                        if (recordSizesMatchCheck != nr_channels)
                        {
                            status = false;
                            error_message_number = 23;
                        }
                    }

                    if (status == true)
                    {
                        // The shared list is guarded by monGetData, so concurrent MONgetData calls
                        // cannot overwrite each other's list while it is in use.
                        uint[] list = m_SelectedChannelNumbersForRealTime;
                        for (idx = 0; idx < nr_channels; idx++)
                        {
                            list[idx] = selectedChannelList[idx];
                        }
                        list[idx] = 255; /* Channel number 255 indicates the end of the channel list. */

                        BufferFillingRoutine(false, m_SelectedChannelNumbersForRealTime, pLocationForRetrievedData);
                    }
                }

                CSimManager.ErrorMessageNumber = error_message_number;
                return status;
            }
        }


        //implement both monitor mode and motion monitor mode
        public TaskStatusLMS MONgetTaskStatus()
        {
            // Read without a lock; the value can change right after it is returned.
            return m_tsTaskingStatus;
        }

        /// <summary>
        /// Copies record number start from the FIFO into the caller's array, Raw for channels 0 to
        /// 63 and Processed for 64 to 127. Fails with 21 on a packet-size mismatch or before a run
        /// is set up, 25 when the read position has caught up with the write position, and 20 for a
        /// null array.
        /// </summary>
        public bool DRretrieveRecord(FIFORecord[] pLocationForRetrievedData, int fifoRecordSize, int start)
        {
            bool status = true;
            int error_message_number = 0;

            if ((fifoRecordSize != m_iPacketSize) || (m_iSequence_of_Task_Execution == -1)) /* Task execution being unspecified. */
            {
                status = false;
                error_message_number = 21;
            }
            else if (m_ptrFIFOrecordInIndex <= m_ptrFIFOrecordOutIndex)
            {
                status = false;
                error_message_number = 25;
            }
            else if (pLocationForRetrievedData == null)
            {
                status = false;
                error_message_number = 20;
            }
            else
            {
                uint[] list = m_pSelectedChannelNumbersForSample;
                for (int i = 0; list[i] != 255;
                             /* Last value is 255 indicating the end of the selected channel list. */i++)
                {
                    if ((list[i] >= 0) && (list[i] <= 63))
                    {
                        pLocationForRetrievedData[i].Raw = m_ptrFIFOrecordOut[i+(start*m_iPacketSize)].Raw;
                    }
                    else if ((list[i] >= 64) && (list[i] <= 127))
                    {
                        pLocationForRetrievedData[i].Processed = m_ptrFIFOrecordOut[i + (start * m_iPacketSize)].Processed;
                    }
                    // The read position moves one entry per channel, so each successful call
                    // consumes one record of availability, while the slot actually read is chosen
                    // by start.
                    m_ptrFIFOrecordOutIndex++;
                }
            }

            if (status)
            {
                // Feeds DRgetNumRecords, which subtracts retrieved records from the total.
                m_iNumber_of_RetrievedData++;
            }

            CSimManager.ErrorMessageNumber = error_message_number;

            return (status);
        }

        /// <summary>
        /// Deal with the case which the auto trigger record is less than 2.
        /// We use two times to calibation velocity. 
        /// </summary>
        /// <param name="vel"></param>
        /// <param name="dis"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool DRretrieveRecordLowVec(ref double vel, ref double dis, ref double time)
        {
            bool status = true;
            // Returns false until EVsetTimeStore2 has created its lists. Otherwise it samples the
            // current values into seven slots, takes slot 1 minus the start position as distance
            // and slot 6 minus the start time as elapsed time, and divides them. Example: start
            // 100 at time 1000 and now 150 at 3000 give 50, 2000 and 0.025.
            if (this.m_ptrFIFOCacheVelDis == null)
            {
                return false;
            }
            else
            {
                m_ptrFIFOrecordIn = new FIFORecord[7];
                this.BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordIn, 0);
                dis = m_ptrFIFOrecordIn[1].Processed - lowVecIniPos;
                time = m_ptrFIFOrecordIn[6].Processed - lowVecIniTime;
                vel = dis /time;
                // Marks the run complete and leaves low-velocity mode; a new measurement needs
                // EVsetTimeStore2 again.
                m_tsTaskingStatus = TaskStatusLMS.TASK_COMPLETE;
                islowVelMode = false;
            }
            return status;
        }


        /// <summary>
        /// Drops the newest stored record by moving the write position back one packet; the
        /// countdown rises by one, so a running task will take one more record. Gives error 30 with
        /// no run set up and 31 with nothing stored.
        /// </summary>
        public bool DRdeleteRecord()
        {
            bool status = true;
            int error_message_number = 0;
            if (m_iSequence_of_Task_Execution == -1)
            {
                status = false;
                error_message_number = 30;
            }
            else if (m_ptrFIFOrecordInIndex <= m_ptrFIFOrecordOutIndex)
            {
                status = false;
                error_message_number = 31;
            }
            else
            {
                // Raising the countdown also lowers DRgetNumRecords by one.
                m_iSequence_of_Task_Execution++;
                m_ptrFIFOrecordInIndex -= m_iPacketSize;
            }

            CSimManager.ErrorMessageNumber = error_message_number;

            return (status);
        }

        /// <summary>
        /// Example: 100 executions with 40 recorded (countdown 60) and 10 retrieved give 100 − 60 −
        /// 10 = 30 records waiting.
        /// </summary>
        public int DRgetNumRecords()
        {
            // A countdown of -1 means no run has been started since DCsetup or EXsetNumberExec, so
            // nothing is available.
            if (m_iSequence_of_Task_Execution == -1)
            {
                return 0;
            }
            else
            {
                //The following is actually the number of remained data in "complete" task.
                //Let s say the number of data in complete task is 'Num'.
                //m_iNumber_of_Task_Execution is equal to Num, unless some data are deleted from the FIFO.
                //m_iSequence_of_Task_Execution starts from 0 upto Num-1.
                //m_iNumber_of_RetrievedData also starts from 0 upto Num-1.
                return (m_iNumber_of_Task_Execution - m_iSequence_of_Task_Execution - m_iNumber_of_RetrievedData);
            }
        }

        /// <summary>
        /// Stores the flag in startMeasurement, where derived classes can read it.
        /// </summary>
        public void SetErrorBand(bool bStartSampling)
        {
            this.startMeasurement = bStartSampling;
        }

        /// <summary>
        /// Raised from RecordTaskData with the running count of collected diagnostic samples while
        /// signal index 1 is active.
        /// </summary>
        public event Action<int> UpdateDagNumber;
        /* Samples the laser data independently of the main thread . */
        internal void RecordTaskData(object msg)
        {

            // Handles one incoming message under lock(this): preprocesses it, updates diagnostics,
            // evaluates the trigger and stores a record if the task is executing. The lifecycle
            // and EVset*Store methods wait for it to finish.
            lock (this)
            {
                this.RcvStreamCount++;
                try
                {
                    // Must run first: every later step reads the values it writes into
                    // dataStorehouse.
                    RealTime_PreProcessing(msg, ref dataStorehouse);
                    // First message after EVsetTimeStore2: capture the start position and time
                    // from slots 1 and 6.
                    if (islowVelMode && isInitPos == false)
                    {
                        m_ptrFIFOrecordIn = new FIFORecord[7];
                        this.BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordIn, 0);
                        lowVecIniPos = m_ptrFIFOrecordIn[1].Processed;
                        lowVecIniTime = m_ptrFIFOrecordIn[6].Processed;
                        isInitPos = true;
                    }
                    
                    // These feed Velocity_Calculation and AutoTriggerCondition.
                    this.laserDistance = dataStorehouse.ProcessedData.LaserDistance;
                    this.sampleTime = dataStorehouse.ProcessedData.LTimeStamp;
                    // Signal index 1 collects timestamps and distances, the latter rounded to 7
                    // decimals, until GetDataList sets the index to 2.
                    if(signal_Index == 1)
                    {
                        timelist.Add(sampleTime);
                        dislist.Add(Math.Round(this.laserDistance, 7));
                        ncount += 1;
                        UpdateDagNumber?.Invoke(ncount);
                    }
                    
                    UpdateXDDataToSW?.Invoke(dataStorehouse);

                    // Used by GetDeviceRate: once 50 timestamps are held and the 50th is above
                    // 1e-5, the waiting thread is released and collection stops.
                    if (startCheckDeviceRate)
                    {
                        deviceTimeList.Add(dataStorehouse.ProcessedData.LTimeStamp);
                        if (deviceTimeList.Count >= 50 && deviceTimeList[49] - 1e-05 > 0)
                        {
                            resetEvent.Set();
                            startCheckDeviceRate = false;
                        }
                    }

                    bool trigger_on = false;

                    // Command, switch and sync triggers only test the code other threads posted;
                    // timer and automatic triggers are computed here and post codes 3 and 4, so
                    // the storing step can recognise a timer trigger.
                    switch (this.TriggerType)
                    {
                        case TriggerType.TRIGGER_COMMAND:
                            trigger_on = (triggerFired == 1);/* Software-controlled */
                            break;
                        case TriggerType.TRIGGER_SWITCH:
                            trigger_on = (triggerFired == 2);/* Hardware-controlled */
                            break;
                        case TriggerType.TRIGGER_TIMER:
                            TimerTriggerCondition(out trigger_on);
                            if (trigger_on)
                            {
                                triggerFired = 3;
                            }
                            break;
                        case TriggerType.TRIGGER_AUTO:
                            AutoTriggerCondition(out trigger_on);
                            if (trigger_on)
                            {
                                triggerFired = 4;
                            }
                            break;
                        case TriggerType.TRIGGER_SYNC:
                            trigger_on = (triggerFired == 5);/* Hardware-controlled */
                            break;
                        case TriggerType.NOT_SELECTED:
                            break;
                    }
                    m_bTriggerFired = trigger_on;
                    if (trigger_on)
                    {
                        // Only the execute state stores; pause, complete and abort ignore the
                        // trigger.
                        switch (m_tsTaskingStatus)
                        {
                            case TaskStatusLMS.TASK_EXECUTE:
                                /* Execute task as much as needed start *************************************/
                                if (!m_bStartMoving)
                                {
                                    // The waiting-for-motion phase applies only to timer triggers;
                                    // other trigger types store nothing while it lasts.
                                    if (triggerFired == 3)//timer triggeer
                                    {
                                        if (!islowVelMode)
                                        {

                                            //cache the very first datas
                                            if (m_ptrFIFOrecordCacheIndex < (m_iNumberOfCacheExecution * m_iPacketSize))
                                            {
                                                // Fills the cache linearly until it holds
                                                // m_iNumberOfCacheExecution records.
                                                this.BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordCache, m_ptrFIFOrecordCacheIndex);
                                                m_ptrFIFOrecordCacheIndex += m_iPacketSize;
                                            }
                                            else
                                            {
                                                // Once full, the oldest record at m_ptrCacheStart is
                                                // overwritten and the position moves on, wrapping to
                                                // 0, so it always points at the oldest record.
                                                BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordCache, m_ptrCacheStart);
                                                if (m_ptrCacheStart < ((m_iNumberOfCacheExecution - 1) * m_iPacketSize))
                                                    m_ptrCacheStart += m_iPacketSize;
                                                else
                                                    m_ptrCacheStart = 0;
                                            }
                                            // The cache write above runs Velocity_Calculation when
                                            // channel 66 or 67 is selected in controller mode 0,
                                            // so RunInfoInterrupt[1] is the velocity over this
                                            // trigger interval.
                                            if (Math.Abs(this.RunInfoInterrupt[1]) >= MinVelocityE)
                                            {
                                                m_iNumberOfMovingVelocity++;
                                            }
                                            else
                                            {
                                                m_iNumberOfMovingVelocity = 0;
                                            }

                                            // The eleventh consecutive moving trigger switches to
                                            // normal recording.
                                            if (m_iNumberOfMovingVelocity > 10) /*Increased velocity during 10th trigges. */
                                            {
                                                this.m_bStartMoving = true;
                                                // Counts the cached records as already taken.
                                                // Example: 500 executions and 200 cached records
                                                // leave 300 to go.
                                                m_iSequence_of_Task_Execution = m_iSequence_of_Task_Execution - (int)m_ptrFIFOrecordCacheIndex / m_iPacketSize;
                                                if (m_iSequence_of_Task_Execution >= 0)
                                                {
                                                    // Copies the cache oldest first: from
                                                    // m_ptrCacheStart to the end, then the wrapped part
                                                    // from 0. Example: a cache of 8 entries with start 4
                                                    // puts entries 4–7 at FIFO 0–3 and entries 0–3 at
                                                    // 4–7.
                                                    Array.Copy(m_ptrFIFOrecordCache, m_ptrCacheStart, m_ptrFIFOrecordIn, 0, m_ptrFIFOrecordCacheIndex - m_ptrCacheStart);
                                                    if (m_ptrCacheStart > 0)
                                                    {
                                                        Array.Copy(m_ptrFIFOrecordCache, 0, m_ptrFIFOrecordIn, m_ptrFIFOrecordCacheIndex - m_ptrCacheStart, m_ptrCacheStart);
                                                    }
                                                    // StartSimTask rewound the FIFO, so this leaves the
                                                    // write position just past the copied records.
                                                    m_ptrFIFOrecordInIndex = m_ptrFIFOrecordInIndex + m_ptrFIFOrecordCacheIndex;
                                                }
                                                else//t>timeout for auto store
                                                {
                                                    // More records were cached than the run needs, so
                                                    // the countdown hits 0 and the FIFO is filled with
                                                    // the newest records only. Example: 50 executions
                                                    // with 200 cached records of 3 channels keep the
                                                    // last 150 entries of the time-ordered cache.
                                                    m_iSequence_of_Task_Execution = 0;
                                                    m_ptrFIFOrecordInIndex = m_iNumber_of_Task_Execution * m_iPacketSize;
                                                    if (m_ptrCacheStart > 0)
                                                    {
                                                        // Rebuilds the wrapped ring in time order before
                                                        // taking its tail.
                                                        FIFORecord[] shiftBuffer = new FIFORecord[m_ptrFIFOrecordCacheIndex];
                                                        Array.Copy(m_ptrFIFOrecordCache, m_ptrCacheStart, shiftBuffer, 0, m_ptrFIFOrecordCacheIndex - m_ptrCacheStart);
                                                        Array.Copy(m_ptrFIFOrecordCache, 0, shiftBuffer, m_ptrFIFOrecordCacheIndex - m_ptrCacheStart, m_ptrCacheStart);
                                                        Array.Copy(shiftBuffer, m_ptrFIFOrecordCacheIndex - m_ptrFIFOrecordInIndex, m_ptrFIFOrecordIn, 0, m_ptrFIFOrecordInIndex);
                                                    }
                                                    else
                                                    {
                                                        // Without wrapping the cache is already in time
                                                        // order, so its last entries are copied directly.
                                                        Array.Copy(m_ptrFIFOrecordCache, m_ptrFIFOrecordCacheIndex - m_ptrFIFOrecordInIndex, m_ptrFIFOrecordIn, 0, m_ptrFIFOrecordInIndex);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Low vel mode only get the first two data
                                            m_bStartMoving = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Normal recording: one record per trigger at the write
                                    // position, counting the countdown down. Low-velocity mode
                                    // skips this, as its result comes from DRretrieveRecordLowVec.
                                    if (!islowVelMode)
                                    {
                                        m_iSequence_of_Task_Execution--;

                                        this.BufferFillingRoutine(true, this.m_pSelectedChannelNumbersForSample, this.m_ptrFIFOrecordIn, m_ptrFIFOrecordInIndex);
                                        m_ptrFIFOrecordInIndex += m_iPacketSize;
                                    }
                                }



                                break;
                        }
                    }

                    /* Execute task as much as needed end ***************************************/
                    /* Stop and complete the task in this thread. ***************************************/
                    if (m_iSequence_of_Task_Execution == 0)
                    {
                        // Checked on every message, so a countdown reaching 0 by any path,
                        // including the cache-overflow case, marks the task complete.
                        m_tsTaskingStatus = TaskStatusLMS.TASK_COMPLETE;
                    }

                    // Clears the posted trigger after every message whether or not it fired, so a
                    // trigger that does not match the selected type is dropped.
                    triggerFired = 0;/* Reset for the next trigger. */

                }
                catch (Exception)
                {
                    // An exception ends this message early; the completion check and the trigger
                    // reset above are skipped for it.
                    return;
                }
            }
        }
        /// <summary>
        /// Controls diagnostic collection: 0 clears the counter and creates empty time and distance
        /// lists, 1 makes RecordTaskData append to them, 2 (set by GetDataList) stops appending,
        /// and 3 rewinds GetDiagnoticData to the start of the lists.
        /// </summary>
        public void SetSignal_Index(int index)
        {
            this.signal_Index = index;

            if (index == 0)
            {
                this.ncount = 0;
                this.hasnum = 0;
                timelist = new List<double>();
                dislist = new List<double>();
            }
            else if (index == 3)
            {
                this.tmpIndex = 0;
            }
        }


        /// <summary>
        /// Stops collection as a side effect and returns the list object itself, not a copy.
        /// </summary>
        public List<double> GetDataList()
        {
            signal_Index = 2;
            return timelist;
        }
        public List<double> GetDisDataList()
        {
            return dislist;
        }

        /// <summary>
        /// Returns only the entries added since the previous call and remembers where it stopped.
        /// Example: 120 entries with 100 already returned give 20 and move the mark to 120. With an
        /// empty time list the ref arguments are left as passed.
        /// </summary>
        public void GetDiagnoticData(ref List<double> tmpTime, ref List<double> tmpDis)
        {
            if (timelist.Count == 0)
                return;

            //there is no real changes under working on data transformations, so there is no data lost
            tmpTime = timelist.GetRange(tmpIndex, timelist.Count - tmpIndex);
            tmpDis = dislist.GetRange(tmpIndex, dislist.Count - tmpIndex);
            tmpIndex = timelist.Count;
        }

        /// <summary>
        /// Differentiates position over the interval since the previous call on the chosen path.
        /// Example: distance 10.000 to 10.002 over a time step of 0.5 gives 0.002 / 0.5 × 1000 = 4;
        /// acceleration is the change from the previous velocity over the same step, times 1000.
        /// </summary>
        protected void Velocity_Calculation(Boolean Interrupt_Routine)
        {
            double distanceDif = (Interrupt_Routine) ? this.laserDistance - this.preDistanceForInterrupt : this.laserDistance - this.preDistanceForMonitor;
            double sampleTimeDif = (Interrupt_Routine) ? this.sampleTime - this.preSampleTimeForInterrupt : this.sampleTime - this.preSampleTimeForMonitor;
            double preVelocity = (Interrupt_Routine) ? this.preVelocityForInterrupt : this.preVelocityForMonitor;

            // A non-positive interval, such as a repeated timestamp, leaves the previous results
            // in place, though the baseline below still moves to this sample.
            if (sampleTimeDif > 0)
            {
                sampleTimeDif = Math.Round(sampleTimeDif, 4);//minus defination has experienced, like 2*(0.13-0.12)!=0.02
                if (Interrupt_Routine)
                {
                    RunInfoInterrupt[0] = sampleTimeDif;
                    RunInfoInterrupt[1] = distanceDif / sampleTimeDif * 1000.0;
                    RunInfoInterrupt[2] = (RunInfoInterrupt[1] - preVelocity) / sampleTimeDif * 1000.0;
                }
                else
                {
                    RunInfoMonitor[0] = sampleTimeDif;
                    RunInfoMonitor[1] = distanceDif / sampleTimeDif * 1000.0;
                    RunInfoMonitor[2] = (RunInfoMonitor[1] - preVelocity) / sampleTimeDif * 1000.0;
                    // Monitor path only: a velocity magnitude above 3000 sets the over-speed flag,
                    // anything else clears it.
                    if (Math.Abs(RunInfoMonitor[1]) > 3000)
                    {
                        this.isOverSpeedXD = true;
                    }
                    else
                    {
                        this.isOverSpeedXD = false;
                    }
                }
            }

            // Each path keeps its own baseline, so monitor polling between triggers does not
            // shorten the recording interval.
            if (Interrupt_Routine)
            {
                this.preDistanceForInterrupt = this.laserDistance;
                this.preVelocityForInterrupt = RunInfoInterrupt[1];
                this.preSampleTimeForInterrupt = this.sampleTime;
            }
            else
            {
                this.preDistanceForMonitor = this.laserDistance;
                this.preVelocityForMonitor = RunInfoMonitor[1];
                this.preSampleTimeForMonitor = this.sampleTime;
            }
        }
        /// <summary>
        /// Recording-path baseline, seeded by StartSimTask.
        /// </summary>
        protected double preDistanceForInterrupt;
        protected double preVelocityForInterrupt;
        protected double preSampleTimeForInterrupt;
        /// <summary>
        /// Monitor-path baseline, seeded by TaskControlMode when monitor mode is chosen.
        /// </summary>
        private double preDistanceForMonitor;
        private double preVelocityForMonitor;
        private double preSampleTimeForMonitor;

        /// <summary>
        /// Timestamps gathered for GetDeviceRate; a new list is created on each call.
        /// </summary>
        private List<double> deviceTimeList;
        /// <summary>
        /// Refreshed by RealTime_PreProcessing and read by BufferFillingRoutine and the
        /// UpdateXDDataToSW callback.
        /// </summary>
        private DataStorehouse dataStorehouse;
        /// <summary>
        /// Signals GetDeviceRate once RecordTaskData has gathered enough timestamps.
        /// </summary>
        private AutoResetEvent resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Trigger code shared across threads: 0 none pending, 1 software command, 2 switch, 3
        /// timer, 4 automatic, 5 tested for sync. Volatile so the polling loops see
        /// RecordTaskData's reset.
        /// </summary>
        protected volatile short triggerFired = 0;

        //laser velocity
        private double laserDistance;
        /// <summary>
        /// Latest distance and timestamp copied from the processed data on each message.
        /// </summary>
        private double sampleTime;


        /// <summary>
        /// Diagnostic collection state set by SetSignal_Index and GetDataList; RecordTaskData
        /// appends only when it is 1.
        /// </summary>
        private int signal_Index;
        /// <summary>
        /// Start position in the diagnostic lists for the next GetDiagnoticData call.
        /// </summary>
        private int tmpIndex;
        private volatile int hasnum;
        private Boolean startCheckDeviceRate = false;

        /// <summary>
        /// Implemented by the derived class to decode a message into the store; it runs under
        /// lock(this) at the start of RecordTaskData.
        /// </summary>
        protected abstract void RealTime_PreProcessing(object msg, ref DataStorehouse dataStorehouse);

        /// <summary>
        /// Blocks until the message thread has gathered 50 timestamps, then averages the gaps
        /// between them; messages must be arriving, or the wait does not end.
        /// </summary>
        public void GetDeviceRate(out double rate)
        {
            this.deviceTimeList = new List<double>(50);
            this.startCheckDeviceRate = true;
            resetEvent.WaitOne();
            double rtime = 0.0;
            int count = 0;
            // With 50 timestamps spaced 0.5 apart, the 49 gaps sum to 24.5 and the average is 0.5.
            for (int i = 0; i < this.deviceTimeList.Count - 1; i++)
            {
                double xxx = this.deviceTimeList[i + 1] - this.deviceTimeList[i];
                rtime += xxx;
                count += 1;
            }
            rate = rtime / count;
            // Averages below 0.49 are raised to 0.5, so 0.25 reports 0.5.
            if (rate - 0.49 < 0)
            {
                rate = 0.5;
            }
            resetEvent.Reset();
        }
    }
}
