using System.Runtime.InteropServices;

namespace RenmeNo
{
	/// <summary>
	/// Field order sets the sequential layout. The mix of uint and float times with a trailing
	/// ushort affects padding, so keep the types as declared.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct StableDataCollectionInfo
	{
		public uint average_time_;
		public float trigger_band_;// limit to drop into for finding the stable data
		public float dwell_time_;// How long to wait after getting in to trigger band
		public float over_shoot_; // how much to jog by after reaching the destination
		/// <summary>
		/// ushort limits the count to 65535.
		/// </summary>
		public ushort number_of_points_to_be_collected_;
	};
}
