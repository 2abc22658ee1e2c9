using System;
using CSharpFramework;


namespace PhysXManaged
{
	#region PhysXJointType_e enum

	/// <summary>
	/// Enum for the different Joint types
	/// </summary>
	public enum PhysXJointType_e {
		/// <summary>
		/// Explicit numbers keep each member's value fixed if members are reordered.
		/// </summary>
		Fixed = 0,
		Distance = 1,	
		Prismatic = 2, 
		Revolute = 3
	}
	#endregion
}
