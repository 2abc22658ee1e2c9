using System;
using System.Collections;
using System.Runtime.InteropServices;
using CSharpFramework.Math;

namespace Speedtree5Managed
{
	/// <summary>
	/// The engine side of EngineInstanceSpeedtree5Group: the native group collection, the push of
	/// the instances per model, visibility, light grid colors and the relax step.
	/// </summary>
	public partial class EngineInstanceSpeedtree5Group
	{
		public unsafe EngineInstanceSpeedtree5Group()
		{
			m_fScaling = 1.0f;
			m_bVisible = true;
			m_iVisibleBitMask = 0xffffffff;
			m_pGroups = Module1.VSpeedTreeGroupCollection_New();
		}

		/// <summary>
		/// Removes the native groups when the editor disposes this object.
		/// </summary>
		public override unsafe void DisposeObject()
		{
			if (m_pGroups != null)
			{
				Module1.VSpeedTreeGroupCollection_Delete(m_pGroups);
				m_pGroups = null;
			}
			m_pInstances = null;
			m_pInstancesSortedByModel = null;
		}

		/// <summary>
		/// Hidden groups get an empty mask; the stored mask is kept for when they are shown again.
		/// </summary>
		public unsafe void UpdateVisibleStatus()
		{
			if (m_pGroups == null)
			{
				return;
			}
			m_pGroups->m_iVisibleBitMask = m_bVisible ? m_iVisibleBitMask : 0;
		}

		/// <summary>
		/// All trees of the group take their colors from one light grid sample at the group
		/// position plus the relative sample offset.
		/// </summary>
		public unsafe void UpdateLightgridColors()
		{
			if (m_pGroups == null)
			{
				return;
			}
			Module1.VSpeedTreeGroupCollection_UpdateLightGridColors(m_pGroups, _x + _lgx, _y + _lgy, _z + _lgz);
		}

		/// <summary>
		/// Rebuilds the native groups from the instances set by SetInstances: one group per model,
		/// holding the instances sorted into that model's bucket.
		/// </summary>
		public unsafe void UpdateInstances()
		{
			if (m_pGroups == null)
			{
				return;
			}
			Module1.VSpeedTreeGroupCollection_Clear(m_pGroups);
			if (m_pInstancesSortedByModel != null)
			{
				foreach (ArrayList modelInstances in m_pInstancesSortedByModel)
				{
					if (modelInstances == null || modelInstances.Count == 0)
					{
						continue;
					}
					string modelFile = ((SpeedtreeInstance)modelInstances[0]).m_pGroupEntry.Filename;
					IntPtr szModelFile = Marshal.StringToHGlobalAnsi(modelFile);
					int iGroup = Module1.VSpeedTreeGroupCollection_AddGroup(m_pGroups, (sbyte*)szModelFile, modelInstances.Count);
					Marshal.FreeHGlobal(szModelFile);
					for (int i = 0; i < modelInstances.Count; i++)
					{
						SpeedtreeInstance instance = (SpeedtreeInstance)modelInstances[i];
						Vector3F pos = instance.Position;
						Vector3F ori = instance.Orientation;
						Vector3F scale = instance.Scaling;
						Module1.VSpeedTreeGroupCollection_SetInstance(m_pGroups, iGroup, i, pos.X, pos.Y, pos.Z, ori.X, ori.Y, ori.Z,
							(scale.X + scale.Y + scale.Z) * (1.0f / 3.0f));
					}
				}
			}
			UpdateVisibleStatus();
			UpdateLightgridColors();
		}

		/// <summary>
		/// Spreads out crowded instances: in each of up to iIterations steps, every pair of trees
		/// closer (in the ground plane) than the sum of their radii is pushed apart along the line
		/// between them, each by half the overlap. Heights are kept. The instances are not moved;
		/// newPos receives the positions by index.
		/// </summary>
		public static void RelaxPositions(SpeedtreeInstance[] instances, Vector3F[] newPos, int iIterations)
		{
			int iCount = instances.Length;
			float[] radius = new float[iCount];
			for (int i = 0; i < iCount; i++)
			{
				Vector3F scale = instances[i].Scaling;
				newPos[i] = instances[i].Position;
				radius[i] = instances[i]._fCachedRadius * (scale.X + scale.Y + scale.Z) * (1.0f / 3.0f);
			}
			for (int iIteration = 0; iIteration < iIterations; iIteration++)
			{
				bool bMoved = false;
				for (int i = 0; i < iCount; i++)
				{
					for (int j = i + 1; j < iCount; j++)
					{
						float dx = newPos[j].X - newPos[i].X;
						float dy = newPos[j].Y - newPos[i].Y;
						float fDist = (float)Math.Sqrt(dx * dx + dy * dy);
						float fOverlap = radius[i] + radius[j] - fDist;
						if (fOverlap <= 0.0f)
						{
							continue;
						}
						if (fDist < 0.0001f)
						{
							// Trees on the same spot are pushed apart along a direction picked by
							// their indices.
							double fAngle = (i * iCount + j) * 2.399963;
							dx = (float)Math.Cos(fAngle);
							dy = (float)Math.Sin(fAngle);
							fDist = 1.0f;
						}
						float fPush = fOverlap * 0.5f / fDist;
						newPos[i].X -= dx * fPush;
						newPos[i].Y -= dy * fPush;
						newPos[j].X += dx * fPush;
						newPos[j].Y += dy * fPush;
						bMoved = true;
					}
				}
				if (!bMoved)
				{
					break;
				}
			}
		}
	}
}
