using System;
using System.ComponentModel;
using CSharpFramework;

namespace RalveLin
{
    /// <summary>
    /// The minimum and maximum angular limits of a constraint, edited as one nested property
    /// </summary>
    [Serializable]
    public class ConstraintLimitsDesc : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of this class; the default limits allow a full turn
        /// </summary>
        public ConstraintLimitsDesc()
        {
            this.m_fAngularMin = -180.0f;
            this.m_fAngularMax = 180.0f;
        }

        #region Properties

        /// <summary>
        /// The minimum angle (in degrees)
        /// </summary>
        [Description("The minimum angle (in degrees)")]
        [PropertyOrder(1)]
        public float AngularMin
        {
            get { return m_fAngularMin; }
            set { m_fAngularMin = value; }
        }

        /// <summary>
        /// The maximum angle (in degrees)
        /// </summary>
        [Description("The maximum angle (in degrees)")]
        [PropertyOrder(2)]
        public float AngularMax
        {
            get { return m_fAngularMax; }
            set { m_fAngularMax = value; }
        }
        #endregion

        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #region Variables

        /// <summary>
        /// The minimum angular limit
        /// </summary>
        protected float m_fAngularMin;

        /// <summary>
        /// The maximum angular limit
        /// </summary>
        protected float m_fAngularMax;

        #endregion
    }
}
