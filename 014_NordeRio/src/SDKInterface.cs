using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace NordeRio
{
    public enum LaserCommunicationType
    {
        TCP_3D = 0,
        TCP_WIRELESS = 1
    }

    public enum ResetType
    {
        COLD = 1,
        HOT = 2
    }

    public enum TriggerType
    {
        TRIGGER_COMMAND = 0,
        TRIGGER_SWITCH,
        TRIGGER_TIMER,
        TRIGGER_AUTO,
        TRIGGER_SYNC,
        /// <summary>
        /// NOT_SELECTED takes 5 from its position after TRIGGER_SYNC.
        /// </summary>
        NOT_SELECTED,
    }

    public enum TaskStatusLMS
    {
        /// <summary>
        /// Values start at 1, so a zeroed status matches no member.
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
        ERROR_RANGE
    }

    public enum LaserStateType
    {
        ERRORS = 0,
        OK = 1
    }

    public enum LaserStatus
    {
        LASER_NORMAL = 0,
        WARM_UP,
        PATH_ERROR,
        OVER_SPEED,
        UNKNOWN_LASERSTATUS
    }

    public enum BatteryStateType
    {
        NORMAL = 0,
        LOW,
        DEAD
    }

    /// <summary>
    /// Both fields share the same 4 bytes, so writing one reinterprets the other without
    /// conversion; a UintValue of 0xFFFFFFFF reads back as IntValue -1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct RawData
    {
        [FieldOffset(0)]
        public System.UInt32 UintValue;
        [FieldOffset(0)]
        public System.Int32 IntValue;
    };

    /// <summary>
    /// Raw and Processed overlay the same 8 bytes, so only one view holds a meaningful value at a
    /// time; writing either overwrites the other's bits.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct FIFORecord
    {
        [FieldOffset(0)]
        public System.Int64 Raw;
        [FieldOffset(0)]
        public System.Double Processed;
    }
}
