using System;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;
using VisionManaged;
using CSharpFramework.Actions;
using CSharpFramework.View;
using CSharpFramework.Shapes;
using CSharpFramework.Controls;

namespace RalveLin
{
    /// <summary>
    /// A constraint state that awaits the creation of a native point-to-plane constraint
    /// </summary>
    [Serializable]
    public class PointToPlaneConstraintState : ConstraintStateBase
    {
        /// <summary>
        /// This state has no fields of its own, so only the base data is restored.
        /// </summary>
        protected PointToPlaneConstraintState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public PointToPlaneConstraintState()
        {
        }

        /// <summary>
        /// Indicates whether this constraint supports rotation
        /// </summary>
        public override bool SupportsRotation()
        {
            // The point-to-plane constraint reports that it supports rotation.
            return true;
        }

        /// <summary>
        /// Visualizes this constraint in a vForge 3D view
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface* pRenderer, hkvVec3* startPos, hkvVec3* endPos, hkvVec3* constraintPos,
            hkvVec3* constraintDir, hkvVec3* constraintOri)
        {
            // Only the constraint position and orientation are drawn; the start, end and direction
            // arguments are not used.
            NativeMethods.vHavokPointToPlaneConstraints_Visualize(pRenderer, constraintPos, constraintOri);
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            // Only the base data is written, because this type adds no fields.
            base.GetObjectData(si, sc);
        }

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public override object Clone()
        {
            PointToPlaneConstraintState newObj = null;
            newObj = base.Clone() as PointToPlaneConstraintState;
            // The base clone is enough, since there are no subclass fields to copy.
            return newObj;
        }

        /// <summary>
        /// Sets all members using a native constraint definition object
        /// </summary>
        protected override unsafe void NativeToManaged(vHavokConstraintDesc* nativeDesc)
        {
            base.NativeToManaged(nativeDesc);
        }

        /// <summary>
        /// Retrieves the native constraint definition from this object
        /// </summary>
        protected override unsafe void ManagedToNative(vHavokConstraintDesc* nativeDesc)
        {
            base.ManagedToNative(nativeDesc);
        }
    }
}
