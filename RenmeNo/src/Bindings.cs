/*
 * Exposes a swivel-check device through SwivelCheckInterface by forwarding each call to one
 * SwivelCheckDeviceAdapter built in the constructor. Each interface member is implemented
 * explicitly and calls a private method of the same name. That private method calls the adapter
 * and returns its result unchanged, so SwivelCheck adds no checks, state or conversion of its own.
 * Connection order, status codes and callback handling are all decided by the adapter.
 */
using System;
using System.Text;

namespace RenmeNo
{
	/// <summary>
	/// Every member is either private or an explicit interface implementation, so a variable typed
	/// SwivelCheck exposes only the constructor; assign the object to a SwivelCheckInterface to
	/// call anything.
	/// </summary>
	public class SwivelCheck : SwivelCheckInterface
	{
		/// <summary>
		/// The only state: set once in the constructor and otherwise cleared only in the finalizer,
		/// so every call goes to the same adapter and therefore the same ip_address.
		/// </summary>
		private SwivelCheckDeviceAdapter swivelCheck;

		/// <summary>
		/// ip_address is the checker's address; null keeps the device's fixed address.
		/// </summary>
		public SwivelCheck(string ip_address = null)
		{
			// The address reaches the adapter only here; SwivelCheck offers no way to change it
			// later, so a different target needs a new instance.
			swivelCheck = new SwivelCheckDeviceAdapter(ip_address);
		}

		/// <summary>
		/// The finalizer only drops the adapter reference and makes no Disconnect call, so links
		/// opened with ConnectDevice, ConnectAutoCollimator or ConnectXDLaser are not closed by
		/// this class unless the matching Disconnect method is called.
		/// </summary>
		~SwivelCheck()
		{
			swivelCheck = null;
		}

		/// <summary>
		/// callBack, caller and sPath are passed on as given; SwivelCheck stores none of them and
		/// does not check sPath for null.
		/// </summary>
		private int ConnectDevice(TaskUpdateCallBack callBack, IntPtr caller,
			StringBuilder sPath)
		{
			return swivelCheck.ConnectDevice(callBack, caller, sPath);
		}

		private int DisconnectDevice()
		{
			return swivelCheck.DisconnectDevice();
		}

		/// <summary>
		/// Connection state comes back as the adapter's int, unlike the bool returned by the
		/// auto-collimator and XD laser checks.
		/// </summary>
		private int IsDeviceConnected()
		{
			return swivelCheck.IsDeviceConnected();
		}

		/// <summary>
		/// No copy of del or caller is kept here; the registration lives only in the adapter.
		/// </summary>
		private int SetRealTimeDataCallback(SwivelCheckRealTimeDataDelegate del, IntPtr caller)
		{
			return swivelCheck.SetRealTimeDataCallback(del, caller);
		}

		/// <summary>
		/// val is passed by reference through both layers, so whatever the adapter writes lands
		/// directly in the caller's variable.
		/// </summary>
		private int GetRealTimeData(ref SwivelCheckRealTimeData val)
		{
			return swivelCheck.GetRealTimeData(ref val);
		}

		private int JogTo(float val)
		{
			return swivelCheck.JogTo(val);
		}

		private int JogBy(float val)
		{
			return swivelCheck.JogBy(val);
		}

		private int Home()
		{
			return swivelCheck.Home();
		}


		/// <summary>
		/// The encoder gains are ints forwarded without range checks; SetTachGain below takes a
		/// float instead.
		/// </summary>
		private int SetEncoderPGain(int enc_p_value)
		{
			return swivelCheck.SetEncoderPGain( enc_p_value);
		}

		private int SetEncoderIGain(int enc_i_value)
		{
			return swivelCheck.SetEncoderIGain( enc_i_value);
		}

		private int SetEncoderDGain(int enc_d_value)
		{
			return swivelCheck.SetEncoderDGain(enc_d_value);
		}

		private int SetTachGain(float enc_tach_gain_value)
		{
			return swivelCheck.SetTachGain(enc_tach_gain_value);
		}

		private int LevelJogTo(float level_jog_to_value)
		{
			return swivelCheck.LevelJogTo(level_jog_to_value);
		}

		private int SetLevelPGain(int level_p_value)
		{
			return swivelCheck.SetLevelPGain( level_p_value);
		}

		private int SetLevelIGain(int level_i_value)
		{
			return swivelCheck.SetLevelIGain( level_i_value);
		}

		private int SetLevelDGain(int level_d_value)
		{
			return swivelCheck.SetLevelDGain(level_d_value);
		}

		/// <summary>
		/// op_mode is a float here, not the OperationMode enum that SetOPMode takes; it is
		/// forwarded unconverted.
		/// </summary>
		private int SetMotorOPMode(float op_mode)
		{
			return swivelCheck.SetMotorOPMode(op_mode);
		}

		private int SetEncoderCommand(float encoder_command)
		{
			return swivelCheck.SetEncoderCommand(encoder_command);
		}

		private int SetManualMotorDriveStrength(float strength)
		{
			return swivelCheck.SetManualMotorDriveStrength(strength);
		}

		private int SetPIDControlMode(float pid_control_mode)
		{
			return swivelCheck.SetPIDControlMode(pid_control_mode);
		}

		private int SetLissajousCurveData(bool lis_curve)
		{
			return swivelCheck.SetLissajousCurveData(lis_curve);
		}

		private int SetOPMode(OperationMode mode)
		{
			return swivelCheck.SetOPMode(mode);
		}

		private int SetPhysicalSetup(PhysicalSetup mode)
		{
			return swivelCheck.SetPhysicalSetup(mode);
		}

		/// <summary>
		/// number_of_points is not validated here; zero or negative counts reach the adapter as
		/// given.
		/// </summary>
		private int GetAveragedLevelAndEncoderData(int number_of_points)
		{
			return swivelCheck.GetAveragedLevelAndEncoderData(number_of_points);
		}

		private int GetAveragedEncoderData(int number_of_points)
		{
			return swivelCheck.GetAveragedEncoderData(number_of_points);
		}

		private int ConnectAutoCollimator()
		{
			return swivelCheck.ConnectAutoCollimator();
		}

		private int DisconnectAutoCollimator()
		{
			return swivelCheck.DisconnectAutoCollimator();
		}

		private bool IsAutoCollimatorConnected()
		{
			return swivelCheck.IsAutoCollimatorConnected();
		}

		private int StartOrStopRealTimeDataDump(bool val)
		{
			return swivelCheck.StartOrStopRealTimeDataDump(val);
		}

		/// <summary>
		/// rtData follows the same by-reference path as GetRealTimeData.
		/// </summary>
		private int ConnectXDLaser(ref XDLaserSWRtTime rtData)
		{
			return swivelCheck.ConnectXDLaser(ref rtData);
		}

		private int DisconnectXDLaser()
		{
			return swivelCheck.DisconnectXDLaser();
		}

		private bool IsXDLaserConnected()
		{
			return swivelCheck.IsXDLaserConnected();
		}

		/// <summary>
		/// sn, and offset_value in the next method, receive whatever the adapter writes, again by
		/// reference.
		/// </summary>
		private int GetDeviceSerialNumber(ref UInt32 sn)
		{
			return swivelCheck.GetDeviceSerialNumber(ref sn);
		}

		private int GetEncoderResetValue(ref float offset_value)
		{
			return swivelCheck.GetEncoderResetValue(ref offset_value);
		}

		/// <summary>
		/// Through a SwivelCheckInterface reference sPath can be omitted and becomes null, because
		/// optional values come from the interface declaration; this implementation declares no
		/// default.
		/// </summary>
		int SwivelCheckInterface.ConnectDevice(TaskUpdateCallBack callBack, IntPtr caller, StringBuilder sPath)
		{
			return ConnectDevice(callBack, caller, sPath);
		}

		int SwivelCheckInterface.DisconnectDevice()
		{
			return DisconnectDevice();
		}

		int SwivelCheckInterface.IsDeviceConnected()
		{
			return IsDeviceConnected();
		}

		int SwivelCheckInterface.SetRealTimeDataCallback(SwivelCheckRealTimeDataDelegate del, IntPtr caller)
		{
			return SetRealTimeDataCallback(del, caller);
		}

		int SwivelCheckInterface.GetRealTimeData(ref SwivelCheckRealTimeData val)
		{
			return GetRealTimeData(ref val);
		}

		int SwivelCheckInterface.JogTo(float val)
		{
			return JogTo(val);
		}

		int SwivelCheckInterface.JogBy(float val)
		{
			return JogBy(val);
		}

		int SwivelCheckInterface.Home()
		{
			return Home();
		}

		int SwivelCheckInterface.SetEncoderPGain(int enc_p_value)
		{
			return SetEncoderPGain(enc_p_value);
		}

		int SwivelCheckInterface.SetEncoderIGain(int enc_i_value)
		{
			return SetEncoderIGain(enc_i_value);
		}

		int SwivelCheckInterface.SetEncoderDGain(int enc_d_value)
		{
			return SetEncoderDGain(enc_d_value);
		}

		int SwivelCheckInterface.SetTachGain(float enc_tach_gain_value)
		{
			return SetTachGain(enc_tach_gain_value);
		}

		int SwivelCheckInterface.LevelJogTo(float level_jog_to_value)
		{
			return LevelJogTo(level_jog_to_value);
		}

		int SwivelCheckInterface.SetLevelPGain(int level_p_value)
		{
			return SetLevelPGain(level_p_value);
		}

		int SwivelCheckInterface.SetLevelIGain(int level_i_value)
		{
			return SetLevelIGain(level_i_value);
		}

		int SwivelCheckInterface.SetLevelDGain(int level_d_value)
		{
			return SetLevelDGain(level_d_value);
		}

		int SwivelCheckInterface.SetMotorOPMode(float op_mode)
		{
			return SetMotorOPMode(op_mode);
		}

		int SwivelCheckInterface.SetEncoderCommand(float encoder_command)
		{
			return SetEncoderCommand(encoder_command);
		}

		int SwivelCheckInterface.SetManualMotorDriveStrength(float strength)
		{
			return SetManualMotorDriveStrength(strength);
		}

		int SwivelCheckInterface.SetPIDControlMode(float pid_control_mode)
		{
			return SetPIDControlMode(pid_control_mode);
		}

		int SwivelCheckInterface.SetLissajousCurveData(bool lis_curve)
		{
			return SetLissajousCurveData(lis_curve);
		}

		int SwivelCheckInterface.SetOPMode(OperationMode mode)
		{
			return SetOPMode(mode);
		}

		int SwivelCheckInterface.SetPhysicalSetup(PhysicalSetup mode)
		{
			return SetPhysicalSetup(mode);
		}

		int SwivelCheckInterface.GetAveragedLevelAndEncoderData(int number_of_points)
		{
			return GetAveragedLevelAndEncoderData(number_of_points);
		}

		int SwivelCheckInterface.GetAveragedEncoderData(int number_of_points)
		{
			return GetAveragedEncoderData(number_of_points);
		}

		int SwivelCheckInterface.ConnectAutoCollimator()
		{
			return ConnectAutoCollimator();
		}

		int SwivelCheckInterface.DisconnectAutoCollimator()
		{
			return DisconnectAutoCollimator();
		}

		bool SwivelCheckInterface.IsAutoCollimatorConnected()
		{
			return IsAutoCollimatorConnected();
		}

		int SwivelCheckInterface.StartOrStopRealTimeDataDump(bool val)
		{
			return StartOrStopRealTimeDataDump(val);
		}

		int SwivelCheckInterface.ConnectXDLaser(ref XDLaserSWRtTime rtData)
		{
			return ConnectXDLaser(ref rtData);
		}

		int SwivelCheckInterface.DisconnectXDLaser()
		{
			return DisconnectXDLaser();
		}

		bool SwivelCheckInterface.IsXDLaserConnected()
		{
			return IsXDLaserConnected();
		}

		int SwivelCheckInterface.GetDeviceSerialNumber(ref uint sn)
		{
			return GetDeviceSerialNumber(ref sn);
		}

		int SwivelCheckInterface.GetEncoderResetValue(ref float offset_value)
		{
			return GetEncoderResetValue(ref offset_value);
		}
	}
}
