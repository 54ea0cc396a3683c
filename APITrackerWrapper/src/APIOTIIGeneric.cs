/*
 * Declares, as nested value types, the memory layouts exchanged with a native tracker library,
 * plus a set of ushort status codes. These structs carry no StructLayout attribute, but C# structs
 * still default to sequential layout with natural alignment, so field order and field types are
 * the binary contract: reordering or retyping a field shifts every later offset. Small vector
 * types are embedded inline by the larger records REALTIME_INFO, TASK_RESULT and TCKDIAGDATA. The
 * nested types share names with the top-level structs in TrackerStructures.cs but are distinct
 * types, and inside this class the short names resolve to the nested ones.
 */
using System.Runtime.InteropServices;

namespace APITrackerWrapper
{
	/// <summary>
	/// Holds no state and no methods; every member is reached as APIOTIIGeneric.Name, and values of
	/// these nested types do not convert implicitly to the same-named top-level structs, so copying
	/// between them goes field by field.
	/// </summary>
	public class APIOTIIGeneric
	{
		/// <summary>
		/// Two floats, 8 bytes: level_x at offset 0, level_y at offset 4.
		/// </summary>
		public struct DUAL_LEVEL
		{
			public float level_x;
			public float level_y;
		}

		/// <summary>
		/// Two doubles, 16 bytes, with 8-byte alignment.
		/// </summary>
		public struct D_VECTOR2
		{
			public double x;

			public double y;
		}

		/// <summary>
		/// Three doubles, 24 bytes; REALTIME_INFO embeds this nested version for Probe_Attitude and
		/// ProbeTip_Position.
		/// </summary>
		public struct D_VECTOR3
		{
			public double x;

			public double y;

			public double z;
		}

		/// <summary>
		/// Four doubles, 32 bytes; REALTIME_INFO embeds it as PhotoReading.
		/// </summary>
		public struct D_VECTOR4
		{
			public double x;

			public double y;

			public double z;

			public double w;
		}

		/// <summary>
		/// Six doubles, 48 bytes, with the three angles following the three coordinates.
		/// </summary>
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
		/// Six doubles take offsets 0 to 47, then TCKTS sits at 48 and IPTS at 52, for 56 bytes in
		/// all, which is already a multiple of the 8-byte alignment.
		/// </summary>
		public struct D_VECTOR8
		{
			public double x;

			public double y;

			public double z;

			public double a;

			public double b;

			public double c;

			public uint TCKTS;

			public uint IPTS;
		}

		/// <summary>
		/// Eight single bytes fill offsets 0 to 7, so ELDiff lands at 8 and AZDiff at 12 with no
		/// padding, giving 16 bytes; moving a float ahead of the bytes would change that layout.
		/// </summary>
		public struct ENC_VECTOR
		{
			public byte ElR1Sine;

			public byte ElR1Cos;

			public byte ElR2Sine;

			public byte ElR2Cos;

			public byte AzR1Sine;

			public byte AzR1Cos;

			public byte AzR2Sine;

			public byte AzR2Cos;

			public float ELDiff;

			public float AZDiff;
		}

		/// <summary>
		/// Two uints, 8 bytes; no relation between the two counts is enforced here.
		/// </summary>
		public struct FIFO_INFO
		{
			public uint Captured_Points;

			public uint Retrieved_Points;
		}

		/// <summary>
		/// Same 8-byte layout as F_VECTOR2, but the fields are private, so managed code cannot read
		/// x or y and the values travel only as part of TCKDIAGDATA and TCKESSENTIALDATA.
		/// </summary>
		public struct FVECTOR2
		{
			private float x;

			private float y;
		}

		/// <summary>
		/// Private-field counterpart of F_VECTOR4, 16 bytes; used for several positions inside
		/// TCKESSENTIALDATA.
		/// </summary>
		public struct FVECTOR4
		{
			private float x;

			private float y;

			private float z;

			private float w;
		}

		/// <summary>
		/// Four floats, 16 bytes, in the order intensity x, intensity y, distance x, distance y.
		/// </summary>
		public struct F_PHOTO4
		{
			public float Intensity_x;

			public float Intensity_y;

			public float Distance_x;

			public float Distance_y;
		}

		public struct F_VECTOR2
		{
			public float x;

			public float y;
		}

		/// <summary>
		/// Three floats, 12 bytes with 4-byte alignment; used by IP_RTTip, ResetPosition and
		/// TASK_RESULT.fv3.
		/// </summary>
		public struct F_VECTOR3
		{
			public float x;

			public float y;

			public float z;
		}

		/// <summary>
		/// Four floats, 16 bytes; TCKDIAGDATA embeds it as EnvData.
		/// </summary>
		public struct F_VECTOR4
		{
			public float x;

			public float y;

			public float z;

			public float w;
		}

		/// <summary>
		/// Two ints, 8 bytes; TCKDIAGDATA embeds it as AQB.
		/// </summary>
		public struct I_VECTOR2
		{
			public int x;

			public int y;
		}

		public struct I_VECTOR3
		{
			public int x;

			public int y;

			public int z;
		}

		public struct I_VECTOR4
		{
			public int x;

			public int y;

			public int z;

			public int w;
		}

		/// <summary>
		/// All fields are private, so this record is only carried inside TCKESSENTIALDATA. Worked
		/// layout: six uints at 0 to 23, two floats at 24 and 28, two shorts at 32 and 34, eleven
		/// bytes at 36 to 46, one padding byte, sExpTime at 48, the next five shorts at 50 to 59,
		/// camFrameCounter at 60, and the end padded from 62 to 64.
		/// </summary>
		public struct IPROBE3_DATA
		{
			private uint sProbeTimeStamp;

			private uint sProbeTriggerCounter;

			private uint sT3TriggerCounter;

			private uint sIP2Delay;

			private uint dwRoll;

			private uint dwYaw;

			private float fCentroidX;

			private float fCentroidY;

			private short sIntensity;

			private short sLevel;

			private byte bEncoder;

			private byte bCamera;

			private byte bAuxillary;

			private byte bPower;

			private byte bButton;

			private byte bPICStatus;

			private byte bAQB1;

			private byte bAQB2;

			private byte bAQB3;

			private byte bAQB4;

			private byte bARMFWVersion;

			private short sExpTime;

			private short sPICFWVersion;

			private short sFPGA1Version;

			private short sFPGA2Version;

			private short sFPGA3Version;

			private short camFPGAVersion;

			private ushort camFrameCounter;
		}

		/// <summary>
		/// Because of the bool and array fields, this struct is not blittable, so the marshaller
		/// copies and converts it field by field rather than pinning it.
		/// </summary>
		public struct REALTIME_INFO
		{
			/// <summary>
			/// Each of these eight flags is marshalled as one byte, so together they occupy exactly
			/// 8 bytes before Operation_Mode; without U1, a bool would default to a 4-byte Win32
			/// BOOL.
			/// </summary>
			[MarshalAs(UnmanagedType.U1)]
			public bool Warm_Up_Time;

			[MarshalAs(UnmanagedType.U1)]
			public bool Laser_Path_Error;

			[MarshalAs(UnmanagedType.U1)]
			public bool Laser_Dist_Error;

			[MarshalAs(UnmanagedType.U1)]
			public bool External_Switch;

			[MarshalAs(UnmanagedType.U1)]
			public bool Filtering_Switch;

			[MarshalAs(UnmanagedType.U1)]
			public bool TrueIFM;

			[MarshalAs(UnmanagedType.U1)]
			public bool bWeather;

			[MarshalAs(UnmanagedType.U1)]
			public bool bFrontSight;

			public OPERATION_MODE Operation_Mode;

			public uint Time_Stamp;

			public float Laser_Intensity;

			public float Laser_Distance;

			public float Laser_Distance_Filter;

			public float Current_Position_AZ;

			public float Current_Position_EL;

			public float Current_Position_AZ_Filter;

			public float Current_Position_EL_Filter;

			public float Air_Temperature;

			public float Air_Pressure;

			public float Air_Humidity;

			public float Current_Position_X;

			public float Current_Position_Y;

			public float Current_Position_Z;

			public float Current_Position_X_Filter;

			public float Current_Position_Y_Filter;

			public float Current_Position_Z_Filter;

			public float Target_Velocity;

			public float Photo_X;

			public float Photo_Y;

			/// <summary>
			/// Marshalled inline as exactly four floats; when the struct is read back from native
			/// memory, the marshaller creates a 4-element array.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public float[] MatTemp;

			public float fUncalibratedDistance;

			public float Level_X;

			public float Level_Y;

			/// <summary>
			/// The two one-byte flags after Level_Y are followed by 2 padding bytes, so that
			/// ADM_Intensity stays 4-byte aligned.
			/// </summary>
			[MarshalAs(UnmanagedType.U1)]
			public bool LevelX_OverLimit;

			[MarshalAs(UnmanagedType.U1)]
			public bool LevelY_OverLimit;

			public float ADM_Intensity;

			public float ADM_Temp1;

			public float ADM_Temp2;

			public float ADM_Tube_Intensity;

			public float ADM_Tube_Temp;

			public float ADM_Distance;

			public int admstate;

			/// <summary>
			/// These six one-byte flags plus the 2-byte Status fill exactly 8 bytes after admstate,
			/// so TgTilt_X needs no padding.
			/// </summary>
			[MarshalAs(UnmanagedType.U1)]
			public bool AdmIntensityLow;

			[MarshalAs(UnmanagedType.U1)]
			public bool AdmNoReading;

			[MarshalAs(UnmanagedType.U1)]
			public bool AdmHWFail;

			[MarshalAs(UnmanagedType.U1)]
			public bool AdmReferenceWarning;

			[MarshalAs(UnmanagedType.U1)]
			public bool TGLevelX_OverLimit;

			[MarshalAs(UnmanagedType.U1)]
			public bool TGLevelY_OverLimit;

			public short Status;

			public float TgTilt_X;

			public float TgTilt_Y;

			public float TgPos_AZ;

			public float TgPos_EL;

			public float NormalVec_I;

			public float NormalVec_J;

			public float NormalVec_K;

			public float dpitch;

			public float dyaw;

			public float droll;

			public float HzAngle;

			public float VtAngle;

			public float tgAirTemp;

			/// <summary>
			/// The doubles in these nested structs, and ProbeTS below, raise this struct's
			/// alignment to 8, so padding may be inserted before them and the total size rounds up
			/// to a multiple of 8.
			/// </summary>
			public D_VECTOR3 Probe_Attitude;

			public D_VECTOR4 PhotoReading;

			public D_VECTOR3 ProbeTip_Position;

			public F_VECTOR3 IP_RTTip;

			public F_VECTOR3 ResetPosition;

			public long ProbeTS;

			public int wCmd;

			public int status_ind;

			public float fEncRoll;

			public float fEncYaw;

			public float fCentroidX;

			public float fCentroidY;

			public short sTriggerIP;

			public short sTriggerT3;

			[MarshalAs(UnmanagedType.U1)]
			public bool bProbeTrigger;

			[MarshalAs(UnmanagedType.U1)]
			public bool b_ValidTip;

			[MarshalAs(UnmanagedType.U1)]
			public bool bIsLaserLockonIP;

			public ushort usCamFrameCounter;

			public byte camStatus;

			public byte auxStatus;

			public byte pwrStatus;

			public byte pciStatus;

			public byte encStatus;

			[MarshalAs(UnmanagedType.U1)]
			public bool bOpticalRefSwitchOn;

			public float fOpticalRefRealTimeOffset;

			public float fOpticalRefRealTimeLength;

			public float fOpticalTempSensor1;

			public float fOpticalTempSensor2;

			public uint ADM_Frequency;

			public float fOpticalRefTrendCoef0;

			public float fOpticalRefTrendCoef1;

			public ushort usBatteryStatus;

			public ushort usSignalStrength;

			/// <summary>
			/// A single trailing byte; the struct's total size is still padded up to its 8-byte
			/// alignment after it.
			/// </summary>
			public byte probeTip;
		}

		/// <summary>
		/// Worked layout: JogMode at 0, InPosition at 1, 2 padding bytes, Azimuth at 4, Elevation
		/// at 8, ApplyOffset at 12, UseCompensated at 13, padded to 16 bytes.
		/// </summary>
		public struct TARGET_EXTENDED
		{
			[MarshalAs(UnmanagedType.U1)]
			public bool JogMode;

			[MarshalAs(UnmanagedType.U1)]
			public bool InPosition;

			public float Azimuth;

			public float Elevation;

			[MarshalAs(UnmanagedType.U1)]
			public bool ApplyOffset;

			[MarshalAs(UnmanagedType.U1)]
			public bool UseCompensated;
		}

		/// <summary>
		/// Same 16-byte size as TARGET_EXTENDED but a different order: JogMode at 0, 3 padding
		/// bytes, Azimuth at 4, Elevation at 8, InPosition at 12. The two structs are therefore not
		/// interchangeable.
		/// </summary>
		public struct TARGET_JOG
		{
			[MarshalAs(UnmanagedType.U1)]
			public bool JogMode;

			public float Azimuth;

			public float Elevation;

			[MarshalAs(UnmanagedType.U1)]
			public bool InPosition;
		}

		/// <summary>
		/// Worked layout: dwSize at 0, iTaskID at 4, bSuccess at 8, 3 padding bytes, iErrorCode at
		/// 12, iResult1 at 16, iResult2 at 20, and the three floats of fv3 at 24 to 35, for 36
		/// bytes.
		/// </summary>
		public struct TASK_RESULT
		{
			public uint dwSize;

			public int iTaskID;

			[MarshalAs(UnmanagedType.U1)]
			public bool bSuccess;

			public int iErrorCode;

			public int iResult1;

			public int iResult2;

			public F_VECTOR3 fv3;
		}

		/// <summary>
		/// Worked layout: lj takes 0 to 15, AQB starts at 16, AQBOff at 24, PE at 32, AzSpeed at
		/// 40, ElSpeed at 44, Laser_Path_Error at 48, EnvData at 52 to 67, and the three ivision
		/// floats at 68, 72 and 76. That places RealTime at 80, which already satisfies its 8-byte
		/// alignment.
		/// </summary>
		public struct TCKDIAGDATA
		{
			public ENC_VECTOR lj;

			public I_VECTOR2 AQB;

			public FVECTOR2 AQBOff;

			public FVECTOR2 PE;

			public float AzSpeed;

			public float ElSpeed;

			/// <summary>
			/// Unlike the flags in REALTIME_INFO, this bool has no U1 attribute, so default
			/// marshalling gives it the 4-byte Win32 BOOL form, and that size is what the offset of
			/// EnvData above assumes.
			/// </summary>
			public bool Laser_Path_Error;

			public F_VECTOR4 EnvData;

			public float ivision_x;

			public float ivision_y;

			public float ivision_int;

			public TCKESSENTIALDATA RealTime;
		}

		/// <summary>
		/// All fields are private, and the array and bool fields make it non-blittable; it exists
		/// to be embedded whole as TCKDIAGDATA.RealTime. The leading long gives it 8-byte
		/// alignment.
		/// </summary>
		public struct TCKESSENTIALDATA
		{
			private long HeartBeat;

			private TRACKEROPMODE Mode;

			private FVECTOR4 CurPos;

			private FVECTOR4 BasePhoto;

			private FVECTOR4 TgPhoto;

			private float Laser;

			private FVECTOR2 BaseTilt;

			private FVECTOR2 TgTilt;

			private float airTemp;

			private float airPressure;

			private float airHumidity;

			/// <summary>
			/// Inline block of exactly four floats.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			private float[] materialTemp;

			private float tgAirTemp;

			private long sysStatus;

			private short tgStatus;

			private ushort wFCmd;

			private FVECTOR4 HomePos;

			private float LaserTubeIntensity;

			private float ADMTemp1;

			private float ADMTemp2;

			private float ADMLaserIntensity;

			private float LaserTubeTemp;

			private float ADMDistance;

			/// <summary>
			/// Embedded by value, so the 64-byte IPROBE3_DATA layout sits inline here rather than
			/// as a pointer.
			/// </summary>
			private IPROBE3_DATA ip3Data;

			/// <summary>
			/// No U1 attribute, so this field is marshalled as a 4-byte BOOL.
			/// </summary>
			private bool bOpticalRefSwitchOn;

			private float fOpticalTempSensor1;

			private float fOpticalTempSensor2;

			private uint ADM_Frequency;

			private FVECTOR2 VProbeData;

			private uint VProbeIntensity;

			private uint VProbeIdentifier;
		}

		/// <summary>
		/// Zero is the only success value; every other constant named API_ERROR_ here is nonzero,
		/// and all the constants in this class have distinct values.
		/// </summary>
		public const ushort API_ERROR_SUCCESS = 0;

		public const ushort API_ERROR_NODEVICE_DETECTED = 1;

		public const ushort API_ERROR_USERCANCEL_CONNECTION = 2;

		public const ushort API_ERROR_FXN_NOTIMPLEMENTED = 6;

		public const ushort API_ERROR_INSUFFICIENT_MEMORY = 10;

		public const ushort API_ERROR_INVALIDPARAMETERS = 20;

		public const ushort API_ERROR_INVALID_POINTER = 25;

		public const ushort API_ERROR_DATASAMPLER_NOTRUNNING = 26;

		public const ushort API_ERROR_NOTIN_TRACKINGMODE = 30;

		public const ushort API_ERROR_DISTANCE_ERROR = 31;

		public const ushort API_ERROR_QVC_REPEATABILITY_ERROR = 33;

		public const ushort API_ERROR_QVC_NOTRUN = 34;

		public const ushort API_ERROR_OTHERMEASURE_ONGOING = 45;

		public const ushort API_ERROR_NOIPSTS = 250;

		public const ushort API_ERROR_TRACKERPRMFILENOTEXIST = 301;

		public const ushort API_ERROR_TRACKERPRMFILEWRONGFORMAT = 302;

		public const ushort API_ERROR_TRACKERPRMFILENOTREAD = 304;

		public const ushort API_ERROR_TRACKER_NOT_INITIALIZED = 310;

		public const ushort API_ERROR_FTPLOGIN_FAILED = 321;

		public const ushort API_ERROR_DOWNLOAD_PRM_FAILED = 322;

		public const ushort API_ERROR_UPLOAD_PRM_FAILED = 323;

		public const ushort API_ERROR_DOWNLOAD_INI_FILE_FAILED = 325;

		public const ushort API_ERROR_LOCAL_FOLDER_NOT_EXIST = 326;

		public const ushort API_ERROR_UPDATE_PRM_FAILED = 327;

		public const ushort API_ERROR_CONNECTING = 332;

		public const ushort API_ERROR_TIMEOUT = 352;

		public const ushort API_ERROR_ALREADY_CONNECTED = 353;

		public const ushort API_ERROR_BINDFAILED = 354;

		public const ushort API_ERROR_OBJECTFAILED = 355;

		public const ushort API_ERROR_PING_FAILED = 356;

		public const ushort API_ERROR_NORESPONSE = 357;

		public const ushort API_ERROR_INDEXSEARCH_FAILED = 358;

		public const ushort API_ERROR_OTHERTASK_ONGOING = 359;

		public const ushort API_ERROR_SYSTEMPARAM_NOT_INITIALIZED = 360;

		public const ushort API_ERROR_NOPROCEDURE_ABORT = 361;

		public const ushort API_ERROR_IPROBE_CALIBRATION_ONGOING = 364;

		public const ushort API_ERROR_HOME_FAIL = 369;

		public const ushort API_ERROR_NO_SMR = 370;

		public const ushort API_ERROR_JOG_TIMEOUT = 371;

		/// <summary>
		/// Codes 372 to 379 run in positive and negative pairs, first for AZ and EL, then for the
		/// STS variants.
		/// </summary>
		public const ushort API_ERROR_AZ_OUTOF_POSRANGE = 372;

		public const ushort API_ERROR_AZ_OUTOF_NEGRANGE = 373;

		public const ushort API_ERROR_EL_OUTOF_POSRANGE = 374;

		public const ushort API_ERROR_EL_OUTOF_NEGRANGE = 375;

		public const ushort API_ERROR_STSAZ_OUTOF_POSRANGE = 376;

		public const ushort API_ERROR_STSAZ_OUTOF_NEGRANGE = 377;

		public const ushort API_ERROR_STSEL_OUTOF_POSRANGE = 378;

		public const ushort API_ERROR_STSEL_OUTOF_NEGRANGE = 379;

		/// <summary>
		/// Codes 381 to 386 pair a LOW and a HIGH setpoint limit for air pressure, temperature and
		/// humidity.
		/// </summary>
		public const ushort API_ERROR_SETPOINT_AIRPRESSURE_LOW = 381;

		public const ushort API_ERROR_SETPOINT_AIRPRESSURE_HIGH = 382;

		public const ushort API_ERROR_SETPOINT_AIRTEMPERATURE_LOW = 383;

		public const ushort API_ERROR_SETPOINT_AIRTEMPERATURE_HIGH = 384;

		public const ushort API_ERROR_SETPOINT_AIRHUMIDITY_LOW = 385;

		public const ushort API_ERROR_SETPOINT_AIRHUMIDITY_HIGH = 386;

		public const ushort API_ERROR_TGSEARCH_TIMEOUT = 400;

		public const ushort API_ERROR_ADMSEARCH_NONSTATIC = 404;

		public const ushort API_ERROR_ADMSEARCH_NONTRACK = 405;

		public const ushort API_ERROR_ADM_NEGTIVE_DISTANCE = 406;

		public const ushort API_ERROR_ADM_LOW_INTENSITY = 407;

		public const ushort API_ERROR_ADMSEARCH_TIMEOUT = 408;

		public const ushort API_ERROR_ADMISCAN_OUTBAND = 409;

		public const ushort API_ERROR_ADMAUTOSET_ONGOING = 411;

		public const ushort API_ERROR_LEVELX_OUTOFRANGE = 430;

		public const ushort API_ERROR_WARMUP = 441;

		public const ushort API_ERROR_INTENSITYLOW = 442;

		public const ushort API_ERROR_REHOMEFAILED = 443;

		public const ushort API_ERROR_LEDMANNOTINITIALIZED = 460;

		public const ushort API_ERROR_NODATACHANNELDEFINED = 470;

		public const ushort API_ERROR_NODATASIZEDEFINED = 471;

		public const ushort API_ERROR_OTHERDATACOLLECTIONRUNNING = 472;

		public const ushort API_ERROR_DATASIZEOUTOFRANGE = 473;

		public const ushort API_ERROR_UNKNOWNDATACOLLECTIONMODE = 474;

		public const ushort API_ERROR_DATACOL_INCOMPLETE_INIT = 475;

		public const ushort API_ERROR_NODATACOLLECTIONPROCESS = 476;

		public const ushort API_ERROR_TRIGGERED = 477;

		public const ushort API_ERROR_SIMINITFAILED = 481;

		public const ushort API_ERROR_SIMCREATEFAILED = 482;

		public const ushort API_ERROR_SIMTRIGSETUPFAILED = 483;

		public const ushort API_ERROR_SIMCHANNELSELFAILED = 484;

		public const ushort API_ERROR_SIMSETPTNUMFAILED = 485;

		public const ushort API_ERROR_SIMSTARTFAILED = 486;

		public const ushort API_ERROR_DATACOLLECTIONINITFAILED = 487;

		public const ushort API_ERROR_NOABORTINFIFO = 489;

		public const ushort API_ERROR_IPMEASURE_OUTOFBAND = 510;

		public const ushort API_ERROR_IPOFFSET_OUTOFRANGE = 511;

		public const ushort API_ERROR_IPPRMFILE_NOTFOUND = 512;

		public const ushort API_ERROR_IPPRMFILE_WRONGFORMAT = 513;

		public const ushort API_ERROR_NOIPDETECTED = 515;

		public const ushort API_ERROR_IPPRMNOTREAD = 516;

		public const ushort API_ERROR_IPNOTSTABLE_OFFSETCAL = 517;

		public const ushort API_ERROR_IP_DATERATE_SLOW = 518;

		public const ushort API_ERROR_NOTTRACKINGIN_IP = 519;

		public const ushort API_ERROR_IPGLB_RULEDOPTIMIZATIONFAIL = 521;

		public const ushort API_ERROR_IPGLB_ACCURACYCHECKFAIL = 522;

		public const ushort API_ERROR_ISCANNER_SCANREADY_FAILED = 541;

		public const ushort API_ERROR_ISCANNER_NOTDETECTED = 542;

		public const ushort API_ERROR_STSPRMFILE_NOTFOUND = 550;

		public const ushort API_ERROR_STSPRMFILE_NOTREAD = 551;

		public const ushort API_ERROR_NOSTS_DETECTED = 552;

		public const ushort API_ERROR_STSPRMFILE_WRONGFORMAT = 553;

		public const ushort API_ERROR_NOTTRACKINGIN_STS = 554;

		public const ushort API_ERROR_OPENCAMERA_FAILED = 561;

		public const ushort API_ERROR_OPENCAMERA_PRMFILE_NOTFOUND = 562;

		public const ushort API_ERROR_ISCAN_PRMFILE_NOTFOUND = 570;

		public const ushort API_ERROR_ISCAN_PRMFILE_FORMATWRONG = 571;

		public const ushort API_ERROR_SIGMAMEASURE_NOTDONE = 580;

		public const ushort API_ERROR_SIGMAMEASURE_NODATA = 581;

		public const ushort API_ERROR_SIGMAMEASURE_DATAINVALID = 582;

		public const ushort API_ERROR_NOTMEASURED = 583;

		public const ushort API_ERROR_VIRTUALLEVEL_NOTFOUND = 669;

		public const ushort API_ERROR_VIRTUALLEVEL_DISABLED = 681;

		public const ushort API_ERROR_STARTTTL_FAILED = 701;

		public const ushort API_ERROR_STOPTTL_FAILED = 702;

		public const ushort API_ERROR_IPROBE_INDEXSEARCH_NOT_COMPLETE = 706;

		public const ushort API_ERROR_DATA_MASK_INCORRECT = 802;

		public const ushort API_ERROR_SET_RESET_T4_DIAGNOSTIC = 803;

		public const ushort API_ERROR_FUNCTION_DEPRECATED = 805;

		public const ushort API_ERROR_INNOVO_CAMERA_NOT_PRESENT = 806;

		public const ushort API_ERROR_SERVO_OFF = 808;

		public const ushort API_ERROR_DATA_COLLECTION_MODE_UNSUPPORTED = 809;

		public const ushort API_ERROR_IPROBE_NOT_IN_IPMEASUREMODE = 811;

		public const ushort API_ERROR_RESERVED_FUNCTION = 812;

		public const ushort API_ERROR_IPOFFSET_VERIFY = 813;

		public const ushort API_ERROR_IPTIP_INFIELDCAL = 814;

		public const ushort API_ERROR_IPTIPOFFSETCAL_NOTDONE = 815;

		public const ushort API_ERROR_FEATURE_NOT_SUPPORTED = 816;

		public const ushort API_ERROR_FUNCTION_RUNNING = 817;

		public const ushort API_ERROR_SYSTEM_NEVER_HOMED = 819;

		public const ushort API_ERROR_HOME_FAILED_DURING_VIRTUAL_LEVEL = 820;

		public const ushort API_ERROR_INNOVO_TEACHING_PLAN_NO_EXIST = 821;

		public const ushort API_ERROR_INNOVO_TEACHING_ERROR = 822;

		public const ushort API_ERROR_INNOVO_LOADING_TEACHING_PLAN = 825;

		public const ushort API_ERROR_INNOVO_TEACHING_ITER = 826;

		public const ushort API_ERROR_IVISION_MODE_NEEDS_CURRENT_IVISION_APP = 827;

		public const ushort API_ERROR_IPROBE_TIP_NOT_DEFINED = 828;

		public const ushort API_ERROR_FAILED_RESPONSE_FOR_COMMAND = 829;

		public const ushort API_ERROR_PARTID_STEPID_NOT_SET = 830;

		public const ushort API_ERROR_INNOVO_TEACHFILE_PARSE_ERROR = 831;

		public const ushort API_ERROR_UNABLETO_OPEN_WIRELESS_STRENGTH_INDICATOE_DIALOG = 832;

		public const ushort API_ERROR_IVISIONDLG_NOT_OPEN = 833;

		public const ushort API_ERROR_MEASURE_NOT_FINISHED = 834;

		public const ushort API_ERROR_TGSEARCH_RADIUS_LIMIT_REACHED = 835;

		/// <summary>
		/// These three lack the API_ERROR_ prefix but share the same numeric space, filling the
		/// gaps at 818, 823 and 824 in the error numbering.
		/// </summary>
		public const ushort API_INNOVO_TEACH2DRIVE_DONE = 823;

		public const ushort API_INNOVO_TEACHING_DONE = 824;

		public const ushort API_INNOVO_MULTISMR_DONE = 818;
	}
}
