/*
 * Keeps a revolute joint's editable settings: three on/off switches plus limit, motor and spring
 * descriptions, shown in the property grid and saved through .NET serialization. The native
 * converters move these settings to and from an NxJointDesc by raw byte offsets, reading or
 * writing a flags word and the limit, motor and spring blocks. GetObjectData and Clone call the
 * base class first, then add or replace this class's own fields.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using VisionManaged;
using CSharpFramework;
using CSharpFramework.Dialogs;
using CSharpFramework.Serialization;
using CSharpFramework.Math;
using CSharpFramework.View;
using CSharpFramework.Scene;
using CSharpFramework.UndoRedo;

namespace PhysXManaged {
	/// <summary>
	/// Wrapper class around a NxJointDesc for revolute joints.
	/// </summary>
	[Serializable]
		public partial class RevoluteJointState : JointStateBase {

			protected bool m_bLimitEnabled;
			protected bool m_bMotorEnabled;
			protected bool m_bSpringy;

			protected JointMotorDesc m_pMotorDesc;
			protected JointSpringDesc m_pSpringDesc;
			protected JointLimitPairDesc m_pLimitDesc;

			#region Constructors / Serialization

			/// <summary>
			/// Reads the keys written by GetObjectData; the 'as' casts yield null for a description
			/// stored under another type.
			/// </summary>
			protected RevoluteJointState(SerializationInfo si, StreamingContext sc) : base(si, sc) {
				m_bLimitEnabled = si.GetBoolean("m_bLimitEnabled");
				m_bMotorEnabled = si.GetBoolean("m_bMotorEnabled");
				m_bSpringy = si.GetBoolean("m_bSpringy");

				m_pMotorDesc = si.GetValue("m_pMotorDesc", typeof(JointMotorDesc)) as JointMotorDesc;
				m_pSpringDesc = si.GetValue("m_pSpringDesc", typeof(JointSpringDesc)) as JointSpringDesc;
				m_pLimitDesc = si.GetValue("m_pLimitDesc", typeof(JointLimitPairDesc)) as JointLimitPairDesc;
			}

			/// <summary>
			/// The descriptions are created before SetToDefault runs, and the velocity target is
			/// assigned afterwards, so a new joint always starts at 40000 whatever SetToDefault
			/// sets.
			/// </summary>
			public RevoluteJointState() {
				m_pMotorDesc = new JointMotorDesc();
				m_pSpringDesc = new JointSpringDesc();
				m_pLimitDesc = new JointLimitPairDesc();
				SetToDefault();
				m_pMotorDesc.VelocityTarget = 40000;
			}
			#endregion

			#region Public Properties
			[Description("True if the limits for the angular motion of the joint are enabled. Configure the limits with the parameters listed below."), PropertyOrder(1)]
				public bool LimitEnabled {
					get { return m_bLimitEnabled; }
					set { m_bLimitEnabled = value; }
				}

			[Description("True if the motor for the joint is enabled. Configure the motor with the parameters listed below."), PropertyOrder(2)]
				public bool MotorEnabled {
					get { return m_bMotorEnabled; }
					set { m_bMotorEnabled = value; }
				}

			[Description("Makes the joint springy. Configure the spring with the parameters listed below."), PropertyOrder(3)]
				public bool IsSpringy {
					get { return m_bSpringy; }
					set { m_bSpringy = value; }
				}

			[Description("Configuration of the optional limit. Only relevant if LimitEnabled is set to TRUE. A revolute joint allows limits to be placed on how far it rotates around the joint axis."), PropertyOrder(4), TypeConverter(typeof(UndoableObjectConverter))]
				public JointLimitPairDesc LimitDescription {
					get { return m_pLimitDesc; }
					set { m_pLimitDesc = value; }
				}

			[Description("Configuration of the optional motor. Only relevant if MotorEnabled is set to TRUE."), PropertyOrder(5), TypeConverter(typeof(UndoableObjectConverter))]
				public JointMotorDesc MotorDescription {
					get { return m_pMotorDesc; }
					set { m_pMotorDesc = value; }
				}

			[Description("Configuration of the optional spring. Only relevant if IsSpringy is set to TRUE."), PropertyOrder(6), TypeConverter(typeof(UndoableObjectConverter))]
				public JointSpringDesc SpringDescription {
					get { return m_pSpringDesc; }
					set { m_pSpringDesc = value; }
				}

			#endregion

				public override bool SupportsRotation() {
					return true;
				}

			#region ISerializable / Icloneable Members
			/// <summary>
			/// Writes the base state first, then six entries whose keys the deserialization
			/// constructor reads back.
			/// </summary>
			override public void GetObjectData(SerializationInfo si, StreamingContext sc) {
				base.GetObjectData(si, sc);
				si.AddValue("m_bLimitEnabled", m_bLimitEnabled);
				si.AddValue("m_bMotorEnabled", m_bMotorEnabled);
				si.AddValue("m_bSpringy", m_bSpringy);
				si.AddValue("m_pMotorDesc", m_pMotorDesc);
				si.AddValue("m_pSpringDesc", m_pSpringDesc);
				si.AddValue("m_pLimitDesc", m_pLimitDesc);
			}

			override public object Clone() {
				// Each description is replaced by its own Clone result, so the copy holds
				// different description instances from this object.
				RevoluteJointState obj = base.Clone() as RevoluteJointState;
				obj.m_pMotorDesc = m_pMotorDesc.Clone() as JointMotorDesc;
				obj.m_pSpringDesc = m_pSpringDesc.Clone() as JointSpringDesc;
				obj.m_pLimitDesc = m_pLimitDesc.Clone() as JointLimitPairDesc;
				return obj;
			}
			#endregion

			#region Native <-> Managed Converters

			unsafe protected override void NativeToManaged(NxJointDesc* nativeDesc) {
				// Pointer arithmetic on ushort* steps two bytes at a time, so adding 172/2
				// addresses byte offset 172; bits 0x1, 0x2 and 0x4 of the int there give the
				// limit, motor and spring switches.
				m_bLimitEnabled = (*(int*)((ushort*)nativeDesc + 172/2) & 0x1) != 0;
				m_bMotorEnabled = (*(int*)((ushort*)nativeDesc + 172/2) & 0x2) != 0;
				m_bSpringy = (*(int*)((ushort*)nativeDesc + 172/2) & 0x4) != 0;

				// The limit block at byte 116 is read by the limit description itself.
				m_pLimitDesc.NativeToManaged((NxJointLimitPairDesc*)((ushort*)nativeDesc + 116/2), true);

				JointMotorDesc motorDesc = m_pMotorDesc;
				// The motor block starts at byte 140: velocity target, max force at 144, and an
				// int at 148 that reads as free spin only when it equals 1.
				motorDesc.VelocityTarget = *(float*)((ushort*)nativeDesc + 140/2);
				motorDesc.MaxForce = *(float*)((ushort*)nativeDesc + 140/2 + 4/2);
				motorDesc.FreeSpin = (*(int*)((ushort*)nativeDesc + 140/2 + 8/2) == 1);

				JointSpringDesc springDesc = m_pSpringDesc;
				// The spring block at byte 152 holds spring, damper and target value as
				// consecutive floats.
				springDesc.Spring = *(float*)((ushort*)nativeDesc + 152/2);
				springDesc.Damper = *(float*)((ushort*)nativeDesc + 152/2 + 4/2);
				springDesc.TargetValue = *(float*)((ushort*)nativeDesc + 152/2 + 8/2);
			}

			unsafe protected override void ManagedToNative(NxJointDesc* nativeDesc) {
				bool trueFlag = true;

				// Each enabled option ORs its bit into the flags word; a false option leaves that
				// word as the caller passed it.
				if (m_bLimitEnabled) *(int*)((ushort*)nativeDesc + 172/2) |= 0x1;
				if (m_bMotorEnabled) *(int*)((ushort*)nativeDesc + 172/2) |= 0x2;
				if (m_bSpringy) *(int*)((ushort*)nativeDesc + 172/2) |= 0x4;

				JointLimitPairDesc limitDesc = m_pLimitDesc;
				// Limit values are multiplied by 6.2831854820251465/360, converting degrees to
				// radians; e.g. 90 becomes about 1.5708. Low value and restitution go to bytes 116
				// and 120, high ones to 128 and 132.
				JointLimitDesc lowLimit = limitDesc.LowLimit;
				*((float*)((ushort*)nativeDesc + 116/2)) = (float)(lowLimit.Value * 6.2831854820251465 / 360.0);
				*((float*)((ushort*)nativeDesc + 116/2 + 4/2)) = lowLimit.Restitution;
				JointLimitDesc highLimit = limitDesc.HighLimit;
				*((float*)((ushort*)nativeDesc + 116/2 + 12/2)) = (float)(highLimit.Value * 6.2831854820251465 / 360.0);
				*((float*)((ushort*)nativeDesc + 116/2 + 12/2 + 4/2)) = highLimit.Restitution;

				// Free spin is written as 1 or 0, matching the test for 1 in NativeToManaged.
				JointMotorDesc motorDesc = m_pMotorDesc;
				*((float*)((ushort*)nativeDesc + 140/2)) = motorDesc.VelocityTarget;
				*((float*)((ushort*)nativeDesc + 140/2 + 4/2)) = motorDesc.MaxForce;
				*((int*)((ushort*)nativeDesc + 140/2 + 8/2)) = (motorDesc.FreeSpin == trueFlag) ? 1 : 0;

				// Spring values are written unconverted, at the same offsets NativeToManaged
				// reads.
				JointSpringDesc springDesc = m_pSpringDesc;
				*((float*)((ushort*)nativeDesc + 152/2)) = springDesc.Spring;
				*((float*)((ushort*)nativeDesc + 152/2 + 4/2)) = springDesc.Damper;
				*((float*)((ushort*)nativeDesc + 152/2 + 8/2)) = springDesc.TargetValue;
			}
			#endregion
		}
}
