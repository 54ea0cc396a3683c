/*
 * Defines the fixed-layout structures and numeric result codes shared with a native laser-tracker
 * library, plus a lookup table that turns a code into readable text. Every struct uses sequential
 * layout with default packing, so the marshaler places fields in declaration order, each on a
 * boundary equal to its own size (up to 8 bytes), and pads between them. That means field order,
 * field types and each MarshalAs attribute are part of the binary contract. Adding, removing,
 * reordering or retyping a field shifts every later offset. Result codes come back as numbers, and
 * the ErrorInfo dictionary maps each ushort code to a message. Because the table is built in a
 * static initializer, any mistake in it surfaces the first time APIGeneric is touched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace APITrackerWrapper
{
    /// <summary>
    /// Contains the structures used to pass data between API Laser Tracker application and the tracker
    /// </summary>
    public class APIGeneric
    {

        #region Structures Datatype

        ///<summary>
        /// Que structure extended to hold both monitor and controller data. 
        ///</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct REALTIME_INFO
        {
            /// <summary>
            /// Each bool is marshaled as a single byte (U1), not as the marshaler's default
            /// four-byte Win32 BOOL. The eight flags that open this struct therefore fill offsets 0
            /// through 7, where the default would take 32 bytes and move every later field. Any new
            /// bool field needs the same attribute to stay one byte wide.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool       Warm_Up_Time;
            [MarshalAs(UnmanagedType.U1)]
            public bool       Laser_Path_Error;
            [MarshalAs(UnmanagedType.U1)]
            public bool       Laser_Dist_Error;
            [MarshalAs(UnmanagedType.U1)]
            public bool       External_Switch;
            [MarshalAs(UnmanagedType.U1)]
            public bool       Filtering_Switch;
            [MarshalAs(UnmanagedType.U1)]
            public bool       TrueIFM;
            [MarshalAs(UnmanagedType.U1)]
            public bool       bWeather;
            [MarshalAs(UnmanagedType.U1)]
            public bool       bFrontSight;
            /// <summary>
            /// Starts at offset 8, right after the eight one-byte flags. OPERATION_MODE is declared
            /// elsewhere, and its size and alignment decide where Time_Stamp and every field after
            /// it lands.
            /// </summary>
            public OPERATION_MODE Operation_Mode;
            public uint       Time_Stamp;
            /// <summary>
            /// Floats from here on take four bytes each and stay on four-byte boundaries.
            /// Consecutive floats therefore pack with no padding between them.
            /// </summary>
            public float      Laser_Intensity;
            public float      Laser_Distance;
            public float      Laser_Distance_Filter;
            public float      Current_Position_AZ;
            public float      Current_Position_EL;
            /// <summary>
            /// The raw and _Filter values sit as separate adjacent floats. Reading one never
            /// touches the other, so both must stay in this exact order to match the native side.
            /// </summary>
            public float      Current_Position_AZ_Filter;   
            public float      Current_Position_EL_Filter;         
            public float      Air_Temperature;
            public float      Air_Pressure;
            public float      Air_Humidity;
            public float      Body_Temperature;
            /// <summary>
            /// ADM_Frequency is a four-byte uint placed between floats. A four-byte alignment means
            /// it adds no padding.
            /// </summary>
            public uint       ADM_Frequency;
            /// <summary>
            /// The Cartesian block mirrors the angle block above it: three raw floats followed by
            /// three _Filter floats. That is 24 contiguous bytes.
            /// </summary>
            public float      Current_Position_X;
            public float      Current_Position_Y;
            public float      Current_Position_Z;
            public float      Current_Position_X_Filter;
            public float      Current_Position_Y_Filter;
            public float      Current_Position_Z_Filter;   
            public float      Target_Velocity;
            public float      Photo_X;
            public float      Photo_Y;
            /// <summary>
            /// ByValArray with SizeConst 3 embeds exactly three floats (12 bytes) inline in the
            /// struct, rather than a pointer to an array. When the struct is filled from native
            /// memory, the marshaler creates the three-element array. A REALTIME_INFO built in
            /// managed code leaves this field null until it is assigned. Before passing such a
            /// struct to native code, assign an array of exactly three elements so the inline block
            /// matches.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[]    MatTemp;
            /// <summary>
            /// Follows the 12 inline bytes of MatTemp directly. The array occupies a float-aligned
            /// block, so no padding is needed.
            /// </summary>
            public float      fUncalibratedDistance;
            public float      Level_X;
            public float      Level_Y;
            /// <summary>
            /// LevelX_OverLimit and LevelY_OverLimit take two bytes after Level_Y. Two padding
            /// bytes then follow so that ADM_Intensity starts on a four-byte boundary. A third bool
            /// added here would still fit in that gap, but a fifth would push ADM_Intensity four
            /// bytes later.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool      LevelX_OverLimit;
            [MarshalAs(UnmanagedType.U1)]
            public bool      LevelY_OverLimit;
            public float      ADM_Intensity;
            public float      ADM_Temp1;
            public float      ADM_Temp2;
            public float      ADM_Tube_Intensity;
            public float      ADM_Tube_Temp;
            public float      ADM_Distance;
            /// <summary>
            /// admstate is a four-byte int, so it begins on a four-byte boundary. Call its offset n
            /// for the trace that follows.
            /// </summary>
            public int        admstate;
            /// <summary>
            /// Worked layout: the six one-byte flags from AdmIntensityLow to TGLevelY_OverLimit
            /// occupy n+4 through n+9. Status, a two-byte short, needs only two-byte alignment, so
            /// it fits at n+10 with no gap. TgTilt_X then starts at n+12, a four-byte boundary,
            /// again with no padding.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool      AdmIntensityLow;
            [MarshalAs(UnmanagedType.U1)]
            public bool      AdmNoReading;
            [MarshalAs(UnmanagedType.U1)]
            public bool      AdmHWFail;
            [MarshalAs(UnmanagedType.U1)]
            public bool      AdmReferenceWarning;
            [MarshalAs(UnmanagedType.U1)]
            public bool      TGLevelX_OverLimit;
            [MarshalAs(UnmanagedType.U1)]
            public bool      TGLevelY_OverLimit;
            /// <summary>
            /// Status is a 16-bit short. Its placement at n+10 depends on the six flags before it
            /// staying one byte each.
            /// </summary>
            public short      Status;
            public float      TgTilt_X;
            public float      TgTilt_Y;
            public float      TgPos_AZ;
            public float      TgPos_EL;
            /// <summary>
            /// NormalVec_I, _J and _K are three separate floats rather than an F_VECTOR3. Their
            /// layout is identical, 12 contiguous bytes, but they are read field by field.
            /// </summary>
            public float      NormalVec_I;
            public float      NormalVec_J;
            public float      NormalVec_K;
            /// <summary>
            /// dpitch, dyaw and droll are stored in that order. The native side defines the order,
            /// not the names.
            /// </summary>
            public float      dpitch;
            public float      dyaw;
            public float      droll;
            public float      HzAngle;
            public float      VtAngle;
            public float      tgAirTemp;
            /// <summary>
            /// Nested structs are laid out inline, not by reference. D_VECTOR3 is 24 bytes of
            /// doubles with eight-byte alignment, so up to four padding bytes may be inserted after
            /// tgAirTemp to reach an eight-byte boundary. The doubles also make the whole
            /// REALTIME_INFO eight-byte aligned.
            /// </summary>
            public D_VECTOR3 Probe_Attitude;
            /// <summary>
            /// PhotoReading embeds a D_VECTOR4, 32 bytes. It follows Probe_Attitude with no padding
            /// because both are multiples of eight bytes.
            /// </summary>
            public D_VECTOR4 PhotoReading;
            public D_VECTOR3 ProbeTip_Position;
            /// <summary>
            /// IP_RTTip and ResetPosition are float vectors of 12 bytes each with four-byte
            /// alignment. Together they add 24 bytes after ProbeTip_Position.
            /// </summary>
            public F_VECTOR3 IP_RTTip;
            public F_VECTOR3 ResetPosition;
            /// <summary>
            /// A 64-bit integer must start on an eight-byte boundary, so padding may be inserted
            /// before ProbeTS depending on where the float fields above end. Changing the number of
            /// four-byte fields above it can add or remove those four bytes.
            /// </summary>
            public Int64      ProbeTS;
            /// <summary>
            /// wCmd and status_ind are four-byte ints. Despite the w prefix, wCmd is declared as
            /// int and marshals as 32 bits.
            /// </summary>
            public int        wCmd;
            public int        status_ind;
            public float      fEncRoll;
            public float      fEncYaw;
            public float      fCentroidX;
            public float      fCentroidY;
            /// <summary>
            /// Worked tail layout: suppose fCentroidY ends at offset k. Then sTriggerIP sits at k
            /// and sTriggerT3 at k+2. The three flags take k+4 through k+6, and one padding byte
            /// follows so the 16-bit usCamFrameCounter starts at k+8. The six status bytes then
            /// fill k+10 through k+15.
            /// </summary>
            public short      sTriggerIP;
            public short      sTriggerT3;
            [MarshalAs(UnmanagedType.U1)]
            public bool      bProbeTrigger;
            [MarshalAs(UnmanagedType.U1)]
            public bool      b_ValidTip;
            [MarshalAs(UnmanagedType.U1)]
            public bool      bIsLaserLockonIP;
            /// <summary>
            /// usCamFrameCounter is an unsigned 16-bit counter. Once it passes 65535 it can only
            /// wrap to 0, so callers comparing successive frames should allow for that.
            /// </summary>
            public UInt16     usCamFrameCounter;
            public byte       camStatus;
            public byte       auxStatus;
            public byte       pwrStatus;
            public byte       pciStatus;
            public byte       encStatus;
            /// <summary>
            /// This is the last field. The total size is rounded up to a multiple of eight because
            /// of the double and Int64 members, so trailing padding may follow. Marshal.SizeOf of
            /// REALTIME_INFO reports that full padded size.
            /// </summary>
            public byte       probeTip;
        }

        #region Extended Target
        /// <summary>
        /// Worked layout: JogMode sits at 0 and InPosition at 1. Two padding bytes follow, then
        /// Azimuth at 4 and Elevation at 8. ApplyOffset is at 12 and UseCompensated at 13, with two
        /// trailing padding bytes. That gives a total size of 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TARGET_EXTENDED
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool          JogMode;
            [MarshalAs(UnmanagedType.U1)]
            public bool          InPosition;
            public float          Azimuth;
            public float          Elevation;
            [MarshalAs(UnmanagedType.U1)]
            public bool          ApplyOffset;
            [MarshalAs(UnmanagedType.U1)]
            public bool          UseCompensated;
        }

        /// <summary>
        /// Carries the same kinds of values as TARGET_EXTENDED but in a different order. JogMode
        /// sits at 0 followed by three padding bytes, then Azimuth at 4 and Elevation at 8.
        /// InPosition is at 12 with three trailing padding bytes, for a size of 16. The two structs
        /// are not interchangeable in memory even though some field names match.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TARGET_JOG
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool          JogMode;
            public float          Azimuth;
            public float          Elevation;
            [MarshalAs(UnmanagedType.U1)]
            public bool          InPosition;
        }

        #endregion

        /// <summary>
        /// Two consecutive floats, level_x at 0 and level_y at 4, for a total of 8 bytes with no
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DUAL_LEVEL
        {
            public float level_x;
            public float level_y;
        }

        #region Vectors
        /// <summary>
        /// The D_ vectors below are built only from doubles, eight bytes per component with no
        /// padding. D_VECTOR2 is therefore 16 bytes, D_VECTOR3 is 24 and D_VECTOR4 is 32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct D_VECTOR2 
        {
            public double x;
            public double y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct D_VECTOR3 
        {
            public double x;
            public double y;
            public double z;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct D_VECTOR4 
        {
            public double x;
            public double y;
            public double z;
            public double w;
        }

        /// <summary>
        /// Six doubles, 48 bytes. The three angle components follow the position in the order
        /// pitch, roll, yaw. Code that fills this struct must follow that order rather than any
        /// other rotation convention.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct D_VECTOR6 
        {
            public double x;
            public double y;
            public double z;
            public double pitch;
            public double roll;
            public double yaw;
        }

        /// <summary>
        /// Six doubles at offsets 0 through 40 are followed by two 32-bit unsigned integers. The
        /// struct holds 56 bytes of data, already a multiple of its eight-byte alignment, so there
        /// is no trailing padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct D_VECTOR8 
        {
            public double x;
            public double y;
            public double z;              
            public double a;
            public double b;
            public double c;
            /// <summary>
            /// TCKTS sits at offset 48 and IPTS at 52. As uints, both wrap to 0 after 4294967295.
            /// </summary>
            public uint TCKTS;
            public uint IPTS;
        }

        /// <summary>
        /// Worked layout: the eight one-byte fields fill offsets 0 through 7. ELDiff then lands at
        /// 8 and AZDiff at 12 without padding, for a total of 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ENC_VECTOR
        {
           /// <summary>
           /// The raw values are bytes, so each reading is limited to 0 through 255. Sine and
           /// cosine alternate for each elevation and azimuth channel.
           /// </summary>
           public byte ElR1Sine;
           public byte ElR1Cos;
           public byte ElR2Sine;
           public byte ElR2Cos;
           public byte AzR1Sine;
           public byte AzR1Cos;
           public byte AzR2Sine;
           public byte AzR2Cos;
           /// <summary>
           /// The two floats follow the eight byte fields directly, because offset 8 is already
           /// four-byte aligned.
           /// </summary>
           public float ELDiff; 
           public float AZDiff;
        }

        /// <summary>
        /// Four floats, 16 bytes. The two intensity components come first and the two distance
        /// components second.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct F_PHOTO4 
        {
            public float Intensity_x;
            public float Intensity_y;
            public float Distance_x;
            public float Distance_y;
        }

        /// <summary>
        /// The F_ vectors use four-byte floats and the I_ vectors use four-byte ints. Both pack
        /// with no padding, so each is four times its component count in bytes, for example 12 for
        /// F_VECTOR3 and 16 for I_VECTOR4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct F_VECTOR2 
        {
            public float x;
            public float y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct F_VECTOR3 
        {
            public float x;
            public float y;
            public float z;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct F_VECTOR4 
        {
            public float x;
            public float y;
            public float z;
            public float w;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct I_VECTOR2 
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct I_VECTOR3 
        {
            public int x;
            public int y;
            public int z;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct I_VECTOR4 
        {
            public int x;
            public int y;
            public int z;
            public int w;
        }

        #endregion

        #region Task Results 

        #region TASK RESULT

        /// <summary>
        /// Worked layout: dwSize is at 0, iTaskID at 4 and bSuccess at 8, followed by three padding
        /// bytes. iErrorCode is at 12, iResult1 at 16 and iResult2 at 20. The embedded fv3 takes 24
        /// through 35, so the struct is 36 bytes with four-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TASK_RESULT
        {
            public UInt32 dwSize;
            public Int32  iTaskID;
            [MarshalAs(UnmanagedType.U1)]
            public bool bSuccess;
            /// <summary>
            /// iErrorCode is a signed 32-bit value, while ErrorInfo is keyed by ushort, so looking
            /// it up needs a cast. For example, a value of 352 cast to ushort is 352, which finds
            /// the timed-out message. An unchecked cast of -1 yields 65535, which has no entry, so
            /// use TryGetValue rather than the indexer, which throws KeyNotFoundException.
            /// </summary>
            public Int32  iErrorCode;
            public Int32  iResult1;
            public Int32  iResult2;
            /// <summary>
            /// fv3 embeds an F_VECTOR3 inline at offset 24. Its 12 bytes end the struct exactly on
            /// a four-byte boundary.
            /// </summary>
            public F_VECTOR3 fv3;
        }

        #endregion

        #endregion Task Results 

        #endregion Structures Datatype

        #region Error Code

        /// <summary>
        /// Result codes are ushort constants, and 0 alone means success. The values are grouped
        /// loosely by subsystem and leave gaps, so ranges cannot be treated as complete. Every
        /// constant used as a key in ErrorInfo must be unique. The collection initializer calls
        /// Add, which throws on a duplicate key, and that failure makes the type initializer of
        /// APIGeneric throw on first use.
        /// </summary>
        public const ushort API_ERROR_SUCCESS                            =    0;
        public const ushort API_ERROR_NODEVICE_DETECTED                  =    1;
        public const ushort API_ERROR_USERCANCEL_CONNECTION              =    2;
        /// <summary>
        /// The numbering jumps from 2 to 6 and then to 10. A value missing from this list is simply
        /// not a known code.
        /// </summary>
        public const ushort API_ERROR_FXN_NOTIMPLEMENTED                 =    6;

        public const ushort API_ERROR_INSUFFICIENT_MEMORY                =   10;
        public const ushort API_ERROR_INVALIDPARAMETERS                  =   20;
        public const ushort API_ERROR_INVALID_POINTER                    =   25;
        public const ushort API_ERROR_DATASAMPLER_NOTRUNNING             =   26;

        public const ushort API_ERROR_NOTIN_TRACKINGMODE                 =   30;
        public const ushort API_ERROR_DISTANCE_ERROR                     =   31;
        public const ushort API_ERROR_QVC_REPEATABILITY_ERROR            =   33;
        public const ushort API_ERROR_QVC_NOTRUN                         =   34;

        public const ushort API_ERROR_OTHERMEASURE_ONGOING               =   45;
        /// <summary>
        /// API_ERROR_NOIPSTS uses 250, the only code between 100 and 300. It covers both accessory
        /// types together.
        /// </summary>
        public const ushort API_ERROR_NOIPSTS                            =  250;

        public const ushort API_ERROR_TRACKERPRMFILENOTEXIST             =  301;
        public const ushort API_ERROR_TRACKERPRMFILEWRONGFORMAT          =  302;

        public const ushort API_ERROR_TRACKERPRMFILENOTREAD              =  304;
        /// <summary>
        /// The 3xx block covers parameter files, transfer of those files, and connection state.
        /// Codes 321 through 327 all relate to moving files to and from the tracker.
        /// </summary>
        public const ushort API_ERROR_TRACKER_NOT_INITIALIZED            =  310;

        public const ushort API_ERROR_FTPLOGIN_FAILED                    =  321;
        public const ushort API_ERROR_DOWNLOAD_PRM_FAILED                =  322;
        public const ushort API_ERROR_UPLOAD_PRM_FAILED                  =  323;
        public const ushort API_ERROR_DOWNLOAD_INI_FILE_FAILED           =  325;
        public const ushort API_ERROR_LOCAL_FOLDER_NOT_EXIST             =  326;
        public const ushort API_ERROR_UPDATE_PRM_FAILED			         =  327;

        public const ushort API_ERROR_CONNECTING                         =  332;

        public const ushort API_ERROR_TIMEOUT                            =  352;
        public const ushort API_ERROR_ALREADY_CONNECTED                  =  353;
        /// <summary>
        /// API_ERROR_BINDFAILED, API_ERROR_OBJECTFAILED and API_ERROR_NORESPONSE share the same
        /// message text in ErrorInfo. Callers that need to tell them apart must compare the numeric
        /// code, not the string.
        /// </summary>
        public const ushort API_ERROR_BINDFAILED                         =  354;
        public const ushort API_ERROR_OBJECTFAILED                       =  355;
        public const ushort API_ERROR_PING_FAILED                        =  356;
        public const ushort API_ERROR_NORESPONSE                         =  357;
        public const ushort API_ERROR_INDEXSEARCH_FAILED                 =  358;
        public const ushort API_ERROR_OTHERTASK_ONGOING                  =  359;
        public const ushort API_ERROR_SYSTEMPARAM_NOT_INITIALIZED        =  360;
        public const ushort API_ERROR_NOPROCEDURE_ABORT                  =  361;
        public const ushort API_ERROR_IPROBE_CALIBRATION_ONGOING         =  364;

        public const ushort API_ERROR_HOME_FAIL                          =  369;
        public const ushort API_ERROR_NO_SMR                             =  370;
        public const ushort API_ERROR_JOG_TIMEOUT                        =  371;
        /// <summary>
        /// Codes 372 to 379 come in pairs: positive then negative range, first azimuth and
        /// elevation for the tracker, then for STS. Nothing in this file derives one from another,
        /// so each is matched by its literal value.
        /// </summary>
        public const ushort API_ERROR_AZ_OUTOF_POSRANGE                  =  372;
        public const ushort API_ERROR_AZ_OUTOF_NEGRANGE                  =  373;
        public const ushort API_ERROR_EL_OUTOF_POSRANGE                  =  374;
        public const ushort API_ERROR_EL_OUTOF_NEGRANGE                  =  375;
        public const ushort API_ERROR_STSAZ_OUTOF_POSRANGE               =  376;
        public const ushort API_ERROR_STSAZ_OUTOF_NEGRANGE               =  377;
        public const ushort API_ERROR_STSEL_OUTOF_POSRANGE               =  378;
        public const ushort API_ERROR_STSEL_OUTOF_NEGRANGE               =  379;

        /// <summary>
        /// The environmental setpoint codes run low then high for pressure, temperature and
        /// humidity, 381 through 386.
        /// </summary>
        public const ushort API_ERROR_SETPOINT_AIRPRESSURE_LOW           =  381;
        public const ushort API_ERROR_SETPOINT_AIRPRESSURE_HIGH          =  382;  
        public const ushort API_ERROR_SETPOINT_AIRTEMPERATURE_LOW        =  383;
        public const ushort API_ERROR_SETPOINT_AIRTEMPERATURE_HIGH       =  384;
        public const ushort API_ERROR_SETPOINT_AIRHUMIDITY_LOW           =  385;
        public const ushort API_ERROR_SETPOINT_AIRHUMIDITY_HIGH          =  386;

        public const ushort API_ERROR_TGSEARCH_TIMEOUT                   =  400;

        /// <summary>
        /// Codes 404 through 411 belong to ADM search and operation. The value 410 is not assigned.
        /// </summary>
        public const ushort API_ERROR_ADMSEARCH_NONSTATIC                =  404;
        public const ushort API_ERROR_ADMSEARCH_NONTRACK                 =  405;
        public const ushort API_ERROR_ADM_NEGTIVE_DISTANCE               =  406;
        public const ushort API_ERROR_ADM_LOW_INTENSITY                  =  407;
        public const ushort API_ERROR_ADMSEARCH_TIMEOUT                  =  408;
        public const ushort API_ERROR_ADMISCAN_OUTBAND                   =  409;
        public const ushort API_ERROR_ADMAUTOSET_ONGOING                 =  411;

        public const ushort API_ERROR_LEVELX_OUTOFRANGE                  =  430;
        public const ushort API_ERROR_WARMUP                             =  441;
        public const ushort API_ERROR_INTENSITYLOW                       =  442;
        public const ushort API_ERROR_REHOMEFAILED                       =  443;

        public const ushort API_ERROR_LEDMANNOTINITIALIZED               =  460;     
        /// <summary>
        /// Codes 470 to 489 cover data collection setup and running. 481 to 486 each mark one
        /// failed setup step, in the order init, create, trigger, channel, point count, start.
        /// </summary>
        public const ushort API_ERROR_NODATACHANNELDEFINED               =  470;
        public const ushort API_ERROR_NODATASIZEDEFINED                  =  471;
        public const ushort API_ERROR_OTHERDATACOLLECTIONRUNNING         =  472;
        public const ushort API_ERROR_DATASIZEOUTOFRANGE                 =  473;

        public const ushort API_ERROR_UNKNOWNDATACOLLECTIONMODE          =  474;
        public const ushort API_ERROR_DATACOL_INCOMPLETE_INIT            =  475;
        public const ushort API_ERROR_NODATACOLLECTIONPROCESS            =  476;
        /// <summary>
        /// API_ERROR_TRIGGERED (477) reports that a trigger has already happened for the current
        /// collection, not a general failure.
        /// </summary>
        public const ushort API_ERROR_TRIGGERED                          =  477;

        public const ushort API_ERROR_SIMINITFAILED                      =  481;
        public const ushort API_ERROR_SIMCREATEFAILED                    =  482;
        public const ushort API_ERROR_SIMTRIGSETUPFAILED                 =  483;
        public const ushort API_ERROR_SIMCHANNELSELFAILED                =  484;
        public const ushort API_ERROR_SIMSETPTNUMFAILED                  =  485;
        public const ushort API_ERROR_SIMSTARTFAILED                     =  486;

        public const ushort API_ERROR_DATACOLLECTIONINITFAILED           =  487;
        public const ushort API_ERROR_NOABORTINFIFO                      =  489;

        /// <summary>
        /// Codes 510 to 522 relate to accessory measurement and calibration. 514 and 520 are
        /// unassigned.
        /// </summary>
        public const ushort API_ERROR_IPMEASURE_OUTOFBAND                =  510;
        public const ushort API_ERROR_IPOFFSET_OUTOFRANGE                =  511;
        public const ushort API_ERROR_IPPRMFILE_NOTFOUND                 =  512;
        public const ushort API_ERROR_IPPRMFILE_WRONGFORMAT              =  513;
        public const ushort API_ERROR_NOIPDETECTED                       =  515;
        public const ushort API_ERROR_IPPRMNOTREAD                       =  516;

        public const ushort API_ERROR_IPNOTSTABLE_OFFSETCAL              =  517;
        public const ushort API_ERROR_IP_DATERATE_SLOW                   =  518;
        public const ushort API_ERROR_NOTTRACKINGIN_IP                   =  519;

        public const ushort API_ERROR_IPGLB_RULEDOPTIMIZATIONFAIL        =  521;
        public const ushort API_ERROR_IPGLB_ACCURACYCHECKFAIL            =  522;

        public const ushort API_ERROR_ISCANNER_SCANREADY_FAILED          =  541;
        public const ushort API_ERROR_ISCANNER_NOTDETECTED               =  542;

        /// <summary>
        /// The 550s cover STS parameter files and detection. Their numbers do not follow the same
        /// order as the matching accessory codes in the 510s.
        /// </summary>
        public const ushort API_ERROR_STSPRMFILE_NOTFOUND                =  550;
        public const ushort API_ERROR_STSPRMFILE_NOTREAD                 =  551;
        public const ushort API_ERROR_NOSTS_DETECTED                     =  552;
        public const ushort API_ERROR_STSPRMFILE_WRONGFORMAT             =  553;
        public const ushort API_ERROR_NOTTRACKINGIN_STS                  =  554;

        public const ushort API_ERROR_OPENCAMERA_FAILED                  =  561;
        public const ushort API_ERROR_OPENCAMERA_PRMFILE_NOTFOUND        =  562;

        public const ushort API_ERROR_ISCAN_PRMFILE_NOTFOUND             =  570;
        public const ushort API_ERROR_ISCAN_PRMFILE_FORMATWRONG          =  571;

        public const ushort API_ERROR_SIGMAMEASURE_NOTDONE               =  580;
        public const ushort API_ERROR_SIGMAMEASURE_NODATA                =  581;
        public const ushort API_ERROR_SIGMAMEASURE_DATAINVALID           =  582;
        public const ushort API_ERROR_NOTMEASURED                        =  583;

        /// <summary>
        /// Virtual-level codes 669 and 681 stand apart from their neighbours. 681 is returned when
        /// virtual level is explicitly switched off through applyVirtualLevel, rather than when it
        /// has not been done.
        /// </summary>
        public const ushort API_ERROR_VIRTUALLEVEL_NOTFOUND              =  669;
        public const ushort API_ERROR_VIRTUALLEVEL_DISABLED              =  681;

        public const ushort API_ERROR_STARTTTL_FAILED                    =  701;
        public const ushort API_ERROR_STOPTTL_FAILED                     =  702;
        public const ushort API_ERROR_IPROBE_INDEXSEARCH_NOT_COMPLETE    =  706;

        /// <summary>
        /// The 8xx block mixes feature, mode and state checks. It also contains completion codes
        /// for Innovo modes, so not every value at or above 800 is an error.
        /// </summary>
        public const ushort API_ERROR_DATA_MASK_INCORRECT                =  802;
        public const ushort API_ERROR_SET_RESET_T4_DIAGNOSTIC            =  803;

        /// <summary>
        /// API_ERROR_FUNCTION_DEPRECATED and API_ERROR_RESERVED_FUNCTION (812) both mean the call
        /// is not usable. API_ERROR_FXN_NOTIMPLEMENTED (6) and API_ERROR_FEATURE_NOT_SUPPORTED
        /// (816) cover related cases.
        /// </summary>
        public const ushort API_ERROR_FUNCTION_DEPRECATED                =  805;
        public const ushort API_ERROR_INNOVO_CAMERA_NOT_PRESENT          =  806;
        public const ushort API_ERROR_SERVO_OFF                          =  808;
        public const ushort API_ERROR_DATA_COLLECTION_MODE_UNSUPPORTED   =  809;

        public const ushort API_ERROR_IPROBE_NOT_IN_IPMEASUREMODE        =  811;
        public const ushort API_ERROR_RESERVED_FUNCTION                  =  812;

        public const ushort API_ERROR_IPOFFSET_VERIFY                    =  813;
        public const ushort API_ERROR_IPTIP_INFIELDCAL                   =  814;

        public const ushort API_ERROR_IPTIPOFFSETCAL_NOTDONE             =  815;

        public const ushort API_ERROR_FEATURE_NOT_SUPPORTED              =  816;

        public const ushort API_ERROR_FUNCTION_RUNNING                   =  817;

        public const ushort API_ERROR_SYSTEM_NEVER_HOMED                 =  819;
        public const ushort API_ERROR_HOME_FAILED_DURING_VIRTUAL_LEVEL   =  820;

        // Innovo
        public const ushort API_ERROR_INNOVO_TEACHING_PLAN_NO_EXIST      =  821;
        /// <summary>
        /// The Innovo teaching codes 821, 822, 825 and 826 skip 823 and 824, which are taken by
        /// completion codes declared further down. Any new code in this range must avoid all four.
        /// </summary>
        public const ushort API_ERROR_INNOVO_TEACHING_ERROR              =  822;
        public const ushort API_ERROR_INNOVO_LOADING_TEACHING_PLAN       =  825;
        public const ushort API_ERROR_INNOVO_TEACHING_ITER               =  826;
        public const ushort API_ERROR_IVISION_MODE_NEEDS_CURRENT_IVISION_APP = 827;
        public const ushort API_ERROR_IPROBE_TIP_NOT_DEFINED             =  828;
        public const ushort API_ERROR_FAILED_RESPONSE_FOR_COMMAND        =  829;
        public const ushort API_ERROR_PARTID_STEPID_NOT_SET              =  830;
        public const ushort API_ERROR_INNOVO_TEACHFILE_PARSE_ERROR       =  831;

        /// <summary>
        /// 832 is the only code for a user-interface window, the accessory wireless strength
        /// indicator.
        /// </summary>
        public const ushort API_ERROR_UNABLETO_OPEN_WIRELESS_STRENGTH_INDICATOE_DIALOG	=  832;

        public const ushort API_ERROR_IVISIONDLG_NOT_OPEN                =  833;
        public const ushort API_ERROR_MEASURE_NOT_FINISHED               =  834;
        /// <summary>
        /// 835 is the highest error code here. It is distinct from API_ERROR_TGSEARCH_TIMEOUT
        /// (400): it reports that the search exhausted its radius rather than its time.
        /// </summary>
        public const ushort API_ERROR_TGSEARCH_RADIUS_LIMIT_REACHED      =  835;

        /// <summary>
        /// API_INNOVO_TEACH2DRIVE_DONE and API_INNOVO_TEACHING_DONE report that a mode has
        /// finished. They reuse the API_ error numbering and sit inside the 8xx range between 822
        /// and 825, so a non-zero result is not always a failure. Check these values before
        /// treating a code as an error.
        /// </summary>
        public const ushort API_INNOVO_TEACH2DRIVE_DONE                  =  823;
        public const ushort API_INNOVO_TEACHING_DONE                     =  824;

        /// <summary>
        /// 818 falls between API_ERROR_FUNCTION_RUNNING (817) and API_ERROR_SYSTEM_NEVER_HOMED
        /// (819). Like the two codes above, it signals completion of a multi-target run, and
        /// ErrorInfo gives it a completion message rather than an error message.
        /// </summary>
        public const ushort API_INNOVO_MULTISMR_DONE                     =  818;
            
        /// <summary>
        /// Contains the error message associated with each API_ERROR
        /// </summary>
        public static readonly Dictionary<ushort, string> ErrorInfo = new Dictionary<ushort, string>() {
            {API_ERROR_SUCCESS,                      "Returned when the function succeeds. " },
            {API_ERROR_NODEVICE_DETECTED,            "Returned when there is no laser tracker connected or detected by the software. " },
            {API_ERROR_USERCANCEL_CONNECTION,        "Returned when the user cancel the connection while connecting. " },
            {API_ERROR_FXN_NOTIMPLEMENTED,         "Returned when the function is being called that is not supported by the laser tracker. " },
            {API_ERROR_INSUFFICIENT_MEMORY,          "Returned when the requested operation cannot be complete due to insufficient memory. " },
            {API_ERROR_INVALIDPARAMETERS,            "Returned when the parameters to a function is not valid. " },
            {API_ERROR_INVALID_POINTER,              "Returned when the pointer parameter to a function is invalid. " },
            {API_ERROR_DATASAMPLER_NOTRUNNING,       "Returned in case of data sampler not running and failed to get real time data. " },
            {API_ERROR_NOTIN_TRACKINGMODE,           "Returned when tracker is not tracking the target. " },
            {API_ERROR_DISTANCE_ERROR,               "Returned when there is a distance error and trying to measure. " },
            {API_ERROR_QVC_REPEATABILITY_ERROR,      "Returned when API Laser Tracker QVC repeatability is not within specified limits. " },
            {API_ERROR_QVC_NOTRUN,                   "Returned when API Laser Tracker QVC operation is not running. " },
            {API_ERROR_OTHERMEASURE_ONGOING,         "Returned when other measurement is ongoing. " },
            {API_ERROR_NOIPSTS,                      "Returned when iProbe / STS is not connected. " },

            {API_ERROR_TRACKERPRMFILENOTEXIST,       "Returned when the tracker .prm file not exits or cannot download due to firewall issues. " },
            {API_ERROR_TRACKERPRMFILEWRONGFORMAT,    "Returned when .prm file format is wrong. " },

            {API_ERROR_TRACKERPRMFILENOTREAD,        "Returned when API Laser Tracker PRM file cannot be read. Either the format is wrong or the file is empty. " },
            {API_ERROR_TRACKER_NOT_INITIALIZED,      "Returned when API Laser tracker has not been initialized correctly. " },

            {API_ERROR_FTPLOGIN_FAILED,              "Returned when FTP connection to API Laser Tracker has failed. " },
            {API_ERROR_DOWNLOAD_PRM_FAILED,          "Returned when FTP connection to API Laser Tracker has failed and cannot dowload the .prm file. " },
            {API_ERROR_UPLOAD_PRM_FAILED,            "Returned when the FTP connection to API Laser Tracker has failed and cannot upload the .prm file. " },
            {API_ERROR_DOWNLOAD_INI_FILE_FAILED,     "Returned when FTP connection to API Laser Tracker has failed and cannot dowload the .ini file. " },
            {API_ERROR_LOCAL_FOLDER_NOT_EXIST,       "Returned when API Laser Tracker Application installation directory may have an unidentified folder called 'bak'. Delete it and retry your operation. " },
            {API_ERROR_UPDATE_PRM_FAILED,            "Returned when the FTP connection to API Laser Tracker has failed and cannot upload the .prm file. " },   
            {API_ERROR_CONNECTING,                   "Returned when the API Laser tracker is still in the process of connecting and tried to connect again. " },

            {API_ERROR_TIMEOUT,                      "Returned when the API Laser tracker operation has timed out. "},
            {API_ERROR_ALREADY_CONNECTED,            "Returned when the device is already connected and tried to connect again. "},
            {API_ERROR_BINDFAILED,                   "Returned when failed to connect to the laser tracker. "},
            {API_ERROR_OBJECTFAILED,                 "Returned when failed to connect to the laser tracker. "},
            {API_ERROR_PING_FAILED,                  "Returned when pinging the tracker failed. "},
            {API_ERROR_NORESPONSE,                   "Returned when failed to connect to the laser tracker. "},
            {API_ERROR_INDEXSEARCH_FAILED,           "Returned when index search is failed. May be servo is OFF. "},
            {API_ERROR_OTHERTASK_ONGOING,            "Returned when other task or procedure is in progress. "},
            {API_ERROR_SYSTEMPARAM_NOT_INITIALIZED,  "Returned when system parameters are not initialized. "},
            {API_ERROR_NOPROCEDURE_ABORT,            "Returned when there is no procedure running to abort. "},
            {API_ERROR_IPROBE_CALIBRATION_ONGOING,   "Returned if Probe Calibration is in progress. "},

            {API_ERROR_HOME_FAIL,                    "Returned when the tracker failed to complete the homing procedure. "},
            {API_ERROR_NO_SMR,                       "Returned when there is no SMR at home position. "},
            {API_ERROR_JOG_TIMEOUT,                  "Returned when jogging operation has timed out. "},
            {API_ERROR_AZ_OUTOF_POSRANGE,            "Returned when the tracker AZ specified for jogging is out of positive range. "},
            {API_ERROR_AZ_OUTOF_NEGRANGE,            "Returned when the tracker AZ specified for jogging is out of negative range. "},
            {API_ERROR_EL_OUTOF_POSRANGE,            "Returned when the tracker EL specified for jogging is out of positive range. "},
            {API_ERROR_EL_OUTOF_NEGRANGE,            "Returned when the tracker EL specified for jogging is out of negative range. "},
            {API_ERROR_STSAZ_OUTOF_POSRANGE,         "Returned when the STS AZ specified for jogging is out of positive range. "},
            {API_ERROR_STSAZ_OUTOF_NEGRANGE,         "Returned when the STS AZ specified for jogging is out of negative range. "},
            {API_ERROR_STSEL_OUTOF_POSRANGE,         "Returned when the STS EL specified for jogging is out of positive range. "},
            {API_ERROR_STSEL_OUTOF_NEGRANGE,         "Returned when the STS EL specified for jogging is out of negative range. "},

            {API_ERROR_SETPOINT_AIRPRESSURE_LOW,     "Returned when the air pressure set is below permissible range. "},
            {API_ERROR_SETPOINT_AIRPRESSURE_HIGH,    "Returned when the air pressure set is above the permissible range. "},  
            {API_ERROR_SETPOINT_AIRTEMPERATURE_LOW,  "Returned when the air temperature set is below permissible range. "},
            {API_ERROR_SETPOINT_AIRTEMPERATURE_HIGH, "Returned when the air temperature set is above the permissible range. "},
            {API_ERROR_SETPOINT_AIRHUMIDITY_LOW,     "Returned when the air humidity set is below permissible range. "},
            {API_ERROR_SETPOINT_AIRHUMIDITY_HIGH,    "Returned when the air humidity set is above the permissible range. "},

            {API_ERROR_TGSEARCH_TIMEOUT,             "Returned when the tracker target search operation is timed out. "},

            {API_ERROR_ADMSEARCH_NONSTATIC,          "Returned when the target is moving during the ADM search. "},
            {API_ERROR_ADMSEARCH_NONTRACK,           "Returned when the target is not tracking during ADM search. "},
            {API_ERROR_ADM_NEGTIVE_DISTANCE,         "Returned when ADM distance goes negative during ADM search. "},
            {API_ERROR_ADM_LOW_INTENSITY,            "Returned when ADM intensity is below the minimum limit while tracking the target or during homing procedure. "},
            {API_ERROR_ADMSEARCH_TIMEOUT,            "Returned when ADM Search has timed out. "},
            {API_ERROR_ADMISCAN_OUTBAND,             "Returned when ADM distance is not within the tolerable range during homing procedure. "},
            {API_ERROR_ADMAUTOSET_ONGOING,           "Returned when the ADM Autoset is on-going. "},

            {API_ERROR_LEVELX_OUTOFRANGE,            "Returned when the Level in X direction is out of range. "},
            {API_ERROR_WARMUP,                       "Returned when tracker is still in warmp-up phase. Check REALTIME_INFO::Warm_Up_Time. "},
            {API_ERROR_INTENSITYLOW,                 "Returned when the laser intensity is low and cannot track the target. "},
            {API_ERROR_REHOMEFAILED,                 "Returned when the tracker remote home failed. "},

            {API_ERROR_LEDMANNOTINITIALIZED,         "Returned when the LED Manager not initialized. "},

            {API_ERROR_NODATACHANNELDEFINED,         "Returned when no channel is selected for data collection. "},
            {API_ERROR_NODATASIZEDEFINED,            "Returned when zero data size is defined for data collection. "},
            {API_ERROR_OTHERDATACOLLECTIONRUNNING,   "Returned when other data collection procedure is ongoing. "},
            {API_ERROR_DATASIZEOUTOFRANGE,           "Returned when data size defined for data collection is out of range. "},

            {API_ERROR_UNKNOWNDATACOLLECTIONMODE,    "Data collection mode is not supported / not known. "},
            {API_ERROR_DATACOL_INCOMPLETE_INIT,      "Data collection initialization is not finished. "},
            {API_ERROR_NODATACOLLECTIONPROCESS,      "No tracker data collection process in process. "},
            {API_ERROR_TRIGGERED,                    "API Laser Tracker has already triggered for data collection. "},

            {API_ERROR_SIMINITFAILED,                "Returned if data collection could not be initialised. "},
            {API_ERROR_SIMCREATEFAILED,              "Returned if data collection task could not be set. "},
            {API_ERROR_SIMTRIGSETUPFAILED,           "Returned if data collection trigger could not be set. "},
            {API_ERROR_SIMCHANNELSELFAILED,          "returned if setting data collection task channel has failed. "},
            {API_ERROR_SIMSETPTNUMFAILED,            "Returned when setting point number in data collection has failed. "},
            {API_ERROR_SIMSTARTFAILED,               "Returned when starting sim task has failed. "},

            {API_ERROR_DATACOLLECTIONINITFAILED,     "Returned when data collection couldnt start due to internal exception. "},
            {API_ERROR_NOABORTINFIFO,                "Returned if FIFO data collection process couldn't be aborted. "},

            {API_ERROR_IPMEASURE_OUTOFBAND,          "Returned if Accessory measurement is out of deviation band. "},
            {API_ERROR_IPOFFSET_OUTOFRANGE,          "Returned if Accessory tip offset is out of range. "},
            {API_ERROR_IPPRMFILE_NOTFOUND,           "Returned when Probe prm file is not found in the application directory or user chose wrong PRM when asked by SDK. "},
            {API_ERROR_IPPRMFILE_WRONGFORMAT,        "Returned if Probe PRM file format is wrong or corrupted. "},
            {API_ERROR_NOIPDETECTED,                 "Returned if Probe or scanner was not detected by SDK during connection. "},
            {API_ERROR_IPPRMNOTREAD,                 "Returned if Probe PRM file was not parsed correctly. "},

            {API_ERROR_IPNOTSTABLE_OFFSETCAL,        "Returned if Accessory moved too much during offset calibration. "},
            {API_ERROR_IP_DATERATE_SLOW,             "Returned if Accessory data rate is too slow during offset calibration. "},
            {API_ERROR_NOTTRACKINGIN_IP,             "Returned if Tracker is not tracking accessory. "},

            {API_ERROR_IPGLB_RULEDOPTIMIZATIONFAIL,  "Returned if Accessory's ruled optimizition failed. "},
            {API_ERROR_IPGLB_ACCURACYCHECKFAIL,      "Returned if Accessory's accuracy check failed. "},

            {API_ERROR_ISCANNER_SCANREADY_FAILED,    "Returned if iScan is not ready for scanning. "},
            {API_ERROR_ISCANNER_NOTDETECTED,         "Returned if iScan is not detected by SDK during connection. "},
     
            {API_ERROR_STSPRMFILE_NOTFOUND,          "Returned when STS prm file is not found in the application directory or user chose wrong PRM when asked by SDK. "},
            {API_ERROR_STSPRMFILE_NOTREAD,           "Returned if STS PRM file was not parsed correctly. "},
            {API_ERROR_NOSTS_DETECTED,               "Returned when STS specific functions are called but STS was not detected by SDK during connection process. "},
            {API_ERROR_STSPRMFILE_WRONGFORMAT,       "Returned if STS PRM file format is wrong or corrupted. "},
            {API_ERROR_NOTTRACKINGIN_STS,            "API_ERROR_NOTTRACKINGIN_STS"},
        
            {API_ERROR_OPENCAMERA_FAILED,            "Returned if camera could not be started in old versions of trackers with side mounted camera. "},
            {API_ERROR_OPENCAMERA_PRMFILE_NOTFOUND,  "Returned if camera prm file is not found for old versions of trackers with side mounted camera. "},
        
            {API_ERROR_ISCAN_PRMFILE_NOTFOUND,       "Returned if iScan PRM file is not present in the application directory. "},
            {API_ERROR_ISCAN_PRMFILE_FORMATWRONG,    "Returned if iScan PRM file format is wrong or corrupted. "},
  
            {API_ERROR_SIGMAMEASURE_NOTDONE,         "Returned if sigma measurement could not be started. "},
            {API_ERROR_SIGMAMEASURE_NODATA,          "Returned if no data is collected. "},
            {API_ERROR_SIGMAMEASURE_DATAINVALID,     "Returned if data was collected before clearing path and distance error or average data is wrong. "},
            {API_ERROR_NOTMEASURED,                  "Returned if STS dynamic measurement could not start. "},

            {API_ERROR_VIRTUALLEVEL_NOTFOUND,        "Returned if Virtual Level has not been performed before using any accessory. "},
            {API_ERROR_VIRTUALLEVEL_DISABLED,        "Returned when applyVirtualLevel() is called with first input parameter as false. "},

            {API_ERROR_STARTTTL_FAILED,              "Returned when TTL mode cannot start. "},
            {API_ERROR_STOPTTL_FAILED,               "Returned when TTL mode cannot stop..  "},
            {API_ERROR_IPROBE_INDEXSEARCH_NOT_COMPLETE,           "Returned when accessory encoder index search is not finished before starting any kind of accessory measurement. "},      


            {API_ERROR_DATA_MASK_INCORRECT,          "Data mask(TCKDATAMASK) are set incorrectly when calling TrackerCapturingOperation(). "},
            {API_ERROR_SET_RESET_T4_DIAGNOSTIC,      "Controller cannot send Diagnostic packets to the SDK. "},      
       
            {API_ERROR_FUNCTION_DEPRECATED,          "The function or feature is no more supported by the SDK. "},
            {API_ERROR_INNOVO_CAMERA_NOT_PRESENT,    "Tracker doesn't have iVision or doesn't support camera mode. "},
            {API_ERROR_SERVO_OFF,                    "Cannot start iVision because the Tracker servo has been turned off. "},
            {API_ERROR_DATA_COLLECTION_MODE_UNSUPPORTED,  "Returned if current data collection mode is not supported. "},

            {API_ERROR_IPROBE_NOT_IN_IPMEASUREMODE,  "Cannot soft trigger(TriggerProbe()) a probe since the mode is different than APIDEVICE_IP_SINGLEMEAS or APIDEVICE_IP_INSPECT. "},
            {API_ERROR_RESERVED_FUNCTION,            "Returned when called function is reserved for future use and is not applicable as of now. "},

            {API_ERROR_IPOFFSET_VERIFY,     "Cannot start accessory tip offset verification. "},
            {API_ERROR_IPTIP_INFIELDCAL,    "Cannot start accessory in-field calibration. "},
            {API_ERROR_IPTIPOFFSETCAL_NOTDONE, "Accessory tip offset calibration is not successful. "},
            {API_ERROR_FEATURE_NOT_SUPPORTED, "This feature is not supported. " },
            {API_ERROR_FUNCTION_RUNNING, "This function is already running. " },

            {API_ERROR_SYSTEM_NEVER_HOMED, "You need to 'home' the API Laser Tracker! "},
            {API_ERROR_HOME_FAILED_DURING_VIRTUAL_LEVEL, "Homing operation failed during Virtual Level! "},

            {API_ERROR_INNOVO_TEACHING_PLAN_NO_EXIST,  "Teaching plan does not exist in the input directory. "},
            {API_ERROR_INNOVO_TEACHING_ERROR,          "Cannot start Innovo Teaching mode. "},
            {API_ERROR_INNOVO_LOADING_TEACHING_PLAN,   "Error in loading teaching plan in the teaching mode. "},
            {API_ERROR_INNOVO_TEACHING_ITER,           "Number of iterations in is incorrect. "},
            {API_ERROR_IVISION_MODE_NEEDS_CURRENT_IVISION_APP, "Current iVision application does not support this mode. "},
            {API_ERROR_IPROBE_TIP_NOT_DEFINED,         "This accessory tip is not defined. "},
            {API_ERROR_FAILED_RESPONSE_FOR_COMMAND,    "The application failed to get response from API Laser Tracker. "},
            {API_ERROR_PARTID_STEPID_NOT_SET,          "Part id or step id is not set or is invalid. Valid range is anything greater than 0. " },
            {API_ERROR_INNOVO_TEACHFILE_PARSE_ERROR,   "Ivision teach file parsing error (.json file in case of fast ivision) "},

            {API_ERROR_UNABLETO_OPEN_WIRELESS_STRENGTH_INDICATOE_DIALOG, "Error Opening the accessory wireless strength indicator window. " },
            
            {API_ERROR_IVISIONDLG_NOT_OPEN, "Error received when ivision dialog is not open and trying to do some operation related to it. " },
            {API_ERROR_MEASURE_NOT_FINISHED, "Error received when trying to get the transformation matrix when the current measurement is not finished. " },
            {API_ERROR_TGSEARCH_RADIUS_LIMIT_REACHED, "Error received when doing target search, search did not find SMR within the specified radius. " },

            {API_INNOVO_TEACH2DRIVE_DONE, "Innovo Teach2Drive mode has finished all targets. "},
            {API_INNOVO_TEACHING_DONE, "Innovo Teaching Mode Done. "},
            {API_INNOVO_MULTISMR_DONE, "Innovo Multi SMR mode has finished measuring all visible targets. " }
        };
        #endregion Error Code



    }
}
