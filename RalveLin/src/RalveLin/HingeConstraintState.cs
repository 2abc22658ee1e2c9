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
    /// A constraint state that awaits the creation of a native hinge constraint
    /// </summary>
    [Serializable]
    public class HingeConstraintState : ConstraintStateBase
    {
        protected HingeConstraintState(SerializationInfo si, StreamingContext sc)
            : base(si, sc)
        {
            // Older saved files may lack this key, so a missing entry falls back to default
            // limits; this keeps m_pLimitsDesc non-null either way.
            if (CSharpFramework.Serialization.SerializationHelper.HasElement(si, "m_pLimitsDesc"))
                this.m_pLimitsDesc = si.GetValue("m_pLimitsDesc", typeof(ConstraintLimitsDesc)) as ConstraintLimitsDesc;
            else
                this.m_pLimitsDesc = new ConstraintLimitsDesc();
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public HingeConstraintState()
        {
            // Every construction path sets the limits, so Clone and GetObjectData can assume they
            // are present.
            this.m_pLimitsDesc = new ConstraintLimitsDesc();
        }

        #region Properties

        /// <summary>
        /// Properties for the maximum and minimum angular limits settings.
        /// </summary>
        [Description("Properties for the maximum and minimum angular limits settings.")]
        [PropertyOrder(102)]
        [TypeConverter(typeof(UndoableObjectConverter))]
        public ConstraintLimitsDesc LimitsSettings
        {
            get { return m_pLimitsDesc; }
            set { m_pLimitsDesc = value; }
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
            si.AddValue("m_pLimitsDesc", this.m_pLimitsDesc);
        }

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public override object Clone()
        {
            HingeConstraintState newObj = null;
            newObj = base.Clone() as HingeConstraintState;
            // The limits object is a reference type, so it is cloned deeply; otherwise the copy
            // and the original would edit the same limits.
            newObj.m_pLimitsDesc = this.m_pLimitsDesc.Clone() as ConstraintLimitsDesc;
            return newObj;
        }

        #region Variables

        /// <summary>
        /// The angular limits settings
        /// </summary>
        protected ConstraintLimitsDesc m_pLimitsDesc;

        #endregion
    }
}
