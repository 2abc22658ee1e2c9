/*
 * Tests how EngineInstanceHavokConstraint fills two anchor slots and turns its type, state and
 * anchors into a native constraint description. AnchorShape and EntityConstraint build the inputs.
 * NativeDesc follows the managed object's native pointer to the description, so a test can read
 * back what the managed side wrote. The tests cover anchor order, slot limits and removal,
 * validity without an entity, rebuilding after a property change, and export into a native
 * archive.
 */
using System;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using RalveLin;
using VisionManaged;

namespace RalveLin.Tests
{
  /// <summary>
  /// The constraint between up to two anchors and the native constraint EngineInstanceHavokConstraint
  /// builds from its type, state and anchors.
  /// </summary>
  [TestFixture]
  public unsafe class ConstraintTests
  {
    /// <summary>
    /// When this shape is used as a world anchor, its position becomes a pivot; the first test
    /// reads (1, 2, 3) back as m_vSecondPivot.
    /// </summary>
    static Shape3D AnchorShape(float x, float y, float z)
    {
      Shape3D shape = new Shape3D("Anchor");
      shape.Position = new Vector3F(x, y, z);
      return shape;
    }

    /// <summary>
    /// The assert fails the test before a null native constraint can be dereferenced. Callers may
    /// cast the returned base description further, as the prismatic test does.
    /// </summary>
    internal static vHavokConstraintDesc* NativeDesc(EngineInstanceHavokConstraint constraint)
    {
      vHavokConstraint* pConstraint = (vHavokConstraint*)constraint.GetNativeObject();
      Assert.IsTrue(pConstraint != null, "no native constraint");
      return (vHavokConstraintDesc*)pConstraint->m_desc;
    }

    /// <summary>A constraint of the type and state from an entity anchor to the world.</summary>
    internal static EngineInstanceHavokConstraint EntityConstraint(HavokConstraintType_e type, ConstraintStateBase state)
    {
      EngineInstanceHavokConstraint constraint = new EngineInstanceHavokConstraint();
      // The only anchor is an entity with id 1, so the constraint ties that entity to the world.
      // SetConstraintType then builds the native object, which the callers read at once.
      Assert.IsTrue(constraint.AddEntityAnchor(1, new EngineInstanceEntity(), new Vector3F(0, 0, 1)));
      constraint.SetConstraintType(type, state);
      return constraint;
    }

    [Test]
    public void WorldAndEntityAnchorsBuildTheConstraintWithTheEntityFirst()
    {
      EngineInstanceHavokConstraint constraint = new EngineInstanceHavokConstraint();
      constraint.SetPosition(5, 0, 0);
      constraint.SetOrientation(90, 0, 0);
      EngineInstanceEntity entity = new EngineInstanceEntity();
      // The world anchor is added first, yet the entity anchor (id 20) becomes FirstAnchor and
      // m_pFirstEntity. The world anchor has no entity, so m_pSecondEntity stays null and its
      // shape position (1, 2, 3) becomes the second pivot.
      Assert.IsTrue(constraint.AddWorldAnchor(10, AnchorShape(1, 2, 3)));
      Assert.IsTrue(constraint.AddEntityAnchor(20, entity, new Vector3F(0, 0, 4)));
      constraint.SetConstraintType(HavokConstraintType_e.Hinge, new HingeConstraintState());

      Assert.IsTrue(constraint.IsConfigurationValid());
      Assert.AreEqual(20, constraint.FirstAnchor.GetId());
      vHavokConstraintDesc* pDesc = NativeDesc(constraint);
      Assert.AreEqual((int)HavokConstraintType_e.Hinge, pDesc->m_iType);
      Assert.AreEqual(entity.GetNativeObject(), (IntPtr)pDesc->m_pFirstEntity);
      Assert.IsTrue(pDesc->m_pSecondEntity == null);
      Assert.AreEqual(4f, pDesc->m_vFirstPivot.z);
      Assert.AreEqual(new[] { 1f, 2f, 3f }, new[] { pDesc->m_vSecondPivot.x, pDesc->m_vSecondPivot.y, pDesc->m_vSecondPivot.z });
      // The constraint pivot comes from SetPosition (x = 5). After the 90 orientation the axis has
      // y = 1, compared within 1e-6 to allow for rounding.
      Assert.AreEqual(5f, pDesc->m_vConstraintPivot.x);
      Assert.AreEqual(1f, pDesc->m_vConstraintAxis.y, 1e-6);
    }

    [Test]
    public void AnchorsFillTwoSlotsIgnoringRepeatsAndRefusingAThird()
    {
      EngineInstanceHavokConstraint constraint = new EngineInstanceHavokConstraint();
      Assert.IsTrue(constraint.AddWorldAnchor(1, AnchorShape(0, 0, 0)));
      // A repeated id 1 is accepted but fills no new slot, so the second slot is still empty.
      Assert.IsTrue(constraint.AddWorldAnchor(1, AnchorShape(9, 9, 9)));
      Assert.IsFalse(constraint.AreBothAnchorsDefined());
      // An entity anchor with a null entity is refused.
      Assert.IsFalse(constraint.AddEntityAnchor(2, null, new Vector3F()));
      Assert.IsNull(constraint.SecondAnchor);

      Assert.IsTrue(constraint.AddWorldAnchor(2, AnchorShape(1, 0, 0)));
      Assert.IsTrue(constraint.AreBothAnchorsDefined());
      // Once both slots are filled, a third anchor is refused and ids 1 and 2 keep their slots.
      Assert.IsFalse(constraint.AddWorldAnchor(3, AnchorShape(2, 0, 0)));
      Assert.AreEqual(1, constraint.FirstAnchor.GetId());
      Assert.AreEqual(2, constraint.SecondAnchor.GetId());

      // Removing the unknown id 99 still returns true. Removing id 1 empties the first slot, which
      // the next added anchor (id 3) then fills.
      Assert.IsTrue(constraint.RemoveAnchor(99));
      Assert.IsTrue(constraint.RemoveAnchor(1));
      Assert.IsNull(constraint.FirstAnchor);
      Assert.IsTrue(constraint.AddWorldAnchor(3, AnchorShape(2, 0, 0)));
      Assert.AreEqual(3, constraint.FirstAnchor.GetId());
    }

    [Test]
    public void ConstraintWithoutEntityIsInvalidUntilAnEntityAnchorJoins()
    {
      EngineInstanceHavokConstraint constraint = new EngineInstanceHavokConstraint();
      constraint.SetConstraintType(HavokConstraintType_e.BallAndSocket, new BallAndSocketConstraintState());
      constraint.AddWorldAnchor(1, AnchorShape(0, 0, 0));
      constraint.AddWorldAnchor(2, AnchorShape(1, 0, 0));
      // Two world anchors give no entity to constrain, so the configuration is invalid and no
      // native object exists.
      Assert.IsFalse(constraint.IsConfigurationValid());
      Assert.AreEqual(IntPtr.Zero, constraint.GetNativeObject());

      constraint.RemoveAnchor(2);
      // Once anchor 2 is removed, the new entity anchor becomes FirstAnchor ahead of world anchor
      // 1.
      Assert.IsTrue(constraint.AddEntityAnchor(3, new EngineInstanceEntity(), new Vector3F()));
      Assert.IsTrue(constraint.IsConfigurationValid());
      Assert.AreEqual(3, constraint.FirstAnchor.GetId());

      // Without the world anchor, the entity is constrained to the world at the constraint itself.
      constraint.SetPosition(7, 0, 0);
      constraint.RemoveAnchor(1);
      Assert.AreEqual(7f, NativeDesc(constraint)->m_vSecondPivot.x);
    }

    [Test]
    public void PropertiesRebuildTheNativeConstraintFromTheState()
    {
      PrismaticConstraintState state = new PrismaticConstraintState(true);
      EngineInstanceHavokConstraint constraint = EntityConstraint(HavokConstraintType_e.Cylindrical, state);
      IntPtr first = constraint.GetNativeObject();

      // SetConstraintProperties pushes the edited limits -2 and 3, along with the constructor's
      // true flag, into a new native constraint.
      state.LinearMin = -2;
      state.LinearMax = 3;
      constraint.SetConstraintProperties(state);

      Assert.AreNotEqual(first, constraint.GetNativeObject());
      // The old object is read through the saved pointer; its reference count must have dropped to
      // 0 after the rebuild.
      Assert.AreEqual(0, ((vHavokConstraint*)first)->m_refCounter.m_iRefCount);
      vHavokPrismaticConstraintDesc* pDesc = (vHavokPrismaticConstraintDesc*)NativeDesc(constraint);
      Assert.AreEqual((int)HavokConstraintType_e.Cylindrical, pDesc->m_base.m_iType);
      Assert.AreEqual(-2f, pDesc->m_fLinearMin);
      Assert.AreEqual(3f, pDesc->m_fLinearMax);
      Assert.IsTrue(pDesc->m_bAllowRotationAroundAxis);
    }

    [Test]
    public void ExportWritesOnlyALiveNativeObject()
    {
      EngineInstanceHavokConstraint constraint = new EngineInstanceHavokConstraint();
      // No native constraint yet: the archive is not touched.
      Assert.IsTrue(constraint.OnExport(new SceneExportInfo()));

      // A built Fixed constraint, given an archive in NativeShapeArchivePtr, is written to that
      // archive.
      constraint = EntityConstraint(HavokConstraintType_e.Fixed, new FixedConstraintState());
      SceneExportInfo info = new SceneExportInfo();
      VArchive* pArchive = EngineStandIn.New<VArchive>();
      info.NativeShapeArchivePtr = (IntPtr)pArchive;
      Assert.IsTrue(constraint.OnExport(info));
      // The first pointer stored in the archive must equal the native constraint address offset by
      // 8 bytes.
      Assert.AreEqual((IntPtr)((byte*)constraint.GetNativeObject() + 8), (IntPtr)(*(VTypedObject**)pArchive->m_data));

      // SetAllowAsyncLoading writes through to m_bAllowAsyncLoading on the native resource shape.
      EngineInstanceHavokResourceShape resourceShape = new EngineInstanceHavokResourceShape();
      resourceShape.SetAllowAsyncLoading(true);
      Assert.IsTrue(((vHavokResourceShape*)resourceShape.GetNativeObject())->m_bAllowAsyncLoading);
    }
  }
}
