/*
 * Ushort laser states: Normal 0, WarmingUp 1, PathError 2; COM-visible, serializable.
 */
using System;
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[Serializable ]
	[ComVisible(true)]
	public enum XDLaserStatus : ushort {
		XDLaserStatus_Normal = 0 ,
		XDLaserStatus_WarmingUp,
		XDLaserStatus_PathError
	};
}
