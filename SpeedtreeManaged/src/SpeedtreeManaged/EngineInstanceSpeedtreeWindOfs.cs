using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace SpeedtreeManaged
{
	/// <summary>
	/// shape instance implementation for a wind offset. instances are used in 3D shapes, and are managed by an internal engine structure.
	/// </summary>
	public class EngineInstanceSpeedtreeWindOfs : IEngineShapeInstance
	{
		#region variables
		///<summary>public accessible instance variables for the wind offset</summary>	

		public float _x;
		public float _y;
		public float _z;
		public float _yaw;
		public float _pitch;
		public float _roll;
		public float _fWaveLength;
		public float _fRandom;
	
		#endregion

		/// <summary>
		/// the constructor initializes all values
		/// </summary>
		public EngineInstanceSpeedtreeWindOfs()
		{
			// All offset values start at zero until the owner shape pushes its position,
			// orientation and parameters.
			_fRandom = 0.0f;
			_fWaveLength = 0.0f;
			_roll = 0.0f;
			_pitch = 0.0f;
			_yaw = 0.0f;
			_z = 0.0f;
			_y = 0.0f;
			_x = 0.0f;
		}

		/// <summary>
		/// the DisposeObject() function is called when the managed object is no longer needed, e.g. on 
		/// object deletion or on unloading of a scene. 
		/// Here, the engine objects should be removed.
		/// </summary>
		public override void DisposeObject()
		{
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
			// Position is only stored here; no engine object is created or updated.
			_x = x;
			_y = y;
			_z = z;
		}

		/// <summary>
		/// called when the orientation of the owner shape have changed
		/// </summary>
		public override void SetOrientation(float yaw, float pitch, float roll)
		{
			// Orientation is kept as given, in yaw, pitch, roll order.
			_yaw = yaw;
			_pitch = pitch;
			_roll = roll;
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
			// Returning false reports that the wind offset has no local bounding box.
			return false;
		}

		/// <summary>
		/// trace the LocalSpace-relative ray for collision detection and return hit information.
		/// </summary>
		public override void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
		{
		}

		/// <summary>
		/// implementation of the export interface of the shape classes.
		/// </summary>
		public override bool OnExport(SceneExportInfo info)
		{
			// Export always reports success even though nothing is written here.
			return true;
		}

		/// <summary>
		/// Sets the wave length and randomness together; the values are stored as given without
		/// range checks.
		/// </summary>
		public void SetParameter (float fWaveLength, float fRandomness)
		{
			_fWaveLength = fWaveLength;
			_fRandom = fRandomness;
		}

		/// <summary>
		/// Draws one wave length along the x-axis of the orientation, and in red the randomness
		/// (a percentage of half a wave length).
		/// </summary>
		public void RenderShape(VisionViewBase view, ShapeRenderMode mode)
		{
			Matrix3F rotation = new Matrix3F();
			rotation.FromEuler(_yaw, _pitch, _roll);
			Vector3F vStart = new Vector3F(_x, _y, _z);
			Vector3F vAxis = new Vector3F(rotation.M11, rotation.M21, rotation.M31);
			view.EngineManager.RenderLine(vStart, vStart + vAxis * _fWaveLength, VisionColors.RGBA(220, 220, 255, 255), 1.0f);
			view.EngineManager.RenderLine(vStart, vStart + vAxis * (_fWaveLength * _fRandom / 200.0f), VisionColors.Red, 2.0f);
		}

	};
}
