namespace SwivelCheck.Common
{
    /// <summary>
    /// Each member's implicit value is the task number in its comment, so new tasks go at the end
    /// and existing members must not be reordered or removed. Only one task runs at a time, which
    /// is why an OtherTaskRunning error exists. TaskMode_Idle is 0, so a zero or default value
    /// means no task. Gain tasks keep the same P, I, D, Tach order as GainEnum but use their own
    /// numbering, so values must not be cast between the two enums. The four SINOFF and COSOFF
    /// tasks sit together at 24 to 27 and pair each encoder with a sine and cosine signal.
    /// </summary>
    public enum TaskMode : ushort // These indicates the different tasks that can be performed in a thread
    {
        TaskMode_Idle,                       // 0 - Idle = No Task
        TaskMode_Connect,                    // 1 - Connect = Connect LANbrick to Firmware
        TaskMode_Home,                       // 2 - Home = Move before laser points approx -89 degrees
        TaskMode_JogTo,                      // 3 - JogTo = Turn axis to a specified absolute angle
        TaskMode_JogBy,                      // 4 - JogBy = Turn axis relative angle
        TaskMode_GetPoint,                   // 5 - GetPoint = Take a measurement at a specified position
        TaskMode_SetEncoderPGain,            // 6 - SetEncoderPGain = Set the P gain of the encoder servo in the MCU in real-time
        TaskMode_SetEncoderIGain,            // 7 - SetEncoderIGain = Set the I gain of the encoder servo in the MCU in real-time
        TaskMode_SetEncoderDGain,            // 8 - SetEncoderDGain = Set the D gain of the encoder servo in the MCU in real-time
        TaskMode_TachGain,                   // 9 - TachGain = Set the Tach gain of the encoder servo in the MCU in real-time
        TaskMode_LevelJogTo,                 // 10 - LevelJogTo = Turn level axis to a specified absolute angle
        TaskMode_LevelPGain,                 // 11 - LevelPGain = Set the P gain of the level servo in the MCU in real-time
        TaskMode_LevelIGain,                 // 12 - LevelIGain = Set the I gain of the level servo in the MCU in real-time
        TaskMode_LevelDGain,                 // 13 - LevelDGain = Set the D gain of the level servo in the MCU in real-time
        TaskMode_MotorOPMode,                // 14 - MotorOutputEnableDisable = Enable and disable the motor driver
        TaskMode_EncoderCommand,             // 15 - EncoderCommand = Send encoder joystick position
        TaskMode_MotorDriveStrength,         // 16 - ServoDriveStrength = Set the maximum drive strength of the Encoder and Level servos
        TaskMode_PIDControlMode,             // 17 - PIDControlMode = Enable/Disable the PID control of the MCU
        TaskMode_SetOPMode,                  // 18 - SetOPMode = Set the OP mode of the firmware
        TaskMode_SetPhysicalSetup,           // 19 - SetPhysicalSetup = Set the Physical Setup of the firmware to correct the encoder calculation
        TaskMode_SinglePointLevelEncoder,    // 20 - SinglePointLevelEncoder = Move to a point and measure with Level and Encoder OP Mode
        TaskMode_SinglePointEncoder,         // 21 - SinglePointEncoder = Move to a point and take measurement with Encoder OP Mode
        TaskMode_FindLevelZero,              // 22 - Find the zero point of the Level axis by moving the Encoder to a 90-degree angle
        TaskMode_SetSendLissajousCurveData,  // 23 - SetSendLissajousCurveData = Set the firmware to send Lissajous curve data
        TaskMode_SetENC1SINOFF,              // 24 - SetENC1SINOFF = Set the firmware to send Encoder Sin data
        TaskMode_SetENC1COSOFF,              // 25 - SetENC1COSOFF = Set the firmware to send Encoder Cos data
        TaskMode_SetENC2SINOFF,              // 26 - SetENC2SINOFF = Set the firmware to send Level Sin data
        TaskMode_SetENC2COSOFF,              // 27 - SetENC2COSOFF = Set the firmware to send Level Cos data
    }
}
