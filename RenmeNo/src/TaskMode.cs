/*
 * Ushort codes naming which task a TaskResult reports, numbered in declaration order from Idle 0,
 * so Connect is 1 and SinglePointEncoder is 21; inserting a member shifts every later value.
 */
using System;
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[ComVisible(true) ]
	[Serializable]
	public enum TaskMode : ushort
	{
		TaskMode_Idle = 0,
		TaskMode_Connect,
		TaskMode_Home,
		TaskMode_JogTo,
		TaskMode_JogBy,
		TaskMode_GetPoint,
		TaskMode_SetEncoderPGain,
		TaskMode_SetEncoderIGain,
		TaskMode_SetEncoderDGain,
		TaskMode_TachGain,
		TaskMode_LevelJogTo,
		TaskMode_LevelPGain,
		TaskMode_LevelIGain,
		TaskMode_LevelDGain,
		TaskMode_MotorOPMode,
		TaskMode_EncoderCommand,
		TaskMode_MotorDriveStrength,
		TaskMode_PIDControlMode,
		TaskMode_SetOPMode,
		TaskMode_SetPhysicalSetup,
		TaskMode_SinglePointLevelEncoder,
		TaskMode_SinglePointEncoder
	};
}
