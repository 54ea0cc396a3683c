using System;

namespace Example
{
    /// <summary>
    /// The caller's part of the measuring program, whose window is not in the repository:
    /// one device family a case, started as `Example &lt;family&gt; &lt;arguments&gt;`.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : "")
            {
                case "tracker-sdk": return TrackerSdkExample.Run(args);
                case "laser": return LaserExample.Run(args);
                case "ballbar": return BallbarExample.Run(args);
                case "embedded": return EmbeddedExample.Run(args);
                case "compensation": return CompensationExample.Run(args);
                case "xdlaser": return XdLaserExample.Run(args);
                case "swivel": return SwivelExample.Run(args);
                case "tracker": return TrackerExample.Run(args);
                default:
                    Console.Error.WriteLine("usage: Example <family> <arguments>");
                    return 2;
            }
        }
    }
}
