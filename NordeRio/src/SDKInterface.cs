/*
 * Declares the shared enums and two overlay structs used across the SDK interface. The enums cover
 * link type, reset kind, trigger source, task status, range, beam, laser and battery states,
 * error-table indexes, and numbered raw and processed data channels. Many enums give a second name
 * to an existing value, so those names compare equal and land in the same switch case. The two
 * structs let one block of bytes be read either as a signed or unsigned integer, or as a long or a
 * double.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace NordeRio
{
    public enum LaserCommunicationType
    {
        TCP_3D = 0,
        TCP_WIRELESS = 1,
        /// <summary>
        /// Wireless is the same value as TCP_WIRELESS (1), so Enum.ToString on 1 may print either
        /// name.
        /// </summary>
        Wireless = TCP_WIRELESS
    }

    public enum ResetType
    {
        COLD = 1,
        HOT = 2
    }

    public enum TriggerType
    {
        TRIGGER_COMMAND = 0,
        /// <summary>
        /// Members without initializers count up from the previous one, so TRIGGER_SWITCH is 1 and
        /// NOT_SELECTED is 5.
        /// </summary>
        TRIGGER_SWITCH,
        TRIGGER_TIMER,
        TRIGGER_AUTO,
        TRIGGER_SYNC,
        NOT_SELECTED,
    }

    public enum TaskStatusLMS
    {
        /// <summary>
        /// Numbering starts at 1, so default(TaskStatusLMS), which is 0, matches no named status.
        /// </summary>
        TASK_IDLE = 0X01,
        TASK_COMPLETE = 0X02,
        TASK_EXECUTE = 0X03,
        TASK_PAUSE = 0X04,
        TASK_ABORT = 0X05,
        TASK_ERROR = 0X06
    }

    public enum RangeStatus
    {
        WITHIN = 0,
        OVER,
        ERROR_RANGE,
        /// <summary>
        /// Good and OutOfRange are aliases of WITHIN (0) and OVER (1); ERROR_RANGE is 2.
        /// </summary>
        Good = WITHIN,
        OutOfRange = OVER
    }

    public enum LaserStateType
    {
        ERRORS = 0,
        OK = 1,
        /// <summary>
        /// Six names share two values: ERRORS, BlockedBeam and Blocked are 0; OK, OpenBeam and
        /// NoBlocked are 1.
        /// </summary>
        BlockedBeam = ERRORS,
        OpenBeam = OK,
        Blocked = ERRORS,
        NoBlocked = OK
    }

    public enum LaserStatus
    {
        LASER_NORMAL = 0,
        WARM_UP,
        PATH_ERROR,
        OVER_SPEED,
        UNKNOWN_LASERSTATUS,
        /// <summary>
        /// OpenBeam and Suspend follow UNKNOWN_LASERSTATUS (4), giving 5 and 6; the aliases below
        /// reuse 0, 2 and 3.
        /// </summary>
        OpenBeam,
        Suspend,
        Normal = LASER_NORMAL,
        BlockedBeam = PATH_ERROR,
        Alarm = OVER_SPEED
    }

    public enum BatteryStateType
    {
        NORMAL = 0,
        LOW,
        DEAD,
        /// <summary>
        /// Takes the value 3; Normal and TooLow reuse 0 and 1.
        /// </summary>
        TooHigh_ThresholdAround10V,
        Normal = NORMAL,
        TooLow = LOW
    }

    /// <summary>
    /// Index into CSimManager's error message table.
    /// </summary>
    public enum ErrorMessage
    {
        /// <summary>
        /// Values skip numbers (0, 4, 5, 7, 14), so casting any other int gives an unnamed value.
        /// </summary>
        NoError = 0,
        APILMSControllerReset = 4,
        UnstrappedInController = 5,
        TaskNotCreated = 7,
        NullTask = 14
    }

    /// <summary>
    /// Raw channels a task can select, numbered by their bit.
    /// </summary>
    public enum RAW_CHANNELS
    {
        /// <summary>
        /// Each value is the channel's bit number, 0 to 33, and processed channels start at 64, so
        /// the two ranges never overlap.
        /// </summary>
        AQB_15_BIT_CH = 0,
        TUBE_INTENSITY_CH = 1,
        TUBE_TEMPERATURE_CH = 2,
        BASE_TEMPERATURE_CH = 3,
        AQB_4_BIT_CH = 4,
        CUBE_INTENSITY_CH = 5,
        STRAIGHT_XNUM_RAW_CH = 6,
        STRAIGHT_XDEN_RAW_CH = 7,
        STRAIGHT_YNUM_RAW_CH = 8,
        STRAIGHT_YDEN_RAW_CH = 9,
        LASER_STATUS_CH = 10,
        TRIGGER_COUNTER_CH = 11,
        LTIMESTAMP_CH = 12,
        LAQB_CH = 13,
        HARD_CHECK_CH = 14,
        AIR_PRESSURE_CH = 15,
        AIR_TEMPERATURE_CH = 16,
        MAT_TEMPERATURE_CH = 17,
        MAT_TEMPERATURE_II_CH = 18,
        MAT_TEMPERATURE_III_CH = 19,
        HUMIDITY_CH = 20,
        SPARE_CH = 21,
        LEVEL_MEASURE_CH = 22,
        LEVEL_REFERENCE_CH = 23,
        ANGLE_A_XNUM_RAW_CH = 24,
        ANGLE_A_XDEN_RAW_CH = 25,
        ANGLE_B_YNUM_RAW_CH = 26,
        ANGLE_B_YDEN_RAW_CH = 27,
        WIRELESS_BATTERY_VOLTAGE_CH = 28,
        BRACKET_TEMPERATURE_CH = 29,
        HEARTBEAT_LOW_CH = 30,
        HEARTBEAT_HIGH_CH = 31,
        AMBIENT_BASE_TEMPERATURE_CH = 32,
        AMBIENT_BASE_DUTY_CH = 33
    }

    /// <summary>
    /// Processed channels a task can select, numbered from 64.
    /// </summary>
    public enum PROCESSED_CHANNELS
    {
        LASER_STATUS_16_CH = 64,
        LASER_DISTANCE_CH = 65,
        VELOCITY_CH = 66,
        ACCELERATION_CH = 67,
        GAUGE_DISTANCE_CH = 68,
        SAMPLE_TIME_CH = 69,
        TIME_STAMP_CH = 70,
        LASER_INTENSITY_CH = 71,
        CUBE_INTENSITY_CH = 72,
        STRAIGHT_INTENSITY_CH = 73,
        AIR_TEMP_CH = 74,
        AIR_PRESS_CH = 75,
        REL_HUMIDITY_CH = 76,
        MAT_TEMP_CH = 77,
        DISTANCE_RANGE_CH = 78,
        CUBE_OVERLIMIT_CH = 79,
        CUBE2_OVERLIMIT_CH = 80,
        STRAIGHTX_OVERLIMIT_CH = 81,
        STRAIGHTY_OVERLIMIT_CH = 82,
        TILT_OVERLIMIT_CH = 83,
        LEVEL_MEASURE_CH = 84,
        LEVEL_REFERENCE_CH = 85,
        LEVELMEAS_OVERLIMIT_CH = 86,
        LEVELREF_OVERLIMIT_CH = 87,
        MAT_TEMPERATURE_II_CH = 88,
        MAT_TEMPERATURE_III_CH = 89,
        WIRELESS_BATTERY_VOLTAGE_CH = 90,
        LASER_DISTANCE_RAW_CH = 91,
        LATCHED_TIME_STAMP_CH = 92,
        BRACKET_TEMPERATURE_CH = 93,
        BASE_TEMPERATURE_CH = 94,
        AIR_COMP_ONLY_CH = 95,
        ANGLE_A_CH = 96,
        ANGLE_B_CH = 97,
        STRAIGHT_XX_CH = 98,
        STRAIGHT_YY_CH = 99,
        LEVEL_MEAS_CH = 100,
        LEVEL_REF_CH = 101,
        LATCHED_AQB_CH = 102,
        NOSE_TEMPERATURE_CH = 103,
        TUBE_MAT_TEMPERATURE_CH = 104
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct RawData
    {
        /// <summary>
        /// Both fields share offset 0, so the same four bytes read as unsigned or signed: UintValue
        /// 0xFFFFFFFF reads as IntValue -1.
        /// </summary>
        [FieldOffset(0)]
        public System.UInt32 UintValue;
        [FieldOffset(0)]
        public System.Int32 IntValue;
    };

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct FIFORecord
    {
        /// <summary>
        /// Raw and Processed overlay the same eight bytes, so writing one reinterprets the bits
        /// rather than converting: Processed = 1.0 reads back as Raw 0x3FF0000000000000.
        /// </summary>
        [FieldOffset(0)]
        public System.Int64 Raw;
        [FieldOffset(0)]
        public System.Double Processed;
    }
}
