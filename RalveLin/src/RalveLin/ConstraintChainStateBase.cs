using System;
using System.Runtime.Serialization;

namespace RalveLin
{
  /// <summary>
  /// Base class of the constraint chain states: the values of one chain type that the property grid
  /// edits, that are saved with the scene and that are packed into the native chain descriptor.
  /// </summary>
  [Serializable()]
  public abstract class ConstraintChainStateBase : ISerializable, ICloneable
  {
    #region Constructors

    protected ConstraintChainStateBase(SerializationInfo si, StreamingContext sc)
    {
    }

    protected ConstraintChainStateBase()
    {
    }

    #endregion

    public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
    {
    }

    public virtual object Clone()
    {
      return MemberwiseClone();
    }

    /// <summary>
    /// Takes the defaults of this chain type from a fresh native descriptor.
    /// </summary>
    protected unsafe void SetToDefault()
    {
      vHavokConstraintChainDesc* pDesc = CreateNativeDesc();
      NativeToManaged(pDesc);
      NativeMethods.vHavokConstraintChainDesc_Delete(pDesc);
    }

    /// <summary>
    /// A new native descriptor of this chain type, holding the engine's defaults.
    /// </summary>
    protected abstract unsafe vHavokConstraintChainDesc* CreateNativeDesc();

    protected virtual unsafe void NativeToManaged(vHavokConstraintChainDesc* nativeDesc)
    {
    }

    protected virtual unsafe void ManagedToNative(vHavokConstraintChainDesc* nativeDesc)
    {
    }

    /// <summary>
    /// A native descriptor of this chain type filled with the managed values. The caller deletes it.
    /// </summary>
    internal unsafe vHavokConstraintChainDesc* GetNativeDesc()
    {
      vHavokConstraintChainDesc* pDesc = CreateNativeDesc();
      ManagedToNative(pDesc);
      return pDesc;
    }
  }
}
