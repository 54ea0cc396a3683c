/*
 * Property-only classes hold device configuration and calibration values and have no logic of
 * their own. SWConfig gathers gains for the servo and gravity control loops, index-search
 * settings, identity numbers, network credentials, battery voltages and a power-down timeout.
 * SWPrm bundles an encoder calibration table and a level calibration table with per-channel
 * sin/cos offsets, a calibration date and a level filter coefficient. Each property stays zero or
 * null until something sets it.
 */
using System;

namespace SwivelCheck.Common
{
    public class SWConfig
    {
        public Int32 IndexSearchTimeCycle
        {
            get;
            set;
        }

        public float IndexSearchVoltage
        {
            get;
            set;
        }

        public Int32 MAXNUFACTURER_ID
        {
            get;
            set;
        }

        public Int32 MODEL
        {
            get;
            set;
        }

        public float SERVO_ANTIWINDUP
        {
            get;
            set;
        }

        public float SERVO_D_GAIN
        {
            get;
            set;
        }

        public float SERVO_INTEGRAL_LIMIT
        {
            get;
            set;
        }

        public float SERVO_I_GAIN
        {
            get;
            set;
        }

        public float SERVO_P_GAIN
        {
            get;
            set;
        }

        public Int32 Serial_Number
        {
            get;
            set;
        }
        public float GRAVITY_P_GAIN
        {
            get;
            set;
        }

        public float GRAVITY_I_GAIN
        {
            get;
            set;
        }

        public float GRAVITY_D_GAIN
        {
            get;
            set;
        }

        public float GRAVITY_ANTIWINDUP
        {
            get;
            set;
        }
        public float GRAVITY_INTEGRAL_LIMIT
        {
            get;
            set;
        }

        public string SSID
        {
            get;
            set;
        }
        public string pass
        {
            get;
            set;
        }

        /// <summary>
        /// The array property starts null, and neither its length nor its element order is checked
        /// here.
        /// </summary>
        public float[] batt_v
        {
            get;
            set;
        }

        public Int32 powerdown_timeout_mins
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Angle positions and errors are held as two separate arrays. Nothing here keeps their lengths
    /// equal, so code that pairs them by index must check that itself.
    /// </summary>
    public class Enc_cal_table_default
    {
        public float[] AngleDeg
        {
            get;
            set;
        }

        public float[] ErrArcSec
        {
            get;
            set;
        }
    }

    /// <summary>
    /// This table has the same parallel-array shape as the encoder table, plus a
    /// bits-to-arc-seconds factor and a saturation time.
    /// </summary>
    public class Lvl_cal_table_default
    {
        public float[] LvlBits
        {
            get;
            set;
        }

        public float[] ErrArcSec
        {
            get;
            set;
        }

        public float Level_bit2arcsec
        {
            get;
            set;
        }

        public Int32 LevelSaturationTime
        {
            get;
            set;
        }

    }

    public class SWPrm
    {
        public Enc_cal_table_default enc_cal_table_default
        {
            get;
            set;
        }


        public float EncoderZeroOffset
        {
            get;
            set;
        }

        public Lvl_cal_table_default lvl_cal_table_default
        {
            get;
            set;
        }

        public float enc1sub_cos_offset
        {
            get;
            set;
        }

        public float enc1sub_sin_offset
        {
            get;
            set;
        }

        public float enc2sub_cos_offset
        {
            get;
            set;
        }

        public float enc2sub_sin_offset
        {
            get;
            set;
        }

        /// <summary>
        /// The date is kept as free text, and nothing here parses or validates it.
        /// </summary>
        public string CALIBRATION_DATE
        {
            get;
            set;
        }

        /// <summary>
        /// A plain float with no range check at this level.
        /// </summary>
        public float lvl_exp_filter_alpha
        {
            get;
            set;
        }
    }
}
