/*
 * Two plain structs each hold one real-time sample from a gimbal head, and each can write itself
 * to the console as a single comma-separated line. RealTimeInfo and RealTimeInfoNew declare the
 * same fields in the same order. They differ only in storing the two encoder readings as float or
 * as double.
 */
using System;

namespace SwivelCheck.Common
{
    public struct RealTimeInfo
    {
        public byte Head_ID1;
        public byte Head_ID2;
        public float encoder_;
        public float encoder_raw_;
        public Int32 level_1_;
        public Int32 level_2_;
        public float level_arc_sec_;
        /// <summary>
        /// Four signed bytes, so each value lies in -128 to 127.
        /// </summary>
        public sbyte sin1, cos1, sin2, cos2;
        public UInt32 time_stamp_;
        public byte op_mode_;
        public byte LED_reg_;
        public sbyte batt_val;
        /// <summary>
        /// Print writes the time stamp first, then encoder, raw encoder, both level counts, level
        /// arc-seconds, the labelled sin/cos values, battery, op mode and LED register. The head
        /// IDs are not printed, and the last field has no trailing comma.
        /// </summary>
        public void Print()
        {
            Console.WriteLine(string.Format("{0},", time_stamp_) +
                string.Format("{0},", encoder_) +
                string.Format("{0},", encoder_raw_) +
                string.Format("{0},", level_1_) +
                string.Format("{0},", level_2_) +
                string.Format("{0},", level_arc_sec_) +
                string.Format("sin1:{0},", sin1) +
                string.Format("cos1:{0},", cos1) +
                string.Format("sin2:{0},", sin2) +
                string.Format("cos2:{0},", cos2) +
                string.Format("{0},", batt_val) +
                string.Format("{0},", op_mode_) +
                string.Format("{0}", LED_reg_));
        }
    }

    public struct RealTimeInfoNew
    {
        public byte Head_ID1;
        public byte Head_ID2;
        /// <summary>
        /// These are double here, so Print shows more digits than the float-based struct does for
        /// the same reading.
        /// </summary>
        public double encoder_;
        public double encoder_raw_;
        public Int32 level_1_;
        public Int32 level_2_;
        public float level_arc_sec_;
        public sbyte sin1, cos1, sin2, cos2;
        public UInt32 time_stamp_;
        public byte op_mode_;
        public byte LED_reg_;
        public sbyte batt_val;
        public void Print()
        {
            Console.WriteLine(string.Format("{0},", time_stamp_) +
                string.Format("{0},", encoder_) +
                string.Format("{0},", encoder_raw_) +
                string.Format("{0},", level_1_) +
                string.Format("{0},", level_2_) +
                string.Format("{0},", level_arc_sec_) +
                string.Format("sin1:{0},", sin1) +
                string.Format("cos1:{0},", cos1) +
                string.Format("sin2:{0},", sin2) +
                string.Format("cos2:{0},", cos2) +
                string.Format("{0},", batt_val) +
                string.Format("{0},", op_mode_) +
                string.Format("{0}", LED_reg_));
        }
    }
}
