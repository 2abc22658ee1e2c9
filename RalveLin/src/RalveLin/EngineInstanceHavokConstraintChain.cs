/*
 * Wraps a native Havok constraint chain for the editor, together with two state classes that hold
 * the editable settings of each chain type. The chain instance keeps a chain type, a state object
 * and a raw pointer to the native chain. Its setters store the type or state and then call
 * RecreateNativeObject to rebuild the native object. Its queries, export and GetNativeObject all
 * treat a null pointer as "no chain". Each state class adds one float on top of
 * ConstraintChainStateBase. That float is clamped in its setter, serialized under its own key, and
 * copied to and from the native descriptor after the base fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using CSharpFramework.Math;
using VisionManaged;

namespace RalveLin
{
  public partial class EngineInstanceHavokConstraintChain : EngineInstanceHavokConstraintBase
  {
    #region Constructor
    
    /// <summary>
    /// Starts as a ball-and-socket chain with no state and no native object. If any assignment
    /// throws, the instance is disposed before the exception is rethrown, so a half-built object
    /// does not keep anchors or native references.
    /// </summary>
    public unsafe EngineInstanceHavokConstraintChain(ShapeBase ownerShape)
    {
      try
      {
        m_eType = HavokConstraintChainType_e.BallAndSocket;
        m_pConstraintChain = null;
        m_pState = null;
        m_pOwnerShapeRef = new WeakReference(ownerShape);
      }
      catch
      {
        ((IDisposable)this).Dispose();
        throw;
      }
    }

    #endregion

    #region Private members

    /// <summary>
    /// Native instance disposal code
    /// </summary>
    public override unsafe void DisposeObject()
    {
      // The owner is held only through a WeakReference, so this instance does not keep the shape
      // alive. Once the shape has been collected, Target is null and the component loop is skipped
      // entirely.
      ShapeBase pShapeBase = (ShapeBase)m_pOwnerShapeRef.Target;
      if (pShapeBase != null)
      {
        for (int i = 0; i < pShapeBase.ComponentCount; i++ )
        {
          ShapeComponent shapeComponentOld = pShapeBase.Components[i];
          if (shapeComponentOld == null)
          {
            continue;
          }
          // For each component that has a native pointer, the reference counter at a fixed offset
          // inside the native component is unreferenced and then released. Null components, and
          // components with a zero NativePtr, are skipped.
          IVObjectComponent* pComponentOld = (IVObjectComponent*)shapeComponentOld.NativePtr.ToPointer();
          if (pComponentOld != null)
          {
            VRefCounter* pRefCounter = (VRefCounter*)((IntPtr)pComponentOld + 64);
            VRefCounter.UnreferenceRefCounter(pRefCounter);
            VRefCounter.Release(pRefCounter);
          }
        }
      }
      // Releases this instance's reference on the native chain and clears the pointer. After this,
      // GetNativeObject returns IntPtr.Zero and GetNumLinks returns 0.
      if (m_pConstraintChain != null)
      {
        VRefCounter.Release((VRefCounter*)m_pConstraintChain);
        m_pConstraintChain = null;
      }

      // The base call comes last: it disposes both anchors and sets the disposed flag, after which
      // AddWorldAnchor and AddEntityAnchor refuse new anchors.
      base.DisposeObject();
    }
    #endregion

    #region IEngineInstanceShapeObject Members

    public override bool SupportsComponents
    {
      get
      {
        return true;
      }
    }
    
    /// <summary>
    /// Returns IntPtr.Zero while no native chain exists. IsConfigurationValid in the base class
    /// treats any non-zero result as valid, whatever m_bConfigurationValid holds.
    /// </summary>
    public override unsafe IntPtr GetNativeObject()
    {
      return new IntPtr(m_pConstraintChain);
    }
    
    public override unsafe bool OnExport(SceneExportInfo info)
    {
      // Write exported object to memory stream
            if (m_pConstraintChain == null)
            {
                // With no native chain, nothing is written to the archive, yet the export still
                // reports success.
                return true;
            }
      
      VArchive* Ar = (VArchive*)info.NativeShapeArchivePtr.ToPointer();
      vHavokConstraintChain* pConstraintChain = m_pConstraintChain;
      VTypedObject* pTypedObject = null;
      if (pConstraintChain != null)
      {
        pTypedObject = (VTypedObject*)((IntPtr)pConstraintChain + 8);
      }
      // The typed-object view of the chain is taken at a fixed byte offset from the chain pointer
      // and written into the shape archive supplied by the export info.
      RalveLinModule.WriteTypedObject(Ar, pTypedObject);
      return true;
    }

    #endregion

    /// <summary>
    /// Set the type of this constraint chain.
    /// </summary>
    public void SetConstraintChainType(HavokConstraintChainType_e type, ConstraintChainStateBase constraintChainState)
    {
      // The state is assigned before the type, and both are assigned before the rebuild, so the
      // recreated native chain sees the new type together with its matching state.
      m_pState = constraintChainState;
      m_eType = type;
      RecreateNativeObject();
    }

    /// <summary>
    /// Update the properties of this constraint chain.
    /// </summary>
    public void SetConstraintChainProperties(ConstraintChainStateBase constraintChainState)
    {
      m_pState = constraintChainState;
      RecreateNativeObject();
    }

    /// <summary>
    /// Get the number of links currently in this constraint chain.
    /// </summary>
    public unsafe uint GetNumLinks()
    {
      uint constraintLinks;
      if (m_pConstraintChain != null)
      {
        // A missing native chain yields 0, so a result of 0 does not tell an empty chain apart
        // from one that was never created.
        constraintLinks = RalveLinModule.GetConstraintChainNumLinks(m_pConstraintChain);
      }
      else
      {
        constraintLinks = 0;
      }
      return constraintLinks;
    }

    /// <summary>
    /// Get the approximation error of the constraint chain.
    /// </summary>
    public unsafe float GetApproximationError()
    {
      float returnValue;
      if (m_pConstraintChain != null)
      {
        // As with GetNumLinks, 0.0 is returned when no native chain exists.
        returnValue = RalveLinModule.GetConstraintChainApproximationError(m_pConstraintChain);
      }
      else
      {
        returnValue = 0.0f;
      }
      return returnValue;
    }

    #region Native object access functions

    protected HavokConstraintChainType_e m_eType;
    protected ConstraintChainStateBase m_pState;
    /// <summary>
    /// Raw native pointer owned through a reference count; it is released and nulled in
    /// DisposeObject.
    /// </summary>
    protected unsafe vHavokConstraintChain *m_pConstraintChain;

    /// <summary>
    /// Owner shape weak reference.
    /// </summary>
    protected WeakReference m_pOwnerShapeRef;

    #endregion
  }

  /// <summary>
  /// A ball in socket constraint chain state.
  /// </summary>
  [Serializable()]
  public partial class BallAndSocketConstraintChainState : ConstraintChainStateBase
  {
    /// <summary>
    /// Used only by the deserialization constructor, when the stream lacks the gap key.
    /// </summary>
    static protected float s_fMaximumLastLinkGapDefault = 0.05f;

    protected float m_fMaximumLastLinkGap;

    #region Constructors

    /// <summary>
    /// Streams written without m_fMaximumLastLinkGap still load, because the missing value falls
    /// back to the default of 0.05.
    /// </summary>
    protected BallAndSocketConstraintChainState(SerializationInfo si, StreamingContext sc) : base(si, sc)
    {
      // Serialization of internal fields
      if (SerializationHelper.HasElement(si, "m_fMaximumLastLinkGap"))
        m_fMaximumLastLinkGap = si.GetSingle("m_fMaximumLastLinkGap");
      else
        m_fMaximumLastLinkGap = s_fMaximumLastLinkGapDefault;
    }

    public BallAndSocketConstraintChainState()
    {
      SetToDefault();
    }

    #endregion

    #region Exposed properties

    [Description("Maximum gap (in fractions of the link length) allowed between the end of the last chain link and the anchor to which it is attached")]
    [PropertyOrder(50)]
    public float MaximumLastLinkGap
    {
      get
      {
        return m_fMaximumLastLinkGap;
      }
      set
      {
        // Out-of-range values are reset to 0 rather than clamped to an edge. For example, 1.2 and
        // -0.1 both become 0.0, while 0.3 is kept as it is.
        if (value < 0.0f || value >= 1.0f)
          m_fMaximumLastLinkGap = 0.0f;
        else
          m_fMaximumLastLinkGap = value;
      }
    }
    #endregion

    public override void GetObjectData(SerializationInfo si, StreamingContext sc)
    {
      // property grid fields
      base.GetObjectData(si, sc);

      // internal fields
      si.AddValue("m_fMaximumLastLinkGap", m_fMaximumLastLinkGap);
    }

    protected override unsafe void NativeToManaged(vHavokConstraintChainDesc* nativeDesc)
    {
      base.NativeToManaged(nativeDesc);
      vHavokBallAndSocketConstraintChainDesc* pAdditional = (vHavokBallAndSocketConstraintChainDesc*)nativeDesc;
      // The base descriptor fields are read first; the gap is then taken from a fixed byte offset
      // in the ball-and-socket descriptor. ManagedToNative writes the same offset.
      m_fMaximumLastLinkGap = *(float*)((IntPtr)pAdditional + 144);
    }

    protected override unsafe void ManagedToNative(vHavokConstraintChainDesc* nativeDesc)
    {
      base.ManagedToNative(nativeDesc);
      vHavokBallAndSocketConstraintChainDesc* pAdditional = (vHavokBallAndSocketConstraintChainDesc*)nativeDesc;
      *(float*)((IntPtr)pAdditional + 144) = m_fMaximumLastLinkGap;
    }
  }
  /// <summary>
  /// A stiff spring constraint chain state.
  /// </summary>
  [Serializable()]
  public partial class StiffSpringConstraintChainState : ConstraintChainStateBase
  {
    /// <summary>
    /// Used only by the deserialization constructor, when the stream lacks the pivot-offset key.
    /// </summary>
    static protected float s_fLinkPivotOffsetDefault = 0.25f;

    protected float m_fLinkPivotOffset;

    #region Constructors

    protected StiffSpringConstraintChainState(SerializationInfo si, StreamingContext sc) : base(si, sc)
    {
      // Serialization of internal fields
      if (SerializationHelper.HasElement(si, "m_fLinkPivotOffset"))
        m_fLinkPivotOffset = si.GetSingle("m_fLinkPivotOffset");
      else
        m_fLinkPivotOffset = s_fLinkPivotOffsetDefault;
    }

    public StiffSpringConstraintChainState()
    {
      SetToDefault();
    }

    #endregion

    #region Exposed properties

    [Description("How far the pivot points are offset from each link end (in fractions of the link length)")]
    [PropertyOrder(50)]
    public float LinkPivotOffset
    {
      get
      {
        return m_fLinkPivotOffset;
      }
      set
      {
        // Clamps to the range 0 to 0.5. For example, -0.2 becomes 0, 0.7 becomes 0.5, and 0.25 is
        // kept.
        if (value < 0.0f)
          m_fLinkPivotOffset = 0.0f;
        else if (value > 0.5f)
          m_fLinkPivotOffset = 0.5f;
        else
          m_fLinkPivotOffset = value;
      }
    }
    #endregion

    public override void GetObjectData(SerializationInfo si, StreamingContext sc)
    {
      // property grid fields
      base.GetObjectData(si, sc);

      // internal fields
      si.AddValue("m_fLinkPivotOffset", m_fLinkPivotOffset);
    }

    protected override unsafe void NativeToManaged(vHavokConstraintChainDesc* nativeDesc)
    {
      base.NativeToManaged(nativeDesc);
      vHavokStiffSpringConstraintChainDesc* pAdditional = (vHavokStiffSpringConstraintChainDesc*)nativeDesc;
      // The same fixed byte offset is read here and written in ManagedToNative, each time after
      // the base descriptor has been handled.
      m_fLinkPivotOffset = *(float*)((IntPtr)pAdditional + 144);
    }

    protected override unsafe void ManagedToNative(vHavokConstraintChainDesc* nativeDesc)
    {
      base.ManagedToNative(nativeDesc);
      vHavokStiffSpringConstraintChainDesc* pAdditional = (vHavokStiffSpringConstraintChainDesc*)nativeDesc;
      *(float*)((IntPtr)pAdditional + 144) = m_fLinkPivotOffset;
    }
  }
}
