// Stand-in for the editor framework: the links of trigger components (a trigger source of one object to trigger targets of others).
using System;
using System.Runtime.Serialization;

namespace CSharpFramework.Shapes
{
  /// <summary>A trigger source component of the owner's engine object; PrimaryStringId is the component's ID.</summary>
  [Serializable]
  public class LinkSourceTriggerComponent : LinkSource
  {
    public LinkSourceTriggerComponent(Shape3D ownerShape, string componentName, string componentID) : base(ownerShape, componentName, componentID)
    {
    }

    protected LinkSourceTriggerComponent(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }

  /// <summary>A trigger target component of the owner's engine object; PrimaryStringId is the component's ID.</summary>
  [Serializable]
  public class LinkTargetTriggerComponent : LinkTarget
  {
    public LinkTargetTriggerComponent(Shape3D ownerShape, string componentName, string componentID) : base(ownerShape, componentName, componentID)
    {
    }

    protected LinkTargetTriggerComponent(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
