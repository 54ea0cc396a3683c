/*
 * Shared helpers, enums and the Header type used by the driver. IntToFloat reinterprets raw data
 * words as IEEE floats when CWinnerModule decodes pressure, and Int_32 lets the same four bytes be
 * read as an integer or a float. Header carries the identity and status fields that Init and
 * ParseLaserStatus fill in.
 */
using System;
using System.Runtime.InteropServices;

namespace XWindriver
{
    public class DriverDataTypes
    {
        /// <summary>
        /// Reinterprets the 32 bits of the int as a float, with no numeric conversion, so
        /// 0x3F800000 gives 1.0f. Building requires unsafe code to be enabled.
        /// </summary>
        public static float IntToFloat(int a)
        {
            unsafe
            {
                float* udata;
                udata = (float*)&a;
                return (*udata);
            }
        }

        /// <summary>
        /// Same bit reinterpretation for 64 bits: the long's bytes are read as an IEEE double.
        /// </summary>
        public static double LongToDouble(long x)
        {
            unsafe
            {
                double* udata;
                udata = (double*)&x;
                return (*udata);
            }
        }

        /// <summary>
        /// The destination length is byteCount / t2Size. For example, 8 bytes with t2Size 4 give
        /// two elements. Buffer.BlockCopy throws if either array is not of a primitive type, or if
        /// byteCount is larger than either array's size in bytes. That includes the case where
        /// byteCount is not a multiple of t2Size.
        /// </summary>
        public static T2[] ConvertArrayType<T1,T2> (T1[] arr, int byteCount, int t2Size) where T1 : struct where T2 : struct
        {
            T2[] dst = new T2[(byteCount / t2Size) ];
            Buffer.BlockCopy(arr, 0, dst, 0, byteCount);

            return dst;
        }
    }
    public enum DataType
    {
        NONE,
        ADDATA,
        AQBDATA,
    }

    public enum MgrState
    {
        IDLE,
        TITLE_HEAD,  // Device type
        MODELPOWER_HEAD, // Model type of Base type.
        SERIAL_HEAD, // Serialnumber of Base type.
        DATE_HEAD,
        CHANNEL_HEAD, // number of channels
        SPINCHANNEL_HEAD, // Spindle channel id
        SYNCID_HEAD, // Synchro Trigger channel id
        SAMPLING_RATE_HEAD, // in terms of sysclk cycles
        DATA_SIZE_HEAD,    // in terms of wireless packet size
        MIN_SAMPLING_RATE_HEAD,//  lowest sampling rate
        MACHINE_SPEED_HI_HEAD,
        MACHINE_SPEED_LO_HEAD,
        SYNCHRO_TRIGGER_DATA_HEAD,
        ROTARY_ENCODER_STATUS_HEAD,
        ENVIRON_DATA_HEAD,
    }
    /// <summary>
    /// The API values 177 to 184 match the device-type character codes declared in CWinnerModule.
    /// The short names are aliases with the same numbers.
    /// </summary>
    public enum SensorType
    {
        API_BALLBAR = 177,
        API_LASER_ENCODER = 178,
        API_TILT = 179,
        API_PROBE = 180,
        API_AUTOCOLLIMATOR = 181,
        API_COMPLIANCE = 182,
        API_SPINDLE = 183,
        API_SWIVEL = 184,
        API_UNKNOWN = 185,
        BallBar = API_BALLBAR,
        Laser = API_LASER_ENCODER,
        Tilt = API_TILT,
        Probe = API_PROBE,
        Collimator = API_AUTOCOLLIMATOR,
        Compliance = API_COMPLIANCE,
        Spindle = API_SPINDLE,
        Swivel = API_SWIVEL,
    }

    /// <summary>
    /// All fields start at offset 0 and share the same 4 bytes. Writing Int32 and then reading
    /// Float reinterprets the bits. The field named UInt32 is 16 bits wide and covers only the
    /// first two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct Int_32
    {
        [FieldOffset(0)]
        public Int32 Int32;
        [FieldOffset(0)]
        public float Float;
        [FieldOffset(0)]
        public UInt16 UInt32;


    }
    /// <summary>
    /// Devmode is set from the serial-number read in Init and compared with 2 in ParseLaserStatus.
    /// Trigger, LaserStatus, BatteryStatus and WirelessStatus are rewritten on every stream pass.
    /// </summary>
    public class Header
    {
        public SensorType Title { get; set; }
        public byte Model { get; set; }
        public short Serial { get; set; }
        
        public UInt32 Devmode { get; set; }
        public byte Year { get; set; }
        public byte Month { get; set; }
        public byte Axis { get; set; }
        public byte AdAxis { get; set; }
        public byte AqbAxis { get; set; }
        public byte DynaAxis { get; set; }
        public byte ThermoAxis { get; set; }
        public PowerType Power { get; set; }
        public TrigStatType Trigger { get; set; }
        public LaserStatType LaserStatus { get; set; }
        public BattStatType BatteryStatus { get; set; }
        public WirelessStatType WirelessStatus { get; set; }
        public short MaxSystemRate { get; set; }
        public short MinSystemRate { get; set; }
        public short MaxThermoRate { get; set; }
        public short MaxDataSize { get; set; }
        public Int_32 SpindleSpeed { get; set; }
    }











}
