/*
 * Drives a ballbar through one session using the driver's int result codes, where 0 means success.
 * Each step runs only while result is still 0, so the first failure skips the remaining steps and
 * reaches the single error branch, which closes the adapter. Once connected, it reads the device's
 * identity and bar lengths. It then counts the records a streaming callback delivers for about a
 * second, stops the stream, disconnects and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WBBDriverWrapper;

namespace Example
{
    /// <summary>
    /// `Example ballbar`: opens the adapter, scans, connects to the first ballbar found, reads its
    /// identity and bar lengths, streams realtime data for a second, then disconnects.
    /// </summary>
    static class BallbarExample
    {
        public static int Run(string[] args)
        {
            var driver = new WbbDriver();
            // Filled by the scan callback; only the first address found is connected to.
            var found = new List<bd_addr>();
            int result = driver.OpenWbbDevice();
            if (result == 0)
                result = driver.ScanWbbDevice((name, address, rssi) =>
                {
                    Console.WriteLine($"found {name} {address.addr0:X2}:{address.addr1:X2}:{address.addr2:X2}:{address.addr3:X2}:{address.addr4:X2}:{address.addr5:X2} rssi {rssi}");
                    found.Add(address);
                    return 0;
                });
            // A scan that succeeds but finds nothing is turned into -1, so it reaches the error
            // branch like a driver failure.
            if (result == 0 && found.Count == 0)
                result = -1;
            if (result == 0)
                result = driver.ConnectWbbDevice(found[0], true);
            if (result != 0)
            {
                Console.Error.WriteLine($"ballbar: driver error {result}");
                driver.CloseWbbDevice();
                return 1;
            }

            string sn = null, fmVer = null;
            driver.GetWbbDeviceSn(ref sn);
            driver.GetWbbDeviceFmVer(ref fmVer);
            Console.WriteLine($"connected {driver.IsWbbDeviceConnected()}, serial number {sn}, firmware {fmVer}");
            driver.GetWbbEepRomData();
            var bar = new BLEWBBLENGTH();
            var ext = new BLEWBBLENGTH();
            // The bar's own length is BarLength[0]; of the extension lengths, only the first
            // BarNum entries are printed.
            if (driver.GetWbbLength(ref bar) && driver.GetWbbExtLength(ref ext))
                Console.WriteLine($"bar {bar.BarLength[0]} mm, extension bars {string.Join(", ", ext.BarLength.Take(ext.BarNum))} mm");

            int records = 0;
            driver.StartWbbDeviceDataTransmit(data =>
            {
                // Interlocked keeps the count exact if the callback runs on a thread other than
                // Run's. Only every 20th record is printed, so a stream of 100 records prints 5
                // lines.
                if (Interlocked.Increment(ref records) % 20 == 0)
                    Console.WriteLine($"t {data.TimeStamp} ms  position {data.WbbPosition:F4} mm  state {data.WbbState}");
                return 0;
            });
            Thread.Sleep(1000);
            driver.StopWbbDeviceDataTransmit();
            Console.WriteLine($"{records} records");
            driver.DisconnectWbbDevice(true);
            driver.CloseWbbDevice();
            return 0;
        }
    }
}
