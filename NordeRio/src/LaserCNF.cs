/*
 * Holds one laser configuration record as public settable properties: identification strings, unit
 * and system numbers, run parameters, environment defaults, gains, limits and calibration tables.
 * Every string starts empty rather than null, numbers start at zero and every array is
 * preallocated, so a fresh instance reads without null checks. The class has no copy method, so
 * whatever shares an instance or one of its arrays sees every change made through it.
 */
namespace NordeRio
{
  public class LaserCNF
  {
    /// <summary>
    /// Date is kept as free text, not a DateTime, so no format is checked when it is assigned.
    /// </summary>
    public string Date { get; set; } = string.Empty;
    public string Model { get; set; } = string.Empty;

    public double WaveLength { get; set; } = 0;
    public uint LinearUnitNo { get; set; } = 0;
    public uint StraightUnitNo { get; set; } = 0;
    public uint AngleUnitNo { get; set; } = 0;
    public uint SystemNo { get; set; } = 0;
    public uint NoDimension { get; set; } = 0;
    public double DeadPathDist { get; set; } = 0;

    public double TravelLength { get; set; } = 0;
    public double Increment { get; set; } = 0;
    /// <summary>
    /// NoRuns, DwellTime and NoAverage are short and hold only -32768 to 32767; putting a larger
    /// int here needs an explicit cast, which wraps in an unchecked context (40000 becomes -25536).
    /// </summary>
    public short NoRuns { get; set; } = 0;
    public short DwellTime { get; set; } = 0;
    public short NoAverage { get; set; } = 0;
    public double DwellWindow { get; set; } = 0;
    public double FilterWeight { get; set; } = 0;
    /// <summary>
    /// FilterTime is uint, so it cannot go negative, unlike the double FilterWeight beside it.
    /// </summary>
    public uint FilterTime { get; set; } = 0;
    public double TravelAngle { get; set; } = 0;
    public double AngleIncrement { get; set; } = 0;
    public int Sync_flag { get; set; } = 0;
    public double IniPosition { get; set; } = 0;
    public int LinearAnaType { get; set; } = 0;

    public uint HardwareVersion { get; set; } = 0;
    public uint SubdivisionNo { get; set; } = 0;

    public uint HumiditySensor { get; set; } = 0;
    public double AirTemperature { get; set; } = 0;
    public double MatTemperature { get; set; } = 0;
    public double MatTemperature_II { get; set; } = 0;
    public double MatTemperature_III { get; set; } = 0;
    public double AirPressure { get; set; } = 0;
    public double RelHumidity { get; set; } = 0;
    public double ExpanCoeff { get; set; } = 0;
    public uint WaveComp { get; set; } = 0;
    public uint MaterialComp { get; set; } = 0;

    public double GainAngleA { get; set; } = 0;
    public double GainAngleB { get; set; } = 0;
    public double GainStrX { get; set; } = 0;
    public double GainStrY { get; set; } = 0;
    public double MaxLaserInt { get; set; } = 0;
    public double MinLaserIntLimit { get; set; } = 0;
    public double MaxAngleInt { get; set; } = 0;
    public double MaxStrInt { get; set; } = 0;
    public double PentaPrismDelta { get; set; } = 0;
    /// <summary>
    /// LimitA and LimitS are numbered 1 to 6 like the Ax, Ay, Sx and Sy arrays below, but nothing
    /// in this class links a limit to an array.
    /// </summary>
    public double LimitA1 { get; set; } = 0;
    public double LimitA2 { get; set; } = 0;
    public double LimitA3 { get; set; } = 0;
    public double LimitA4 { get; set; } = 0;
    public double LimitA5 { get; set; } = 0;
    public double LimitA6 { get; set; } = 0;
    public double LimitS1 { get; set; } = 0;
    public double LimitS2 { get; set; } = 0;
    public double LimitS3 { get; set; } = 0;
    public double LimitS4 { get; set; } = 0;
    public double LimitS5 { get; set; } = 0;
    public double LimitS6 { get; set; } = 0;
    /// <summary>
    /// Each of the 24 table arrays starts with six zeros (indices 0 to 5). The setters accept an
    /// array of any length, so nothing here keeps that size.
    /// </summary>
    public double[] Ax1 { get; set; } = new double[6];
    public double[] Ax2 { get; set; } = new double[6];
    public double[] Ax3 { get; set; } = new double[6];
    public double[] Ax4 { get; set; } = new double[6];
    public double[] Ax5 { get; set; } = new double[6];
    public double[] Ax6 { get; set; } = new double[6];

    public double[] Ay1 { get; set; } = new double[6];
    public double[] Ay2 { get; set; } = new double[6];
    public double[] Ay3 { get; set; } = new double[6];
    public double[] Ay4 { get; set; } = new double[6];
    public double[] Ay5 { get; set; } = new double[6];
    public double[] Ay6 { get; set; } = new double[6];

    public double[] Sx1 { get; set; } = new double[6];
    public double[] Sx2 { get; set; } = new double[6];
    public double[] Sx3 { get; set; } = new double[6];
    public double[] Sx4 { get; set; } = new double[6];
    public double[] Sx5 { get; set; } = new double[6];
    public double[] Sx6 { get; set; } = new double[6];

    public double[] Sy1 { get; set; } = new double[6];
    public double[] Sy2 { get; set; } = new double[6];
    public double[] Sy3 { get; set; } = new double[6];
    public double[] Sy4 { get; set; } = new double[6];
    public double[] Sy5 { get; set; } = new double[6];
    public double[] Sy6 { get; set; } = new double[6];

    /// <summary>
    /// CrosstalkXY starts with four elements rather than six.
    /// </summary>
    public double[] CrosstalkXY { get; set; } = new double[4];

    /// <summary>
    /// These members have no initializer, so the numbers start at their default of 0.
    /// </summary>
    public int SerialNo { get; set; }
    public double MaxImbCompTime { get; set; }
    public double ImbCompCoef { get; set; }
    public double PsdTheta { get; set; }
    public double PsdBeta { get; set; }
    public string LevelReferenceId { get; set; } = string.Empty;
    public string LevelMeasurementId { get; set; } = string.Empty;
    public string PentaprismId { get; set; } = string.Empty;

    public string LicenseOwner { get; set; } = string.Empty;
  }
}
