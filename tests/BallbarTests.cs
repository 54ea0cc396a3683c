using System;
using System.Collections.Generic;
using System.Threading;
using WBBDriverWrapper;
using Xunit;

namespace Tests
{
    /// <summary>The ballbar driver wrapper against the stand-in driver stubs/WbbDriver (libWbbDriver.so).</summary>
    public class BallbarTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with its own driver and
        /// an empty found list, and Dispose closes the device after each one.
        /// </summary>
        readonly WbbDriver driver = new WbbDriver();
        readonly List<(string Name, bd_addr Address, int Rssi)> found = new List<(string, bd_addr, int)>();

        public void Dispose() => driver.CloseWbbDevice();

        /// <summary>
        /// The driver calls back once per device found, in the order the asserts rely on; Scan
        /// returns the driver's code, 0 on success.
        /// </summary>
        int Scan() => driver.ScanWbbDevice((name, address, rssi) => { found.Add((name, address, rssi)); return 0; });

        /// <summary>Collects while the driver streams, up to a second, until enough records came.</summary>
        static void CollectUntil(Func<bool> enough)
        {
            // 20 rounds of 50 ms cap the wait at one second.
            for (int i = 0; i < 20 && !enough(); i++)
            {
                // Forcing collections while waiting makes a delegate handed to the driver, if
                // nothing keeps it alive, get freed while the driver still calls it.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Thread.Sleep(50);
            }
        }

        void Connect()
        {
            driver.OpenWbbDevice();
            Scan();
            // With nothing found, found[0] throws instead of connecting.
            Assert.Equal(0, driver.ConnectWbbDevice(found[0].Address, true));
        }

        [Fact]
        public void AdapterOpensAndCloses()
        {
            Assert.Equal(0, driver.OpenWbbDevice());
            Assert.Equal(0, Scan());
            driver.CloseWbbDevice();
            // Once the device is closed, a scan gives a nonzero code.
            Assert.NotEqual(0, Scan());
        }

        [Fact]
        public void ScanReportsEachDeviceWithNameAddressAndSignal()
        {
            driver.OpenWbbDevice();
            Assert.Equal(0, Scan());
            Assert.Equal(3, found.Count);
            Assert.Equal("WBB-0002", found[1].Name);
            Assert.Equal(0x02, found[1].Address.addr5);
            Assert.Equal(0x11, found[1].Address.addr0);
            Assert.Equal(-63, found[1].Rssi);
        }

        [Fact]
        public void ConnectsToAFoundDeviceAndReportsTheDriversErrorOtherwise()
        {
            var address = new bd_addr { addr0 = 0x11, addr1 = 0x22, addr2 = 0x33, addr3 = 0x44, addr4 = 0x55, addr5 = 0x01 };
            Assert.NotEqual(0, driver.ConnectWbbDevice(address, true));
            driver.OpenWbbDevice();
            // Still refused with the adapter open, because no scan has found the address yet.
            Assert.NotEqual(0, driver.ConnectWbbDevice(address, true));
            Scan();
            // An address the scan did not report is refused even after scanning.
            Assert.NotEqual(0, driver.ConnectWbbDevice(new bd_addr { addr5 = 0x01 }, true));
            Assert.False(driver.IsWbbDeviceConnected());
            Assert.Equal(0, driver.ConnectWbbDevice(address, true));
            Assert.True(driver.IsWbbDeviceConnected());
            Assert.Equal(0, driver.DisconnectWbbDevice(true));
            Assert.False(driver.IsWbbDeviceConnected());
        }

        [Fact]
        public void ReadsSerialNumberFirmwareVersionAndEeprom()
        {
            Connect();
            string sn = null, fmVer = null;
            Assert.Equal(0, driver.GetWbbDeviceSn(ref sn));
            Assert.Equal(0, driver.GetWbbDeviceFmVer(ref fmVer));
            Assert.Equal("WB190042", sn);
            Assert.Equal("V2.01.07", fmVer);
            var length = new BLEWBBLENGTH();
            // Lengths are not available until the EEPROM data has been read.
            Assert.False(driver.GetWbbLength(ref length));
            driver.GetWbbEepRomData();
            Assert.True(driver.GetWbbLength(ref length));
        }

        [Fact]
        public void RefusedCallsGiveTheDriversCodeAndLeaveTheStreamRunning()
        {
            driver.OpenWbbDevice();
            string sn = null, fmVer = null;
            // -3 is the driver's code for a call made without a connection; the out strings come
            // back empty, not null.
            Assert.Equal(-3, driver.GetWbbDeviceSn(ref sn));
            Assert.Equal(-3, driver.GetWbbDeviceFmVer(ref fmVer));
            Assert.Equal(new[] { "", "" }, new[] { sn, fmVer });

            Connect();
            int count = 0;
            Assert.Equal(0, driver.StartWbbDeviceDataTransmit(data => { Interlocked.Increment(ref count); return 0; }));
            // A second start while streaming gives -4, and the first callback goes on getting at
            // least 20 more records.
            Assert.Equal(-4, driver.StartWbbDeviceDataTransmit(data => 0));
            int before = count;
            CollectUntil(() => Volatile.Read(ref count) >= before + 20);
            Assert.True(count >= before + 20);
            driver.StopWbbDeviceDataTransmit();
        }

        [Fact]
        public void ReadsBarAndExtensionLengths()
        {
            Connect();
            driver.GetWbbEepRomData();
            var bar = new BLEWBBLENGTH();
            var ext = new BLEWBBLENGTH();
            Assert.True(driver.GetWbbLength(ref bar));
            Assert.True(driver.GetWbbExtLength(ref ext));
            Assert.Equal(1, bar.BarNum);
            Assert.Equal(100.0, bar.BarLength[0]);
            Assert.Equal(3, ext.BarNum);
            // BarLength always has five slots; the unused ones stay 0.
            Assert.Equal(new[] { 50.0, 150.0, 300.0, 0, 0 }, ext.BarLength);
        }

        [Fact]
        public void StreamsRecordsUntilStoppedOrAborted()
        {
            Connect();
            int count = 0;
            BLEWBBRTDATA last = default;
            Assert.Equal(0, driver.StartWbbDeviceDataTransmit(data => { last = data; Interlocked.Increment(ref count); return 0; }));
            // The driver calls the delegate from its own thread: collections must not free it.
            CollectUntil(() => Volatile.Read(ref count) >= 20);
            Assert.Equal(0, driver.StopWbbDeviceDataTransmit());
            int stopped = count;
            Assert.True(stopped >= 20);
            // The last record before the stop lies within 0.006 of 100.
            Assert.InRange(last.WbbPosition, 99.994, 100.006);
            Assert.True(last.TimeStamp > 0);
            // 50 ms with no new record shows that the stop really ended the callbacks.
            Thread.Sleep(50);
            Assert.Equal(stopped, count);

            Assert.Equal(0, driver.StartWbbDeviceDataTransmit(data => { Interlocked.Increment(ref count); return 0; }));
            // An abort ends the stream as a stop does.
            driver.AbortWbbDeviceCmd();
            stopped = count;
            Thread.Sleep(50);
            Assert.Equal(stopped, count);
        }
    }
}
