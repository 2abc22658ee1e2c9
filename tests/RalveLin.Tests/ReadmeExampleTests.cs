using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using RalveLin;
using VisionManaged;

namespace RalveLin.Tests
{
  /// <summary>
  /// The README's example: the editor plug-in's part (init the module, a constraint between two
  /// anchors, its type and state).
  /// </summary>
  [TestFixture]
  public class ReadmeExampleTests
  {
    [Test]
    public void ReadmeExampleRuns()
    {
      Shape3D anchorShape = new Shape3D("Anchor");
      anchorShape.Position = new Vector3F(0, 0, 200);
      EngineInstanceEntity entityInstance = new EngineInstanceEntity();

      ManagedModule.InitManagedModule();

      var constraint = new EngineInstanceHavokConstraint();
      constraint.SetPosition(0, 0, 100);
      constraint.AddWorldAnchor(1, anchorShape);                              // a Shape3D at the world point
      constraint.AddEntityAnchor(2, entityInstance, new Vector3F(0, 0, 4));   // a VisionManaged.EngineInstanceEntity
      var state = new RagdollConstraintState();
      state.ConeAngle = 45;
      constraint.SetConstraintType(HavokConstraintType_e.Ragdoll, state);    // builds the native constraint
      bool valid = constraint.IsConfigurationValid();                         // true
      state.TwistMaxAngle = 90;
      constraint.SetConstraintProperties(state);                              // builds it again
      constraint.Dispose();

      ManagedModule.DeInitManagedModule();

      Assert.IsTrue(valid);
    }
  }
}
