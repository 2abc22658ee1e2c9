using System;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Serialization;
using CSharpFramework.Scene;
using CSharpFramework.Math;
using CSharpFramework.Visitors;
using CSharpFramework.Dialogs;
using CSharpFramework.UndoRedo;
using VisionManaged;

namespace RalveLin
{
    /// <summary>
    /// EngineInstance counterpart for a vHavokResourceShape.
    /// </summary>
    public class EngineInstanceHavokResourceShape : IEngineShapeInstance
    {
        public unsafe EngineInstanceHavokResourceShape()
        {
            // The native shape exists from the start; its resource is loaded later.
            m_pShape = NativeMethods.vHavokResourceShape_New();
        }

        /// <summary>
        /// A resource shape has no transform or visibility of its own, so these setters do nothing.
        /// </summary>
        public override void SetVisible(bool bStatus) { }
        public override void SetPosition(float x, float y, float z) { }
        public override void SetOrientation(float yaw, float pitch, float roll) { }
        public override void SetScaling(float x, float y, float z) { }
        /// <summary>
        /// The ID is only forwarded once the native shape exists.
        /// </summary>
        public override unsafe void SetUniqueID(ulong iID) { if (m_pShape != null) NativeMethods.vHavokRef_SetUniqueID((VisTypedEngineObject_cl*)m_pShape, (long) iID); }
        public override bool GetLocalBoundingBox(ref BoundingBox bbox) 
        {
            // Returns a fixed 10-unit box, 5 units in each direction scaled by the global unit
            // scaling, to use as a placeholder bounds. The method returns true.
            float dim = 5.0f * EditorManager.Settings.GlobalUnitScaling;
            bbox.Set(-dim, -dim, -dim, dim, dim, dim);
            return true; 
        }
        public override unsafe IntPtr GetNativeObject() {return new IntPtr(m_pShape);}
        /// <summary>
        /// Returns true even when nothing is written, so the export of the rest of the scene
        /// carries on.
        /// </summary>
        public unsafe override bool OnExport(SceneExportInfo info) 
        { 
            // Only export if engine instance is alpive
            if (m_pShape == null || !NativeMethods.vHavokResourceShape_IsInitialized(m_pShape))
                return true;

            VArchive* pArchive = (VArchive*)info.NativeShapeArchivePtr.ToPointer();
            NativeMethods.vHavokRef_Export(pArchive, (VTypedObject*)m_pShape);
            return true; 
        }

        /// <summary>
        /// Allows asynchronous physics model loading during run-time 
        /// </summary>
        public unsafe void SetAllowAsyncLoading(bool bStatus) { m_pShape->m_bAllowAsyncLoading = bStatus; }

        #region Variables

        /// <summary>
        /// Native vHavokResourceShape pointer
        /// </summary>
        protected unsafe vHavokResourceShape* m_pShape;
        #endregion
    }
}
