using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace SpeedtreeManaged
{
	/// <summary>
	/// shape instance implementation for a billboard group. instances are used in 3D shapes, and are managed by an internal engine structure.
	/// </summary>
	public partial class EngineInstanceSpeedtreeGroup : IEngineShapeInstance
	{
		#region variables
		///<summary>public accessible instance variables for the billboard group</summary>	

		public float _x = 0.0f;
		public float _y = 0.0f;
		public float _z = 0.0f;	
		public float _dx = 0.0f;
		public float _dy = 0.0f;
		public float _dz = 0.0f;	
		public unsafe VTreeBillboardGroup* m_pGroup;
		#endregion

		/// <summary>
		/// the constructor creates the native billboard group object
		/// </summary>
		public unsafe EngineInstanceSpeedtreeGroup()
		{
			// add unmanaged billboard group object
			VTreeBillboardGroup* pGroup = (VTreeBillboardGroup*)NativeMethods.VBaseAlloc_rel(140u);
			// VBaseAlloc_rel may return null; only a non-null block is constructed, and m_pGroup
			// then stays null.
			if (pGroup != null)
			{
				// If the native constructor throws, the raw block is freed here and the exception
				// rethrown, so a half-built group is never registered or leaked.
				try
				{
					pGroup = Module1.VTreeBillboardGroup_VTreeBillboardGroup(pGroup);
				}
				catch
				{
					NativeMethods.VBaseDealloc_rel((void*)pGroup);
					throw;
				}
			}
			// The group is registered with the engine plug-in right after construction;
			// DisposeObject must remove it from the same plug-in.
			m_pGroup = pGroup;
			Module1.VEnginePlugin_SpeedtreeEnginePlugin_AddInstanceToGroup(NativeMethods.GetEnginePlugin_SpeedtreeEnginePlugin(), m_pGroup);
		}

		/// <summary>
		/// the DisposeObject() function is called when the managed object is no longer needed, e.g. on 
		/// object deletion or on unloading of a scene. 
		/// Here, the engine objects should be removed.
		/// </summary>
		public override unsafe void DisposeObject()
		{
			// remove unmanaged object
			Module1.VEnginePlugin_SpeedtreeEnginePlugin_RemoveInstanceFromGroup(NativeMethods.GetEnginePlugin_SpeedtreeEnginePlugin(), m_pGroup);
			// Cleared after removal so the instance no longer refers to the native group once it
			// has been handed back.
			m_pGroup = null;
		}

		/// <summary>
		/// called when the visibility of the owner shape changes
		/// </summary>
		public override void SetVisible(bool bStatus)
		{
		}

		/// <summary>
		/// called when the position of the owner shape have changed
		/// </summary>
		public override void SetPosition(float x, float y, float z)
		{
			_x = x;
			_y = y;
			_z = z;
			// Moving the shape changes the box placement, so the box is refreshed from the new
			// position and the current size.
			UpdateBox();
		}

		/// <summary>
		/// called when the orientation of the owner shape have changed
		/// </summary>
		public override void SetOrientation(float yaw, float pitch, float roll)
		{
		}

		/// <summary>
		/// called when the scaling of the owner shape have changed
		/// </summary>
		public override void SetScaling(float x, float y, float z)
		{
		}

		/// <summary>
		/// return the bounding box for the object space
		/// </summary>
		public override bool GetLocalBoundingBox(ref BoundingBox bbox)
		{
			// The box is centered on the local origin with full extents _dx, _dy, _dz; a size of
			// 4, 2, 6 gives corners at (-2,-1,-3) and (2,1,3). Zero sizes give a box collapsed to
			// a point.
			bbox.Set(_dx * -0.5f, _dy * -0.5f, _dz * -0.5f, _dx * 0.5f, _dy * 0.5f, _dz * 0.5f);
			return true;
		}

		/// <summary>
		/// trace the LocalSpace-relative ray for collision detection and return hit information.
		/// </summary>
		public override void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
		{
		}

		public void SetBoxSize (float dx, float dy, float dz)
		{
			_dx=dx;
			_dy=dy;
			_dz=dz;
			// Resizing refreshes the box the same way a position change does.
			UpdateBox();
		}

		/// <summary>
		/// Writes the box of the current size around the current position into the native group.
		/// </summary>
		public unsafe void UpdateBox()
		{
			if (m_pGroup == null)
				return;
			float* pBox = m_pGroup->m_BoundingBox.m_data;
			pBox[0] = _x - _dx * 0.5f;
			pBox[1] = _y - _dy * 0.5f;
			pBox[2] = _z - _dz * 0.5f;
			pBox[4] = _x + _dx * 0.5f;
			pBox[5] = _y + _dy * 0.5f;
			pBox[6] = _z + _dz * 0.5f;
		}
			
	};
}
