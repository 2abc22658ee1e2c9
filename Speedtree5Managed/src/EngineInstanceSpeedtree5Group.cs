/*
 * Editor-side engine instance for a group of SpeedTree instances that stores the group's
 * transform, a relative light-grid sample position, visibility flags and the instance arrays
 * handed in by SetInstances. Position and light-grid setters both end in UpdateLightgridColors,
 * and visibility setters end in UpdateVisibleStatus, so each change is pushed on at once.
 * GetBestTraceHit picks the instance whose world bounding box a ray segment enters first.
 */
using System;
using System.Collections;
using CSharpFramework;
using CSharpFramework.Visitors;
using CSharpFramework.Shapes;
using CSharpFramework.Scene;
using CSharpFramework.View;
using CSharpFramework.Serialization;
using CSharpFramework.Dialogs;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using CSharpFramework.Reflection;
using CSharpFramework.DialogEditors;
using ManagedFramework;
using System.Runtime.InteropServices;
using ManagedBase;

namespace Speedtree5Managed
{
	/// <summary>
	/// Implements CSharpFramework.IEngineShapeInstance
	/// </summary>
	public partial class EngineInstanceSpeedtree5Group : CSharpFramework.IEngineShapeInstance
	{
		unsafe public VSpeedTreeGroupCollection* m_pGroups;

		public float _x;
		public float _y;
		public float _z;
		public float _yaw;
		public float _pitch;
		public float _roll;
		public float m_fScaling;
		
		/// <summary>
		/// Light-grid sample position relative to the group, set by SetRelativeLightGridSamplePos.
		/// </summary>
		public float _lgx;
		public float _lgy;
		public float _lgz;

		public SpeedtreeInstance[] m_pInstances;
		public ArrayList[] m_pInstancesSortedByModel; // pointers to the above array, sorted by model of the instance

		public bool m_bVisible;
		public uint m_iVisibleBitMask;

		//
		// IEngineShapeInstance Member
		//

		public override void SetVisible([MarshalAs(UnmanagedType.U1)]bool bStatus)
		{
			m_bVisible = bStatus;
			UpdateVisibleStatus();
		}

		public override void SetPosition(float x, float y, float z)
		{
			_x = x;
			_y = y;
			_z = z;
			UpdateLightgridColors();
		}

		public override void SetOrientation(float yaw, float pitch, float roll)
		{
			_yaw = yaw;
			_pitch = pitch;
			_roll = roll;
		}

		public override void SetScaling(float x, float y, float z)
		{
			// Only one uniform scale is kept, the mean of the three factors, so (1, 2, 3) gives 2.
			m_fScaling = (x + y + z) * (1.0f / 3.0f);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool GetLocalBoundingBox(ref CSharpFramework.Math.BoundingBox bbox)
		{
			// The group never reports a local box.
			return false;
		}
		public void SetInstances(SpeedtreeInstance[] pData, ArrayList[] pInstancesSortedByModel)
		{
			m_pInstances = pData;
			m_pInstancesSortedByModel = pInstancesSortedByModel;
		}

		public void SetVisibleBitmask(uint iMask)
		{
			m_iVisibleBitMask = iMask;
			UpdateVisibleStatus();
		}
		public SpeedtreeInstance GetBestTraceHit(CSharpFramework.Shapes.Shape3D parentShape, SpeedtreeInstance[] pData, Vector3F rayStart, Vector3F rayEnd)
		{
			// The instance whose box the ray enters first (as a fraction of the ray) is the hit.
			SpeedtreeInstance bestHit = null;
			float fBest = float.MaxValue;
			float[] start = { rayStart.X, rayStart.Y, rayStart.Z };
			// The direction is the whole segment, so parameter 0 is rayStart and 1 is rayEnd.
			float[] dir = { rayEnd.X - rayStart.X, rayEnd.Y - rayStart.Y, rayEnd.Z - rayStart.Z };
			foreach (SpeedtreeInstance instance in pData)
			{
				BoundingBox box = instance.AbsoluteBoundingBox;
				float[] min = { box.X1, box.Y1, box.Z1 };
				float[] max = { box.X2, box.Y2, box.Z2 };
				// Entry and exit start clamped to the segment, and the loop stops early once they
				// cross.
				float fEnter = 0.0f, fLeave = 1.0f;
				for (int i = 0; i < 3 && fEnter <= fLeave; i++)
				{
					// A ray parallel to this slab misses unless its start lies inside it, and
					// setting fEnter to MaxValue makes the box fail.
					if (Math.Abs(dir[i]) < 1e-12f)
					{
						if (start[i] < min[i] || start[i] > max[i])
							fEnter = float.MaxValue;
						continue;
					}
					// Example: start x 0, direction x 10, box x from 2 to 4 gives t1 0.2 and t2
					// 0.4, so the ray enters at 0.2 and leaves at 0.4.
					float t1 = (min[i] - start[i]) / dir[i], t2 = (max[i] - start[i]) / dir[i];
					fEnter = Math.Max(fEnter, Math.Min(t1, t2));
					fLeave = Math.Min(fLeave, Math.Max(t1, t2));
				}
				// The nearest entry wins, and a start inside the box gives an entry of 0.
				if (fEnter <= fLeave && fEnter < fBest)
				{
					fBest = fEnter;
					bestHit = instance;
				}
			}
			// Null when pData is empty or no box is crossed.
			return bestHit;
		}
		public void SetRelativeLightGridSamplePos(float x, float y, float z)
		{
			_lgx = x; 
			_lgy = y; 
			_lgz = z;
			UpdateLightgridColors();
		}
	}
}
