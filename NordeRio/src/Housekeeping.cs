/*
 * Gathers mutable working state in one object: counters, ambient readings, flags, calibration
 * arrays and buffers, all as public properties with no logic. Any code holding the instance shares
 * and updates the same values. PLaserParam and the arrays are references, so passing this object
 * around never copies them.
 */
namespace NordeRio
{
  public class Housekeeping
  {
    public LaserCNF PLaserParam { get; set; }
    public double Ramda_Divider { get; set; }
    public double Sub_Division { get; set; }
    public bool OverLinearPosition { get; set; }
    public long Last_AQB { get; set; }
    public long Add_AQB { get; set; }
    public long Diff_AQB { get; set; }
    public long Pre_Count { get; set; }
    public double Time_Lapse { get; set; }
    public double ImbStartTemp { get; set; }

    public bool RollAxis_LevelSensor { get; set; }

    /// <summary>
    /// Counts start at zero while PRef_Xv, PMea_Xv and the coefficient arrays start null, and
    /// nothing here ties a count to an array length, so an array must be assigned before it is
    /// indexed.
    /// </summary>
    public int NumberOfReferenceDataPoints { get; set; } = 0;
    public int NumberOfMeasurementDataPoints { get; set; } = 0;
    public double[] PRef_Xv { get; set; }
    public double[] PMea_Xv { get; set; }
    public double[] PRef_Coeff { get; set; }
    public double[] PMea_Coeff { get; set; }
    public long Clock_Ambient { get; set; }
    public double AmbientAT { get; set; }
    public double AmbientAP { get; set; }
    public double AmbientMT1 { get; set; }
    public double AmbientRH { get; set; }
    public double AmbientMT2 { get; set; }
    public double AmbientMT3 { get; set; }
    public bool BAirFactors { get; set; }
    public bool BPrsFactors { get; set; }
    public bool BMatFactors { get; set; }
    public bool BMatFactors_II { get; set; }
    public bool BMatFactors_III { get; set; }
    public bool BRHFactors { get; set; }
    public bool BAmbientMT2Active { get; set; }
    public bool BAmbientMT3Active { get; set; }
    public bool ControlBox { get; set; }

    /// <summary>
    /// Only these three arrays are preallocated: eight filter slots (indices 0 to 7) and 32
    /// intermediate values. Every Gbuffer_ and piecewise array below starts null.
    /// </summary>
    public bool[] Reset_Filter { get; set; } = new bool[8];
    public bool[] Over_FilterBand { get; set; } = new bool[8];
    public double[] IntermediateData { get; set; } = new double[32];

    public double[] Gbuffer_LevelMeasurement { get; set; }
    public double[] Gbuffer_LevelReference { get; set; }
    public double[] Gbuffer_StrXX { get; set; }
    public double[] Gbuffer_StrYY { get; set; }
    public double[] Gbuffer_AA { get; set; }
    public double[] Gbuffer_BB { get; set; }
    public double[] Gbuffer_LIN { get; set; }
    /// <summary>
    /// The three ambient buffers hold int, unlike the double buffers above them, so values stored
    /// there lose any fractional part.
    /// </summary>
    public int[] Gbuffer_AmbientMT2 { get; set; }
    public int[] Gbuffer_AmbientMT3 { get; set; }
    public int[] Gbuffer_AmbientRH { get; set; }

    public bool AngleUsePiecewise { get; set; } = false;
    public int NumberOfPiecewiseCalPointsAA { get; set; } = 0;
    public int NumberOfPiecewiseCalPointsBB { get; set; } = 0;
    public double[] PAA_Xv { get; set; }
    public double[] PBB_Xv { get; set; }
    public double[] PAA_Coeff { get; set; }
    public double[] PBB_Coeff { get; set; }

    /// <summary>
    /// These indices default to 0 and carry no bound here; nothing in the class relates them to the
    /// lengths of the buffers.
    /// </summary>
    public int SlidDataIndexWS { get; set; }
    public int SlidDataIndexLevel { get; set; }
    public int SlidDataIndex4D { get; set; }
  }
}
