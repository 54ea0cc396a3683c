using System.Runtime.InteropServices;

namespace RenmeNo
{
	/// <summary>
	/// Sequential layout: field order and types set the memory layout, so adding, removing or
	/// reordering fields changes the layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LevelCalInfo
	{
		public float  step_value_;					// increments, arc secs, cos n theta, etc ...
		public uint number_of_rounds_;
		/// <summary>
		/// Units of the uint times are not given here.
		/// </summary>
		public uint dwell_time_;					// time to wait till the stage stops, after a command is issued
		public uint averaging_time_;					// time to collect data after dwell time
		public float start_;		// start value of the calibration ( in degrees )
		public float end_;
	};
}
