using System;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;

namespace RalveLin
{
    /// <summary>
    /// A constraint state that awaits the creation of a native ball-and-socket constraint
    /// </summary>
    [Serializable]
    public class BallAndSocketConstraintState : ConstraintStateBase
    {
        /// <summary>
        /// This state adds no fields, so only the base data is restored.
        /// </summary>
        protected BallAndSocketConstraintState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public BallAndSocketConstraintState()
        {
        }

        /// <summary>
        /// Visualizes this constraint in a vForge 3D view
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface* pRenderer, hkvVec3* startPos, hkvVec3* endPos, hkvVec3* constraintPos,
            hkvVec3* constraintDir, hkvVec3* constraintOri)
        {
            // Draws a line from the start position to the end position, using the same visual as
            // the fixed constraint.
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
            BallAndSocketConstraintState newObj = null;
            newObj = base.Clone() as BallAndSocketConstraintState;
            // A member-wise base clone covers this type, since it has no fields of its own.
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
