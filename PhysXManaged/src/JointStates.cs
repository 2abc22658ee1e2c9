using System;
using CSharpFramework;

namespace PhysXManaged
{
	public abstract partial class JointStateBase
	{
		/// <summary>
		/// Takes the defaults of this joint type from a fresh native descriptor.
		/// </summary>
		protected unsafe void SetToDefault()
		{
			NxJointDesc* pDesc = CreateNativeDesc();
			NativeToManaged(pDesc);
			Module1.delete(pDesc);
		}

		/// <summary>
		/// A native descriptor of this joint type filled with the managed values. The caller
		/// deletes it.
		/// </summary>
		internal unsafe NxJointDesc* GetNativeDesc()
		{
			NxJointDesc* pDesc = CreateNativeDesc();
			ManagedToNative(pDesc);
			return pDesc;
		}
	}

	public partial class FixedJointState
	{
		protected override unsafe NxJointDesc* CreateNativeDesc()
		{
			return (NxJointDesc*)Module1.@new((uint)sizeof(NxFixedJointDesc));
		}
	}

	public partial class DistanceJointState
	{
		protected override unsafe NxJointDesc* CreateNativeDesc()
		{
			return (NxJointDesc*)Module1.@new((uint)sizeof(NxDistanceJointDesc));
		}
	}

	public partial class PrismaticJointState
	{
		protected override unsafe NxJointDesc* CreateNativeDesc()
		{
			return (NxJointDesc*)Module1.@new((uint)sizeof(NxPrismaticJointDesc));
		}
	}

	public partial class RevoluteJointState
	{
		protected override unsafe NxJointDesc* CreateNativeDesc()
		{
			return (NxJointDesc*)Module1.@new((uint)sizeof(NxRevoluteJointDesc));
		}
	}
}
