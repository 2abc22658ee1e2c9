using System;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;

namespace RalveLin
{
    /// <summary>
    /// A constraint state that awaits the creation of a native fixed constraint
    /// </summary>
    [Serializable]
    public class FixedConstraintState : ConstraintStateBase
    {
        /// <summary>
        /// No subclass fields, so only the base data is restored.
        /// </summary>
        protected FixedConstraintState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public FixedConstraintState()
        {
        }

        /// <summary>
        /// Indicates whether this constraint supports rotation
        /// </summary>
        public override bool SupportsRotation()
        {
            // The fixed constraint reports that it does not support rotation.
            return false;
        }

        /// <summary>
        /// Visualizes this constraint in a vForge 3D view
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface* pRenderer, hkvVec3* startPos, hkvVec3* endPos, hkvVec3* constraintPos,
            hkvVec3* constraintDir, hkvVec3* constraintOri)
        {
            // Drawn as a line between the start and end positions, like the ball-and-socket
            // constraint.
            NativeMethods.vHavokPointToPathConstraints_Visualize(pRenderer, startPos, endPos);
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            // Only the base data is serialized.
            base.GetObjectData(si, sc);
        }

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public override object Clone()
        {
            FixedConstraintState newObj = null;
            newObj = base.Clone() as FixedConstraintState;
            // The base clone is enough, because this type adds no fields.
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
