using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace TerrainManaged
{
	/// <summary>
	/// The EngineInstanceTerrain class encapsulates a native TerrainBase.Terrain object and communicates between engine and editor.
	/// Inherits from IEngineShapeInstance.
	/// </summary>
	public partial class EngineInstanceTerrain : CSharpFramework.IEngineShapeInstance
	{
		public TerrainBase.Terrain.ITerrainCallback m_pSectorCallback;
		public bool m_bVisible;
		public bool m_bIsReference;
		public uint m_iVisibilityBitmask;
		public unsafe VEditableTerrain* m_pTerrain;
		public unsafe IVTerrainDecorationModel* m_pCurrentDecoModel;
		public unsafe VTextureWeightmapChannelResource* m_pCurrentDetailTexture;
		public int m_iDirtyDecorationSectorCount;
		public bool m_bExportAsEditable;
		public unsafe NativeTerrainListener* m_pListener;

		/// <summary>
		/// Return a native pointer to the managed TerrainBase.Terrain object to communicate with exporter ("CalculateVisibility")
		/// </summary>
		/// <returns>A native pointer (IntPtr) to the native TerrainBase.Terrain object</returns>
		public override unsafe IntPtr GetNativeObject()
		{
			// A null terrain gives IntPtr.Zero.
			return new IntPtr(m_pTerrain);
		}


		/// <summary>
		/// Set the visiblity flag of the shape.
		/// Overidden IEngineShapeInstance.SetVisible.
		/// </summary>
		/// <param name="bStatus">Visiblity status of the Terrain object.</param>
		public override void SetVisible ([MarshalAs(UnmanagedType.I1)] bool bStatus )
		{
			m_bVisible = bStatus;
			UpdateVisibleStatus();
		}


		/// <summary>
		/// Set the orientation of the Terrain object.
		/// Overidden IEngineShapeInstance.SetOrientation.
		///  
		/// </summary>
		/// <param name="yaw"></param>
		/// <param name="pitch"></param>
		/// <param name="roll"></param>
		public override void SetOrientation(float yaw, float pitch, float roll)
		{
			//ignore
		}


		/// <summary>
		/// Set the scaling factor of the Terrain object.
		/// Overidden IEngineShapeInstance.SetScaling.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public override void SetScaling(float x, float y, float z)
		{
			//ignore
		}


		/// <summary>
		/// Set the unique ID of the Terrain object.
		/// Overidden IEngineShapeInstance.SetUniqueID.
		/// </summary>
		/// <param name="iID"></param>
		public override unsafe void SetUniqueID(ulong iID)
		{
			// With no native terrain, the ID is not applied, and it is not stored for later.
			if (m_pTerrain!=null)
				Module1.SetEngineObjectTag((VisTypedEngineObject_cl*)m_pTerrain, (long)iID);
		}

		/// <summary>
		/// Return the bounding box of the Terrain object.
		/// Overidden IEngineShapeInstance.GetLocalBoundingBox.
		/// </summary>
		/// <param name="bbox">Out: The bounding box of the Terrain object.</param>
		/// <returns>False.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public override bool GetLocalBoundingBox(ref CSharpFramework.Math.BoundingBox bbox) { return false; }



		//terrain can be selected in editor.
		public override bool SupportsComponents 
		{ 
			[return : MarshalAs(UnmanagedType.I1)]
			get { return true; }
		}

		/// <summary>
		/// Query and return the current terrain properties.
		/// </summary>
		/// <returns>True if a native terrain exists, false otherwise.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool GetConfig(TerrainBase.Config.TerrainConfig pConfig)
		{ 
			if (m_pTerrain==null)
				return false;

			// The native config is copied into the caller's object; nothing is changed when there
			// is no terrain.
			TerrainManaged.TerrainConversionHelpers.ConfigFromNative(&m_pTerrain->m_Config, pConfig);
			return true;
		}

		/// <summary>
		/// Not supported; always returns false.
		/// </summary>
		/// <param name="pConfig"></param>
		/// <returns></returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public bool CreateFromCurrentV3D(TerrainBase.Config.TerrainConfig pConfig)
		{
			return false;
		}

		/// <summary>
		/// Set the visibility bitmask of the shape.
		/// </summary>
		/// <param name="iMask">Visibility bitmask of the Terrain object.</param>
		public void SetVisibleBitmask(uint iMask)
		{
			m_iVisibilityBitmask = iMask;
			UpdateVisibleStatus();
		}

		/// <summary>
		/// Query the current bitmask for the given sector node.
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <returns>Bitmask if successful, uint.MaxValue if not.</returns>
		public unsafe uint GetSectorVisibleBitmask(int x, int y)
		{
			if (m_pTerrain == null)
				return uint.MaxValue;

			// The sector pointer is used without a null check, so x and y must lie within the
			// configured sector grid.
			VTerrainSector* pSector = (VTerrainSector*)Module1.GetEditableSector(m_pTerrain, x, y);
			return Module1.GetVisibilityDataCount(&pSector->m_VisibilityData);
        }

		/// <summary>
		/// Query the current bitmask for the given sector's collision mesh
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <returns>Bitmask if successful, ushort.MaxValue if not.</returns>
		public unsafe ushort GetSectorCollisionBitmask(int x, int y)
		{
			if (m_pTerrain == null)
				return ushort.MaxValue;

			VTerrainSector* pSector = (VTerrainSector*)Module1.GetEditableSector(m_pTerrain, x, y);
			return Module1.GetTraceMask(&pSector->StaticGeometryInstance);
        }

		/// <summary>
		/// Query the physics type of specified sector from the terrain.
		/// </summary>
		/// <param name="x">x coordinate of sector to query</param>
		/// <param name="y">x coordinate of sector to query</param>
		/// <returns>SectorPhysicsType_e of the specified sector.</returns>
		public unsafe SectorPhysicsType_e GetSectorPhysicsType(int x, int y)
		{
			// With no terrain, Precise is reported as the default physics type.
			if (m_pTerrain == null)
				return SectorPhysicsType_e.Precise;
			VEditableTerrainSector* pSector = Module1.GetEditableSector(m_pTerrain, x, y);
			return (SectorPhysicsType_e) Module1.GetPhysicsType((VTerrainSector*)pSector);
		}

		/// <summary>
		/// Query the tight-fit flag of specified sector from the terrain.
		/// </summary>
		/// <param name="x">x coordinate of sector to query</param>
		/// <param name="y">x coordinate of sector to query</param>
		/// <returns>Flag whether the sector is configured with tight-fit flag or not.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool GetSectorPhysicsTightFit(int x, int y)
		{
			if (m_pTerrain == null)
				return false;
			VEditableTerrainSector* pSector = Module1.GetEditableSector(m_pTerrain, x, y);
			return Module1.IsSectorEnabled((VTerrainSector*)pSector);
		}

		/// <summary>
		/// Set the visibility zone unique ID.
		/// </summary>
		/// <param name="x">x coordinate</param>
		/// <param name="y">y coordinate</param>
		/// <param name="iID">The new ID</param>
		public unsafe void SetZoneUniqueID(int x, int y, ulong iID)
		{
			//nothing to do if no terrain exists
			if (m_pTerrain==null)
				return;

			VEditableTerrainSector * pSector = Module1.GetEditableSector(m_pTerrain, x, y);
			VisVisibilityZone_cl * pZone = (VisVisibilityZone_cl*)Module1.GetVisibilityZonePtr(&pSector->m_spVisZone);
			if (pZone!=null)
				Module1.SetEngineObjectTag((VisTypedEngineObject_cl*)((byte*)pZone + 8), (long)iID); // typed engine object base of the zone
		}

		/// <summary>
		/// Set the visibility status of the native terrain visibility zones. Initial is false.
		/// This can only be used to disable visibility zone testing after creating the terrain.
		/// </summary>
		/// <param name="bStatus">True for allow visible, False for not visible.</param>
		public unsafe void SetVisibleInVisZones([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			Module1.SetShadowsEnabled((VTerrain*)m_pTerrain, bStatus);
		}

		/// <summary>
		/// Set the fast update flag of native terrain object. Initial is false.
		/// </summary>
		/// <param name="bStatus">True for allow fast update, False for not fast.</param>
		public unsafe void SetFastUpdate([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			Module1.SetFogEnabled((VTerrain*)m_pTerrain, bStatus);
		}

		
		/// <summary>
		/// Set the visibility status of the native terrain object.
		/// This function will be called when
		///  1) SetVisibility;
		///  2) VisibilityBitmask change;
		///  3) native terrain object creation;
		/// </summary>
		public unsafe void UpdateVisibleStatus()
		{
			// A hidden shape renders with mask 0 no matter what bitmask is stored. The bitmask is
			// kept so it applies again when the shape is shown.
			uint iFinalMask = m_bVisible ? m_iVisibilityBitmask : 0; 
			if (m_pTerrain!=null)
			{
				// Reference terrains never get their render mask changed from here.
				if (!m_bIsReference)
				{
					Module1.SetRenderMask((VTerrain*)m_pTerrain, iFinalMask);
				}
			}
		}

		/// <summary>
		/// Query the bounding box of the specified Terrain sector.
		/// </summary>
		/// <param name="x">x coordinate of the selected Terrain sector</param>
		/// <param name="y">y coordinate of the selected Terrain sector</param>
		/// <param name="bbox">The axis-alinged bounding box of the selected Terrain sector.</param>
		/// <returns></returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool GetSectorBoundingBox(int x, int y, ref CSharpFramework.Math.BoundingBox bbox)
		{
			if (m_pTerrain==null)
				return false;

			VTerrainSector* pSector = (VTerrainSector*)Module1.GetEditableSector(m_pTerrain, x, y);
			hkvAlignedBBox * pBox = Module1.GetSectorBounds(pSector);
			bbox.Set(pBox->m_vMin.x, pBox->m_vMin.y, pBox->m_vMin.z,
				     pBox->m_vMax.x, pBox->m_vMax.y, pBox->m_vMax.z);
			return true;
		}


		/// <summary>
		/// Assign the static mesh instance on a Terrain sector to a Vis zone shape.
		/// </summary>
		/// <param name="iSectorX">x coordinate of the selected Terrain sector</param>
		/// <param name="iSectorY">y coordinate of the selected Terrain sector</param>
		/// <param name="pZone">The vis zone shape</param>
		public unsafe void AssignGeometryToVisibiltyZone(int iSectorX, int iSectorY, CSharpFramework.Shapes.VisibilityZoneShape pZone)
		{
			//return if not loaded
			if (m_pTerrain==null)
				return;
			VEditableTerrainSector * pSector = Module1.GetEditableSector(m_pTerrain, iSectorX, iSectorY);
			VisStaticGeometryInstance_cl *pInst = &pSector->StaticGeometryInstance;
			VisVisibilityZone_cl *pNativeZone = (VisVisibilityZone_cl*)Module1.GetVisibilityZonePtrRaw(&pSector->m_spVisZone);
			// The sector's static geometry is added to its own zone only when the zone does not
			// already contain it, which keeps repeated calls from adding duplicates.
			if (Module1.ContainsStaticInstance(Module1.GetZoneGeometryCollection(pNativeZone), pInst)==0)
				Module1.AddGeometryToZone((VisVisibilityZone_cl*)Module1.GetVisibilityZonePtrRaw(&pSector->m_spVisZone), pInst);
		}

		/// <summary>
		/// Return the native visibility zone of the specified sector.
		/// </summary>
		/// <param name="iSectorX">x coordinate of the selected Terrain sector</param>
		/// <param name="iSectorY">y coordinate of the selected Terrain sector</param>
		/// <returns>A native pointer to the native visibility zone</returns>
		public unsafe IntPtr GetNativeVisibiltyZone(int iSectorX, int iSectorY)
		{
			//return if not loaded
			if (m_pTerrain==null)
				return new IntPtr(0);
			VEditableTerrainSector * pSector = Module1.GetEditableSector(m_pTerrain, iSectorX, iSectorY);
			return new IntPtr(Module1.GetVisibilityZonePtrRaw(&pSector->m_spVisZone));
		}

		/// <summary>
		/// Save all the non-referenced, loaded subsectors to disk. Unload them afterwards to save memory.
		/// </summary>
		/// <param name="fProgressScale">Scale applied to each sector's progress step.</param>
		public unsafe void SaveAndUnload(CSharpFramework.Scene.ProgressStatus progress, float fProgressScale)
		{
			//return if not loaded
			if (m_pTerrain==null)
				return;

			// The terrain is saved before any sector is unloaded, so edits are written out before
			// the unload.
			SaveToFile();
			Module1.SetTerrainActive(m_pTerrain, true);

			VTerrainConfig * terrainConfig = &m_pTerrain->m_Config;
			// Each sector adds 1/(X*Y) of fProgressScale, so a full pass adds exactly
			// fProgressScale. For example, 4x4 sectors with a scale of 0.5 add 0.03125 per sector.
			float fSectorProgressStep = 1.0f / ((float)terrainConfig->m_iNumOfSectorsX * terrainConfig->m_iNumOfSectorsY);
			for (int y=0;y<terrainConfig->m_iNumOfSectorsY;y++)
				for (int x=0;x<terrainConfig->m_iNumOfSectorsX;x++)
				{
					VEditableTerrainSector* pSector = Module1.GetEditableSector(m_pTerrain, x, y);
					Module1.EnsureUnloaded((VManagedResource*)pSector);
					progress.Percentage += fSectorProgressStep * fProgressScale;
				}
		}


		/// <summary>
		/// Set the LOD metric and metric multi value.
		/// Varying the LOD metric for a terrain allows to lower the precision on mountains,
		/// in order to save visible detail at places where no detail is needed.
		/// </summary>
		public unsafe void SetLODScaling(TerrainLODMetric_e metric, float fValue, float fMirrorBias)
		{
			//ignore calls until a terrain config has been applied
			if (m_pTerrain==null)
				return;

			// The LOD mode is changed only on a non-reference terrain, but the detail distance and
			// mirror bias are applied in both cases.
			if (!m_bIsReference)
				Module1.SetLODMode((VTerrain*)m_pTerrain, (VTerrain.VTerrainLODMode_e)metric);

			Module1.SetDetailDistance((VTerrain*)m_pTerrain, fValue);
			Module1.SetMirrorDistanceBias((VTerrain*)m_pTerrain, fMirrorBias);
		}


		/// <summary>
		/// Query the current LOD multiplier used for interpolating mesh precision.
		/// </summary>
		/// <returns>Terrain LOD metric</returns>
		public unsafe TerrainLODMetric_e GetLODMetric()
		{
			// With no terrain, DistanceAndNoise is reported as the default metric.
			return m_pTerrain!=null ? (TerrainLODMetric_e)Module1.GetLODMode((VTerrain*)m_pTerrain) : TerrainLODMetric_e.DistanceAndNoise;
		}

		/// <summary>
		/// Set the use full LOD flag. If true, LOD level 0 is always used for rendering.
		/// </summary>
		/// <param name="bStatus"></param>
		public unsafe void SetForceFullLOD([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain!=null)
				m_pTerrain->m_bForceFullLOD = bStatus;
		}


		/// <summary>
		/// Set the level of detail for lightmaps (i.e. number of pixels per lightmap).
		/// </summary>
		/// <param name="iSize">The lightmap page size.</param>
		/// <param name="bPerSector">True if more than one sector should use one lightmap.</param>
		public unsafe void SetLightmapPageSize(int iSize, [MarshalAs(UnmanagedType.I1)]bool bPerSector)
		{
			if (m_pTerrain!=null)
			{
				
				Module1.SetEditableSize(m_pTerrain, iSize, bPerSector);
				
				// Ending the edit is skipped for reference terrains; the size itself is still set
				// on them.
				if (!m_bIsReference)
					Module1.EndTerrainEdit(m_pTerrain); 
			}
		}

		/// <summary>
		/// Disable static shadow casting on terrain for performance reasons.
		/// </summary>
		/// <param name="bStatus">True for enable, false for disable.</param>
		public unsafe void SetCastStaticShadows([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain!=null)
				Module1.SetEditableStatus(m_pTerrain, bStatus);
		}

		/// <summary>
		/// Set the bitmask that defines which lights can affect the terrain.
		/// </summary>
		/// <param name="iMask">The 16-bit light influence mask.</param>
		public unsafe void SetLightInfluenceBitmask(ushort iMask)
		{
			if (m_pTerrain!=null)
				Module1.SetTerrainFlags((VTerrain*)m_pTerrain, iMask);
		}

		/// <summary>
		/// Set the lightmap display mode to FULLBRIGHT or LIGHTMAP.
		/// </summary>
		public unsafe void SetFullbrightLightmaps()
		{
			if (m_pTerrain!=null)
				Module1.BeginTerrainEdit(m_pTerrain);
		}

		/// <summary>
		/// Query whether the terrain is using scene specific lightmaps or not.
		/// </summary>
		/// <returns>True if the terrain is using scene specific lightmaps, False if not.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool UsesSceneSpecificLightmaps() 
		{ 
			// There is no null guard here or in the setter below, so these must only be called
			// once a native terrain exists.
			return m_pTerrain->m_bUseSceneSpecificLightmaps;
		}

		/// <summary>
		/// Set whether the terrain is using scene specific lightmaps or not.
		/// </summary>
		public unsafe void SetUseSceneSpecificLightmaps([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			m_pTerrain->m_bUseSceneSpecificLightmaps = bStatus;
		}

		/// <summary>
		/// For a sample position (X,Y), return the height of the Terrain.
		/// </summary>
		/// <param name="x">x coordinate of the selected sample</param>
		/// <param name="y">y coordinate of the selected sample</param>
		/// <returns>The Terrain height at the specfied position.</returns>
		public unsafe float TerrainHeightAtSamplePos(int x, int y)
		{
			return (m_pTerrain==null) ? 0.0f : Module1.GetSectorHeight(Module1.GetSectorManager((VTerrain*)m_pTerrain), x, y);
		}

		/// <summary>
		/// Set whether the native terrain is a reference terrain.
		/// </summary>
		/// <param name="bIsReference">True if it is a reference terrain; false if it is not.</param>
		public void SetReferenceStatus([MarshalAs(UnmanagedType.I1)]bool bIsReference)
		{
			m_bIsReference = bIsReference;
		}


		/// <summary>
		/// Query if the terrain wants a view update.
		/// </summary>
		/// <returns>True if an update is requested.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool WantsViewUpdate()
		{
			if (m_pTerrain!=null && Module1.HasEditableScale(m_pTerrain))
				return true;
			return false;
		}


		/// <summary>
		/// Set whether the Terrain is exported editable or not.
		/// </summary>
		/// <param name="bStatus">True if Terrain is editable; false if Terrain is no editable.</param>
		public void SetExportAsEditable([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			m_bExportAsEditable = bStatus;
		}

		/// <summary>
		/// Set the Terrain brush.
		/// </summary>
		/// <param name="pBrush">The Terrain brush to set.</param>
		public unsafe void SelectTerrainBrush(TerrainBase.Editing.TerrainBrush pBrush)
		{
			//ignore no terrain
			if (m_pTerrain==null)
				return;

			// A null brush passes a null texture through, which clears the base texture.
			VTextureObject * pTex = null;
			if (pBrush!=null)
				pTex = (VTextureObject *)pBrush.NativeTextureObject.ToPointer();
			Module1.SetEditableBaseTexture(m_pTerrain, pTex);
		}

		/// <summary>
		/// Modify one height value or multiple height values with a Terrain brush.
		/// It is the core logic of the elevate/flatten/smooth/noise feature of two Terrain brushes.
		/// </summary>
		/// <param name="pBrush">The Terrain brush to modify the height value/values.</param>
		/// <param name="pProperties">The Terrain cursor properties used when modifing the height value/values.</param>
		/// <param name="mode">The height brush edit mode.</param>
		public unsafe void BlitHeightBrush(TerrainBase.Editing.TerrainBrush pBrush, TerrainBase.Editing.HeightmapCursorProperties pProperties, HeightmapEditMode_e mode)
		{
			// A reference terrain is never edited. A brush without a native bitmap is also
			// ignored, because its pointer is cast to VisBitmap_cl below.
			if (pBrush==null || pBrush.NativePtr==IntPtr.Zero || m_bIsReference)
				return;

			float pressure = 1.0f;
			if (CSharpFramework.EditorManager.Tablet.IsAvailable && CSharpFramework.EditorManager.Tablet.IsActive && CSharpFramework.EditorManager.Tablet.IsPressed)
				pressure = CSharpFramework.EditorManager.Tablet.Pressure;

			VisBitmap_cl* pBrushBmp = (VisBitmap_cl *)pBrush.NativePtr.ToPointer();
			// Intensity scales with the frame timer value, so the height change per second does
			// not depend on the frame rate. Tablet pressure, which defaults to 1, scales it
			// further.
			float fIntensity = pProperties.Intensity * Module1.GetTimerValue(Module1.GetTimer()) * pressure;
			// Only Elevate and Subtract work in world units, so only they are scaled by the global
			// unit scaling. The other modes take the unscaled intensity.
			if (mode==HeightmapEditMode_e.Elevate || mode==HeightmapEditMode_e.Subtract)
				fIntensity *= CSharpFramework.EditorManager.Settings.GlobalUnitScaling;
			Module1.BlitHeightmap(m_pTerrain, pBrushBmp, fIntensity, (VEditableTerrain.HMBlitMode_e)mode, pProperties.AbsoluteHeight);
		}

		/// <summary>
		/// Set the current Terrain vegetation model index.
		/// </summary>
		/// <param name="pModel">The Terrain decoration model property structure.</param>
		public unsafe void SetCurrentVegetationModel(TerrainBase.Editing.DecorationModelResource pModel)
		{
			if (m_bIsReference)
				return;

			if (m_pCurrentDecoModel!=null)
			{
				// The previous model's reference is given up before a new one is resolved, so
				// switching models does not keep the old one alive through this field.
				Module1.ReleaseManagedResource((VManagedResource*)m_pCurrentDecoModel);
				m_pCurrentDecoModel = null;
			}
			// A null or unresolved model leaves m_pCurrentDecoModel null, and BlitVegetationBrush
			// then does nothing.
			m_pCurrentDecoModel = SetNativeModelProperties(pModel,null);
			if (m_pCurrentDecoModel!=null)
				Module1.AddRef((VRefCounter*)m_pCurrentDecoModel);
		}

		/// <summary>
		/// Query the resolution of model.
		/// </summary>
		/// <param name="pModel">The Terrain decoration model property structure.</param>
		/// <returns>True.</returns>
		[return: MarshalAs(UnmanagedType.I1)]
		public unsafe bool GetDecorationModelDensityResolution(TerrainBase.Editing.DecorationModelResource pModel)
		{
			// m_pTerrain is read without a null check, so this needs a loaded terrain.
			VTerrainConfig * config = &m_pTerrain->m_Config;
			pModel.iDensityResX = config->decorationResX;
			pModel.iDensityResY = config->decorationResY;
			return true;
		}

		/// <summary>
		/// Modify multiple vegetation density values with a vegetation brush over the Terrain coordinate falls within the texture indicated by the fade mask.
		/// </summary>
		/// <param name="pBrush">The vegetation brush to modify the density value.</param>
		/// <param name="pProperties">The Terrain cursor properties used when modifing the density value.</param>
		public unsafe void BlitVegetationBrush(TerrainBase.Editing.TerrainBrush pBrush, TerrainBase.Editing.Cursor3DProperties pProperties, [MarshalAs(UnmanagedType.I1)]bool bSubtract)
		{
			if (m_pCurrentDecoModel==null || m_bIsReference)
				return;

			float pressure = 1.0f;
			// Unlike the height and texture brushes, this path checks Tablet for null before
			// reading it.
			if (CSharpFramework.EditorManager.Tablet!=null && CSharpFramework.EditorManager.Tablet.IsAvailable && CSharpFramework.EditorManager.Tablet.IsActive && CSharpFramework.EditorManager.Tablet.IsPressed)
				pressure = CSharpFramework.EditorManager.Tablet.Pressure;

			VisBitmap_cl * brush = (VisBitmap_cl *)pBrush.NativePtr.ToPointer();
			// Vegetation density uses a tenth of the intensity that height and texture brushes
			// use, with the same timer and pressure scaling.
			float fIntensity = pProperties.Intensity * Module1.GetTimerValue(Module1.GetTimer())*0.1f * pressure;
			Module1.PaintDecorationDensity(m_pTerrain,m_pCurrentDecoModel,brush,fIntensity,bSubtract);
		}


		/// <summary>
		/// Set the current Terrain detail texture index.
		/// </summary>
		/// <param name="pTexture">The Terrain detail texture property structure.</param>
		public unsafe void SetCurrentDetailTexture(TerrainBase.Editing.DetailTextureResource pTexture)
		{
			if (m_bIsReference)
				return;

			if (m_pCurrentDetailTexture!=null)
			{
				// The detail texture is swapped in the same order as the decoration model: release
				// the old reference, resolve the new one, then AddRef it only if it is non-null.
				// Each Release here must stay paired with that AddRef.
				Module1.ReleaseRef((VRefCounter*)m_pCurrentDetailTexture);
				m_pCurrentDetailTexture = null;
			}
			m_pCurrentDetailTexture = SetNativeTextureProperties(pTexture);
			if (m_pCurrentDetailTexture!=null)
				Module1.AddRef((VRefCounter*)m_pCurrentDetailTexture);
		}
		
		/// <summary>
		/// Blink a detail texture layer on the Terrain surface. This function is used for highlighting.
		/// </summary>
		/// <param name="pTexture">The Terrain detail texture property structure.</param>
		/// <param name="fDuration">Continuous blink time in seconds.</param>
		public unsafe void BlinkDetailTexture(TerrainBase.Editing.DetailTextureResource pTexture, float fDuration)
		{
			if (m_pTerrain==null || m_bIsReference)
				return;
			// The duration is passed on to the native strength call together with the matched
			// channel.
			VTextureWeightmapChannelResource* pTextureInTerrain = Module1.GetWeightmapChannelResource(&m_pTerrain->m_TextureWeightmapCollection, pTexture.ID);
			Module1.SetWeightmapStrength(m_pTerrain, pTextureInTerrain, fDuration);
		}

		/// <summary>
		/// Set a overlay material id bitmask on Terrain. This function is used for highlighting.
		/// Only one overlay material is allowed per Terrain object, so this function will override
		/// the previous one. Bit 0 is the 0x8000000, bit 1 is 0x40000000.
		/// </summary>
		/// <param name="iID">Terrain texture's ID.</param>
		public unsafe void SetHighlightMaterialID(int iID)
		{
			if (m_pTerrain==null || m_bIsReference)
				return;
			Module1.SetEditableId(m_pTerrain, iID);
		}

		/// <summary>
		/// Modify one texture weight value or multiple texture weight values with a Terrain brush.
		/// </summary>
		/// <param name="pBrush">The Terrain brush to modify the texture weight value/values.</param>
		/// <param name="pProperties">The Terrain cursor properties used when modifing the texture value/values.</param>
		/// <param name="bSubtract"></param>
		public unsafe void BlitDetailTexture(TerrainBase.Editing.TerrainBrush pBrush, TerrainBase.Editing.Cursor3DProperties pProperties, [MarshalAs(UnmanagedType.I1)]bool bSubtract)
		{
			if (m_pCurrentDetailTexture==null || m_bIsReference)
				return;
			float pressure = 1.0f;
			if (CSharpFramework.EditorManager.Tablet.IsAvailable && CSharpFramework.EditorManager.Tablet.IsActive && CSharpFramework.EditorManager.Tablet.IsPressed)
				pressure = CSharpFramework.EditorManager.Tablet.Pressure;

			VisBitmap_cl * brush = (VisBitmap_cl *)pBrush.NativePtr.ToPointer();
			float fIntensity = pProperties.Intensity * Module1.GetTimerValue(Module1.GetTimer()) * pressure;
			Module1.PaintWeightmap(m_pTerrain,m_pCurrentDetailTexture,brush,fIntensity,bSubtract);
		}


		/// <summary>
		/// Set the preview vegetation model to the weightmap.
		/// For preview use only, and will not be saved to the .vtg file.
		/// </summary>
		/// <param name="pModel">The Terrain decoration model property structure.</param>
		public unsafe void SetPreviewVegetationModelWeightmap(TerrainBase.Editing.DecorationModelResource pModel)
		{
			// A null model passes null through, which clears the preview model. This call has no
			// terrain null guard.
			IVTerrainDecorationModel * pNativeModel = null;
			if (pModel!=null)
				pNativeModel = Module1.GetDecorationModel(Module1.GetDecorationModelManager(), pModel.ID);
			Module1.SetEditableDecorationModel(m_pTerrain, pNativeModel);
		}

		/// <summary>
		/// Enable a directional light for only preview the early-z pass when drawing the Terrain.
		/// </summary>
		/// <param name="bStatus"></param>
		public unsafe void SetPreviewDirectionalLight([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain==null)
				return;
			Module1.SetTerrainEditable(m_pTerrain, bStatus);
		}

		/// <summary>
		/// Enable displaying hole mask.
		/// </summary>
		/// <param name="bStatus"></param>
		public unsafe void SetDisplayHoleOverlay([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain!=null)
				m_pTerrain->m_bDisplayHoleOverlay = bStatus;
		}

		/// <summary>
		/// Enable displaying the generated minimap.
		/// </summary>
		/// <param name="bStatus"></param>
		public unsafe void SetDisplayMiniMap([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain!=null)
				m_pTerrain->m_bDisplayMiniMap = bStatus;
		}

		/// <summary>
		/// Query the number of decoration objects placed on the Terrain.
		/// </summary>
		/// <returns>Number of decoration objects on the Terrain.</returns>
		public unsafe int GetDecorationObjectCount()
		{
			return (m_pTerrain==null) ? 0 : Module1.GetSectorCount(Module1.GetSectorManager((VTerrain*)m_pTerrain));
        }

		/// <summary>
		/// Remove all detail texture weights from the Terrain texture weightmaps and the texture layer from resource manager.
		/// </summary>
		public unsafe void DeleteDetailTexture(TerrainBase.Editing.DetailTextureResource pTexture, CSharpFramework.Scene.ProgressStatus pProgress)
		{
			//guard
			if (m_pTerrain==null || m_bIsReference)
				return;
			// The texture is looked up in the terrain's weightmap collection by its managed ID. An
			// ID that is not there ends the call without changes.
			VTextureWeightmapChannelResource* pTextureInTerrain = Module1.GetWeightmapChannelResource(&m_pTerrain->m_TextureWeightmapCollection, pTexture.ID);

			//return if the native texture object couldn't be found
			if (pTextureInTerrain==null)
				return;

			//remove
			Module1.SetWeightmapChannelFlag(pTextureInTerrain, true);

			//reload all sectors affected by the texture
			EnsureSectorRangeLoaded(pTexture._iSectorX1, pTexture._iSectorY1, pTexture._iSectorX2, pTexture._iSectorY2, 12, true, false, pProgress);
			Module1.EndTerrainEdit(m_pTerrain);
		}

		/// <summary>
		/// Query the Terrain detail texture density value at the texel position (x,y).
		/// </summary>
		/// <param name="pSrc">The Terrain detail texture property structure.</param>
		/// <param name="x">x coordinate of the selected texel</param>
		/// <param name="y">y coordinate of the selected texel</param>
		/// <param name="iTargetResX">Source texture resolution on x-axis</param>
		/// <param name="iTargetResY">Source texture resolution on y-axis</param>
		/// <returns>Texture weight value at the specified (x,y) texel.</returns>
		public unsafe float GetDetailTextureDensity(TerrainBase.Editing.DetailTextureResource pSrc, int x, int y, int iTargetResX, int iTargetResY)
		{
			//guard
			if (m_pTerrain==null)
				return 0.0f;
			VTextureWeightmapChannelResource* pTextureInTerrain = Module1.GetWeightmapChannelResource(&m_pTerrain->m_TextureWeightmapCollection, pSrc.ID);
			if (pTextureInTerrain==null)
				return 0.0f;

			//retrieve sector
			int iSectorX = x / iTargetResX;
			int iSectorY = y / iTargetResY;
			x -= iSectorX*iTargetResX;
			y -= iSectorY*iTargetResY;
			VEditableTerrainSector * pSector = Module1.GetEditableSector(m_pTerrain, iSectorX, iSectorY);
			// The sector is loaded before its weightmap channels are read, because an unloaded
			// sector would not hold them.
			Module1.EnsureLoaded((VManagedResource*)pSector);

			//find channel
			int iChannelIndex = Module1.GetWeightmapChannelIndex(&pSector->m_TextureWeightmapChannelCollection, pTextureInTerrain);
			// A texture that is not present in this sector's channel collection has zero density
			// there.
			if (iChannelIndex<0) return 0.0f;

			//retrieve value
			TextureChannelList *pChannelList = (TextureChannelList *)&pSector->m_TextureWeightmapChannelCollection;
			VTextureWeightmapChannel *pChannel = Module1.GetChannelAt(pChannelList, iChannelIndex);
			// A channel that reports luminance enabled is treated as having no readable density,
			// and the result is 0.
			if (Module1.IsLuminanceEnabled((VLuminanceChannel*)pChannel))
				return 0.0f;

			//re-calc integer resolution
			int iStartU = x * pChannel->sizeX / iTargetResX;
			int iEndU = (x+1) * pChannel->sizeX / iTargetResX;
			int iStartV = y * pChannel->sizeY / iTargetResY;
			int iEndV = (y+1) * pChannel->sizeY / iTargetResY;
			// When the channel is coarser than the target, the span can round to zero width; at
			// least one sample per axis is forced so iSampleCount is never zero.
			iEndU = Module1.MaxOfPair(iEndU, iStartU+1);
			iEndV = Module1.MaxOfPair(iEndV, iStartV+1);
			int iSampleCount = (iEndU-iStartU) * (iEndV-iStartV);

			//resample value
			float fVal = 0.0f;
			// Channel luminance is a byte from 0 to 255, and this factor maps it onto 0..1.
			float fResampleFactor = 1.0f / 255.0f;
			for (int j=iStartV; j<iEndV; j++)
				for (int i=iStartU; i<iEndU; i++)
				{
					float fCurrentVal = Module1.GetLuminanceValue((VLuminanceChannel*)pChannel, i, j) * fResampleFactor;

					//calc the influence of higher priority textures:
					float curPriorityVal = 1.0f;
					// Channels with a higher index are treated as higher priority and cover this
					// one. The visible weight is this value times (1 - w) for every higher
					// channel. For example, 0.8 under one higher layer of 0.5 gives 0.4.
					for (int iPrio = iChannelIndex+1; iPrio<Module1.GetChannelListCount(pChannelList); iPrio++)
					{
						//sample channel weight as uchar luminance
						VTextureWeightmapChannel* pHigherPrioChannel = Module1.GetChannelAt(pChannelList, iPrio);
						float fHigherPrioVal = Module1.GetLuminanceValue((VLuminanceChannel*)pHigherPrioChannel, i, j) * fResampleFactor;
						curPriorityVal *= (1.0f-fHigherPrioVal);
					}

					//average
					fVal += fCurrentVal * curPriorityVal;
				}
			// The result is the mean of the covered weights over every channel texel that falls
			// within the one target texel.
			fVal /= iSampleCount;
			return fVal;
		}

		/// <summary>
		/// Update the properties of the Terrain decoration model.
		/// </summary>
		/// <param name="pModel">The Terrain decoration model property structure.</param>
		/// <param name="bCreateWhenMissing">Indicate to create when can't find.</param>
		public unsafe void UpdateDecorationModelProperties(TerrainBase.Editing.DecorationModelResource pModel, [MarshalAs(UnmanagedType.I1)]bool bCreateWhenMissing)
		{
			if (m_pTerrain==null || m_bIsReference)
				return;

			//update model access
			IVTerrainDecorationModel * pNativeModelOuter = SetNativeModelProperties(pModel, null);
			if (pNativeModelOuter==null)
				return;

			//mark all affected sectors dirty
			for (int iSectorY=pModel._iSectorY1;iSectorY<=pModel._iSectorY2;iSectorY++)
				for (int iSectorX=pModel._iSectorX1;iSectorX<=pModel._iSectorX2;iSectorX++)
				{
					VEditableTerrainSector *pSector = Module1.GetEditableSector(m_pTerrain, iSectorX, iSectorY);
					Module1.EnsureLoaded((VManagedResource*)pSector);
					VDecorationDensityChannel* pDecorationWeight = Module1.FindDensityChannelForModel(&pSector->m_DecorationChannelCollection, pNativeModelOuter);
					// mark only the necessary sectors
					if (pDecorationWeight==null || Module1.IsLuminanceEnabled((VLuminanceChannel*)pDecorationWeight))
						continue;

					Module1.SetSectorDirty(pSector, true);
					Module1.SetSectorDetailLevel(pSector, 4);
				}
		}

		/// <summary>
		/// Reload the decoration model.
		/// </summary>
		/// <param name="pModel">The Terrain decoration model property structure.</param>
		public unsafe void ReloadDecorationModel(TerrainBase.Editing.DecorationModelResource pModel)
		{
			IVTerrainDecorationModel *pModelInstance = Module1.GetDecorationModel(Module1.GetDecorationModelManager(), pModel.ID);
			//return if not loaded
			if (pModelInstance == null)
				return;
			// Flag 256 is held across the unload and reload of the model and cleared afterwards,
			// so the reload happens with that flag set.
			Module1.SetResourceFlags((VManagedResource*)pModelInstance, 256);
			Module1.EnsureUnloaded((VManagedResource*)pModelInstance);
			Module1.EnsureLoaded((VManagedResource*)pModelInstance);
			Module1.ClearResourceFlags((VManagedResource*)pModelInstance, 256);
			//deco should be regenerated
			Module1.SetTerrainDirty(m_pTerrain, true);
		}

		/// <summary>
		/// Update the decoration object regardless whether in camera space or not.
		/// </summary>
		/// <param name="bFullTerrain"></param>
		public unsafe void UpdateDecoration([MarshalAs(UnmanagedType.I1)]bool bFullTerrain)
		{
			if (m_pTerrain==null || m_bIsReference)
				return;
			Module1.SetTerrainDirty(m_pTerrain, bFullTerrain);
		}

		/// <summary>
		/// Update the Terrain vegetation model properties
		/// </summary>
		/// <param name="pModels">The Terrain decoration model property structure</param>
		public unsafe void SynchronizeDecorationModels(ArrayList pModels)
		{
			if (m_pTerrain==null || m_bIsReference)
				return;

			//mark all as invalid
			Module1.SetAllDecorationModelFlags(Module1.GetDecorationModelManager(), false);

			//mark valid
			for (int i=0;i<pModels.Count;i++)
			{
				// Every entry must be a DecorationModelResource; any other type makes the cast
				// throw.
				TerrainBase.Editing.DecorationModelResource pResourceLogic = (TerrainBase.Editing.DecorationModelResource)pModels[i];
				IVTerrainDecorationModel * pModelInstance = Module1.GetDecorationModel(Module1.GetDecorationModelManager(), pResourceLogic.ID);
				if (pModelInstance == null)
					continue;
				pModelInstance->m_bResourceState = true;
			}

		}
        
		/// <summary>
		/// Called by native method Terrain::UnloadSector to handle the callback
		/// so that editor can know the unloaded sector and display standard cube mesh
		/// </summary>
		/// <param name="x">x coordinate of the unloaded sector.</param>
		/// <param name="y">y coordinate of the unloaded sector.</param>
		public void OnSectorUnloaded(int x, int y)
		{
			// m_pSectorCallback must be assigned before native code raises sector events; here and
			// below it is used without a null check.
			m_pSectorCallback.OnSectorChanged(TerrainBase.Terrain.SectorAction.SECTOR_ACTION_UNLOADED, x,y);
		}

		/// <summary>
		/// Called by native method Terrain::ReloadSector to handle the callback
		/// so that editor can know the reloaded sector and display standard cube mesh
		/// </summary>
		/// <param name="x">x coordinate of the reload sector.</param>
		/// <param name="y">y coordinate of the reload sector.</param>
		public void OnSectorReloaded(int x, int y)
		{
			m_pSectorCallback.OnSectorChanged(TerrainBase.Terrain.SectorAction.SECTOR_ACTION_RELOADED, x,y);
		}


		/// <summary>
		/// Reload Terrain sector(s), if they aren't loaded, load it.
		/// </summary>
		/// <param name="x1">Starting x coordinate for the selected Terrain sector</param>
		/// <param name="y1">Starting y coordinate for the selected Terrain sector</param>
		/// <param name="x2">Ending x coordinate for the selected Terrain sector</param>
		/// <param name="y2">Ending y coordinate for the selected Terrain sector</param>
		/// <param name="bLoadUnloadedSectors">True if allow load unloaded Terrain sector; False if not.</param>
		public unsafe void ReloadSectorRange(int x1, int y1, int x2, int y2, [MarshalAs(UnmanagedType.I1)]bool bLoadUnloadedSectors, CSharpFramework.Scene.ProgressStatus pProgress)
		{
			// Both ends of the range are inclusive, so the sector count is (x2-x1+1)*(y2-y1+1);
			// for example, x 0..1 and y 0..2 gives 6 sectors and a step of about 16.67 percent
			// each. An inverted range makes the count zero or negative.
			int s = (x2-x1+1)*(y2-y1+1);
			float dp = 100.0f/s;
			float progress = 0.0f;

			// Loop names are swapped: sx walks rows from y1 to y2 and sy walks columns from x1 to
			// x2, so GetEditableSector receives (sy, sx), which is (x, y). Rename both together or
			// the range will be walked transposed.
			for (int sx=y1; sx<=y2; sx++)
				for (int sy=x1; sy<=x2; sy++)
				{
					VEditableTerrainSector* pSector = Module1.GetEditableSector(m_pTerrain, sy, sx);

					// A sector that is already loaded is unloaded and then loaded again, so it
					// rereads its data. An unloaded sector is loaded only when
					// bLoadUnloadedSectors is set; otherwise it is left untouched.
					int nMeshesLoaded = Module1.IsResourceEnabled((VManagedResource*)pSector);
					if (nMeshesLoaded!=0)
					{
						Module1.EnsureUnloaded((VManagedResource*)pSector);
						Module1.EnsureLoaded((VManagedResource*)pSector);
					}
					else if (bLoadUnloadedSectors)
					{
						Module1.EnsureLoaded((VManagedResource*)pSector);
					}

					// The percentage is written before the step is added, so it reports the share
					// already finished; the first sector reports 0 and the last reports 100-dp,
					// never 100.
					if (pProgress!=null)
						pProgress.Percentage = progress;
					progress += dp;
				}
		}


		/// <summary>
		/// Query whether all the specified sectors are loaded or not.
		/// </summary>
		/// <param name="x1">Starting x coordinate for the selected Terrain sector</param>
		/// <param name="y1">Starting y coordinate for the selected Terrain sector</param>
		/// <param name="x2">Ending x coordinate for the selected Terrain sector</param>
		/// <param name="y2">Ending y coordinate for the selected Terrain sector</param>
		/// <returns>True if loaded; False if not loaded.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool AllSectorsLoaded(int x1, int y1, int x2, int y2)
		{
			// The same swapped naming as ReloadSectorRange: sx is the row and sy the column. The
			// first unloaded sector ends the scan with false, and an empty range returns true.
			for (int sx=y1; sx<=y2; sx++)
				for (int sy=x1; sy<=x2; sy++)
				{
					VEditableTerrainSector* pSector = Module1.GetEditableSector(m_pTerrain, sy, sx);
					if (Module1.IsResourceEnabled((VManagedResource*)pSector)==0)
						return false;
				}
			return true;
		}


		/// <summary>
		/// Query the sector count along x-axis and y-axis.
		/// </summary>
		/// <param name="iCountX">The returned sector count along x-axis.</param>
		/// <param name="iCountY">The returned sector count along y-axis.</param>
		/// <returns>True if successful; False if not.</returns>
		[return : MarshalAs(UnmanagedType.I1)]
		public unsafe bool GetSectorMeshCount(ref int iCountX, ref int iCountY)
		{
			if (m_pTerrain==null)
				return false;
			iCountX = m_pTerrain->m_Config.m_iNumOfSectorsX;
			iCountY = m_pTerrain->m_Config.m_iNumOfSectorsY;
			return true;
		}

		/// <summary>
		/// Query the lightmap file name of the specified Terrain sector.
		/// </summary>
		/// <param name="iSectorX">x coordinate of the selected Terrain sector</param>
		/// <param name="iSectorY">y coordinate of the selected Terrain sector</param>
		/// <returns>Lightmap filename</returns>
		public unsafe string GetSectorLightmapName(int iSectorX, int iSectorY)
		{
			if (m_pTerrain==null)
				return null;

			VEditableTerrainSector * pSector = Module1.GetEditableSector(m_pTerrain, iSectorX, iSectorY);
			VTextureObject * pLightmap = Module1.GetLightmapTexture(&pSector->StaticGeometryInstance, 0);
			if (pLightmap!=null)
				return new String(Module1.GetResourceFilename((VManagedResource*)pLightmap));
			return null;
		}

		/// <summary>
		/// Enable or disable txmesh static mesh export.
		/// </summary>
		/// <param name="bFlag">True to enable txmesh static mesh export, and false to disable it.</param>
		public unsafe void SetTerrainMeshExportFlag([MarshalAs(UnmanagedType.I1)]bool bFlag)
		{
			if (m_pTerrain!=null)
				Module1.SetSectorsVisible(Module1.GetSectorManager((VTerrain*)m_pTerrain), bFlag);
		}
		/// <summary>
		/// Specify whether of not should sort detail textures per-material
		/// (necessary for atlas textures if vegetation doesn't exclusively use atlas textures). 
		/// </summary>
		/// <param name="bStatus"></param>
		public unsafe void SetSortDetailTextures([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			if (m_pTerrain!=null && !m_bIsReference)
				m_pTerrain->m_bSortDetailTexturesPerMaterial = bStatus;
		}
		public void UpdateRCSFiles(int iActions)
		{
			// The coordinates -1, -1 are passed in place of a specific sector, with the same 1, 1
			// extent that the sector overload uses.
			UpdateRCSFiles(iActions, -1, -1, 1, 1);
		}
		public void UpdateRCSFiles(int iActions, int iX, int iY)
		{
			UpdateRCSFiles(iActions, iX, iY, 1, 1);
		}

		public unsafe void OnDecorationDirtyRegionChanged()
		{
			// The cached count falls back to 0 when there is no terrain, and it is forwarded to
			// the callback either way.
			m_iDirtyDecorationSectorCount = (m_pTerrain!=null) ? Module1.GetEditableCount(m_pTerrain) : 0;
			m_pSectorCallback.OnDirtyDecorationRegionChanged(m_iDirtyDecorationSectorCount);
		}


		public static unsafe void PurgeAll()
		{
			VTerrainManager *pTerrainManager2 = Module1.GetTerrainManager();

			int iCount = Module1.GetResourceCount((VResourceManager*)pTerrainManager2);
			for (int i=0;i<iCount;i++)
			{
				VManagedResource *pResource = Module1.GetResourceAt((VResourceManager*)pTerrainManager2, i);
				// Empty slots in the resource list are skipped, so the index still covers the full
				// count.
				if (pResource==null)
					continue;
				// the resource base lies 64 bytes into the terrain object
				VTerrain *pTerrain = (VTerrain *)((byte*)pResource - 64);
				// For each terrain in the manager, memory is reserved on its sector manager at a
				// factor of 1.0.
				Module1.ReserveResourceMemory((VResourceManager*)&pTerrain->m_SectorManager, 1.0f, false);
			}
		}


		/// <summary>
		/// This writes through a static native flag that all terrain instances share.
		/// </summary>
		public static unsafe void SetComponentUpdateThroughUI([MarshalAs(UnmanagedType.I1)]bool bStatus)
		{
			*TerrainManaged.TerrainManager.s_pUpdateThroughUI = bStatus;
		}
		
		/// <summary>
		/// Load terrain mesh export settings from config file..
		/// </summary>
		private TerrainMeshExportSettings LoadMeshExportSettings()
		{
			System.IO.FileStream fs = null;
			string sFileName = null;
			TerrainMeshExportSettings pSettings = null;

			sFileName = GetMeshExportSettingsFilename();
			// A missing settings file yields null, not default settings, so callers must handle
			// null.
			if( !System.IO.File.Exists( sFileName ) )
				return null;
	        
			// The file is opened read-only, so the file on disk is never modified here.
			fs = new System.IO.FileStream( sFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
			pSettings = new TerrainMeshExportSettings();
			System.Xml.Serialization.XmlSerializer serializer = 
				new System.Xml.Serialization.XmlSerializer( pSettings.GetType() );
			System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
			// DTD processing is prohibited and the resolver is set to null, so the file cannot
			// pull in external entities or documents while it is deserialized.
			readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
			readerSettings.XmlResolver = null;
			using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create( fs, readerSettings ))
				pSettings = (TerrainMeshExportSettings)serializer.Deserialize( reader );
			// The stream is closed only on the success path; if Deserialize throws, fs stays open
			// until it is finalized.
			fs.Close();

			return pSettings;
		}
	}
}
