using System;
using System.Runtime.InteropServices;
using APITrackerWrapper;

namespace APIInterfaceWrapper
{
    /// <summary>
    /// Mirrors a native grid result, so field order and types must match the native layout; pts and
    /// coords point into native memory sized by size.
    /// </summary>
    public struct GridPts
    {
        /// <summary>
        /// Counts only points with positive confidence, so both arrays hold exactly size entries,
        /// and zero means neither pointer should be read.
        /// </summary>
        public UInt32 size;     //number of points with +ve confidence level
        /// <summary>
        /// Each point takes three doubles, so point i starts at byte offset i*24 from pts.
        /// </summary>
        public IntPtr pts;      //pointer to double[3] array with [x,y,coord.z]
        /// <summary>
        /// Each entry is two ints, so entry i sits at byte offset i*8 and pairs with point i in
        /// pts.
        /// </summary>
        public IntPtr coords;   //pointer to int[2] coordinates array with [row,col]
        public Pt3D objtoscannervec;    //vector from scanner to target
    };

    public struct BasicGeomStruct
    {
        /// <summary>
        /// A single scan grid line never carries more than this many surface points, which bounds
        /// any per-line buffer.
        /// </summary>
        public const int ISCAN_MAX_POINTS_PER_LINE = 3000;  //max surface pts / scan grid line
    };

    /// <summary>
    /// Four floats with no padding make this 16 bytes; reordering fields breaks native interop.
    /// </summary>
    public struct Pt3D
    {
	    public float x;	
	    public float y;	
	    public float z;
        public float confidence;    //0-1.0 level with 1.0 always used now since bin is reliable		
    };
    /// <summary>
    /// Field order, types and the one-byte bool marshalling all have to match the native real-time
    /// record byte for byte.
    /// </summary>
    public struct REALTIME_INFO_PRO
    {
        /// <summary>
        /// Each bool is marshalled as one byte; the default four-byte bool would shift every later
        /// field.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] //WRB7+
        public bool _Warm_Up_Time;
        [MarshalAs(UnmanagedType.U1)]
        public bool _Laser_Path_Error;
        [MarshalAs(UnmanagedType.U1)]
        public bool _Laser_Dist_Error;
        [MarshalAs(UnmanagedType.U1)]
        public bool _External_Switch;
        [MarshalAs(UnmanagedType.U1)]
        public bool _Filtering_Switch;
        [MarshalAs(UnmanagedType.U1)]
        public bool _TrueIFM;
        [MarshalAs(UnmanagedType.U1)]
        public bool _bWeather;
        [MarshalAs(UnmanagedType.U1)]
        public bool _bFrontSight;
        /// <summary>
        /// The enum's underlying type sets this field's width, so changing that enum changes the
        /// record layout.
        /// </summary>
        public APITrackerWrapper.OPERATION_MODE _Operation_Mode;
        public UInt32 _Time_Stamp;
        public float _Laser_Intensity;
        public float _Laser_Distance;
        public float _Laser_Distance_Filter;
        public float _Current_Position_AZ;      //not HAM timestamped	
        public float _Current_Position_EL;
        public float _Current_Position_AZ_Filter;
        public float _Current_Position_EL_Filter;
        public float _Air_Temperature;
        public float _Air_Pressure;
        public float _Air_Humidity;
        public float Body_Temperature;
        public UInt32 ADM_Frequency;
        public float _Current_Position_X;
        public float _Current_Position_Y;
        public float _Current_Position_Z;
        public float _Current_Position_X_Filter;
        public float _Current_Position_Y_Filter;
        public float _Current_Position_Z_Filter;
        public float _Target_Velocity;
        public float _Photo_X;
        public float _Photo_Y;
        /// <summary>
        /// Fixed inline array of exactly three floats; assign a three-element array before
        /// marshalling back to native code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] _MatTemp;    //3x1 
        public float _fUncalibratedDistance;
        public float _Level_X;
        public float _Level_Y;
        [MarshalAs(UnmanagedType.U1)]
        public bool _LevelX_OverLimit;
        [MarshalAs(UnmanagedType.U1)]
        public bool _LevelY_OverLimit;
        public float _ADM_Intensity;
        public float _ADM_Temp1;
        public float _ADM_Temp2;
        public float _ADM_Tube_Intensity;
        public float _ADM_Tube_Temp;
        public float _ADM_Distance;
        public int _admstate;
        [MarshalAs(UnmanagedType.U1)]
        public bool _AdmIntensityLow;
        [MarshalAs(UnmanagedType.U1)]
        public bool _AdmNoReading;
        [MarshalAs(UnmanagedType.U1)]
        public bool _AdmHWFail;
        [MarshalAs(UnmanagedType.U1)]
        public bool _AdmReferenceWarning;
        [MarshalAs(UnmanagedType.U1)]
        public bool _TGLevelX_OverLimit;	//T3 horizontal levelness warning
        [MarshalAs(UnmanagedType.U1)]
        public bool _TGLevelY_OverLimit;    //T3 vertical(pitch) levelness warning
        public Int16 _Status;
        public float _TgTilt_X;  //horizontal tilt angle
        public float _TgTilt_Y;  //vertical(pictch) tilt angle
        public float _TgPos_AZ;
        public float _TgPos_EL;
        public float _NormalVec_I;
        public float _NormalVec_J;
        public float _NormalVec_K;
        public float _dpitch;  //interferometer pitch angle
        public float _dyaw;		//interferometer yaw angle
        public float _droll;		//interferometer roll angle
        public float _HzAngle;	//original theodolite HzAngle
        public float _VtAngle;	//original theodolite vtAngle
        public float _tgAirTemp;
        public D_VECTOR3 _Probe_Attitude;			//probe attitude for L4+
        public D_VECTOR4 _PhotoReading;			//probe photosensor readings for L4+
        public D_VECTOR3 _ProbeTip_Position;		//probe tip position
        public F_VECTOR3 _IP_RTTip;			//Multicolor IP RT data
        public F_VECTOR3 _ResetPosition;
        public Int32 _ProbeTS;			//timestamp for probe tip position, DWORD in LTDaemon
        public Int32 _wCmd;				//probe command,  short in LTDaemon

        /// <summary>
        /// Bit flags showing which of the following fields hold valid data in this message.
        /// </summary>
        public Int32 _status_ind;			//to flag which information is valid or not, bitwised in real time messages
        public float _fEncRoll;
        public float _fEncYaw;			//probe encoder readings for L4+ or later			
        public float _fCentroidX;
        public float _fCentroidY;		//probe photosensor centroid position for L4+ or later
        public UInt32 _sTriggerIP;			//probe trigger IP				
        public UInt32 _sTriggerT3;			//probe trigger time tag				
        [MarshalAs(UnmanagedType.U1)]
        public bool _bProbeTrigger;		//trigger flag				
        [MarshalAs(UnmanagedType.U1)]
        public bool _b_ValidTip;			//tip data validation for L4+ or later					
        [MarshalAs(UnmanagedType.U1)]	
        public bool _bIsLaserLockonIP;		//laser is locked or not at the trigger IP?				
        public UInt16 _usCamFrameCounter;
        public byte _camStatus;
        public byte _auxStatus;
        public byte _pwrStatus;
        public byte _pciStatus;
        public byte _encStatus;
        public byte _probeTip;
    };
    /// <summary>
    /// Values are explicit because they are passed as numbers across the native boundary.
    /// </summary>
    public enum RAPIDSCAN_CALIBRATION
    {
        TOP3SMRCALIBRATION = 1,
        EXTENSIONTUBECALIBRATION = 2
    };
    public struct GridCoord2D
    {
    	public Int32  x;
    	public Int32  y;
    };
    /// <summary>
    /// Explicit values follow the native LED state codes; keep them unchanged.
    /// </summary>
    public enum ACC_LEDSTATUS
    {
        ACC_OFF = 0,
        ACC_ON = 1,
        ACC_FAST = 2,
        ACC_SLOW = 3
    };
}
