namespace SwivelCheck.Common
{
    /// <summary>
    /// Steps of the task manager's state machines. Each is cast to byte and shares its switch with
    /// the start state case 0, so every member starts from 1.
    /// </summary>
    public enum HardwareConnection : byte
    {
        Wait_Connection = 1,
        Wait_RTDataSampling,
        InitializeMotorMode_Level,
        InitializeMotorMode_Encoder,
        Connection_Complete,
        Wait_RTDataClose,
        Wait_Disconnect,
    }

    public enum TaskPhase : byte
    {
        TaskSetting = 1,
        CmdSetting,
        ComputeOffset,
        TaskRecordingPayload,
        TaskComplete,
    }

    public enum ProcessPhase : byte
    {
        Init = 1,
        StartSample,
        Complete,
    }

    public enum OPCheckPhase : byte
    {
        OP_Set = 1,
        OP_Exit,
    }
}
