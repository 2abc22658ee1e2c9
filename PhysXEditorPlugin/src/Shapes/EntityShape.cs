using System;
using System.Runtime.Serialization;
using CSharpFramework.Shapes;
using VisionManaged;

namespace VisionEditorPlugin.Shapes
{
  /// <summary>
  /// A scene entity; its engine instance is the native entity that joint anchors under it attach to.
  /// </summary>
  [Serializable, ShapeTypeNiceName("Entity")]
  public class EntityShape : Shape3D
  {
    public EntityShape(string nodeName) : base(nodeName)
    {
    }

    public override void CreateEngineInstance(bool bCreateChildren)
    {
      _engineInstance = new EngineInstanceEntity();
      SetEngineInstanceBaseProperties();
      base.CreateEngineInstance(bCreateChildren);
    }

    protected EntityShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
