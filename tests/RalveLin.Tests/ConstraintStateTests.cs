/*
 * Checks the per-type Havok constraint states: the ranges their setters keep, their round trip
 * through BinaryFormatter, and their trip through a native constraint descriptor. States are
 * written into a descriptor through the ConstraintTests helpers. Small subclasses then read them
 * back into a fresh state with NativeToManaged, so the values that come back are shown to come
 * from the descriptor.
 */
using System;
using CSharpFramework.Math;
using NUnit.Framework;
using RalveLin;

namespace RalveLin.Tests
{
  /// <summary>
  /// The per-type constraint states: their ranges, the scene file and the native descriptor.
  /// </summary>
  [TestFixture]
  public unsafe class ConstraintStateTests
  {
    /// <summary>Reads a ragdoll state back from a native descriptor.</summary>
    class RagdollReader : RagdollConstraintState
    {
      public void Read(vHavokConstraintDesc* pDesc)
      {
        NativeToManaged(pDesc);
      }
    }

    /// <summary>
    /// Same as RagdollReader, for pulley states.
    /// </summary>
    class PulleyReader : PulleyConstraintState
    {
      public void Read(vHavokConstraintDesc* pDesc)
      {
        NativeToManaged(pDesc);
      }
    }

    class PrismaticReader : PrismaticConstraintState
    {
      /// <summary>
      /// Starts with rotation about the axis disallowed, so a true read later can only have come
      /// from the descriptor.
      /// </summary>
      public PrismaticReader() : base(false)
      {
      }

      public void Read(vHavokConstraintDesc* pDesc)
      {
        NativeToManaged(pDesc);
      }
    }

    [Test]
    public void RagdollAnglesAreClampedAndTwistLimitsClampEachOther()
    {
      RagdollConstraintState state = new RagdollConstraintState();
      state.ConeAngle = 200;
      // Each angle and factor is clamped into its range: cone 200 to 180, plane-cone minimum -5 to
      // 0, tau factor 1.5 to 1, friction torque -1 to 0.
      Assert.AreEqual(180f, state.ConeAngle);
      state.PlaneConeMinAngle = -5;
      Assert.AreEqual(0f, state.PlaneConeMinAngle);
      state.AngularLimitsTauFactor = 1.5f;
      Assert.AreEqual(1f, state.AngularLimitsTauFactor);
      state.MaxFrictionTorque = -1;
      Assert.AreEqual(0f, state.MaxFrictionTorque);

      state.TwistMaxAngle = 10;
      state.TwistMinAngle = 30;
      // The twist limits clamp each other: with the maximum at 10, a minimum of 30 becomes 10.
      Assert.AreEqual(10f, state.TwistMinAngle);
      state.TwistMinAngle = -20;
      state.TwistMaxAngle = -40;
      // Likewise, with the minimum at -20, a maximum of -40 becomes -20.
      Assert.AreEqual(-20f, state.TwistMaxAngle);
    }

    [Test]
    public void RagdollAnglesSurviveTheNativeDescriptor()
    {
      RagdollConstraintState state = new RagdollConstraintState();
      state.ConeAngle = 50;
      state.PlaneConeMinAngle = 60;
      state.PlaneConeMaxAngle = 100;
      state.TwistMinAngle = -30;
      state.TwistMaxAngle = 45;
      state.ConeLimitStabilization = true;
      state.MaxFrictionTorque = 2;
      vHavokConstraintDesc* pDesc = ConstraintTests.NativeDesc(ConstraintTests.EntityConstraint(HavokConstraintType_e.Ragdoll, state));
      // The descriptor does not hold the editor angles as given: a cone of 50 degrees is stored as
      // its half, 25 degrees in radians, and a plane-cone minimum of 60 as -60 degrees.
      Assert.AreEqual(25 * Math.PI / 180, *(float*)((byte*)pDesc + 96), 1e-5);
      Assert.AreEqual(-60 * Math.PI / 180, *(float*)((byte*)pDesc + 100), 1e-5);
      // A plane-cone maximum of 100 is stored as 40 degrees in radians.
      Assert.AreEqual(40 * Math.PI / 180, *(float*)((byte*)pDesc + 104), 1e-5);

      RagdollReader read = new RagdollReader();
      read.Read(pDesc);
      // Reading back undoes those changes and returns the editor's 50, 60, 100, -30 and 45
      // degrees, each within 1e-3.
      Assert.AreEqual(50f, read.ConeAngle, 1e-3);
      Assert.AreEqual(60f, read.PlaneConeMinAngle, 1e-3);
      Assert.AreEqual(100f, read.PlaneConeMaxAngle, 1e-3);
      Assert.AreEqual(-30f, read.TwistMinAngle, 1e-3);
      Assert.AreEqual(45f, read.TwistMaxAngle, 1e-3);
      Assert.IsTrue(read.ConeLimitStabilization);
      Assert.AreEqual(2f, read.MaxFrictionTorque);
      // The tau factor was never set, yet it comes back as 0.8 from the descriptor.
      Assert.AreEqual(0.8f, read.AngularLimitsTauFactor);
    }

    [Test]
    public void PulleyAndPrismaticValuesSurviveTheNativeDescriptor()
    {
      PulleyConstraintState pulley = new PulleyConstraintState();
      pulley.PulleyPivotA = new Vector3F(1, 2, 3);
      pulley.Leverage = 2;
      pulley.RopeLength = 9;
      PulleyReader pulleyRead = new PulleyReader();
      pulleyRead.Read(ConstraintTests.NativeDesc(ConstraintTests.EntityConstraint(HavokConstraintType_e.Pulley, pulley)));
      Assert.AreEqual(new Vector3F(1, 2, 3), pulleyRead.PulleyPivotA);
      // Pivot B was left at its default and must come back equal to it.
      Assert.AreEqual(pulley.PulleyPivotB, pulleyRead.PulleyPivotB);
      Assert.AreEqual(2f, pulleyRead.Leverage);
      Assert.AreEqual(9f, pulleyRead.RopeLength);

      PrismaticConstraintState prismatic = new PrismaticConstraintState(true);
      prismatic.LinearMin = -1;
      PrismaticReader prismaticRead = new PrismaticReader();
      prismaticRead.Read(ConstraintTests.NativeDesc(ConstraintTests.EntityConstraint(HavokConstraintType_e.Cylindrical, prismatic)));
      Assert.AreEqual(-1f, prismaticRead.LinearMin);
      // LinearMax is never set, so the float.MaxValue read back shows the default passing through
      // the descriptor unchanged.
      Assert.AreEqual(float.MaxValue, prismaticRead.LinearMax);
      // The cylindrical type is written from a state built with true, and the reader started from
      // false.
      Assert.IsTrue(prismaticRead.AllowRotationAroundAxis);
    }

    [Test]
    public void StatesSaveAndLoadTheirValues()
    {
      RagdollConstraintState ragdoll = new RagdollConstraintState();
      ragdoll.ConeAngle = 33;
      ragdoll.TwistMinAngle = -90;
      ragdoll.ConeLimitStabilization = true;
      RagdollConstraintState ragdollLoaded = ConstraintChainTests.SaveAndLoad(ragdoll);
      Assert.AreEqual(33f, ragdollLoaded.ConeAngle);
      Assert.AreEqual(-90f, ragdollLoaded.TwistMinAngle);
      Assert.IsTrue(ragdollLoaded.ConeLimitStabilization);

      PrismaticConstraintState prismatic = ConstraintChainTests.SaveAndLoad(new PrismaticConstraintState(true));
      Assert.IsTrue(prismatic.AllowRotationAroundAxis);
      // Defaults survive a save too: the untouched LinearMin loads as float.MinValue.
      Assert.AreEqual(float.MinValue, prismatic.LinearMin);

      PulleyConstraintState pulley = new PulleyConstraintState();
      pulley.PulleyPivotB = new Vector3F(4, 5, 6);
      pulley.RopeLength = 3;
      PulleyConstraintState pulleyLoaded = ConstraintChainTests.SaveAndLoad(pulley);
      Assert.AreEqual(new Vector3F(4, 5, 6), pulleyLoaded.PulleyPivotB);
      Assert.AreEqual(3f, pulleyLoaded.RopeLength);

      HingeConstraintState hinge = new HingeConstraintState();
      hinge.LimitsSettings.AngularMax = 45;
      Assert.AreEqual(45f, ConstraintChainTests.SaveAndLoad(hinge).LimitsSettings.AngularMax);

      // A fixed state holds no values to compare, so only its type is checked after loading.
      Assert.IsInstanceOf<FixedConstraintState>(ConstraintChainTests.SaveAndLoad(new FixedConstraintState()));
    }

    [Test]
    public void HingeCloneHasItsOwnLimits()
    {
      HingeConstraintState hinge = new HingeConstraintState();
      // The clone must not share the hinge's limits: changing its minimum to -10 leaves the
      // original at its default of -180.
      HingeConstraintState clone = (HingeConstraintState)hinge.Clone();
      clone.LimitsSettings.AngularMin = -10;
      Assert.AreEqual(-180f, hinge.LimitsSettings.AngularMin);
      Assert.AreEqual(-10f, clone.LimitsSettings.AngularMin);

      RagdollConstraintState ragdoll = new RagdollConstraintState();
      ragdoll.ConeAngle = 20;
      Assert.AreEqual(20f, ((RagdollConstraintState)ragdoll.Clone()).ConeAngle);
    }
  }
}
