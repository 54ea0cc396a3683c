/*
 * The contract SwivelCheck implements. It covers connecting the main device, an auto-collimator
 * and an XD laser, and moving the stage by jog or home. It also sets the encoder and level gain
 * loops and the operating modes, and requests averaged data. Real-time samples arrive either
 * through a registered callback or by polling GetRealTimeData.
 */
using System;
using System.Text;

namespace RenmeNo
{
	/// <summary>
	/// class wrapper for SwivelCheck macch device
	/// </summary>
	public interface SwivelCheckInterface
	{
		/// <summary>
		/// Most members return an int status code; only the two auto-collimator and XD laser
		/// connection checks return bool. sPath may be left out here.
		/// </summary>
		int ConnectDevice(TaskUpdateCallBack callBack, IntPtr caller, StringBuilder sPath = null);

		int DisconnectDevice();

		int IsDeviceConnected();

		int SetRealTimeDataCallback(SwivelCheckRealTimeDataDelegate del, IntPtr caller);

		int GetRealTimeData(ref SwivelCheckRealTimeData val);

		int JogTo(float val);

		int JogBy(float val);

		int Home();

		int SetEncoderPGain(int enc_p_value);

		int SetEncoderIGain(int enc_i_value);

		int SetEncoderDGain(int enc_d_value);

		int SetTachGain(float enc_tach_gain_value);

		int LevelJogTo(float level_jog_to_value);

		int SetLevelPGain(int level_p_value);

		int SetLevelIGain(int level_i_value);

		int SetLevelDGain(int level_d_value);

		int SetMotorOPMode(float op_mode);

		int SetEncoderCommand(float encoder_command);

		int SetManualMotorDriveStrength(float strength);

		int SetPIDControlMode(float pid_control_mode);

		int SetLissajousCurveData(bool lis_curve);

		int SetOPMode(OperationMode mode);

		int SetPhysicalSetup(PhysicalSetup mode);

		int GetAveragedLevelAndEncoderData(int number_of_points);

		int GetAveragedEncoderData(int number_of_points);

		int ConnectAutoCollimator();

		int DisconnectAutoCollimator();

		bool IsAutoCollimatorConnected();

		int StartOrStopRealTimeDataDump(bool val);

		int ConnectXDLaser(ref XDLaserSWRtTime rtData);

		int DisconnectXDLaser();

		bool IsXDLaserConnected();

		int GetDeviceSerialNumber(ref uint sn);

		int GetEncoderResetValue(ref float offset_value);
	}
}
