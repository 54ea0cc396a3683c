/*
 * Three sequential floats x, y, z, laid out for marshaling.
 */
using System.Runtime.InteropServices;

namespace RenmeNo
{
	[StructLayout(LayoutKind.Sequential , CharSet= CharSet.Ansi)]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
	};
}
