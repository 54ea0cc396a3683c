/*
 * Wraps a SwivelCheck device for callers across an interop boundary. Each method forwards to the
 * wrapped device and casts its ErrorType result to int. Callbacks and realtime records are
 * converted to blittable structs and pinned, so native code receives their addresses. Pinned
 * memory is freed as soon as the caller's delegate returns, so every pointer handed out is valid
 * only during that callback. The adapter also keeps its own flag for the external laser, set from
 * ConnectXDLaser's result and cleared by DisconnectXDLaser.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Device = SwivelCheck.SwivelCheckDevice;
using Common = SwivelCheck.Common;

namespace RenmeNo
{
	/// <summary>
	/// The device behind the interop face: hands each call of SwivelCheck on to 007's
	/// SwivelCheckDevice, converting results to int, callbacks to the Cdecl delegates and records
	/// to the blittable structs.
	/// </summary>
	public class SwivelCheckDeviceAdapter
	{
		/// <summary>
		/// One device per adapter, created with the adapter and used by every method.
		/// </summary>
		private readonly Device device = new Device();
		private readonly string ip_address;
		/// <summary>
		/// Reflects only this adapter's calls; the device itself is never asked.
		/// </summary>
		private bool xd_laser_connected;

		/// <summary>
		/// ip_address is the checker's address; null keeps the device's fixed address.
		/// </summary>
		public SwivelCheckDeviceAdapter(string ip_address = null)
		{
			this.ip_address = ip_address;
		}

		/// <summary>
		/// The result and its parameters are only valid during the callback.
		/// </summary>
		public int ConnectDevice(TaskUpdateCallBack callBack, IntPtr caller, StringBuilder sPath)
		{
			// A null callBack leaves forward null, so the device is connected without a task
			// callback.
			Action<Common.TaskResult, object> forward = null;
			if (callBack != null)
				forward = (r, p) =>
				{
					// A null parameter array is replaced by an empty one so there is always
					// something to pin. task_parameters then points at the pinned array, while
					// task_parameters_size is copied from the record, not from the array length.
					GCHandle values = GCHandle.Alloc(r.task_parameters ?? new double[0], GCHandleType.Pinned);
					TaskResult result = new TaskResult { task = (TaskMode)r.task, success = r.success, error_code = (int)r.error_code,
						task_parameters_size = (int)r.task_parameters_size, task_parameters = values.AddrOfPinnedObject() };
					// The handle is freed even when the callback throws, so the array never stays
					// pinned.
					try { callBack(ref result, caller); }
					finally { values.Free(); }
				};
			// sPath is passed as a string, or as null when no builder is given; ip_address may be
			// null as well.
			return (int)device.Connect(forward, ip_address, caller, sPath?.ToString());
		}

		public int DisconnectDevice() => (int)device.Disconnect();

		public int IsDeviceConnected() => device.IsDeviceConnected() ? 1 : 0;

		/// <summary>
		/// The record handed to del is only valid during the call.
		/// </summary>
		public int SetRealTimeDataCallback(SwivelCheckRealTimeDataDelegate del, IntPtr caller)
		{
			// Each realtime record is converted by ToStruct, and the converted struct is boxed and
			// pinned, so del receives the address of that copy. A null del passes a null callback
			// to the device.
			return (int)device.SetRealTimeCallback(del == null ? null : (Action<Common.SwivelCheckRealTimeData, object>)((d, p) =>
			{
				GCHandle record = GCHandle.Alloc(ToStruct(d), GCHandleType.Pinned);
				try { del(record.AddrOfPinnedObject()); }
				finally { record.Free(); }
			}), caller);
		}

		public int GetRealTimeData(ref SwivelCheckRealTimeData val)
		{
			Common.ErrorType error = device.GetReatTimeData(out Common.SwivelCheckRealTimeData data);
			// When the device returns no record, val keeps what the caller passed and only the
			// error code is returned.
			if (data != null)
				val = ToStruct(data);
			return (int)error;
		}

		/// <summary>
		/// Converts field by field; encoder_ is narrowed to float, and the sin, cos and battery
		/// values are cast to byte.
		/// </summary>
		private static SwivelCheckRealTimeData ToStruct(Common.SwivelCheckRealTimeData d) => new SwivelCheckRealTimeData
		{
			time_stamp_ = d.time_stamp_, encoder_ = (float)d.encoder_, level_ = d.level_, level_raw_bits_ = d.level_raw_bits_,
			op_mode_ = (OperationMode)d.op_mode_, autocollimator_angle_AA_ = d.autocollimator_angle_AA_,
			autocollimator_angle_BB_ = d.autocollimator_angle_BB_, xdlaser_angle_A_ = d.xdlaser_angle_A_,
			xdlaser_angle_B_ = d.xdlaser_angle_B_, xd_laser_status_ = (XDLaserStatus)d.xd_laser_status_,
			xdlaser_laser_distance_ = d.xdlaser_laser_distance_, xdlaser_laser_intensity_ = d.xdlaser_laser_intensity_,
			xdlaser_angle_intensity_ = d.xdlaser_angle_intensity_, sin1_ = (byte)d.sin1_, cos1_ = (byte)d.cos1_,
			sin2_ = (byte)d.sin2_, cos2_ = (byte)d.cos2_, batt_val_ = (byte)d.batt_val_
		};

		public int JogTo(float val) => (int)device.JogTo(val);
		public int JogBy(float val) => (int)device.JogBy(val);
		public int Home() => (int)device.Home();
		public int SetEncoderPGain(int enc_p_value) => (int)device.SetEncoderPGain(enc_p_value);
		public int SetEncoderIGain(int enc_i_value) => (int)device.SetEncoderIGain(enc_i_value);
		public int SetEncoderDGain(int enc_d_value) => (int)device.SetEncoderDGain(enc_d_value);
		public int SetTachGain(float enc_tach_gain_value) => (int)device.SetTachGain(enc_tach_gain_value);
		public int LevelJogTo(float level_jog_to_value) => (int)device.LevelJogTo(level_jog_to_value);
		public int SetLevelPGain(int level_p_value) => (int)device.SetLevelPGain(level_p_value);
		public int SetLevelIGain(int level_i_value) => (int)device.SetLevelIGain(level_i_value);
		public int SetLevelDGain(int level_d_value) => (int)device.SetLevelDGain(level_d_value);
		public int SetMotorOPMode(float op_mode) => (int)device.SetMotorOPMode(op_mode);
		public int SetEncoderCommand(float encoder_command) => (int)device.SetEncoderCommand(encoder_command);
		public int SetManualMotorDriveStrength(float strength) => (int)device.SetManualMotorDriveStrength(strength);
		public int SetPIDControlMode(float pid_control_mode) => (int)device.SetPIDControlMode(pid_control_mode);
		public int SetLissajousCurveData(bool lis_curve) => (int)device.SetLissajousCurveData(lis_curve);
		public int SetOPMode(OperationMode mode) => (int)device.SetOPMode((Common.OperationMode)mode);
		public int SetPhysicalSetup(PhysicalSetup mode) => (int)device.SetPhysicalSetup((Common.PhysicalSetup)mode);
		public int GetAveragedLevelAndEncoderData(int number_of_points) => (int)device.GetAveragedLevelAndEncoderData(number_of_points);
		public int GetAveragedEncoderData(int number_of_points) => (int)device.GetAveragedEncoderData(number_of_points);
		public int ConnectAutoCollimator() => (int)device.ConnectAutoCollimator();
		public int DisconnectAutoCollimator() => (int)device.DisconnectAutoCollimator();
		public bool IsAutoCollimatorConnected() => device.IsAutoCollimatorConnected();
		public int StartOrStopRealTimeDataDump(bool val) => (int)device.StartOrStopRealTimeDataDump(val);

		/// <summary>
		/// Merges the laser values into every following record, until DisconnectXDLaser.
		/// </summary>
		public int ConnectXDLaser(ref XDLaserSWRtTime rtData)
		{
			// Copies every laser field into the device's record type; XXvalue_ and YYvalue_ go to
			// strx_ and stry_.
			Common.ErrorType error = device.SetRealTimeDataFromMTC(new Common.XDLaserRealTime
			{
				LaserStatus__ = rtData.LaserStatus__, LaserDistance_ = rtData.LaserDistance_, AngleA_ = rtData.AngleA_,
				AngleB_ = rtData.AngleB_, Roll_ = rtData.Roll_, LaserIntensity_ = rtData.LaserIntensity_,
				AngleIntensity_ = rtData.AngleIntensity_, AngleARange_ = rtData.AngleARange_, AngleBRange_ = rtData.AngleBRange_,
				RollRange_ = rtData.RollRange_, LevelMeasurement_ = rtData.LevelMeasurement_, LevelReference_ = rtData.LevelReference_,
				LevelMeasurementRange_ = rtData.LevelMeasurementRange_, LevelReferenceRange_ = rtData.LevelReferenceRange_,
				strx_ = rtData.XXvalue_, stry_ = rtData.YYvalue_
			});
			// The flag follows the outcome, so a failed call also clears it.
			xd_laser_connected = error == Common.ErrorType.ErrorType_Success;
			return (int)error;
		}

		public int DisconnectXDLaser()
		{
			// Cleared before the device call, so it reads false even if that call fails.
			xd_laser_connected = false;
			return (int)device.SetRealTimeDataFromMTC(null);
		}

		public bool IsXDLaserConnected() => xd_laser_connected;

		public int GetDeviceSerialNumber(ref uint sn) => (int)device.GetDeviceSerialNumber(out sn);

		public int GetEncoderResetValue(ref float offset_value)
		{
			// offset_value is narrowed from double and set even when the call returns an error.
			Common.ErrorType error = device.GetEncoderResetValue(out double reset_value);
			offset_value = (float)reset_value;
			return (int)error;
		}
	}
}
