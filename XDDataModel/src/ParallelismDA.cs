/*
 * Extends LinearDA with settings for two paths. Each path has a path string, a name and an angle
 * string, alongside setup, paired English and metric values, and two length pairs.
 */
using System.Windows.Forms;

namespace XDDataModel
{
    public class ParallelismDA : LinearDA
    {
        public string str1stPath { get; set; }
        public string str2ndPath { get; set; }
        public string SetupNo { get; set; }
        public string ang1stPath { get; set; }
        public string ang2ndPath { get; set; }
        public double XXarc { get; set; }
        public double XXinch { get; set; }

        public string str1stname { get; set; }
        public string str2ndname { get; set; }
        public double XXP2PEnglish { get; set; }
        public double XXP2PMetric { get; set; }

        /// <summary>
        /// LengthEnglish/LenMetric and LengthEnglish2/LenMetric2 are independent auto-properties,
        /// and nothing here keeps the English and metric values in step.
        /// </summary>
        public double LengthEnglish { get; set; }
        public double LenMetric { get; set; }

        public double LengthEnglish2 { get; set; }
        public double LenMetric2 { get; set; }


    }
}
