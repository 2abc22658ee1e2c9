/*
 * Builds EngineInstancePhysXJoint objects directly, without the editor, and checks the native
 * joint they create, reading it through NativeJoint. For revolute and distance states, each value
 * is expected as a float or int at a fixed byte offset in the native descriptor, with rotational
 * limits converted from degrees to radians. Further tests cover breakable thresholds and which
 * combination of world and entity actors makes a valid native joint. They also cover where an
 * actor description takes its anchor position from.
 */
using System;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using PhysXManaged;
using VisionManaged;

namespace PhysXManaged.Tests
{
  /// <summary>
  /// The native joint that EngineInstancePhysXJoint builds from its type, state and actors.
  /// </summary>
  [TestFixture]
  public unsafe class EngineInstancePhysXJointTests
  {
    /// <summary>
    /// Adds one entity actor with ID 1 and relative anchor (1, 2, 3) before choosing the type. A
    /// single entity actor is enough for the native joint to exist, which lets the tests read its
    /// descriptor.
    /// </summary>
    static EngineInstancePhysXJoint JointWithEntity(PhysXJointType_e type, JointStateBase state)
    {
      EngineInstancePhysXJoint joint = new EngineInstancePhysXJoint();
      Vector3F rel = new Vector3F(1, 2, 3);
      Assert.IsTrue(joint.AddEntityActor(1, new EngineInstanceEntity(), ref rel));
      joint.SetJointType(type, state);
      return joint;
    }

    [Test]
    public void RevoluteStatePacksRadiansFlagsMotorAndSpring()
    {
      RevoluteJointState state = new RevoluteJointState();
      state.LimitEnabled = true;
      state.IsSpringy = true;
      state.LimitDescription.LowLimit.Value = 90;
      state.LimitDescription.LowLimit.Restitution = 0.5f;
      state.LimitDescription.HighLimit.Value = 180;
      state.MotorDescription.MaxForce = 7;
      state.MotorDescription.FreeSpin = true;
      state.SpringDescription.Spring = 3;

      vPhysXJoint* j = NativeJoint.Of(JointWithEntity(PhysXJointType_e.Revolute, state));

      // Revolute is stored as joint type 3.
      Assert.AreEqual(3, j->m_iJointType);
      // With both LimitEnabled and IsSpringy set, the int at offset 172 must be exactly 0x1 | 0x4
      // = 5.
      Assert.AreEqual(0x1 | 0x4, NativeJoint.DescInt(j, 172));
      // The 90 degree low limit becomes pi/2 and the 180 degree high limit at offset 128 becomes
      // pi, while restitution at 120 is copied unchanged.
      Assert.AreEqual(Math.PI / 2, NativeJoint.DescFloat(j, 116), 1e-5);
      Assert.AreEqual(0.5f, NativeJoint.DescFloat(j, 120));
      Assert.AreEqual(Math.PI, NativeJoint.DescFloat(j, 128), 1e-5);
      Assert.AreEqual(40000f, NativeJoint.DescFloat(j, 140));
      Assert.AreEqual(7f, NativeJoint.DescFloat(j, 144));
      // FreeSpin is stored as the int 1 at offset 148, next to the motor's max force of 7 at 144
      // and the spring of 3 at 152.
      Assert.AreEqual(1, NativeJoint.DescInt(j, 148));
      Assert.AreEqual(3f, NativeJoint.DescFloat(j, 152));
    }

    [Test]
    public void DistanceStatePacksDistancesSpringAndFlagBits()
    {
      DistanceJointState state = new DistanceJointState();
      state.MaxDistance = 5;
      state.MinDistance = 2;
      state.MinDistanceEnabled = true;
      state.IsSpringy = true;
      state.SpringCoefficient = 4;
      state.SpringDamper = 0.25f;

      vPhysXJoint* j = NativeJoint.Of(JointWithEntity(PhysXJointType_e.Distance, state));

      // Distance is stored as joint type 1. Distances, spring and damper are copied unconverted to
      // offsets 116 to 128, and the flags at 136 must be 0x2 | 0x4 = 6.
      Assert.AreEqual(1, j->m_iJointType);
      Assert.AreEqual(5f, NativeJoint.DescFloat(j, 116));
      Assert.AreEqual(2f, NativeJoint.DescFloat(j, 120));
      Assert.AreEqual(4f, NativeJoint.DescFloat(j, 124));
      Assert.AreEqual(0.25f, NativeJoint.DescFloat(j, 128));
      Assert.AreEqual(0x2 | 0x4, NativeJoint.DescInt(j, 136));
    }

    [Test]
    public void LimitConvertsDegreesOnlyForRotationalLimits()
    {
      JointLimitDesc limit = new JointLimitDesc();
      limit.Value = 90;
      NxJointLimitDesc native;
      // With the rotational flag the value is converted to radians, 90 to pi/2, and without it the
      // 90 is copied as is.
      limit.ManagedToNative(&native, true);
      Assert.AreEqual(Math.PI / 2, native.value, 1e-5);
      limit.ManagedToNative(&native, false);
      Assert.AreEqual(90f, native.value);

      native.value = (float)Math.PI;
      // The way back also converts: pi radians reads as 180 degrees, within 1e-3.
      limit.NativeToManaged(&native, true);
      Assert.AreEqual(180f, limit.Value, 1e-3);
    }

    [Test]
    public void BreakableThresholdsReachTheJointOnlyWhenBreakable()
    {
      FixedJointState state = new FixedJointState();
      EngineInstancePhysXJoint joint = JointWithEntity(PhysXJointType_e.Fixed, state);
      vPhysXJoint* j = NativeJoint.Of(joint);
      // While the joint is not breakable, its force threshold stays 0 on the native joint.
      Assert.AreEqual(0, j->m_bBreakable);
      Assert.AreEqual(0f, j->m_fMaxForce);

      state.BreakableSettings.IsBreakable = true;
      state.BreakableSettings.MaxForce = 100;
      state.BreakableSettings.MaxTorque = 50;
      // Changing the state object alone does not reach the engine; SetJointProperties pushes it
      // again, and the native joint is re-read afterwards.
      joint.SetJointProperties(state);
      j = NativeJoint.Of(joint);
      Assert.AreEqual(1, j->m_bBreakable);
      Assert.AreEqual(100f, j->m_fMaxForce);
      Assert.AreEqual(50f, j->m_fMaxTorque);
    }

    [Test]
    public void EntityActorAttachesTheEntityWorldActorsAloneAreInvalid()
    {
      EngineInstancePhysXJoint joint = new EngineInstancePhysXJoint();
      joint.SetJointType(PhysXJointType_e.Fixed, new FixedJointState());
      Shape3D staticAnchor = new Shape3D("anchor");
      staticAnchor.Position = new Vector3F(4, 5, 6);
      Assert.IsTrue(joint.AddWorldActor(10, staticAnchor));
      // A world actor alone does not make a valid configuration, and no native joint is created
      // for it.
      Assert.IsFalse(joint.IsConfigurationValid());
      Assert.IsTrue(NativeJoint.Of(joint) == null);

      EngineInstanceEntity entity = new EngineInstanceEntity();
      Vector3F rel = new Vector3F(1, 2, 3);
      Assert.IsTrue(joint.AddEntityActor(11, entity, ref rel));
      Assert.IsTrue(joint.IsConfigurationValid());
      vPhysXJoint* j = NativeJoint.Of(joint);
      // The world actor fills the first slot with no entity, and the entity fills the second.
      Assert.IsTrue(j->m_pFirstEntity == null);
      Assert.IsTrue(j->m_pSecondEntity == (vPhysXEntity*)entity.GetNativeObject().ToPointer());
      // The first anchor is the world shape's position, x = 4, and the second is the entity's
      // relative anchor, z = 3.
      Assert.AreEqual(4f, j->m_vFirstAnchor.x);
      Assert.AreEqual(3f, j->m_vSecondAnchor.z);

      // a third actor is refused; removing one frees its slot
      Assert.IsFalse(joint.AddWorldActor(12, staticAnchor));
      // Removing actor 11 frees its slot, so only one actor remains and the joint becomes invalid
      // again.
      Assert.IsTrue(joint.RemoveActor(11));
      Assert.IsFalse(joint.AreBothActorsDefined());
      Assert.IsFalse(joint.IsConfigurationValid());
    }

    [Test]
    public void AnchorPositionComesFromShapeThenEntityThenWorld()
    {
      VVertex3f v;
      Shape3D shape = new Shape3D("anchor");
      shape.Position = new Vector3F(4, 5, 6);
      // A shape actor's anchor is the shape's position, (4, 5, 6).
      new ActorDescription(1, shape).GetAnchorPosition(&v);
      Assert.AreEqual(new[] { 4f, 5f, 6f }, new[] { v.x, v.y, v.z });

      Vector3F rel = new Vector3F(1, 2, 3);
      vPhysXEntity entity;
      ActorDescription entityActor = new ActorDescription(2, &entity, ref rel);
      entityActor.GetAnchorPosition(&v);
      // An entity actor returns its relative anchor (1, 2, 3) as given, and GetEntity returns the
      // same entity pointer.
      Assert.AreEqual(new[] { 1f, 2f, 3f }, new[] { v.x, v.y, v.z });
      Assert.IsTrue(entityActor.GetEntity() == &entity);

      v.x = 9;
      // With neither shape nor entity the anchor is zero. x was set to 9 first, so the call is
      // shown to overwrite the output.
      new ActorDescription(3, null).GetAnchorPosition(&v);
      Assert.AreEqual(new[] { 0f, 0f, 0f }, new[] { v.x, v.y, v.z });
    }
  }
}
