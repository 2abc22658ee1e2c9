/*
 * Holds a joint spring's spring coefficient, damper coefficient and target value, shows them in
 * the property grid in a fixed order, and copies them field by field to and from a native
 * NxSpringDesc through a pointer. It also stores them under string keys for .NET serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using VisionManaged;
using CSharpFramework;
using CSharpFramework.Dialogs;
using CSharpFramework.Serialization;
using CSharpFramework.View;
using CSharpFramework.UndoRedo;


namespace PhysXManaged
{
	#region JointSpringDesc

	//	Wrapper for NxSpringDesc
	[ Serializable ]
		public class JointSpringDesc : ISerializable, ICloneable
	{
		protected float m_fSpring;
		protected float m_fDamper;
		protected float m_fTargetValue;

		/// <summary>
		/// Deserialization constructor; the keys must match those written by GetObjectData, or
		/// GetSingle throws for a missing entry.
		/// </summary>
		protected JointSpringDesc(SerializationInfo si, StreamingContext sc)
		{
			m_fSpring = si.GetSingle("m_fSpring");
			m_fDamper = si.GetSingle("m_fDamper");
			m_fTargetValue = si.GetSingle("m_fTargetValue");
		}

		public JointSpringDesc(float fSpring, float fDamper, float fTargetValue)
		{
			m_fSpring = fSpring;
			m_fDamper = fDamper;
			m_fTargetValue = fTargetValue;
		}

		/// <summary>
		/// The default state is all zero: no spring force, no damping, and a target of zero.
		/// </summary>
		public JointSpringDesc()
		{
			m_fSpring = 0;
			m_fDamper = 0;
			m_fTargetValue = 0;
		}

		[Description("Spring coefficient (0 to inf). The higher the value, the more springy the joint is."), PropertyOrder(1)]
			public float Spring
		{
			get { return m_fSpring; }
			set { m_fSpring = value; }
		}

		[Description("Damper coefficient (0 to inf)."), PropertyOrder(2)]
			public float Damper
		{
			get { return m_fDamper; }
			set { m_fDamper = value; }
		}


		[Description("Target value (angle/position) of spring where the spring force is zero. [Angular: -PI to PI, Positional: -INF to INF]"), PropertyOrder(3)]
			public float TargetValue
		{
			get { return m_fTargetValue; }
			set { m_fTargetValue = value; }
		}

		/// <summary>
		/// Overwrites all three fields from the native struct; the pointer is dereferenced without
		/// checks, so it must be valid and non-null.
		/// </summary>
		public unsafe void NativeToManaged(NxSpringDesc* nativeDesc)
		{
			m_fSpring = nativeDesc->spring;
			m_fDamper = nativeDesc->damper;
			m_fTargetValue = nativeDesc->targetValue;
		}

		public unsafe void ManagedToNative(NxSpringDesc* nativeDesc)
		{
			nativeDesc->spring = m_fSpring;
			nativeDesc->damper = m_fDamper;
			nativeDesc->targetValue = m_fTargetValue;
		}

		public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
		{
			si.AddValue("m_fSpring", m_fSpring);
			si.AddValue("m_fDamper", m_fDamper);
			si.AddValue("m_fTargetValue", m_fTargetValue);
		}

		/// <summary>
		/// A shallow copy is enough here because every field is a float value.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}

	#endregion
}
