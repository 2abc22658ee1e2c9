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
    /// EngineInstance counterpart for a vHavokConstraint.
    /// </summary>
    public partial class EngineInstanceHavokConstraint : EngineInstanceHavokConstraintBase
    {
        public unsafe EngineInstanceHavokConstraint()
        {
            // If an exception occurs before bOK is set, the finally block disposes the partly
            // built object.
            bool bOK = false;
            try
            {
                // Set member variables
                m_constraintType = HavokConstraintType_e.BallAndSocket;
                m_pConstraint = null;
                m_pConstraintState = null;
                bOK = true;
            }
            finally
            {
                if (!bOK)
                    Dispose();
            }
        }

        /// <summary>
        /// Removes a reference to the native constraint object
        /// </summary>
        public unsafe override void DisposeObject()
        {
            // Drops this instance's reference only once and then clears the pointer, so calling
            // DisposeObject again is harmless.
            if (m_pConstraint != null)
            {
                // Now remove the reference
                NativeMethods.vHavokConstraint_UnRef((VRefCounter*)m_pConstraint);
                m_pConstraint = null;
            }
            // The base class is cleaned up last, after the native reference has been released.
            base.DisposeObject();
        }

        public override unsafe IntPtr GetNativeObject() {return new IntPtr(m_pConstraint);}
        public unsafe override bool OnExport(SceneExportInfo info) 
        { 
            // If no native constraint exists, there is nothing to export, and returning true still
            // lets the scene export go on.
            if (m_pConstraint == null) 
                return true;

            VArchive* pArchive = (VArchive*)info.NativeShapeArchivePtr.ToPointer();
            vHavokConstraint* pConstraint = m_pConstraint;
            NativeMethods.vHavokRef_Export(pArchive, pConstraint == null ? null : (VTypedObject*)((byte*)pConstraint + 8));
            return true; 
        }

        /// <summary>
        /// Sets the constraint type, deletes the previous native constraint if it exists
        /// </summary>
        public void SetConstraintType(HavokConstraintType_e type, ConstraintStateBase constraintState)
        {
            // The state and the type are stored before RecreateNativeObject runs, because that
            // method builds the native object from them.
            m_pConstraintState = constraintState;
            m_constraintType = type;
            RecreateNativeObject();
        }

        /// <summary>
        /// Sets the constraint properties
        /// </summary>
        public void SetConstraintProperties(ConstraintStateBase constraintState)
        {
            // The type stays the same and only the property values are replaced before the native
            // object is rebuilt.
            m_pConstraintState = constraintState;
            RecreateNativeObject();
        }

        /// <summary>
        /// Sets the constraint anchors so that the first anchor entity is not null.
        /// </summary>
        protected unsafe void EnsureAnchorOrder()
        {
            // Both anchors must be defined before they can be ordered.
            if (!this.AreBothAnchorsDefined())
                return;
            // Swaps the anchors only when the first has no entity and the second has one, so that
            // afterwards the first anchor always has an entity if either anchor does.
            if (FirstAnchor.GetEntity() == null && SecondAnchor.GetEntity() != null)
            {
                AnchorDescription anchorTemp = m_pFirstAnchor;
                m_pFirstAnchor = m_pSecondAnchor;
                m_pSecondAnchor = anchorTemp;
            }
        }

        #region Variables

        /// <summary>
        /// The constraint type
        /// </summary>
        protected HavokConstraintType_e m_constraintType;

        /// <summary>
        /// Constraint state containing all data of native constraint, depends on constraint type
        /// </summary>
        protected ConstraintStateBase m_pConstraintState;

        /// <summary>
        /// Native vHavokConstriant pointer
        /// </summary>
        protected unsafe vHavokConstraint* m_pConstraint;

        #endregion
    }
}
