// A plain stand-in for the embedded protobuf laser (see StubLaser.cs); not the real device.
using System;
using System.Net;

namespace EmbeddedLaserStub
{
    static class Program
    {
        /// <summary>EmbeddedLaserStub &lt;loopback address&gt;: answers on that address, port 1000, until stdin ends.</summary>
        static int Main(string[] args)
        {
            if (args.Length != 1 || !IPAddress.TryParse(args[0], out IPAddress address) || !IPAddress.IsLoopback(address))
            {
                Console.Error.WriteLine("usage: EmbeddedLaserStub <loopback address>");
                return 2;
            }
            using (new StubLaser(address))
            {
                Console.WriteLine($"stand-in laser on {address}:{StubLaser.Port}; close stdin to stop");
                while (Console.In.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
