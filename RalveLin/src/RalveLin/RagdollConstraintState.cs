/*
 * Holds the ragdoll joint limits edited in the property grid, and lets three of the cone angles
 * also be dragged with viewport hotspots. Property setters clamp each value, and the twist minimum
 * and maximum are kept ordered with respect to each other. CreateHotspots must run before the drag
 * callbacks and DestroyHotspots. During a drag, a hotspot writes its angle straight into the
 * property; at the end of the drag, the change is reissued through a SetPropertyAction. The editor
 * stores full angles in degrees, and the native ragdoll descriptor receives them in radians as
 * half angles or plane-relative angles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Props;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using CSharpFramework.Math;

namespace RalveLin
{
  [Serializable()]
  public class RagdollConstraintState : ConstraintStateBase
  {
    #region Constructors

    /// <summary>
    /// Every key is read with no presence check, so deserialization throws SerializationException
    /// if a stream lacks any of these eight values. Fields are assigned directly, which bypasses
    /// the setter clamps.
    /// </summary>
    protected RagdollConstraintState(SerializationInfo si, StreamingContext sc) : base(si, sc)
    {
      // property grid fields
      m_fConeAngle = si.GetSingle("m_fConeAngle");
      m_fPlaneConeMinAngle = si.GetSingle("m_fPlaneConeMinAngle");
      m_fPlaneConeMaxAngle = si.GetSingle("m_fPlaneConeMaxAngle");
      m_fTwistMinAngle = si.GetSingle("m_fTwistMinAngle");
      m_fTwistMaxAngle = si.GetSingle("m_fTwistMaxAngle");
      m_bConeLimitStabilization = si.GetBoolean("m_bConeLimitStabilization");
      m_fMaxFrictionTorque = si.GetSingle("m_fMaxFrictionTorque");
      m_fAngularLimitsTauFactor = si.GetSingle("m_fAngularLimitsTauFactor");
    }

    /// <summary>
    /// The defaults open the cones to 60 degrees and leave twist unrestricted from -180 to 180,
    /// with no friction.
    /// </summary>
    public RagdollConstraintState()
    {
      m_fConeAngle = 60.0f;
      m_fPlaneConeMinAngle = 60.0f;
      m_fPlaneConeMaxAngle = 60.0f;
      m_fTwistMinAngle = -180.0f;
      m_fTwistMaxAngle = 180.0f;
      m_bConeLimitStabilization = false;
      m_fMaxFrictionTorque = 0.0f;
      m_fAngularLimitsTauFactor = 0.8f;
    }

    #endregion

    #region Exposed properties

    [Description("The opening angle (in degrees) of the movement cone around the twist axis")]
    [PropertyOrder(102)]
    public float ConeAngle
    {
      get
      {
        return m_fConeAngle;
      }
      set
      {
        // Valid range is between 0 and 180
        m_fConeAngle = Math.Min(180.0f, Math.Max(0.0f, value));
      }
    }

    [Description("The opening angle (in degrees) of the limiting cone around the negative plane axis")]
    [PropertyOrder(103)]
    public float PlaneConeMinAngle
    {
      get
      {
        return m_fPlaneConeMinAngle;
      }
      set
      {
        // Valid range is between 0 and 180
        m_fPlaneConeMinAngle = Math.Min(180.0f, Math.Max(0.0f, value));
      }
    }

    [Description("The opening angle (in degrees) of the limiting cone around the positive plane axis")]
    [PropertyOrder(104)]
    public float PlaneConeMaxAngle
    {
      get
      {
        return m_fPlaneConeMaxAngle;
      }
      set
      {
        // Valid range is between 0 and 180
        m_fPlaneConeMaxAngle = Math.Min(180.0f, Math.Max(0.0f, value));
      }
    }

    [Description("The minimum angle (in degrees) of rotation around the twist axis")]
    [PropertyOrder(105)]
    public float TwistMinAngle
    {
      get
      {
        return m_fTwistMinAngle;
      }
      set
      {
        // The value is capped at the current maximum, so the order of assignment matters. With the
        // default max of 180, setting 200 stores 180. To widen both limits, set TwistMaxAngle
        // before TwistMinAngle.
        m_fTwistMinAngle = Math.Min(value, m_fTwistMaxAngle);
      }
    }

    [Description("The maximum angle (in degrees) of rotation around the twist axis")]
    [PropertyOrder(106)]
    public float TwistMaxAngle
    {
      get
      {
        return m_fTwistMaxAngle;
      }
      set
      {
        // The value is raised to the current minimum. For example, with a min of -30, setting -90
        // stores -30.
        m_fTwistMaxAngle = Math.Max(value, m_fTwistMinAngle);
      }
    }

    [Description("Whether to enable cone limit stabilization")]
    [PropertyOrder(107)]
    public bool ConeLimitStabilization
    {
      get
      {
        return m_bConeLimitStabilization;
      }
      set
      {
        m_bConeLimitStabilization = value;
      }
    }

    [Description("The friction value")]
    [PropertyOrder(108)]
    public float MaxFrictionTorque
    {
      get
      {
        return m_fMaxFrictionTorque;
      }
      set
      {
        // Negative values are stored as 0.
        m_fMaxFrictionTorque = Math.Max(0.0f, value);
      }
    }

    [Description("The tau factor for angular limits")]
    [PropertyOrder(109)]
    public float AngularLimitsTauFactor
    {
      get
      {
        return m_fAngularLimitsTauFactor;
      }
      set
      {
        // Clamps to the range 0 to 1. For example, 1.5 becomes 1.0.
        m_fAngularLimitsTauFactor = Math.Max(0.0f, Math.Min(1.0f, value));
      }
    }

    #endregion

    #region Hotspots

    /// <summary>
    /// These stay null until CreateHotspots runs, and are nulled again by DestroyHotspots. The drag
    /// callbacks identify which angle is being edited by comparing references to these fields.
    /// </summary>
    HotSpotConeAngle m_pConeAngleHotSpot = null;
    HotSpotConeAngle m_pPlaneAngleMinHotSpot = null;
    HotSpotConeAngle m_pPlaneAngleMaxHotSpot = null;

    #endregion

    public override bool SupportsRotation()
    {
      return true;
    }

    public override void GetObjectData(SerializationInfo si, StreamingContext sc)
    {
      // property grid fields
      base.GetObjectData(si, sc);

      // internal fields
      si.AddValue("m_fConeAngle", m_fConeAngle);
      si.AddValue("m_fPlaneConeMinAngle", m_fPlaneConeMinAngle);
      si.AddValue("m_fPlaneConeMaxAngle", m_fPlaneConeMaxAngle);
      si.AddValue("m_fTwistMinAngle", m_fTwistMinAngle);
      si.AddValue("m_fTwistMaxAngle", m_fTwistMaxAngle);
      si.AddValue("m_bConeLimitStabilization", m_bConeLimitStabilization);
      si.AddValue("m_fMaxFrictionTorque", m_fMaxFrictionTorque);
      si.AddValue("m_fAngularLimitsTauFactor", m_fAngularLimitsTauFactor);
    }

    /// <summary>
    /// The result is null if base.Clone returns an object that is not a RagdollConstraintState.
    /// </summary>
    public override object Clone()
    {
      RagdollConstraintState obj = null;
      obj = (base.Clone() as RagdollConstraintState);
      return obj;
    }

    #region Functions called by InternalProps

    public override void CreateHotspots(Shape3D pShape)
    {
      // The hotspots sit at 100 units scaled by the global unit scaling; a scaling of 0.01, for
      // example, places them at 1.
      float hotspotDistance = 100.0f * EditorManager.Settings.GlobalUnitScaling;

      m_pConeAngleHotSpot = new HotSpotConeAngle(pShape, "textures\\Hotspot_A.tga", VisionColors.Red, HotSpotBase.PickType.Circle, 4.0f);
      m_pConeAngleHotSpot.Distance = hotspotDistance;
      // Each hotspot starts at the current value of its angle, so it opens at the angle already
      // shown in the property grid.
      m_pConeAngleHotSpot.StartAngle = m_fConeAngle;
      m_pConeAngleHotSpot.ToolTipText = "Twist axis cone angle";
      EditorManager.ActiveView.HotSpots.Add(m_pConeAngleHotSpot);

      m_pPlaneAngleMaxHotSpot = new HotSpotConeAngle(pShape, "textures\\Hotspot_A.tga", VisionColors.Red, HotSpotBase.PickType.Circle, 4.0f);
      m_pPlaneAngleMaxHotSpot.Distance = hotspotDistance;
      m_pPlaneAngleMaxHotSpot.StartAngle = m_fPlaneConeMaxAngle;
      m_pPlaneAngleMaxHotSpot.ToolTipText = "Plane angle max";
      Matrix3F planeMaxAngleHotspotRotation = new Matrix3F();
      planeMaxAngleHotspotRotation.FromEuler(90, 0, 180);
      m_pPlaneAngleMaxHotSpot.Rotation = planeMaxAngleHotspotRotation;
      EditorManager.ActiveView.HotSpots.Add(m_pPlaneAngleMaxHotSpot);

      m_pPlaneAngleMinHotSpot = new HotSpotConeAngle(pShape, "textures\\Hotspot_A.tga", VisionColors.Red, HotSpotBase.PickType.Circle, 4.0f);
      m_pPlaneAngleMinHotSpot.Distance = hotspotDistance;
      m_pPlaneAngleMinHotSpot.StartAngle = m_fPlaneConeMinAngle;
      m_pPlaneAngleMinHotSpot.ToolTipText = "Plane angle min";
      Matrix3F planeMinAngleHotspotRotation = new Matrix3F();
      planeMinAngleHotspotRotation.FromEuler(-90, 0, 0);
      m_pPlaneAngleMinHotSpot.Rotation = planeMinAngleHotspotRotation;
      EditorManager.ActiveView.HotSpots.Add(m_pPlaneAngleMinHotSpot);
    }

    /// <summary>
    /// This must follow CreateHotspots: each hotspot is dereferenced without a null check. Each one
    /// is removed from the active view before its own Remove is called.
    /// </summary>
    public override void DestroyHotspots(Shape3D pShape)
    {
      EditorManager.ActiveView.HotSpots.Remove(m_pConeAngleHotSpot);
      m_pConeAngleHotSpot.Remove();
      m_pConeAngleHotSpot = null;
      EditorManager.ActiveView.HotSpots.Remove(m_pPlaneAngleMaxHotSpot);
      m_pPlaneAngleMaxHotSpot.Remove();
      m_pPlaneAngleMaxHotSpot = null;
      EditorManager.ActiveView.HotSpots.Remove(m_pPlaneAngleMinHotSpot);
      m_pPlaneAngleMinHotSpot.Remove();
      m_pPlaneAngleMinHotSpot = null;
    }

    /// <summary>
    /// Resynchronizes the starting angle with the property at the start of each drag, so an undo in
    /// OnHotSpotDragEnd restores the value that held when this drag began.
    /// </summary>
    public override void OnHotSpotDragBegin(HotSpotBase pHotSpot, VisionViewBase pView)
    {
      if (pHotSpot == m_pConeAngleHotSpot)
      {
        m_pConeAngleHotSpot.StartAngle = ConeAngle;
      }
      else if (pHotSpot == m_pPlaneAngleMinHotSpot)
      {
        m_pPlaneAngleMinHotSpot.StartAngle = PlaneConeMinAngle;
      }
      else if (pHotSpot == m_pPlaneAngleMaxHotSpot)
      {
        m_pPlaneAngleMaxHotSpot.StartAngle = PlaneConeMaxAngle;
      }
    }

    public override void OnHotSpotDrag(HotSpotBase pHotSpot, VisionViewBase pView, float fDeltaX, float fDeltaY)
    {
      if (pHotSpot == m_pConeAngleHotSpot)
      {
        // Assigning through the property applies the 0 to 180 clamp on every drag step. Any other
        // hotspot passed in is ignored.
        ConeAngle = m_pConeAngleHotSpot.CurrentAngle;
      }
      else if (pHotSpot == m_pPlaneAngleMinHotSpot)
      {
        PlaneConeMinAngle = m_pPlaneAngleMinHotSpot.CurrentAngle;
      }
      else if (pHotSpot == m_pPlaneAngleMaxHotSpot)
      {
        PlaneConeMaxAngle = m_pPlaneAngleMaxHotSpot.CurrentAngle;
      }
    }

    public override void OnHotSpotDragEnd(HotSpotBase pHotSpot, VisionViewBase pView)
    {
      // Only a hotspot that reports HasChanged produces an action. The property is first put back
      // to the start angle, and then a SetPropertyAction carrying the dragged angle is added, so
      // the final change is applied once through the editor's action list and not left as the
      // direct writes made during the drag.
      if (pHotSpot == m_pConeAngleHotSpot && m_pConeAngleHotSpot.HasChanged)
      {
        float currentAngle = m_pConeAngleHotSpot.CurrentAngle;
        ConeAngle = m_pConeAngleHotSpot.StartAngle;
        EditorManager.Actions.Add(SetPropertyAction.CreateSetPropertyAction(this, "ConeAngle", currentAngle));
      }

      if (pHotSpot == m_pPlaneAngleMinHotSpot && m_pPlaneAngleMinHotSpot.HasChanged)
      {
        float currentAngle = m_pPlaneAngleMinHotSpot.CurrentAngle;
        PlaneConeMinAngle = m_pPlaneAngleMinHotSpot.StartAngle;
        EditorManager.Actions.Add(SetPropertyAction.CreateSetPropertyAction(this, "PlaneConeMinAngle", currentAngle));
      }

      if (pHotSpot == m_pPlaneAngleMaxHotSpot && m_pPlaneAngleMaxHotSpot.HasChanged)
      {
        float currentAngle = m_pPlaneAngleMaxHotSpot.CurrentAngle;
        PlaneConeMaxAngle = m_pPlaneAngleMaxHotSpot.StartAngle;
        EditorManager.Actions.Add(SetPropertyAction.CreateSetPropertyAction(this, "PlaneConeMaxAngle", currentAngle));
      }
    }

    /// <summary>
    /// Hotspot positions are left to the hotspots themselves; nothing is recomputed here.
    /// </summary>
    public override void OnHotSpotEvaluatePosition(HotSpotBase pHotSpot)
    {
    }

    #endregion

    protected override unsafe void NativeToManaged(vHavokConstraintDesc *nativeDesc)
    {
      vHavokRagdollConstraintDesc *pRagdollDesc = (vHavokRagdollConstraintDesc *)nativeDesc;
      // The native value is a half angle in radians, so it is doubled after conversion. For
      // example, a stored value of about 0.5236 rad is 30 degrees, giving a cone angle of 60.
      m_fConeAngle = RalveLinModule.RadiansToDegrees(2.0f * *(float *)((IntPtr)pRagdollDesc + 96));
      // The signed half angles are converted to degrees first, then measured back from the plane
      // axis: the inverse of ManagedToNative.
      float fAngleFromHK = RalveLinModule.RadiansToDegrees(*(float *)((IntPtr)pRagdollDesc + 100));
      // This undoes ManagedToNative. A native minimum of -60 degrees gives 2 * (90 - 60) = 60, and
      // a native maximum of 60 degrees gives 2 * (90 - 60) = 60.
      m_fPlaneConeMinAngle = 2.0f * (90.0f + fAngleFromHK);
      fAngleFromHK = RalveLinModule.RadiansToDegrees(*(float *)((IntPtr)pRagdollDesc + 104));
      m_fPlaneConeMaxAngle = 2.0f * (90.0f - fAngleFromHK);
      m_fTwistMinAngle = RalveLinModule.RadiansToDegrees(*(float *)((IntPtr)pRagdollDesc + 108));
      m_fTwistMaxAngle = RalveLinModule.RadiansToDegrees(*(float *)((IntPtr)pRagdollDesc + 112));
      m_bConeLimitStabilization = *(bool *)((IntPtr)pRagdollDesc + 116);
      m_fMaxFrictionTorque = *(float *)((IntPtr)pRagdollDesc + 120);
      m_fAngularLimitsTauFactor = *(float *)((IntPtr)pRagdollDesc + 124);

      // The ragdoll fields are read before the base fields. Fields are assigned directly, which
      // bypasses the setter clamps and the twist ordering.
      base.NativeToManaged(nativeDesc);
    }

    protected override unsafe void ManagedToNative(vHavokConstraintDesc *nativeDesc)
    {
      vHavokRagdollConstraintDesc *pRagdollDesc = (vHavokRagdollConstraintDesc *)nativeDesc;
      *(float *)((IntPtr)pRagdollDesc + 96) = RalveLinModule.DegreesToRadians(0.5f * m_fConeAngle);
      // A full plane-cone angle becomes a signed angle measured from the plane axis. A min of 60
      // gives -(90 - 30) = -60 degrees, and a max of 60 gives 90 - 30 = 60 degrees. A min of 180
      // gives 0.
      float fAngleFromVision = -(90.0f - 0.5f * m_fPlaneConeMinAngle);
      *(float *)((IntPtr)pRagdollDesc + 100) = RalveLinModule.DegreesToRadians(fAngleFromVision);
      fAngleFromVision = 90.0f - 0.5f * m_fPlaneConeMaxAngle;
      *(float *)((IntPtr)pRagdollDesc + 104) = RalveLinModule.DegreesToRadians(fAngleFromVision);
      *(float *)((IntPtr)pRagdollDesc + 108) = RalveLinModule.DegreesToRadians(m_fTwistMinAngle);
      *(float *)((IntPtr)pRagdollDesc + 112) = RalveLinModule.DegreesToRadians(m_fTwistMaxAngle);
      *(bool *)((IntPtr)pRagdollDesc + 116) = m_bConeLimitStabilization;
      *(float *)((IntPtr)pRagdollDesc + 120) = m_fMaxFrictionTorque;
      *(float *)((IntPtr)pRagdollDesc + 124) = m_fAngularLimitsTauFactor;

      // The base descriptor fields are written after the ragdoll-specific ones, mirroring the
      // order used in NativeToManaged.
      base.ManagedToNative(nativeDesc);
    }

    #region Instance data

    protected float m_fConeAngle;
    protected float m_fPlaneConeMinAngle;
    protected float m_fPlaneConeMaxAngle;
    protected float m_fTwistMinAngle;
    protected float m_fTwistMaxAngle;
    protected bool m_bConeLimitStabilization;
    protected float m_fMaxFrictionTorque;
    protected float m_fAngularLimitsTauFactor;

    #endregion
  }
}
