/*
 * Carries five settings for collecting stable data points. The constructor sets them once, but
 * they remain public mutable fields.
 */
namespace SwivelCheck.Common
{
    public class StableDataCollectionInfo
    {
        public uint average_time_;
        public float trigger_band_;
        public float dwell_time_;
        public float over_shoot_;
        /// <summary>
        /// A ushort, so at most 65535 points can be requested.
        /// </summary>
        public ushort number_of_points_to_be_collected_;
        public StableDataCollectionInfo(uint average_time, float trigger_band, float dwell_time,
            float over_shoot, ushort number_of_points_to_be_collected)
        {
            average_time_ = average_time;
            trigger_band_ = trigger_band;
            dwell_time_ = dwell_time;
            over_shoot_ = over_shoot;
            number_of_points_to_be_collected_ = number_of_points_to_be_collected;
        }

    }
}
