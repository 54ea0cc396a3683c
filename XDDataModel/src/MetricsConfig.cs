/*
 * Groups a Metrics value with unit choices for linear, straightness, angle, temperature and
 * pressure readings as settable properties.
 */
namespace XDDataModel
{
    public class MetricsConfig
    {
        public Metrics Metrics { get; set; }
        public ChooseUnit LinearUnit { get; set; }
        public ChooseUnit StraightnessUnit { get; set; }
        public AngleUnit AngleUnit { get; set; }
        public TemperatureUnit TemperatureUnit { get; set; }
        public PressureUnit PressureUnit { get; set; }

        /// <summary>
        /// The constructor sets nothing, so each property keeps its default until assigned.
        /// </summary>
        public MetricsConfig()
        {

        }
    }
}
