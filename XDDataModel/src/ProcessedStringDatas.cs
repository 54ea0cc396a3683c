/*
 * Holds one ColoredReading for each displayed quantity. These are linear, two straightness values,
 * three angles, air temperature and pressure, three material temperatures and humidity.
 */
namespace XDDataModel
{
    /// <summary>
    /// Nothing here assigns the properties, so each keeps its type's default until a caller sets
    /// it.
    /// </summary>
    public class ProcessedStringDatas
    {
        public ColoredReading Linear { get; set; }
        public ColoredReading StraightnessXX { get; set; }
        public ColoredReading StraightnessYY { get; set; }
        public ColoredReading AngleA { get; set; }

        public ColoredReading AngleB { get; set; }
        public ColoredReading AngleC { get; set; }
        public ColoredReading AirTemperature { get; set; }
        public ColoredReading AirPressure { get; set; }
        public ColoredReading MatTemperature { get; set; }
        public ColoredReading MatTemperatureII { get; set; }
        public ColoredReading MatTemperatureIII { get; set; }
        public ColoredReading Humidity { get; set; }
    }
}
