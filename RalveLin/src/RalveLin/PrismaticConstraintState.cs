using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;

namespace RalveLin
{
    /// <summary>
    /// A constraint state that awaits the creation of a native prismatic constraint
    /// </summary>
    [Serializable]
    public class PrismaticConstraintState : ConstraintStateBase
    {
        protected PrismaticConstraintState(SerializationInfo si, StreamingContext sc)
            : base(si, sc)
        {
            this.m_fLinearMin = si.GetSingle("m_fLinearMin");
            this.m_fLinearMax = si.GetSingle("m_fLinearMax");
            // The stored flag is read as a float and compared with zero.
            this.m_bAllowRotationAroundAxis = (si.GetSingle("m_bAllowRotationAroundAxis") != 0);
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public PrismaticConstraintState(bool bAllowRotationAroundAxis)
        {
            // The default limits span the whole float range, so movement along the axis is not
            // restricted.
            this.m_fLinearMin = float.MinValue;
            this.m_fLinearMax = float.MaxValue;
            this.m_bAllowRotationAroundAxis = bAllowRotationAroundAxis;
        }

        #region Properties

        /// <summary>
        /// The minimum limit for the attached body's movement along the axis
        /// </summary>
        [Description("The minimum limit for the attached body's movement along the axis")]
        [PropertyOrder(102)]
        public float LinearMin
        {
            get { return m_fLinearMin; }
            set { m_fLinearMin = value; }
        }

        /// <summary>
        /// The maximum limit for the attached body's movement along the axis
        /// </summary>
        [Description("The maximum limit for the attached body's movement along the axis")]
        [PropertyOrder(103)]
        public float LinearMax
        {
            get { return m_fLinearMax; }
            set { m_fLinearMax = value; }
        }

        /// <summary>
        /// Allow rotation around the shift axis
        /// </summary>
        [Description("Allow rotation around the shift axis")]
        [Browsable(false)]
        [PropertyOrder(104)]
        public bool AllowRotationAroundAxis
        {
            // This property is hidden from the property grid; its value is set through the
            // constructor.
            get { return m_bAllowRotationAroundAxis; }
            set { m_bAllowRotationAroundAxis = value; }
        }
        #endregion

        /// <summary>
        /// Indicates whether this constraint supports rotation
        /// </summary>
        public override bool SupportsRotation()
        {
            return true;
        }

        /// <summary>
        /// Serializes this object
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            base.GetObjectData(si, sc);
            si.AddValue("m_fLinearMin", this.m_fLinearMin);
            si.AddValue("m_fLinearMax", this.m_fLinearMax);
            si.AddValue("m_bAllowRotationAroundAxis", this.m_bAllowRotationAroundAxis);
        }

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public override object Clone()
        {
            PrismaticConstraintState newObj = null;
            newObj = base.Clone() as PrismaticConstraintState;
            return newObj;
        }

        /// <summary>
        /// Sets all members using a native constraint definition object
        /// </summary>
        protected override unsafe void NativeToManaged(vHavokConstraintDesc* nativeDesc)
        {
            vHavokPrismaticConstraintDesc* constraintDesc = (vHavokPrismaticConstraintDesc*)nativeDesc;
            m_fLinearMin = constraintDesc->m_fLinearMin;
            m_fLinearMax = constraintDesc->m_fLinearMax;
            // The caller must pass a prismatic descriptor; the cast is not checked.
            m_bAllowRotationAroundAxis = constraintDesc->m_bAllowRotationAroundAxis;

            base.NativeToManaged(nativeDesc);
        }

        /// <summary>
        /// Retrieves the native constraint definition from this object
        /// </summary>
        protected override unsafe void ManagedToNative(vHavokConstraintDesc* nativeDesc)
        {
            vHavokPrismaticConstraintDesc* constraintDesc = (vHavokPrismaticConstraintDesc*)nativeDesc;
            // The limits are copied as they are; LinearMin is not checked against LinearMax here.
            constraintDesc->m_fLinearMin = m_fLinearMin;
            constraintDesc->m_fLinearMax = m_fLinearMax;
            constraintDesc->m_bAllowRotationAroundAxis = m_bAllowRotationAroundAxis;

            // Subclass fields are written first, then the base class fills in the shared
            // descriptor fields.
            base.ManagedToNative(nativeDesc);
        }

        #region Variables

        /// <summary>
        /// The minimum linear limit
        /// </summary>
        protected float m_fLinearMin;

        /// <summary>
        /// The maximum linear limit
        /// </summary>
        protected float m_fLinearMax;

        /// <summary>
        /// Whether rotation around the shift axis is allowed
        /// </summary>
        protected bool m_bAllowRotationAroundAxis;

        #endregion
    }
}
