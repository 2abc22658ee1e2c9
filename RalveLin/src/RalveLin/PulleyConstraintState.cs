using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;
using CSharpFramework.Actions;
using CSharpFramework.View;
using CSharpFramework.Shapes;

namespace RalveLin
{
    /// <summary>
    /// A constraint state that awaits the creation of a native pulley constraint
    /// </summary>
    [Serializable]
    public class PulleyConstraintState : ConstraintStateBase
    {
        /// <summary>
        /// Deserialization constructor; the key names must match those written in GetObjectData.
        /// </summary>
        protected PulleyConstraintState(SerializationInfo si, StreamingContext sc)
            : base(si, sc)
        {
            this.m_vPulleyPivotA = (Vector3F)si.GetValue("m_vPulleyPivotA", typeof(Vector3F));
            this.m_vPulleyPivotB = (Vector3F)si.GetValue("m_vPulleyPivotB", typeof(Vector3F));
            this.m_fLeverage = si.GetSingle("m_fLeverage");
            this.m_fRopeLength = si.GetSingle("m_fRopeLength");
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public PulleyConstraintState()
        {
            // The default pivots sit 50 units, scaled by the global unit scaling, to the left and
            // right of the origin and 50 units along z. With a scaling of 1 this gives A at (-50,
            // 0, 50) and B at (50, 0, 50).
            float fOff = 50.0f * EditorManager.Settings.GlobalUnitScaling;
            this.m_vPulleyPivotA = new Vector3F(-fOff, 0, fOff);
            this.m_vPulleyPivotB = new Vector3F(fOff, 0, fOff);
            this.m_fLeverage = 1;
            // A rope length of 0 means the length is worked out from the body positions, as the
            // RopeLength property describes.
            this.m_fRopeLength = 0;
        }

        #region Properties

        /// <summary>
        /// The first pulley pivot of the constraint
        /// </summary>
        [Description("The first pulley pivot of the constraint")]
        [PropertyOrder(102)]
        public Vector3F PulleyPivotA
        {
            get { return m_vPulleyPivotA; }
            set { m_vPulleyPivotA = value; }
        }

        /// <summary>
        /// The second pulley pivot of the constraint
        /// </summary>
        [Description("The second pulley pivot of the constraint")]
        [PropertyOrder(103)]
        public Vector3F PulleyPivotB
        {
            get { return m_vPulleyPivotB; }
            set { m_vPulleyPivotB = value; }
        }

        /// <summary>
        /// The leverage ratio of the pulley. Pulley exerts 'leverageRatio' times greater forces on second body
        /// </summary>
        [Description("The leverage ratio of the pulley. Pulley exerts 'leverageRatio' times greater forces on second body")]
        [PropertyOrder(104)]
        public float Leverage
        {
            get { return m_fLeverage; }
            set { m_fLeverage = value; }
        }

        /// <summary>
        /// The length of the rope.
        /// (RopeLength = 0 means that the rope length is automatically calculated corresponding to
        /// the positions of the linked bodies and assuming the rope is fully stretched.)
        /// </summary>
        [Description("The length of the rope. (RopeLength = 0 means that the rope length is automatically calculated corresponding to the positions of the linked bodies and assuming the rope is fully stretched.)")]
        [PropertyOrder(105)]
        public float RopeLength
        {
            get { return m_fRopeLength; }
            set { m_fRopeLength = value; }
        }
        #endregion


        /// <summary>
        /// Indicates whether this constraint supports rotation
        /// </summary>
        public override bool SupportsRotation()
        {
            // This pulley constraint reports that it does not support rotation.
            return false;
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            base.GetObjectData(si, sc);
            // These keys are read back by the deserialization constructor, so renaming any of them
            // breaks loading of saved scenes.
            si.AddValue("m_vPulleyPivotA", this.m_vPulleyPivotA);
            si.AddValue("m_vPulleyPivotB", this.m_vPulleyPivotB);
            si.AddValue("m_fLeverage", this.m_fLeverage);
            si.AddValue("m_fRopeLength", this.m_fRopeLength);
        }

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public override object Clone()
        {
            PulleyConstraintState newObj = null;
            // Only the base clone is used; the pivots and floats are value types, so a member-wise
            // copy covers them.
            newObj = base.Clone() as PulleyConstraintState;
            return newObj;
        }

        /// <summary>
        /// Creates the hot-spots
        /// </summary>
        public override void CreateHotspots(Shape3D pShape)
        {
            // The handle size is 30 units times the global unit scaling.
            float fDist = 30.0f * EditorManager.Settings.GlobalUnitScaling;

            m_pPulleyPivotAHotSpot = new HotSpot3D(pShape, fDist);
            m_pPulleyPivotAHotSpot.StartPosition = this.m_vPulleyPivotA;
            m_pPulleyPivotAHotSpot.ToolTipText = "Pulley Pivot A";
            // The hot-spots are registered with the active view, so DestroyHotspots must run
            // against that same view.
            EditorManager.ActiveView.HotSpots.Add(m_pPulleyPivotAHotSpot);

            m_pPulleyPivotBHotSpot = new HotSpot3D(pShape, fDist);
            m_pPulleyPivotBHotSpot.StartPosition = this.m_vPulleyPivotB;
            m_pPulleyPivotBHotSpot.ToolTipText = "Pulley Pivot B";
            EditorManager.ActiveView.HotSpots.Add(m_pPulleyPivotBHotSpot);
        }

        // Destroys the hot-spots 
        public override void DestroyHotspots(Shape3D pShape)
        {
            EditorManager.ActiveView.HotSpots.Remove(m_pPulleyPivotAHotSpot);
            // Each hot-spot is taken out of the view's list before it is removed and its reference
            // cleared, so CreateHotspots can safely build new ones.
            m_pPulleyPivotAHotSpot.Remove();
            m_pPulleyPivotAHotSpot = null;

            EditorManager.ActiveView.HotSpots.Remove(m_pPulleyPivotBHotSpot);
            m_pPulleyPivotBHotSpot.Remove();
            m_pPulleyPivotBHotSpot = null;
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public override void OnHotSpotDragBegin(HotSpotBase pHotSpot, VisionViewBase pView)
        {
            if (pHotSpot == m_pPulleyPivotAHotSpot)
            {
                // Records the value at the start of the drag, which DragEnd restores before it
                // records the undoable change.
                m_pPulleyPivotAHotSpot.StartPosition = this.PulleyPivotA;
            }
            else if (pHotSpot == m_pPulleyPivotBHotSpot)
            {
                m_pPulleyPivotBHotSpot.StartPosition = this.PulleyPivotB;
            }
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public override void OnHotSpotDrag(HotSpotBase pHotSpot, VisionViewBase pView, float fDeltaX, float fDeltaY)
        {
            if (pHotSpot == m_pPulleyPivotAHotSpot)
            {
                // Live preview: the property follows the handle while it is dragged, and no undo
                // action is recorded yet.
                this.PulleyPivotA = m_pPulleyPivotAHotSpot.CurrentPosition;
            }
            else if (pHotSpot == m_pPulleyPivotBHotSpot)
            {
                this.PulleyPivotB = m_pPulleyPivotBHotSpot.CurrentPosition;
            }
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public override void OnHotSpotDragEnd(HotSpotBase pHotSpot, VisionViewBase pView)
        {
            if (pHotSpot == m_pPulleyPivotAHotSpot)
            {
                Vector3F newValue = m_pPulleyPivotAHotSpot.CurrentPosition;
                // Restores the pre-drag value first, so the SetPropertyAction records the correct
                // old value for undo and then applies newValue.
                this.PulleyPivotA = m_pPulleyPivotAHotSpot.StartPosition;
                EditorManager.Actions.Add(SetPropertyAction.CreateSetPropertyAction(this, "PulleyPivotA", newValue));
            }
            if (pHotSpot == m_pPulleyPivotBHotSpot)
            {
                Vector3F newValue = m_pPulleyPivotBHotSpot.CurrentPosition;
                this.PulleyPivotB = m_pPulleyPivotBHotSpot.StartPosition;
                EditorManager.Actions.Add(SetPropertyAction.CreateSetPropertyAction(this, "PulleyPivotB", newValue));
            }
        }

        /// <summary>
        /// Evaluates the hotspot position
        /// </summary>
        public override void OnHotSpotEvaluatePosition(HotSpotBase pHotSpot)
        {
        }

        /// <summary>
        /// Sets all members using a native constraint definition object
        /// </summary>
        protected override unsafe void NativeToManaged(vHavokConstraintDesc* nativeDesc)
        {
            // The caller must pass a native descriptor that really is a pulley descriptor; the
            // cast is not checked.
            vHavokPulleyConstraintDesc* constraintDesc = (vHavokPulleyConstraintDesc*)nativeDesc;
            m_vPulleyPivotA = new Vector3F(constraintDesc->m_vPulleyPivotA.x, constraintDesc->m_vPulleyPivotA.y, constraintDesc->m_vPulleyPivotA.z);
            m_vPulleyPivotB = new Vector3F(constraintDesc->m_vPulleyPivotB.x, constraintDesc->m_vPulleyPivotB.y, constraintDesc->m_vPulleyPivotB.z);
            m_fLeverage = constraintDesc->m_fLeverage;
            m_fRopeLength = constraintDesc->m_fRopeLength;

            // Subclass fields are set first, then the base class copies the shared fields.
            base.NativeToManaged(nativeDesc);
        }

        /// <summary>
        /// Retrieves the native constraint definition from this object
        /// </summary>
        protected override unsafe void ManagedToNative(vHavokConstraintDesc* nativeDesc)
        {
            vHavokPulleyConstraintDesc* constraintDesc = (vHavokPulleyConstraintDesc*)nativeDesc;
            constraintDesc->m_vPulleyPivotA = new hkvVec3(m_vPulleyPivotA.X, m_vPulleyPivotA.Y, m_vPulleyPivotA.Z);
            constraintDesc->m_vPulleyPivotB = new hkvVec3(m_vPulleyPivotB.X, m_vPulleyPivotB.Y, m_vPulleyPivotB.Z);
            constraintDesc->m_fLeverage = m_fLeverage;
            constraintDesc->m_fRopeLength = m_fRopeLength;

            base.ManagedToNative(nativeDesc);
        }

        #region Variables

        /// <summary>
        /// The first pulley pivot
        /// </summary>
        protected Vector3F m_vPulleyPivotA;

        /// <summary>
        /// The second pulley pivot
        /// </summary>
        protected Vector3F m_vPulleyPivotB;

        /// <summary>
        /// The leverage ratio
        /// </summary>
        protected float m_fLeverage;

        /// <summary>
        /// The rope length
        /// </summary>
        protected float m_fRopeLength;

        /// <summary>
        /// Hot-spot for the first pulley pivot
        /// </summary>
        private HotSpot3D m_pPulleyPivotAHotSpot;

        /// <summary>
        /// Hot-spot for the second pulley pivot
        /// </summary>
        private HotSpot3D m_pPulleyPivotBHotSpot;

        #endregion
    }
}
