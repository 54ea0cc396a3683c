/*
 * Ushort-backed device operation modes, numbered 0 to 3 from Idle; COM-visible.
 */
using System;
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[ComVisible(true) ]
	[Serializable]
	public enum OperationMode : ushort
	{
		OperationMode_Idle = 0, OperationMode_Encoder, OperationMode_IndexSearch, OperationMode_Level
	};
}
