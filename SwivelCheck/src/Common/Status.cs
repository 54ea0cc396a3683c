/*
 * SwivelCheckRealTimeData is one flat record per real-time sample, combining gimbal readings,
 * autocollimator angles and XD laser readings so a consumer takes a single object. XDLaserRealTime
 * is a separate field-only holder for the laser's own values. ShallowCopy lets a sample be handed
 * on with its value-type members independent of the original.
 */
using System;

namespace SwivelCheck.Common
{
    public class SwivelCheckRealTimeData
    {
        public UInt32 time_stamp_
        {
            get;
            set;
        }

        public double encoder_
        {
            get;
            set;
        }

        public float level_
        {
            get;
            set;
        }

        public float level_raw_bits_
        {
            get;
            set;
        }

        /// <summary>
        /// This is a public field, not a property like its neighbours, so code that enumerates only
        /// properties will not see it. MemberwiseClone still copies it.
        /// </summary>
        public sbyte batt_val_;

        public OperationMode op_mode_
        {
            get;
            set;
        }

        public float autocollimator_angle_AA_
        { // unit: arcsec
            get; set;
        }

        public float autocollimator_angle_BB_
        { // unit: arcsec
            get; set;
        }

        /// <summary>
        /// Unlike the autocollimator angles, the laser angles have no stated unit.
        /// </summary>
        public float xdlaser_angle_A_
        {
            get; set;
        }

        public float xdlaser_angle_B_
        {
            get; set;
        }

        public XDLaserStatus xd_laser_status_
        { get; set; }

        public float xdlaser_laser_distance_
        {
            get; set;
        }

        public float xdlaser_laser_intensity_
        {
            get; set;
        }

        public float xdlaser_angle_intensity_
        {
            get; set;
        }

        public float xdlaser_laser_strx_
        {
            get;
            set;
        }

        public float xdlaser_laser_stry_
        {
            get;
            set;
        }

        public sbyte sin1_
        {
            get; set;
        }

        public sbyte cos1_
        {
            get; set;
        }

        public sbyte sin2_
        {
            get; set;
        }

        public sbyte cos2_
        {
            get; set;
        }

        public byte Head_ID1
        {
            get;
            set;
        }

        public byte Head_ID2
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as double, matching encoder_ and encoder_raw_, while Encoder1 and Encoder2 below
        /// are float.
        /// </summary>
        public double rencoder_
        {
            get;
            set;
        }

        public double encoder_raw_
        {
            get;
            set;
        }

        public Int32 level_1_
        {
            get;
            set;
        }

        public Int32 level_2_
        {
            get;
            set;
        }

        public float level_arc_sec_
        {
            get;
            set;
        }

        public byte LED_reg_
        {
            get;
            set;
        }

        /// <summary>
        /// These per-channel values are held as float, so they carry less precision than the double
        /// encoder fields.
        /// </summary>
        public float Encoder1
        {
            get;
            set;
        }

        public float Enc_raw1
        {
            get;
            set;
        }

        public float Encoder2
        {
            get;
            set;
        }

        public float Enc_raw2
        {
            get;
            set;
        }

        public SwivelCheckRealTimeData() { }

        public SwivelCheckRealTimeData ShallowCopy()
        {
            // MemberwiseClone copies each field bit for bit. Value-type members become
            // independent, while any member of reference type stays shared with the original.
            return (SwivelCheckRealTimeData)this.MemberwiseClone();
        }
    }

    public class XDLaserRealTime
    {
        /// <summary>
        /// The status is stored as a float here, but as XDLaserStatus in SwivelCheckRealTimeData.
        /// </summary>
        public float LaserStatus__;
        public float LaserDistance_;
        public float AngleA_;
        public float AngleB_;
        public float Roll_;
        public float LaserIntensity_;
        public float AngleIntensity_;
        public float AngleARange_;
        public float AngleBRange_;
        public float RollRange_;
        public float LevelMeasurement_;
        public float LevelReference_;
        public float LevelMeasurementRange_;
        public float LevelReferenceRange_;
        public float strx_;
        public float stry_;

        /// <summary>
        /// The constructor is empty, so all fields start at 0.
        /// </summary>
        public XDLaserRealTime()
        {

        }
    }
}
