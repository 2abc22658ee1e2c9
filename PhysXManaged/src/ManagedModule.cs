/*
 * Bridges the editor's managed property system and the native PhysX joint plugin. ManagedModule
 * registers the plugin's shape managers when the engine loads the module and unregisters them when
 * it unloads it. EngineInstancePhysXJoint holds up to two ActorDescription slots, each a world
 * anchor or an entity, plus a JointStateBase-derived parameter object, and calls
 * RecreateNativeJoint after each change to actors or joint type. The serializable state and
 * descriptor classes carry editable values and persist them under field-named keys through
 * ISerializable. They deep-copy nested descriptors on Clone and copy values to and from native
 * descriptor memory at fixed byte offsets, converting rotational limits between degrees and
 * radians.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using VisionManaged;

namespace PhysXManaged
{
    /// <summary>
    /// Class that is called by the engine to initialized and de-initialize managed framework components
    /// </summary>
    public class ManagedModule
    {
        // Engine module init/deinit

        public unsafe static void InitManagedModule()
        {
            // Called when the module is loaded by the engine editor

            // Register the custom ShapeManager instances which replace engine conterparts
            Module1.RegisterShapeManagers(Module1.GetEnginePlugin_vPhysX());
        }

        /// <summary>
        /// Counterpart of InitManagedModule: unregisters the shape managers using the same vPhysX
        /// plugin lookup, so it pairs with the registration call around the module's lifetime.
        /// </summary>
        public unsafe static void DeInitManagedModule()
        {
            Module1.UnregisterShapeManagers(Module1.GetEnginePlugin_vPhysX());
        }
    }

    /// <summary>
	/// Serializable PhysXJoint specific parameters
	/// </summary>
	[Serializable]
	public class JointBreakableDesc : ISerializable, ICloneable
	{
        /// <summary>
        /// Deserialization constructor; the keys read here must match those written by
        /// GetObjectData, otherwise SerializationInfo throws for a missing entry.
        /// </summary>
        protected JointBreakableDesc(SerializationInfo si, StreamingContext sc)
        {
            m_bIsBreakable = si.GetBoolean("m_bIsBreakable");
            m_fMaxForce = si.GetSingle("m_fMaxForce");
            m_fMaxTorque = si.GetSingle("m_fMaxTorque");
        }

        /// <summary>
        /// Defaults to a non-breakable joint; the thresholds start at float.MaxValue, so enabling
        /// IsBreakable alone starts from the largest representable limits.
        /// </summary>
        public JointBreakableDesc()
        {
            m_bIsBreakable = false;
            m_fMaxForce = float.MaxValue;
            m_fMaxTorque = float.MaxValue;
        }
        
        [PropertyOrder(1)]
        [Description("Set this value to TRUE if the joint is breakable.")]
        public bool IsBreakable { [return: MarshalAs(UnmanagedType.U1)] get => m_bIsBreakable;  [param: MarshalAs(UnmanagedType.U1)] set => m_bIsBreakable = value; }

        [PropertyOrder(2)]
        [Description("Maximum force the joint can withstand without breaking. Range: (0,inf]. Only relevant if IsBreakable is TRUE.")]
        public float MaxForce { get => m_fMaxForce; set => m_fMaxForce = value; }
        [PropertyOrder(3)]
        [Description("Maximum torque the joint can withstand without breaking. Range: (0,inf]. Only relevant if IsBreakable is TRUE.")]
        public float MaxTorque { get => m_fMaxTorque; set => m_fMaxTorque = value; }

        /// <summary>
        /// Writes the three fields under their field names, which the deserialization constructor
        /// reads back.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
            { si.AddValue("m_bIsBreakable", m_bIsBreakable); si.AddValue("m_fMaxForce", m_fMaxForce); si.AddValue("m_fMaxTorque", m_fMaxTorque); }

        /// <summary>
        /// A shallow copy is complete here because all three fields are value types.
        /// </summary>
        public virtual object Clone() { return MemberwiseClone(); }

        /// <summary>
        /// Breakable flag plus force and torque thresholds, read by
        /// EngineInstancePhysXJoint.UpdateBreakableState; the thresholds reach native code only
        /// when the flag is set.
        /// </summary>
        protected bool m_bIsBreakable;
        protected float m_fMaxForce;
        protected float m_fMaxTorque;
    };

    /// <summary>
    /// Container to represent either an entity or the world (no PhysXMesh) as an actor in this PhysXJoint
    /// </summary>
    public partial class ActorDescription
	{
	    /// <summary>
	    /// Identifier compared by EngineInstancePhysXJoint.RemoveActor to decide which slot to
	    /// clear.
	    /// </summary>
	    protected Int64 iActorId;
	    /// <summary>
	    /// Static world anchor; when non-null its position takes precedence in GetAnchorPosition.
	    /// </summary>
	    protected Shape3D m_pStaticAnchorShape;
        /// <summary>
        /// Native weak pointer to the entity; the static-anchor constructor sets it to null, which
        /// makes GetEntity return null for world actors.
        /// </summary>
        protected unsafe VEntityWeakPtr* m_pEntityPtr;
	    /// <summary>
	    /// Anchor position reported when the actor has an entity and no static shape; the
	    /// static-anchor constructor leaves it at its default.
	    /// </summary>
	    protected Vector3F vRelEntityPos;

        /// <summary>
        /// Constructor for the static anchor actor
        /// </summary>
        public unsafe ActorDescription(Int64 iActorId, Shape3D pStaticAnchorShape)
		{
			this.iActorId = iActorId;
			m_pStaticAnchorShape = pStaticAnchorShape;
			m_pEntityPtr = null;
		}

        /// <summary>
        /// Follows two levels of native indirection: the first pointer stored in the weak pointer
        /// gives the proxy, and the pointer stored 32 bytes into the proxy is returned as the
        /// entity. Returns null if either the weak pointer or the proxy is null.
        /// </summary>
        public unsafe vPhysXEntity* GetEntity()
		{
			if (m_pEntityPtr==null)
				return null;
			VEntityProxy* pProxy = *(VEntityProxy**)m_pEntityPtr;
			return pProxy==null ? null : *(vPhysXEntity**)((nint)pProxy + 32);
		}

        /// <summary>
        /// Fills the caller-supplied vector and returns the same pointer so the call can be used
        /// inline. Precedence is the static anchor shape, then the stored entity position, then the
        /// origin; pvAnchorPosition must point to writable memory.
        /// </summary>
        public unsafe VVertex3f *GetAnchorPosition(VVertex3f *pvAnchorPosition) 
		{
			// Position using the static anchor shape
			if (m_pStaticAnchorShape != null)
			{
				CSharpFramework.Math.Vector3F staticAnchorPos = m_pStaticAnchorShape.Position;
				pvAnchorPosition->x = staticAnchorPos.X;
				pvAnchorPosition->y = staticAnchorPos.Y;
				pvAnchorPosition->z = staticAnchorPos.Z;
				return pvAnchorPosition;
			}
			// Position using the entity, entity position relative to the shape if there is one shape only
			if (m_pEntityPtr!=null)
			{
				pvAnchorPosition->x = vRelEntityPos.X;
				pvAnchorPosition->y = vRelEntityPos.Y;
				pvAnchorPosition->z = vRelEntityPos.Z;
				return pvAnchorPosition;
			}
			// World position(0,0,0) if none of the above is available
			pvAnchorPosition->z = 0.0f;
			pvAnchorPosition->y = 0.0f;
			pvAnchorPosition->x = 0.0f;
			return pvAnchorPosition;
		}

		public unsafe Int64 GetId()
		{
			return iActorId;
		}

		/// <summary>
		/// Suppresses finalization before calling Release, so cleanup runs through this call rather
		/// than a finalizer; RemoveActor calls it before dropping its reference.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Release();
		}
	};

    /// <summary>
	/// Base class for the serializable joint type-specific parameters
	/// </summary>
	[Serializable]
	public abstract partial class JointStateBase : ISerializable, ICloneable
	{
        /// <summary>
        /// Restores the nested breakable settings; the as cast yields null if the stored value has
        /// another type.
        /// </summary>
        protected JointStateBase(SerializationInfo si, StreamingContext sc)
        {
            m_pBreakableDesc = si.GetValue("m_pBreakableDesc", typeof(JointBreakableDesc)) as JointBreakableDesc;
        }

        /// <summary>
        /// Every state starts with its own default breakable settings, so BreakableSettings is
        /// non-null unless a caller assigns null.
        /// </summary>
        public JointStateBase()
        {
            m_pBreakableDesc = new JointBreakableDesc();
        }

		/// <summary>
		/// The high PropertyOrder places these settings after the type-specific properties, which
		/// use orders 1 to 7.
		/// </summary>
		[Description("Properties for the breakable settings.")]
		[PropertyOrder(100)]
		[TypeConverter(typeof(CSharpFramework.UndoRedo.UndoableObjectConverter))]
		public JointBreakableDesc BreakableSettings { get => m_pBreakableDesc; set => m_pBreakableDesc = value; }

        /// <summary>
        /// Each concrete joint state supplies the native descriptor for its own joint type.
        /// </summary>
        protected abstract unsafe NxJointDesc* CreateNativeDesc();

        /// <summary>
        /// Draws the joint between startPos and endPos; the base version draws nothing, so a joint
        /// type without an override shows no joint line.
        /// </summary>
        public virtual unsafe void Visualize(IVRenderInterface *pRenderer, VVertex3f *startPos, VVertex3f *endPos,
            VVertex3f *jointPos, VVertex3f *jointDir)
        {
        }

        /// <summary>
        /// Defaults to false; returned to native callers as a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SupportsRotation()
        {
            return false;
        }

        // Serialization
        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            // Stores the nested descriptor as an object so the formatter serializes it through its
            // own GetObjectData.
            si.AddValue("m_pBreakableDesc", m_pBreakableDesc);
        }

        /// <summary>
        /// MemberwiseClone keeps the runtime subclass and copies its value fields; the breakable
        /// settings are then cloned separately so the copy and the original never share one
        /// JointBreakableDesc. m_pBreakableDesc must be non-null here.
        /// </summary>
        public virtual object Clone()
        {
            JointStateBase pTypeCopy = this.MemberwiseClone() as JointStateBase;
            pTypeCopy.m_pBreakableDesc = m_pBreakableDesc.Clone() as JointBreakableDesc;
            return pTypeCopy;
        }
    
        /// <summary>
        /// The base conversions copy nothing; subclasses with native-backed fields override both
        /// directions.
        /// </summary>
        protected virtual unsafe void NativeToManaged(NxJointDesc* nativeDesc) 
		{
		}

        protected virtual unsafe void ManagedToNative(NxJointDesc* nativeDesc) 
		{
		}

        protected JointBreakableDesc m_pBreakableDesc;
    };

    /// <summary>
	/// This class represents a native vPhysXJointShape wrapper and allocates/deallocates it.
	/// </summary>
	public partial class EngineInstancePhysXJoint : IEngineShapeInstance
	{
        /// <summary>
        /// A new instance has no native joint, no actors and no state object, uses the fixed joint
        /// type, and counts as a valid configuration until m_bConfigurationValid is cleared.
        /// </summary>
        public unsafe EngineInstancePhysXJoint()
		{
			m_jointType = PhysXJointType_e.Fixed;
			m_pJoint = null;
			m_pJointState = null;
			m_pFirstActorSetup = m_pSecondActorSetup = null;
			m_bConfigurationValid = true;
		}

		public unsafe override void SetVisible([MarshalAs(UnmanagedType.U1)] bool bStatus)
		{
		}

		/// <summary>
		/// Only records the position; the native joint is not touched here.
		/// </summary>
		public unsafe override void SetPosition(float x, float y, float z)
		{
			m_posX=x; m_posY=y; m_posZ=z;
		}

		public unsafe override void SetScaling(float x, float y, float z)
		{
		}
 
		public unsafe override void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
		{
			float rayStartX=rayStart.X, rayStartY=rayStart.Y, rayStartZ=rayStart.Z;
			float rayEndX=rayEnd.X, rayEndY=rayEnd.Y, rayEndZ=rayEnd.Z;
		}

        /// <summary>
        /// Returns a cube from -fSize to +fSize on each axis regardless of the joint's actual
        /// extent; with a unit scaling of 1 the box spans -5 to 5.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool GetLocalBoundingBox(ref BoundingBox bbox)
		{
			// Made this bounding box big so that you can always select it in the 3D viewport...
			float fSize = EditorManager.Settings.GlobalUnitScaling*5.0f;
			float fHalfSize = -fSize;
            bbox.Set(fHalfSize, fHalfSize, fHalfSize, fSize, fSize, fSize);
			return true;
		}

        /// <summary>
        /// Expects a native joint to exist, checked only by the debug assert. The shape pointer is
        /// taken 8 bytes into the native joint and handed to Module1 to write into the scene
        /// archive; with no joint a null shape is passed and true is still returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe override bool OnExport(SceneExportInfo info)
		{
			byte bValidJoint;
			if( m_pJoint == null )
				bValidJoint = 0;
			else
				bValidJoint = 1;
			// The assert stops only debug builds; release builds continue with bValidJoint at 0.
			System.Diagnostics.Debug.Assert(bValidJoint==1);

			//Write PhysX specific info
			VArchive* pArch = (VArchive*) info.NativeShapeArchivePtr.ToPointer();
			vPhysXJoint* physXJoint = m_pJoint;
			VTypedObject *pShape = physXJoint != null ? (VTypedObject*)((nint)physXJoint + 8) : null;
			Module1.SerializeVJointShapeX(pArch, pShape);

			return true;
		}

        /// <summary>
        /// Fills the first empty slot, so the first call sets the first actor and the next call the
        /// second. Returns false without changes when both are taken, and rebuilds the joint only
        /// after a slot was assigned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddWorldActor(Int64 iActorId, Shape3D pStaticAnchorShape)
		{
			if (AreBothActorsDefined()==true)
				return false;

			// Add as the first if no actor is defined
			if (m_pFirstActorSetup==null)
				m_pFirstActorSetup = new ActorDescription(iActorId, pStaticAnchorShape);
			else
			if (m_pSecondActorSetup==null)
				m_pSecondActorSetup = new ActorDescription(iActorId, pStaticAnchorShape);
			else
			{
				System.Diagnostics.Debug.Assert(false);
				return false;
			}

			// Update the joint based on the changed actor setup
			RecreateNativeJoint();
			return true;
		}

        /// <summary>
        /// Same slot rules as AddWorldActor, but the native entity is resolved first; if the engine
        /// instance has none, nothing is added and false is returned. The local-space position is
        /// passed by reference into the ActorDescription constructor.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddEntityActor(Int64 iActorId, EngineInstanceEntity pEntity, ref Vector3F pLocalSpacePosition)
		{
			if (AreBothActorsDefined())
				return false;

			// Get the native entity
			vPhysXEntity* pNativeEntity = GetNativeEntityFromEngineInstance(pEntity);
			if (pNativeEntity==null)
				return false;

			// Add as the first if no actor is defined
			if (m_pFirstActorSetup==null)
				m_pFirstActorSetup = new ActorDescription(iActorId, pNativeEntity, ref pLocalSpacePosition);
			else
			if (m_pSecondActorSetup==null)
				m_pSecondActorSetup = new ActorDescription(iActorId, pNativeEntity, ref pLocalSpacePosition);
			else
			{
				System.Diagnostics.Debug.Assert(false);
				return false;
			}

			// Update the joint based on the changed actor setup
			RecreateNativeJoint();
			return true;
		}

        /// <summary>
        /// Matches the ID against the first slot before the second, so if both slots share an ID
        /// only the first is cleared. Returns false when both slots are empty or nothing matches.
        /// The other slot stays in place, so a later add refills the emptied one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RemoveActor(Int64 iActorId)
		{
			if (m_pFirstActorSetup==null && m_pSecondActorSetup==null)
				return false;

			// Delete if it's the first actor
			if ((m_pFirstActorSetup!=null) && (m_pFirstActorSetup.GetId()==iActorId))
			{
				m_pFirstActorSetup.Dispose();
				m_pFirstActorSetup = null;
			}
			else
			// Delete if it's the second actor
			if ((m_pSecondActorSetup!=null) && (m_pSecondActorSetup.GetId()==iActorId))
			{
				m_pSecondActorSetup.Dispose();
				m_pSecondActorSetup = null;
			}
			else
			{
				System.Diagnostics.Debug.Assert(false);
				return false;
			}

			// Update the joint based on the changed actor setup
			RecreateNativeJoint();
			return true;
		}

		/// <summary>
		/// The state and the type are both stored before the rebuild so RecreateNativeJoint sees
		/// them together; jointState may be null, which UpdateBreakableState tolerates.
		/// </summary>
		public void SetJointType(PhysXJointType_e type, JointStateBase jointState)
		{
			m_pJointState = jointState;
			m_jointType = type;
			RecreateNativeJoint();
		}

        /// <summary>
        /// True only when both slots are filled; the add methods use it to refuse a third actor.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		public bool AreBothActorsDefined() 
		{
			if (m_pFirstActorSetup!=null && m_pSecondActorSetup!=null)
				return true;
			else
				return false;
		}

        /// <summary>
        /// An existing native joint always counts as valid; without one the stored flag decides.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsConfigurationValid()
		{
			if (m_pJoint!=null)
				return true;
			else
				return m_bConfigurationValid;
		}

        /// <summary>
        /// Pushes the breakable settings to the native joint and does nothing if there is no native
        /// joint or no state object. When the joint is not breakable it passes false with zero
        /// thresholds instead of the stored values.
        /// </summary>
        protected unsafe void UpdateBreakableState()
		{
			vPhysXJoint *t = m_pJoint;
			if (t!=null)
			{
				if (m_pJointState!=null)
				{
					// Reads BreakableSettings through the state on each call, so edits to the
					// settings object apply the next time this runs.
					if (m_pJointState.BreakableSettings.IsBreakable)
						Module1.vPhysXJointSetBreakableThresholds(t, true, m_pJointState.BreakableSettings.MaxForce, m_pJointState.BreakableSettings.MaxTorque);
					else
						Module1.vPhysXJointSetBreakableThresholds(t, false, 0.0f, 0.0f);
				}
			}
		}

		/// <summary>
        /// Members
        /// </summary>
		protected PhysXJointType_e m_jointType;
		/// <summary>
		/// Type-specific parameters; null right after construction until SetJointType supplies a
		/// state.
		/// </summary>
		protected JointStateBase m_pJointState;
		protected float m_posX;
		protected float m_posY;
		protected float m_posZ;
		protected float m_dirX;
		protected float m_dirY;
		protected float m_dirZ;
		/// <summary>
		/// Native joint used by this instance; null until one exists, which OnExport,
		/// UpdateBreakableState and IsConfigurationValid each check.
		/// </summary>
		protected unsafe vPhysXJoint* m_pJoint;
		/// <summary>
		/// Actor slots filled in order by the add methods and cleared by RemoveActor.
		/// </summary>
		protected ActorDescription m_pFirstActorSetup;
		protected ActorDescription m_pSecondActorSetup;
		protected bool m_bConfigurationValid;

    };

    /// <summary>
	/// Serializable PhysXJoint specific parameters for the fixed joint.
	/// </summary>
	[Serializable]
	public partial class FixedJointState : JointStateBase
	{
        /// <summary>
        /// Adds no fields, so only the base data is restored.
        /// </summary>
        protected FixedJointState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// SetToDefault runs after the base constructor has already created the breakable settings.
        /// </summary>
        public FixedJointState()
        {
            SetToDefault();
        }

        /// <summary>
        /// Draws a plain connection between the two positions; the joint position and direction are
        /// ignored.
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface *pRenderer, VVertex3f *startPos, VVertex3f *endPos,
            VVertex3f *jointPos, VVertex3f *jointDir)
		{
			Module1.VisualizePhysXJointStateFixed(pRenderer, startPos, endPos);
		}

        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            base.GetObjectData(si, sc);
        }

        public override object Clone()
        {
            // The cast succeeds because MemberwiseClone in the base keeps the runtime type.
            return base.Clone() as FixedJointState;
        }	
    };

	// Serializable PhysXJoint specific parameters for the distance joint
	[Serializable]
	public partial class DistanceJointState : JointStateBase
	{
        /// <summary>
        /// Reads the seven distance fields after the base restores the breakable settings; the keys
        /// mirror GetObjectData.
        /// </summary>
        protected DistanceJointState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
            m_fMaxDistance = si.GetSingle("m_fMaxDistance");
            m_fMinDistance = si.GetSingle("m_fMinDistance");
            m_bMaxDistanceEnabled = si.GetBoolean("m_bMaxDistanceEnabled");
            m_bMinDistanceEnabled = si.GetBoolean("m_bMinDistanceEnabled");
            m_bSpringy = si.GetBoolean("m_bSpringy");
            m_fSpringCoefficient = si.GetSingle("m_fSpringCoefficient");
            m_fSpringDamper = si.GetSingle("m_fSpringDamper");
        }

        public DistanceJointState()
        {
            SetToDefault();
        }

		[PropertyOrder(1)]
		[Description("true if the joint enforces the minimum separate distance.")]
		public bool MinDistanceEnabled { [return: MarshalAs(UnmanagedType.U1)] get => m_bMinDistanceEnabled;  [param: MarshalAs(UnmanagedType.U1)] set => m_bMinDistanceEnabled = value; }

		[PropertyOrder(2)]
		[Description("True if the joint enforces the maximum separate distance.")]
		public bool MaxDistanceEnabled { [return: MarshalAs(UnmanagedType.U1)] get => m_bMaxDistanceEnabled;  [param: MarshalAs(UnmanagedType.U1)] set => m_bMaxDistanceEnabled = value; }

        [PropertyOrder(3)]
        [Description("The minimum rest length of the rope or rod between the two anchor points. Range: 0 to maxDistance.")]
        public float MinDistance { get => m_fMinDistance; set => m_fMinDistance = value; }

        [PropertyOrder(4)]
        [Description("The maximum rest length of the rope or rod between the two anchor points.. Range: minDistance to inf.")]
        public float MaxDistance { get => m_fMaxDistance; set => m_fMaxDistance = value; }

		[PropertyOrder(5)]
		[Description("Makes the joint springy. Configure the spring with the SpringCoefficient and SpringDamper properties.")]
		public bool IsSpringy { [return: MarshalAs(UnmanagedType.U1)] get => m_bSpringy;  [param: MarshalAs(UnmanagedType.U1)] set => m_bSpringy = value; }

		[PropertyOrder(6)]
		[Description("Spring coefficient (0 to inf). The higher the value, the more springy the joint is.")]
		public float SpringCoefficient { get => m_fSpringCoefficient; set => m_fSpringCoefficient = value; }

		[PropertyOrder(7)]
		[Description("Damper coefficient (0 to inf).")]
		public float SpringDamper { get => m_fSpringDamper; set => m_fSpringDamper = value; }

        /// <summary>
        /// The choice of drawing depends only on m_bSpringy; the distance limits do not affect it.
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface *pRenderer, VVertex3f *startPos, VVertex3f *endPos,
            VVertex3f *jointPos, VVertex3f *jointDir)
		{
			// If not springy, just draw the straight line
			if (m_bSpringy==false)
				Module1.VisualizePhysXJointStateFixed(pRenderer, startPos, endPos);
			else
			// If springy, draw a squiggly line to give a notion of springiness
				Module1.VisualizePhysXJointStateSpring(pRenderer, startPos, endPos);
		}

        /// <summary>
        /// Base data first, then each distance field under its own name.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            base.GetObjectData(si, sc);
            si.AddValue("m_fMaxDistance", m_fMaxDistance);
            si.AddValue("m_fMinDistance", m_fMinDistance);
            si.AddValue("m_bMaxDistanceEnabled", m_bMaxDistanceEnabled);
            si.AddValue("m_bMinDistanceEnabled", m_bMinDistanceEnabled);
            si.AddValue("m_bSpringy", m_bSpringy);
            si.AddValue("m_fSpringCoefficient", m_fSpringCoefficient);
            si.AddValue("m_fSpringDamper", m_fSpringDamper);
        }

        public override object Clone()
        {
            return base.Clone() as DistanceJointState;
        }

        /// <summary>
		/// Members
		/// </summary>
        protected float m_fMaxDistance;
        protected float m_fMinDistance;
        protected bool m_bMaxDistanceEnabled;
        protected bool m_bMinDistanceEnabled;
        protected bool m_bSpringy;
        protected float m_fSpringCoefficient;
        protected float m_fSpringDamper;
 
        /// <summary>
        /// Reads floats at byte offsets 116, 120, 124 and 128 of the native descriptor and one flag
        /// word at 136. Bit 0 maps to MaxDistanceEnabled, bit 1 to MinDistanceEnabled and bit 2 to
        /// IsSpringy; for example a flag word of 6 (binary 110) gives min enabled, springy, and max
        /// disabled.
        /// </summary>
        protected override unsafe void NativeToManaged(NxJointDesc* nativeDesc) 
		{
			m_fMaxDistance = *((float*)((nint)nativeDesc + 116));
			m_fMinDistance = *((float*)((nint)nativeDesc + 120));
			m_bMinDistanceEnabled = (*(int*)((nint)nativeDesc + 136) >> 1 & 1) != 0;
			m_bMaxDistanceEnabled = (*(int*)((nint)nativeDesc + 136) & 1) != 0;
			m_bSpringy = (*(int*)((nint)nativeDesc + 136) >> 2 & 1) != 0;
			m_fSpringCoefficient = *((float*)((nint)nativeDesc + 124));
			m_fSpringDamper = *((float*)((nint)nativeDesc + 128));
        }

        /// <summary>
        /// Inverse of NativeToManaged, using the same offsets and bits. The flag word is zeroed
        /// first so no bit from an earlier value survives; with min and max enabled and no spring
        /// it ends as 1|2 = 3.
        /// </summary>
        protected override unsafe void ManagedToNative(NxJointDesc* nativeDesc) 
		{
			*((float*)((nint)nativeDesc + 116)) = m_fMaxDistance;
			*((float*)((nint)nativeDesc + 120)) = m_fMinDistance;
			*(int*)((nint)nativeDesc + 136) = 0;
			if (m_bMinDistanceEnabled)
				*(int*)((nint)nativeDesc + 136) |= 2;
			if (m_bMaxDistanceEnabled)
				*(int*)((nint)nativeDesc + 136) |= 1;
			if (m_bSpringy)
				*(int*)((nint)nativeDesc + 136) |= 4;
			*((float*)((nint)nativeDesc + 124)) = m_fSpringCoefficient;
			*((float*)((nint)nativeDesc + 128)) = m_fSpringDamper;
        }
    };

    /// <summary>
    /// Serializable PhysXJoint specific parameters for the prismatic joint (sliding trolley)
    /// </summary>
    [Serializable]
	public partial class PrismaticJointState : JointStateBase
	{
        /// <summary>
        /// Prismatic state has no fields of its own; only base data is restored.
        /// </summary>
        protected PrismaticJointState(SerializationInfo si, StreamingContext sc) : base(si, sc)
        {
        }

        public PrismaticJointState()
        {
            SetToDefault();
        }

        /// <summary>
        /// Uses a dedicated prismatic drawing between the two positions.
        /// </summary>
        public unsafe override void Visualize(IVRenderInterface *pRenderer, VVertex3f *startPos, VVertex3f *endPos,
            VVertex3f *jointPos, VVertex3f *jointDir)
		{
			Module1.VisualizePhysXJointStatePrismatic(pRenderer, startPos, endPos);
		}

        public override void GetObjectData(SerializationInfo si, StreamingContext sc)
        {
            base.GetObjectData(si, sc);
        }

        public override object Clone()
        {
            return base.Clone() as PrismaticJointState;
        }	
    };

    /// <summary>
	/// Serializable joint limit informations.
	/// </summary>
	[Serializable]
	public class JointLimitDesc : ISerializable, ICloneable
	{
        /// <summary>
        /// Keys mirror GetObjectData.
        /// </summary>
        protected JointLimitDesc(SerializationInfo si, StreamingContext sc)
        {
            m_fRestitution = si.GetSingle("m_fRestitution");
            m_fValue = si.GetSingle("m_fValue");
        }

        /// <summary>
        /// Restitution and value both start at zero.
        /// </summary>
        public JointLimitDesc()
        {
            m_fRestitution = m_fValue = 0.0f;
        }
        [PropertyOrder(1)]
        [Description("Specifies the limit bounce.")]
        public float Restitution { get => m_fRestitution; set => m_fRestitution = value; }

        [PropertyOrder(2)]
        [Description("The angle / position beyond which the limit is active. Which side the limit restricts depends on whether this is a high or low limit. Angular: [0 to 360]. Postional: [-INF to INF].")]
        public float Value { get => m_fValue; set => m_fValue = value; }

        /// <summary>
        /// Native layout as used here: value at offset 0, restitution at offset 4. For rotational
        /// limits the native value is treated as radians and converted to degrees, so 1.5708
        /// becomes about 90.
        /// </summary>
        public unsafe void NativeToManaged(NxJointLimitDesc* nativeDesc, [MarshalAs(UnmanagedType.U1)] bool bIsRotationalLimit)
		{
			m_fRestitution = *((float*)((nint)nativeDesc + 4));
			float fNativeValue = *((float*)nativeDesc);
			m_fValue = fNativeValue;
			if (bIsRotationalLimit==true)
				m_fValue = (float)(fNativeValue*360.0/(2.0*3.1415926535897931f));
		}

		/// <summary>
		/// Writes the managed value first and, for rotational limits, overwrites it with the
		/// radians form, so 90 becomes about 1.5708. Non-rotational values are written unchanged.
		/// </summary>
		public unsafe void ManagedToNative(NxJointLimitDesc* nativeDesc, [MarshalAs(UnmanagedType.U1)] bool bIsRotationalLimit)
		{
			*((float*)((nint)nativeDesc + 4)) = m_fRestitution;
			float fValueRad = m_fValue;
			*((float*)nativeDesc) = fValueRad;
			if (bIsRotationalLimit==true)
				*((float*)nativeDesc) = (float)(fValueRad*(2.0*3.1415926535897931f)/360.0);
		}

        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
            { si.AddValue("m_fRestitution", m_fRestitution); si.AddValue("m_fValue", m_fValue); }

        /// <summary>
        /// Value fields only, so the shallow copy is complete.
        /// </summary>
        public virtual object Clone() { return MemberwiseClone(); }

        protected float m_fRestitution;
        protected float m_fValue;
    };


    /// <summary>
	/// Pair of limit desc for low and high limit.
	/// </summary>
	[Serializable]
	public class JointLimitPairDesc : ISerializable, ICloneable
	{
        /// <summary>
        /// Keys mirror GetObjectData; an entry of another type leaves that limit null.
        /// </summary>
        protected JointLimitPairDesc(SerializationInfo si, StreamingContext sc)
        {
            m_pLowLimit = si.GetValue("m_pLowLimit", typeof(JointLimitDesc)) as JointLimitDesc;
            m_pHighLimit = si.GetValue("m_pHighLimit", typeof(JointLimitDesc)) as JointLimitDesc;
        }

        /// <summary>
        /// Both limits start as zero-valued descriptors.
        /// </summary>
        public JointLimitPairDesc()
        {
            m_pLowLimit = new JointLimitDesc();
            m_pHighLimit = new JointLimitDesc();
        }

        [PropertyOrder(1)]
        [Description("The low limit (smaller value)")]
        [TypeConverter(typeof(CSharpFramework.UndoRedo.UndoableObjectConverter))]
        public JointLimitDesc LowLimit { get => m_pLowLimit; set => m_pLowLimit = value; }

        [PropertyOrder(2)]
        [Description("The high limit (larger value)")]
        [TypeConverter(typeof(CSharpFramework.UndoRedo.UndoableObjectConverter))]
        public JointLimitDesc HighLimit { get => m_pHighLimit; set => m_pHighLimit = value; }

        /// <summary>
        /// Treats the native pair as two single limit descriptors back to back: low at offset 0 and
        /// high at sizeof(NxJointLimitDesc), each with the value first and restitution 4 bytes
        /// later. Values pass through the Value and Restitution properties and use the same
        /// radians-to-degrees factor as JointLimitDesc.
        /// </summary>
        public unsafe void NativeToManaged(NxJointLimitPairDesc* nativeDesc, [MarshalAs(UnmanagedType.U1)] bool bIsRotationalLimit)
		{
			JointLimitDesc pLowLimit = m_pLowLimit;
			pLowLimit.Restitution = *((float*)((nint)nativeDesc + 4));
			pLowLimit.Value = *((float*)nativeDesc);
			if (bIsRotationalLimit==true)
				pLowLimit.Value = (float)(pLowLimit.Value*360.0/(2.0*3.1415926535897931f));
            JointLimitDesc pHighLimit = m_pHighLimit;
			pHighLimit.Restitution = *((float*)((nint)nativeDesc + (4+ sizeof(NxJointLimitDesc))));
			pHighLimit.Value = *((float*)((nint)nativeDesc + sizeof(NxJointLimitDesc)));
			if (bIsRotationalLimit==true)
				pHighLimit.Value = (float)(pHighLimit.Value*360.0/(2.0*3.1415926535897931f));
		}

		/// <summary>
		/// Mirror of NativeToManaged over the same layout; rotational values are converted from
		/// degrees to radians, so a low limit of -45 is stored as about -0.7854.
		/// </summary>
		public unsafe void ManagedToNative(NxJointLimitPairDesc* nativeDesc, [MarshalAs(UnmanagedType.U1)] bool bIsRotationalLimit)
		{
			JointLimitDesc pLowLimit = m_pLowLimit;
			*((float*)((nint)nativeDesc + 4)) = pLowLimit.Restitution;
			float fLowValueRad = pLowLimit.Value;
			*((float*)nativeDesc) = fLowValueRad;
			if (bIsRotationalLimit==true)
				*((float*)nativeDesc) = (float)(fLowValueRad*(2.0*3.1415926535897931f)/360.0);
            JointLimitDesc pHighLimit = m_pHighLimit;
			*((float*)((nint)nativeDesc+ (4+sizeof(NxJointLimitDesc)))) = pHighLimit.Restitution;
			float fHighValueRad = pHighLimit.Value;
			*((float*)((nint)nativeDesc + sizeof(NxJointLimitDesc))) = fHighValueRad;
			if (bIsRotationalLimit==true)
				*((float*)((nint)nativeDesc + sizeof(NxJointLimitDesc))) = (float)(fHighValueRad*(2.0*3.1415926535897931f)/360.0);
		}

        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc) { si.AddValue("m_pLowLimit", m_pLowLimit); si.AddValue("m_pHighLimit", m_pHighLimit); }

        /// <summary>
        /// Clones both limits so edits to the copy never reach the original; both must be non-null
        /// here.
        /// </summary>
        public virtual object Clone()
		{
            JointLimitPairDesc pCopy = MemberwiseClone() as JointLimitPairDesc;
			pCopy.m_pLowLimit = m_pLowLimit.Clone() as JointLimitDesc;
			pCopy.m_pHighLimit = m_pHighLimit.Clone() as JointLimitDesc;
			return pCopy;
		}

        protected JointLimitDesc m_pLowLimit;
        protected JointLimitDesc m_pHighLimit;
	};

    /// <summary>
	/// Serializable joint motor informations.
	/// </summary>
	[Serializable]
	public class JointMotorDesc : ISerializable, ICloneable
	{
        protected JointMotorDesc(SerializationInfo si, StreamingContext sc)
        {
            m_fVelTarget = si.GetSingle("m_fVelTarget");
            m_fMaxForce = si.GetSingle("m_fMaxForce");
            m_bFreeSpin = si.GetBoolean("m_bFreeSpin");
        }

		/// <summary>
		/// Sets all three values directly without range checks.
		/// </summary>
		public JointMotorDesc(float fVelTarget, float fMaxForce, [MarshalAs(UnmanagedType.U1)] bool bFreeSpin)
		{
			m_fVelTarget = fVelTarget;
			m_fMaxForce = fMaxForce;
			m_bFreeSpin = bFreeSpin;
		}

		/// <summary>
		/// Defaults to the largest velocity target, zero force and no free spin.
		/// </summary>
		public JointMotorDesc()
		{
			m_fVelTarget = float.MaxValue; m_fMaxForce = 0.0f; m_bFreeSpin = false;
		}

        [PropertyOrder(1)]
        [Description("Relative velocity the motor is trying to achieve [0 to INF]. The sign of this variable determines the rotation direction.")]
        public float VelocityTarget { get => m_fVelTarget; set => m_fVelTarget = value; }

        [PropertyOrder(2)]
        [Description("Maximum force (or torque) the motor can exert [0 to INF]. Zero disables the motor. Setting this to a very large value if VelocityTarget is also very large may cause unexpected results.")]
        public float MaxForce { get => m_fMaxForce; set => m_fMaxForce = value; }

        [PropertyOrder(3)]
        [Description("If true, motor will not brake when it spins faster than VelocityTarget")]
        public bool FreeSpin { [return: MarshalAs(UnmanagedType.U1)] get => m_bFreeSpin;  [param: MarshalAs(UnmanagedType.U1)] set => m_bFreeSpin = value; }

        /// <summary>
        /// Native layout as read here: velocity target at offset 0, force at 4, and an int at 8 for
        /// free spin. Only an exact 1 reads as true; 0, 2 or any other value gives false.
        /// </summary>
        public unsafe void NativeToManaged(NxMotorDesc* nativeDesc)
		{
			m_fVelTarget = *((float*)nativeDesc);
			m_fMaxForce = *((float*)((nint)nativeDesc + 4));
			byte nFreeSpin = (Byte)((*(int*)((nint)nativeDesc + 8))==1 ? 1 : 0);
			m_bFreeSpin = nFreeSpin!=0;
		}

        /// <summary>
        /// Writes 1 or 0 for free spin, which matches the exact-1 test in NativeToManaged, so a
        /// round trip keeps the flag.
        /// </summary>
        public unsafe void ManagedToNative(NxMotorDesc* nativeDesc)
		{
			*((float*)nativeDesc) = m_fVelTarget;
			*((float*)((nint)nativeDesc + 4)) = m_fMaxForce;
            bool t = true;
			*(int*)((nint)nativeDesc + 8) = m_bFreeSpin == t ? 1 : 0;

		}

        /// <summary>
        /// Keys pair with the deserialization constructor.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
            { si.AddValue("m_fVelTarget", m_fVelTarget); si.AddValue("m_fMaxForce", m_fMaxForce); si.AddValue("m_bFreeSpin", m_bFreeSpin); }


        public virtual object Clone() { return MemberwiseClone(); }

        protected float m_fVelTarget;
        protected float m_fMaxForce;
        protected bool m_bFreeSpin;
    };
}
