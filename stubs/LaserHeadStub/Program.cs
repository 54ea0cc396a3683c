// A plain stand-in for the laser head, not the device: `LaserHeadStub <loopback address> [cnf file]`.
using System;
using System.IO;
using System.Threading;

namespace LaserHeadStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            string cnf = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.cnf");
            using (new LaserHead(address, cnf) { Velocity = 10 })
            {
                Console.WriteLine($"laser head stand-in on {address}:{LaserHead.Port}, moving 10 counts a sample");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
