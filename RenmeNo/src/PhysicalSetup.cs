/*
 * Ushort setup codes: Rotary 0, Flange 1, Shank 2; serializable.
 */
using System;

namespace RenmeNo
{
	[Serializable ]
	public enum PhysicalSetup : ushort
	{
		PhysicalSetup_Rotary = 0,
		PhysicalSetup_Flange,
		PhysicalSetup_Shank
	};
}
