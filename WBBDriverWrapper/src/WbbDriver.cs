/*
 * Wraps the native WbbDriver.dll Bluetooth LE interface in a managed class in which each public
 * method forwards to one cdecl P/Invoke entry and returns its result unchanged. The two methods
 * that take callbacks also store the delegate in a static field after a zero result. The serial
 * and firmware getters pass the driver an unmanaged buffer and copy its text back into a string.
 * The delegate types and structs below give the layouts the driver reads and writes.
 */
using System;
using System.Runtime.InteropServices;

namespace WBBDriverWrapper
{
    public class WbbDriver
    {
        //declear the functions of the WbbDriver dll
        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int OpenBleDevice();

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void CloseBleDevice();

        /// <summary>
        /// With no MarshalAs attribute, a bool return or argument crosses as a 4-byte Win32 BOOL,
        /// where nonzero means true; this holds for every bool in these imports.
        /// </summary>
        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool IsBleDeviceConnected();

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ScanBleDevice([MarshalAs(UnmanagedType.FunctionPtr)] GetBleDevCallBackDelegate del);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ConnectBleDevice(bd_addr BleAddress, bool IsWaitForComplete);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int DisconnectBleDevice(bool IsWaitForComplete);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetBleDeviceSn(IntPtr pBleDeviceSn);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetBleDeviceFmVer(IntPtr pBleDeviceFmVer);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void GetBleDeviceEepromData();

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void AbortBleDeviceCmd();

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool GetBleWbbLength([In, Out] ref BLEWBBLENGTH DevLength);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool GetBleWbbExtLength([In, Out] ref BLEWBBLENGTH ExtBarLength);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int StartBleDeviceDataTransmit([MarshalAs(UnmanagedType.FunctionPtr)] GetBleWbbRtDataCallBackDelegate del);

        [DllImport("WbbDriver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int StopBleDeviceDataTransmit();

        // The delegates handed to the driver are marshalled to native function pointers that the
        // driver calls later: kept referenced here, once the driver accepts them, so the GC does
        // not collect them under it.
        static GetBleDevCallBackDelegate bleDevCallBack;
        /// <summary>
        /// Both fields are static, so all WbbDriver instances share them, and a later successful
        /// call replaces the delegate stored by an earlier one.
        /// </summary>
        static GetBleWbbRtDataCallBackDelegate bleWbbRtDataCallBack;

        //define the functions
        public int OpenWbbDevice()
        {
            return OpenBleDevice();
        }

        public void CloseWbbDevice()
        {
            CloseBleDevice();
        }

        public bool IsWbbDeviceConnected()
        {
            return IsBleDeviceConnected();
        }

        public int ScanWbbDevice(GetBleDevCallBackDelegate del)
        {
            int result = ScanBleDevice(del);
            // The delegate is kept only on a zero result, which the wrapper takes as success; on a
            // nonzero result the field keeps whatever an earlier successful scan stored.
            if (result == 0) bleDevCallBack = del;
            return result;
        }

        public int ConnectWbbDevice(bd_addr BleAddress, bool IsWaitForComplete)
        {
            return ConnectBleDevice(BleAddress, IsWaitForComplete);
        }

        public int DisconnectWbbDevice(bool IsWaitForComplete)
        {
            return DisconnectBleDevice(IsWaitForComplete);
        }

        public int GetWbbDeviceSn(ref string sn)
        {
            // The native call writes into a 9-byte unmanaged buffer, so it must not write more
            // than 9 bytes. PtrToStringAnsi reads until a terminator, and FreeHGlobal follows the
            // read because the string is copied out first.
            IntPtr p = Marshal.AllocHGlobal(9);
            Marshal.WriteByte(p, 0);   // empty, as a refused call leaves it
            int result = GetBleDeviceSn(p);
            sn = Marshal.PtrToStringAnsi(p);
            Marshal.FreeHGlobal(p);
            return result;
        }

        public int GetWbbDeviceFmVer(ref string fmVer)
        {
            // Uses the same buffer steps as GetWbbDeviceSn: nine bytes, the first byte zeroed, and
            // the buffer freed after the string is copied out.
            IntPtr p = Marshal.AllocHGlobal(9);
            Marshal.WriteByte(p, 0);
            int result = GetBleDeviceFmVer(p);
            fmVer = Marshal.PtrToStringAnsi(p);
            Marshal.FreeHGlobal(p);
            return result;
        }

        public void GetWbbEepRomData()
        {
            GetBleDeviceEepromData();
        }

        public void AbortWbbDeviceCmd()
        {
            AbortBleDeviceCmd();
        }

        public bool GetWbbLength(ref BLEWBBLENGTH DevLength)
        {
            // The struct goes in and out by reference, so the driver writes into the caller's own
            // variable, and the bool result is passed back as the driver gives it.
            return GetBleWbbLength(ref DevLength);
        }

        public bool GetWbbExtLength(ref BLEWBBLENGTH ExtBarLength)
        {
            return GetBleWbbExtLength(ref ExtBarLength);
        }

        public int StartWbbDeviceDataTransmit(GetBleWbbRtDataCallBackDelegate del)
        {
            int result = StartBleDeviceDataTransmit(del);
            // As in ScanWbbDevice, the delegate is stored only when the driver returns zero.
            if (result == 0) bleWbbRtDataCallBack = del;
            return result;
        }

        public int StopWbbDeviceDataTransmit()
        {
            return StopBleDeviceDataTransmit();
        }
    }

    /// <summary>
    /// Cdecl matches the imports, so the driver can call the marshalled pointer directly, and the
    /// int the handler returns goes back to the driver.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int GetBleDevCallBackDelegate(string pBleDevName, bd_addr BleAddress, int BleRssi);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int GetBleWbbRtDataCallBackDelegate(BLEWBBRTDATA BleWbbRtData);

    /// <summary>
    /// Holds six bytes in declaration order, addr0 first; a C# struct is sequential by default, so
    /// it reaches ConnectBleDevice by value as six contiguous bytes.
    /// </summary>
    public struct bd_addr
    {
        public Byte addr0;
        public Byte addr1;
        public Byte addr2;
        public Byte addr3;
        public Byte addr4;
        public Byte addr5;
    }

    public struct BLEWBBLENGTH
    {
        public int BarNum;
        /// <summary>
        /// The array is marshalled as exactly five doubles laid inline after BarNum, so the native
        /// side sees a fixed-size block rather than a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.R8)]

        public double[] BarLength;
    }

    /// <summary>
    /// With sequential layout and default alignment, four padding bytes follow TimeStamp so that
    /// WbbPosition starts at offset 8, and WbbState follows at offset 16. The driver hands the
    /// whole struct to the callback by value.
    /// </summary>
    public struct BLEWBBRTDATA
    {
        public UInt32 TimeStamp;
        public double WbbPosition;
        public UInt16 WbbState;
    }

}
