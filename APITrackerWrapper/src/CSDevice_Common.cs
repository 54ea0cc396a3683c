/*
 * Declares the enums and sequential-layout structs that carry data between this wrapper and the
 * native tracker layer: mode and status codes, small integer vectors, real-time readings, jog
 * targets and task results. Because every struct uses LayoutKind.Sequential, each field's position
 * and MarshalAs attribute fix its native offset, so fields cannot be reordered freely. IAPIDevice
 * takes REALTIME_INFO, TARGET_EXTENDED and TARGET_JOG by ref, and it reads capture and operating
 * modes into the enums declared here.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace APITrackerWrapper
{
  /// <summary>
  /// Values are implicit, running 0 through 9, so inserting a member renumbers every member after
  /// it.
  /// </summary>
  public enum INNOVO_CAMERA_MODE
  {
    INNOVO_OFF,
    SINGLE_SMR_ON,
    MULTI_SMR_ON,
    MANUAL_SMR_MODE_ON,
    INNOVO_CALIB_ON,
    SHAKE2DRIVE_ON,
    TEACHING_ON,
    TEACH_EXECUTE_ON,
    VIDEO_MODE_ON,
    INNOVO_CAMERA_D230_MODE
  }

  /// <summary>
  /// Sequential layout keeps the ints in declaration order, so the vector types occupy 8, 12 and 16
  /// bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct I_VECTOR2
  {
    public int x;
    public int y;
  };

  [StructLayout(LayoutKind.Sequential)]
  public struct I_VECTOR3
  {
    public int x;
    public int y;
    public int z;
  };

  [StructLayout(LayoutKind.Sequential)]
  public struct I_VECTOR4
  {
    public int x;
    public int y;
    public int z;
    public int w;
  }

  public enum LEDSTATE
  {
    GREENLIGHT_ON,
    GREENLIGHT_BLINKING,
    RED_ON,
    RED_BLINKING
  }

  public enum LEDSTATUS
  {
    NOREADY,
    ON,
    OFF,
    BLINKING,
    ADMFLY
  }

  /// <summary>
  /// The first four members take 0 to 3, and the search modes are pinned to 5, 7 and 9, leaving 4,
  /// 6 and 8 unnamed. A raw value of 4 cast to this type therefore matches no member.
  /// </summary>
  public enum OPERATION_MODE : int
  {
    OP_Idle,
    OP_Position,
    OP_Track,
    OP_TIdle,
    OP_IndexSearch = 5,
    OP_SpiralSearch = 7,
    OP_CameraSearch = 9,
  }

  /// <summary>
  /// Fields marked UnmanagedType.I1 marshal as one byte. Bool fields without that attribute, such
  /// as bProbeTrigger or bOpticalRefSwitchOn, use default marshaling and take four bytes.
  /// Reordering or adding a field, or changing any attribute, shifts the offset of every field
  /// after it.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct REALTIME_INFO
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool Warm_Up_Time;

    [MarshalAs(UnmanagedType.I1)]
    public bool Laser_Path_Error;

    [MarshalAs(UnmanagedType.I1)]
    public bool Laser_Dist_Error;

    [MarshalAs(UnmanagedType.I1)]
    public bool External_Switch;

    [MarshalAs(UnmanagedType.I1)]
    public bool Filtering_Switch;

    [MarshalAs(UnmanagedType.I1)]
    public bool TrueIFM;

    [MarshalAs(UnmanagedType.I1)]
    public bool bWeather;

    [MarshalAs(UnmanagedType.I1)]
    public bool bFrontSight;

    /// <summary>
    /// The enum is based on int, so this field marshals as four bytes.
    /// </summary>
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

    //Cartesian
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
    /// The four floats are stored inline rather than through a pointer, so they take sixteen bytes
    /// of the layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public float[] MatTemp;

    public float fUncalibratedDistance;
    public float Level_X;
    public float Level_Y;
    [MarshalAs(UnmanagedType.I1)]
    public bool LevelX_OverLimit;
    [MarshalAs(UnmanagedType.I1)]
    public bool LevelY_OverLimit;
    public float ADM_Intensity;
    public float ADM_Temp1;
    public float ADM_Temp2;
    public float ADM_Tube_Intensity;
    public float ADM_Tube_Temp;
    public float ADM_Distance;
    public int admstate;
    [MarshalAs(UnmanagedType.I1)]
    public bool AdmIntensityLow;
    [MarshalAs(UnmanagedType.I1)]
    public bool AdmNoReading;
    [MarshalAs(UnmanagedType.I1)]
    public bool AdmHWFail;
    [MarshalAs(UnmanagedType.I1)]
    public bool AdmReferenceWarning;
    [MarshalAs(UnmanagedType.I1)]
    public bool TGLevelX_OverLimit;
    [MarshalAs(UnmanagedType.I1)]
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

    public D_VECTOR3 Probe_Attitude;
    public D_VECTOR4 PhotoReading;
    public D_VECTOR3 ProbeTip_Position;
    public F_VECTOR3 IP_RTTip;
    public F_VECTOR3 ResetPosition;
    /// <summary>
    /// A C# long is eight bytes, and the offsets of all later fields depend on that width.
    /// </summary>
    public long ProbeTS;
    public int wCmd;
    public int status_ind;
    public float fEncRoll;
    public float fEncYaw;
    public float fCentroidX;
    public float fCentroidY;
    public short sTriggerIP;
    public short sTriggerT3;
    public bool bProbeTrigger;
    public bool b_ValidTip;
    public bool bIsLaserLockonIP;

    public ushort usCamFrameCounter;
    public byte camStatus;
    public byte auxStatus;
    public byte pwrStatus;
    public byte pciStatus;
    public byte encStatus;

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

    public byte probeTip;
  };

  /// <summary>
  /// Every bool here is marked I1, so each takes one byte in the native layout.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct TARGET_EXTENDED
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool JogMode;

    [MarshalAs(UnmanagedType.I1)]
    public bool InPosition;

    public float Azimuth;
    public float Elevation;

    [MarshalAs(UnmanagedType.I1)]
    public bool ApplyOffset;

    [MarshalAs(UnmanagedType.I1)]
    public bool UseCompensated;
  };

  /// <summary>
  /// Unlike TARGET_EXTENDED, these bools have no MarshalAs attribute, so each one marshals with the
  /// default four-byte layout.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct TARGET_JOG
  {
    public bool JogMode;
    public float Azimuth;
    public float Elevation;
    public bool InPosition;
  };

  /// <summary>
  /// The bool here has no MarshalAs attribute either, so bSuccess takes four bytes between iTaskID
  /// and iErrorCode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct TASK_RESULT
  {
    public uint dwSize;
    public int iTaskID;
    public bool bSuccess;
    public int iErrorCode;

    public int iResult1;
    public int iResult2;
    public F_VECTOR3 fv3;
  }

  public enum TCK_CAPTUREMODE
  {
#pragma warning disable CS1591
    TCK_CAPTURE_IDLE,
    TCK_CAPTURE_FIFO,
    TCK_CAPTURE_STATIC_FSIGHT,
    TCK_CAPTURE_STATIC_FBSIGHT,
    TCK_CAPTURE_STATIC_FSIGHT_AUTO,
    TCK_CAPTURE_STATIC_FBSIGHT_AUTO,
    TCK_CAPTURE_DYNAMIC_TEMPORAL,
    TCK_CAPTURE_DYNAMIC_SPATIAL,
    TCK_CAPTURE_STATIC_SIGMA,
    TCK_CAPTURE_DYNAMIC_DISTANCE
    ,
    TCK_CAPTURE_DYNAMIC_TIME,
    TCK_CAPTURE_NEST_READING,
    TCK_CAPTURE_SCAN,
    TCK_CAPTURE_EVENT_ONLY,
    TCK_CAPTURE_TEMPORAL_RATEFILTER,
    TCK_CAPTURE_DYNAMIC_RATEFILTER,
    _8_TCKDATA

#pragma warning restore CS1591
  }

  /// <summary>
  /// Values run from 0 to 10. The search entries line up with the pinned values in OPERATION_MODE:
  /// 5, 7 and 9 here are IDX_SEARCHING, SEARCH and CAM_SEARCH.
  /// </summary>
  public enum TRACKEROPMODE
  {
    IDLE,
    TPOSITION,
    TRACK,
    TRACK_IDLE,
    TACH_TUNE,
    IDX_SEARCHING,
    SERVO_FIRSTUSE,
    SEARCH,
    ADM_SEARCH,
    CAM_SEARCH,
    PRELOAD
  }

  /// <summary>
  /// Values are spaced ten apart, with TRACKER_UNKNOWN set to 1000. Code that stores or compares
  /// the raw numbers depends on these explicit values.
  /// </summary>
  public enum TRACKER_TYPE
  {
    TRACKER_OLD_DEV = 1,
    TRACKER_OT_PLUS = 10,
    TRACKER_T3 = 20,
    TRACKER_T3_PLUS = 30,
    TRACKER_RADIAN = 40,
    TRACKER_NEWEST = 50,
    TRACKER_OT_TWO = 60,
    TRACKER_UNKNOWN = 1000
  }
}
