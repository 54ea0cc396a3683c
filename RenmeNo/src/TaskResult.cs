/*
 * TaskUpdateCallBack receives this by reference: task, a one-byte success flag, an error code, and
 * an unmanaged parameter block with its size.
 */
using System;
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct TaskResult
	{
		public TaskMode task;
		[MarshalAs(UnmanagedType.U1)] public bool success;
		public int error_code;
		public int task_parameters_size;
		public IntPtr task_parameters;
	};

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void TaskUpdateCallBack(ref TaskResult result, IntPtr className);
}
