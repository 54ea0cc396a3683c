/*
 * One real-time sample laid out sequentially for native marshaling: timestamp, encoder and level
 * readings, auto-collimator and XD laser angles and status, four sin/cos bytes and a battery byte.
 * Reordering fields changes the layout.
 */
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[StructLayout(LayoutKind.Sequential , CharSet=CharSet.Ansi)]
	public struct SwivelCheckRealTimeData
	{
		public uint time_stamp_;
		public float encoder_;
		public float level_;
		public float level_raw_bits_;
		public OperationMode op_mode_;
		public float autocollimator_angle_AA_;
		public float autocollimator_angle_BB_;
		public float xdlaser_angle_A_;
		public float xdlaser_angle_B_;
		public XDLaserStatus xd_laser_status_;
		public float xdlaser_laser_distance_;
		public float xdlaser_laser_intensity_;
		public float xdlaser_angle_intensity_;
		public byte sin1_;
		public byte cos1_;
		public byte sin2_;
		public byte cos2_;
		public byte batt_val_;
	};
}
