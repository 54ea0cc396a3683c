/*
 * Groups the data containers. ProcessedDataFilter repeats seven of the measurement names in
 * ProcessedData, DataStorehouse owns one instance of each container, and OverLimit holds seven
 * RangeStatus values.
 */
namespace NordeRio
{
  public class ProcessedDataFilter
  {
    public double LaserDistance { get; set; } = 0;
    public double AngleA { get; set; } = 0;
    public double AngleB { get; set; } = 0;
    public double StraightXX { get; set; } = 0;
    public double StraightYY { get; set; } = 0;
    public double LevelMeasurement { get; set; } = 0;
    public double LevelReference { get; set; } = 0;
  }

  public class DataStorehouse
  {
    /// <summary>
    /// Each container is created along with its owner, so these properties stay non-null unless a
    /// caller assigns null.
    /// </summary>
    public RealtimeBuffer RealTimeBuffer { get; set; } = new RealtimeBuffer();

    public ProcessedData ProcessedData { get; set; } = new ProcessedData();

    /// <summary>
    /// The property named ProcessedDataNew is of type ProcessedDataFilter, not ProcessedData.
    /// </summary>
    public ProcessedDataFilter ProcessedDataNew { get; set; } = new ProcessedDataFilter();

    public OverLimit OverLimit { get; set; } = new OverLimit();
  }

  public class OverLimit
  {
    public RangeStatus AngleA { get; set; }
    public RangeStatus AngleB { get; set; }
    public RangeStatus StraightnessXX { get; set; }
    public RangeStatus StraightnessYY { get; set; }
    public RangeStatus LevelMeasure { get; set; }
    public RangeStatus LevelReference { get; set; }
    public RangeStatus Tilt { get; set; }
  }
}
