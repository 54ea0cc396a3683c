using System;
using System.Runtime.InteropServices;

namespace APITrackerWrapper
{
	/** @enum APIDEVICE_MODEL
	*   @ingroup DeviceControl
	*   @brief identify the latest hardware device type in API  */
	public enum APIDEVICE_MODEL : int
	{
		APIDEVICE_TRACKER = 320,
		APIDEVICE_IPROBE = 330,
		APIDEVICE_IPROBE3 = 331,
		APIDEVICE_STS = 340,
		APIDEVICE_ISCANNER = 350
	}

	/** @enum APIDEVICE_TASK
	* @ingroup DeviceControl
	* @brief identify the task that tracker is currently busy doing
	* @see GetDeviceTask
	**/
	public enum APIDEVICE_TASK : int
	{
		APIDEVICE_IDLE = 0x0,
		APIDEVICE_CONNECT = 0x1,
		APIDEVICE_DISCONNECT = 0x2,
		APIDEVICE_HOME = 0x3,
		APIDEVICE_JOGBY = 0x4,
		APIDEVICE_JOGTO = 0x5,
		APIDEVICE_POINTTO = 0x6,
		APIDEVICE_SPIRAL_SEARCH = 0x7,
		APIDEVICE_ADM_SEARCH = 0x8,
		APIDEVICE_TARGET_SEARCH = 0x9,
		APIDEVICE_ACC_SEARCH = 0xA,
		APIDEVICE_VIRTUAL_LEVEL = 0xB,
		APIDEVICE_NESTREADING = 0xC,
		APIDEVICE_ADMBEAMOFFSET = 0xD,
		APIDEVICE_REMOTEHOME = 14,
		APIDEVICE_BKSIGHT_OPERATION = 15,
		APIDEVICE_BKSIGHT_CHECKING = 16,
		APIDEVICE_QVC = 17,
		APIDEVICE_SWITCH_IDLE = 18,
		APIDEVICE_SWITCH_POSITION = 19,
		APIDEVICE_SWITCH_TRACK = 20,
		APIDEVICE_SWITCH_TRACK_TUNE = 21,
		APIDEVICE_POWER_ENABLE = 22,
		APIDEVICE_POWER_DISABLE = 23,
		APIDEVICE_INDEX_SEARCH = 24,
		APIDEVICE_STS_INDEX = 25,
		APIDEVICE_STS_JOGBY = 0x1A,
		APIDEVICE_STS_JOGTO = 0x1B,
		APIDEVICE_IP_SINGLEMEAS = 0x1C,
		APIDEVICE_IP_OFFSETCAL = 0x1D,
		APIDEVICE_IP_GLBMODEL = 0x1E,
		APIDEVICE_IS_SCAN = 0x1F,
		APIDEVICE_IP_SCAN = 0x20,
		APIDEVICE_HOLD_POSITION = 0x21,
		APIDEVICE_IP_INSPECT = 0x22,
		APIDEVICE_JOG_SEARCH = 0x23,
		APIDEVICE_EXTERNAL_TRIGGER = 0x24,
		APIDEVICE_WIRELESS_LOOPBACK = 0x25,
		APIDEVICE_DISABLE_WIRELESS_LOOPBACK = 0x26,
		APIDEVICE_SWITCH_PRELOAD = 0x27,
		APIDEVICE_INNOVO_DATA = 0x28,
		APIDEVICE_GENERIC = 0x29
	};

	/** @enum API_IP_BUTTON_STATUS 
	* @ingroup Probe.
	* @brief indentify the iProbe's status of operation button. 
	**/
	public enum API_IP_BUTTON_STATUS : int		
	{
		BUTTON_UNDEFINED = -1,			//!< undefined, error
		BUTTON_UP =	0,					//!< not pressed
		BUTTON_DOWN,					//!< pressed
		BUTTON_DCLICKED,				//!< double clicked
		BUTTON_HOLDING					//!< pressed and held
	};

	/// <summary>
	/// Cdecl must match the native callback convention. The delegate instance must stay referenced
	/// for as long as native code holds the pointer, or the garbage collector may collect it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
	public delegate void CallBackDelegate(IntPtr p1, IntPtr p2);

	/// <summary>
	/// It has the same signature as CallBackDelegate, but it is a distinct type, so delegates of
	/// one type cannot be assigned to the other.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
	public delegate void CallBackDelegateOTII(IntPtr p1, IntPtr p2);
	
}
