/*
 * Cdecl callback taking one raw IntPtr, registered via SetRealTimeDataCallback.
 */
using System;
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void SwivelCheckRealTimeDataDelegate(IntPtr SwivelCheckRealTimeData);
}
