
/*
 * Nests AdjustPosition, which holds five double auto-properties that default to zero, inside an
 * otherwise empty outer class.
 */
namespace XDDataModel
{
    public class LaserAdjust
    {
        public class AdjustPosition
        {
            public double linear { get; set; }

            public double strx { get; set; }

            public double stry { get; set; }

            public double anga { get; set; }

            public double angb { get; set; }
        }
    }
}
