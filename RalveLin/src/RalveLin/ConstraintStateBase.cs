using System;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Shapes;
using CSharpFramework.View;

namespace RalveLin
{
    /// <summary>
    /// Base class of the constraint states: the values of one constraint type that the property grid
    /// edits, that are saved with the scene and that are packed into the native descriptor the
    /// constraint is created from
    /// </summary>
    [Serializable]
    public abstract class ConstraintStateBase : ISerializable, ICloneable
    {
        /// <summary>
        /// Deserialization constructor; the base holds no values of its own
        /// </summary>
        protected ConstraintStateBase(SerializationInfo si, StreamingContext sc)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        protected ConstraintStateBase()
        {
        }

        /// <summary>
        /// Indicates whether this constraint supports rotation
        /// </summary>
        public virtual bool SupportsRotation()
        {
            return false;
        }

        /// <summary>
        /// Visualizes this constraint in a 3D view; draws nothing by default
        /// </summary>
        public unsafe virtual void Visualize(IVRenderInterface* pRenderer, hkvVec3* startPos, hkvVec3* endPos, hkvVec3* constraintPos,
            hkvVec3* constraintDir, hkvVec3* constraintOri)
        {
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
        }

        /// <summary>
        /// Returns a member-wise clone of this object
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        #region Hotspots

        /// <summary>
        /// Creates the hot-spots of this constraint type on the shape
        /// </summary>
        public virtual void CreateHotspots(Shape3D pShape)
        {
        }

        /// <summary>
        /// Destroys the hot-spots that CreateHotspots created
        /// </summary>
        public virtual void DestroyHotspots(Shape3D pShape)
        {
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public virtual void OnHotSpotDragBegin(HotSpotBase pHotSpot, VisionViewBase pView)
        {
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public virtual void OnHotSpotDrag(HotSpotBase pHotSpot, VisionViewBase pView, float fDeltaX, float fDeltaY)
        {
        }

        /// <summary>
        /// Hotspot handler
        /// </summary>
        public virtual void OnHotSpotDragEnd(HotSpotBase pHotSpot, VisionViewBase pView)
        {
        }

        /// <summary>
        /// Evaluates the hotspot position
        /// </summary>
        public virtual void OnHotSpotEvaluatePosition(HotSpotBase pHotSpot)
        {
        }

        #endregion

        /// <summary>
        /// Sets all members using a native constraint definition object
        /// </summary>
        protected virtual unsafe void NativeToManaged(vHavokConstraintDesc* nativeDesc)
        {
        }

        /// <summary>
        /// Retrieves the native constraint definition from this object
        /// </summary>
        protected virtual unsafe void ManagedToNative(vHavokConstraintDesc* nativeDesc)
        {
        }

        /// <summary>
        /// Packs this state into the descriptor the engine instance creates the native constraint from
        /// </summary>
        internal unsafe void FillNativeDesc(vHavokConstraintDesc* nativeDesc)
        {
            ManagedToNative(nativeDesc);
        }
    }
}
