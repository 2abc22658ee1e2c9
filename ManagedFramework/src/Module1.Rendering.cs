/*
 * Gives managed code unsafe access to native engine objects by reading and writing fields at fixed
 * byte offsets, with pointers stored as 32-bit integers. Several setters follow one
 * reference-holding pattern: compare with the stored pointer, store the new one, add a reference
 * to the new object, then release the old one, each type with its own counter offset and release
 * call. Growable pointer arrays keep their data pointer at offset 0 and their element count at
 * offset 8, and the count and data getters read those two fields directly. Vector, box, matrix and
 * angle helpers do their arithmetic in managed floats and write results back into the native
 * structs.
 */
using System;
using System.Runtime.InteropServices;
internal partial class Module1
{
	/// <summary>
	/// Replaces the entity pointer held in the slot at self. The new entity gets a reference
	/// through the counter at its offset 88, and the previous entity, if any, is handed to dae
	/// rather than to a counter call.
	/// </summary>
	internal static unsafe void SetEntityPointer(gi* self, VisBaseEntity_cl* pPtr)
	{
		// Assigning the pointer already held returns here, so a repeated assignment neither adds
		// nor drops a reference.
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			VisBaseEntity_cl* ptr = (VisBaseEntity_cl*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				// The new pointer is referenced before the old one is released, and either call is
				// skipped for null, so clearing the slot only releases.
				boe((VRefCounter*)((byte*)pPtr + 88));
			}
			if (ptr != null)
			{
				dae((VisObject3D_cl*)ptr);
			}
		}
	}

	/// <summary>
	/// Same replace pattern as the entity setter, but references are taken with das and dropped
	/// with czi on the resource itself instead of through a counter offset.
	/// </summary>
	internal static unsafe void SetRenderableTexturePointer(ya* self, VisRenderableTexture_cl* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			VisRenderableTexture_cl* ptr = (VisRenderableTexture_cl*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				das((VManagedResource*)pPtr);
			}
			if (ptr != null)
			{
				czi((VManagedResource*)ptr);
			}
		}
	}

	/// <summary>
	/// The pointer at offset 16388 either points at the inline area that starts at offset 4 or at
	/// separately allocated memory. Only the allocated case is freed, after which the pointer is
	/// aimed back at the inline area.
	/// </summary>
	internal static unsafe void ResetTempBuffer(yc* self)
	{
		// A zero pointer or one already equal to self+4 means nothing was allocated, so the call
		// does nothing.
		if (*(int*)((byte*)self + 16388) != 0L && *(int*)((byte*)self + 16388) != (nint)((byte*)self + 4))
		{
			VBaseDealloc(*(int*)((byte*)self + 16388));
			*(int*)((byte*)self + 16388) = (int)((byte*)self + 4);
			*(int*)self = 16384;
		}
	}

	/// <summary>
	/// Reads the 32-bit value at the address held in bmb and reinterprets it as unsigned;
	/// GetGlobalValue2 to 4 do the same through blz, blx and blv.
	/// </summary>
	internal static unsafe uint GetGlobalValue1()
	{
		return (uint)(*(int*)bmb);
	}

	/// <summary>
	/// Stores the element count at offset 8, allocates 4 bytes per element into the data pointer at
	/// offset 0, then hands the array and the default value to bze. For initSize 10 this requests
	/// 40 bytes.
	/// </summary>
	internal static unsafe aag* InitCollisionMeshArray(aag* self, uint initSize, VSimpleCollisionMeshBase** defaultElementValue)
	{
		*(int*)((byte*)self + 8) = (int)initSize;
		// A count of zero allocates nothing and leaves a null data pointer, which
		// FreeCollisionMeshArray and the getters accept.
		if ((uint)(*(int*)((byte*)self + 8)) > 0u)
		{
			*(int*)self = VBaseAlloc((uint)(*(int*)((byte*)self + 8) * 4));
		}
		else
		{
			*(int*)self = 0;
		}
		// bze runs after the data pointer is set, so it already sees the final buffer and count.
		bze(self, defaultElementValue);
		return self;
	}

	/// <summary>
	/// Frees the buffer only when one exists and always nulls the pointer, so a second call does
	/// nothing more; the count at offset 8 is left as it was.
	/// </summary>
	internal static unsafe void FreeCollisionMeshArray(aag* self)
	{
		if (*(int*)self != 0L)
		{
			VBaseDealloc(*(int*)self);
		}
		*(int*)self = 0;
	}

	/// <summary>
	/// Returns the address of element index, growing the array through bzf when index is at or past
	/// the stored count.
	/// </summary>
	internal static unsafe VSimpleCollisionMeshBase** GetCollisionMeshAt(aag* self, uint index)
	{
		if (index >= (uint)(*(int*)((byte*)self + 8)))
		{
			// The growth target comes from GetGrownSize with the current count and index+1. With
			// count 4 and index 4, the required size passed on is 5.
			bzf(self, GetGrownSize((uint)(*(int*)((byte*)self + 8)), index + 1u));
		}
		// Elements are 4-byte pointers, so index 3 lies 12 bytes past the start of the data.
		return (VSimpleCollisionMeshBase**)((byte*)(*(int*)self) + index * 4);
	}

	internal static unsafe VSimpleCollisionMeshBase** GetCollisionMeshData(aag* self)
	{
		return (VSimpleCollisionMeshBase**)(*(int*)self);
	}

	internal static unsafe uint GetGlobalValue2()
	{
		return (uint)(*(int*)blz);
	}

	internal static unsafe uint GetGlobalValue3()
	{
		return (uint)(*(int*)blx);
	}

	internal static unsafe uint GetGlobalValue4()
	{
		return (uint)(*(int*)blv);
	}

	/// <summary>
	/// Reads the raw node pointer from the slot and converts it with byy without touching its
	/// reference count.
	/// </summary>
	internal static unsafe VRendererNodeCommon* GetRendererNodeCommon(jg* spObject)
	{
		return byy(GetRendererNodePtr(spObject));
	}

	internal static unsafe IVRendererNode* GetRendererNodePtr(jg* self)
	{
		return (IVRendererNode*)(*(int*)self);
	}

	/// <summary>
	/// Path, geometry-instance, entity and light arrays share the collision array layout, so each
	/// count getter reads offset 8 and each data getter reads offset 0.
	/// </summary>
	internal static unsafe uint GetPathCount(aeo* self)
	{
		return (uint)(*(int*)((byte*)self + 8));
	}

	internal static unsafe VisPath_cl** GetPathData(aeo* self)
	{
		return (VisPath_cl**)(*(int*)self);
	}

	/// <summary>
	/// Both sizes are cast to int for dbo and the result back to uint, so values above int.MaxValue
	/// pass through as negative numbers.
	/// </summary>
	internal static uint GetGrownSize(uint iCurrentSize, uint iRequiredSize)
	{
		return (uint)dbo((int)iCurrentSize, (int)iRequiredSize);
	}

	internal static unsafe uint GetGeometryInstanceCount(aeu* self)
	{
		return (uint)(*(int*)((byte*)self + 8));
	}

	internal static unsafe VisStaticGeometryInstance_cl** GetGeometryInstanceData(aeu* self)
	{
		return (VisStaticGeometryInstance_cl**)(*(int*)self);
	}

	internal static unsafe uint GetEntityCount(aev* self)
	{
		return (uint)(*(int*)((byte*)self + 8));
	}

	internal static unsafe VisBaseEntity_cl** GetEntityData(aev* self)
	{
		return (VisBaseEntity_cl**)(*(int*)self);
	}

	internal static unsafe uint GetLightCount(aew* self)
	{
		return (uint)(*(int*)((byte*)self + 8));
	}

	internal static unsafe VisLightSource_cl** GetLightData(aew* self)
	{
		return (VisLightSource_cl**)(*(int*)self);
	}

	/// <summary>
	/// Ignores both arguments and always reports 0.
	/// </summary>
	internal static unsafe long HandleCallbackDefault(IVisCallbackHandler_cl* self, VCallback* pCallback)
	{
		return 0L;
	}

	/// <summary>
	/// Stores the class-name pointer at offset 0, zeroes the fields at 4 and 44, and prepares the
	/// three vectors at 8, 20 and 32. Each vector is first constructed with bqa and only then given
	/// its value.
	/// </summary>
	internal static unsafe VisObject3DTemplate_cl* InitObject3DTemplate(VisObject3DTemplate_cl* self, sbyte* pszClassName)
	{
		bqa((hkvVec3*)((byte*)self + 8));
		bqa((hkvVec3*)((byte*)self + 20));
		bqa((hkvVec3*)((byte*)self + 32));
		*(int*)((byte*)self + 4) = 0;
		*(int*)self = (int)pszClassName;
		*(int*)((byte*)self + 44) = 0;
		cin((hkvVec3*)((byte*)self + 8));
		// The vector at offset 32 is set to (1, 1, 1), while those at 8 and 20 are set through
		// cin.
		cie((hkvVec3*)((byte*)self + 32), 1f, 1f, 1f);
		cin((hkvVec3*)((byte*)self + 20));
		return self;
	}

	internal static unsafe void ApplyEntityTemplate(VisEntityTemplate_cl* self, VisObject3D_cl* pObj)
	{
	}

	/// <summary>
	/// Renderer nodes keep their counter at offset 64, and both the reference and the release go
	/// through that offset; ReleaseRendererNodePointer uses the same offset.
	/// </summary>
	internal static unsafe void SetRendererNodePointer(jg* self, IVRendererNode* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			IVRendererNode* ptr = (IVRendererNode*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				boe((VRefCounter*)((byte*)pPtr + 64));
			}
			if (ptr != null)
			{
				boc((VRefCounter*)((byte*)ptr + 64));
			}
		}
	}

	/// <summary>
	/// The counter sits at the start of the render context, so the new pointer is referenced
	/// directly, while the old context is released through bzy.
	/// </summary>
	internal static unsafe void SetRenderContextPointer(ja* self, VisRenderContext_cl* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			VisRenderContext_cl* ptr = (VisRenderContext_cl*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				boe((VRefCounter*)pPtr);
			}
			if (ptr != null)
			{
				bzy(ptr);
			}
		}
	}

	internal static unsafe VTextureObject* GetTexturePtr(gv* self)
	{
		return (VTextureObject*)(*(int*)self);
	}

	/// <summary>
	/// Same das and czi pairing as the renderable texture setter, applied to a plain texture slot.
	/// </summary>
	internal static unsafe void SetTexturePointer(gv* self, VTextureObject* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			VTextureObject* ptr = (VTextureObject*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				das((VManagedResource*)pPtr);
			}
			if (ptr != null)
			{
				czi((VManagedResource*)ptr);
			}
		}
	}

	/// <summary>
	/// Returns self so that an assignment can be chained or used as an expression.
	/// </summary>
	internal static unsafe gv* AssignTexturePointer(gv* self, VTextureObject* pPtr)
	{
		SetTexturePointer(self, pPtr);
		return self;
	}

	/// <summary>
	/// Reads the surface pointer at offset 76 as is, with no check that it is non-null.
	/// </summary>
	internal static unsafe VisSurface_cl* GetGeometrySurface(VisStaticGeometryInstance_cl* self)
	{
		return (VisSurface_cl*)(*(int*)((byte*)self + 76));
	}

	internal static unsafe void SetScreenMaskOrder(VisScreenMask_cl* self, int newOrder)
	{
		*(int*)((byte*)self + 76) = newOrder;
	}

	/// <summary>
	/// Writes both sizes as floats at offsets 48 and 52 with no range check.
	/// </summary>
	internal static unsafe void SetScreenMaskTargetSize(VisScreenMask_cl* self, float xSize, float ySize)
	{
		*(float*)((byte*)self + 48) = xSize;
		*(float*)((byte*)self + 52) = ySize;
	}

	/// <summary>
	/// The technique goes to cib together with the fo slot at offset 120 of the mask.
	/// </summary>
	internal static unsafe void SetScreenMaskTechnique(VisScreenMask_cl* self, VCompiledTechnique* pTechnique)
	{
		cib((fo*)((byte*)self + 120), pTechnique);
	}

	internal static unsafe void SetScreenMaskVisibleBitmask(VisScreenMask_cl* self, uint iMask)
	{
		*(int*)((byte*)self + 80) = (int)iMask;
	}

	/// <summary>
	/// The mask's render state lies at offset 108; a nonzero bStatus sets flag 8 and zero clears
	/// it, leaving all other flags untouched.
	/// </summary>
	internal static unsafe void SetScreenMaskRenderFlag(VisScreenMask_cl* self, int bStatus)
	{
		if (bStatus != 0)
		{
			AddRenderStateFlags((VSimpleRenderState_t*)((byte*)self + 108), 8);
			return;
		}
		RemoveRenderStateFlags((VSimpleRenderState_t*)((byte*)self + 108), 8);
	}

	/// <summary>
	/// Any nonzero bStatus is stored as the byte 1 and zero as 0, so the field only ever holds 0 or
	/// 1.
	/// </summary>
	internal static unsafe void SetScreenMaskStatus(VisScreenMask_cl* self, int bStatus)
	{
		sbyte value;
		if (bStatus != 0)
		{
			value = 1;
		}
		else
		{
			value = 0;
		}
		*(sbyte*)((byte*)self + 45) = value;
	}

	/// <summary>
	/// Only the low 8 bits of iTransp are kept in the first byte of the state.
	/// </summary>
	internal static unsafe void SetRenderStateTransparency(VSimpleRenderState_t* self, int iTransp)
	{
		*(sbyte*)self = (sbyte)iTransp;
	}

	/// <summary>
	/// The flags are a 16-bit field at offset 2; mask bits above bit 15 are dropped when the result
	/// is narrowed to short.
	/// </summary>
	internal static unsafe void AddRenderStateFlags(VSimpleRenderState_t* self, int iMask)
	{
		*(short*)((byte*)self + 2) = (short)(*(ushort*)((byte*)self + 2) | iMask);
	}

	/// <summary>
	/// Clears exactly the mask bits; clearing a flag that is not set leaves the field unchanged.
	/// </summary>
	internal static unsafe void RemoveRenderStateFlags(VSimpleRenderState_t* self, int iMask)
	{
		*(short*)((byte*)self + 2) = (short)(*(ushort*)((byte*)self + 2) & ~iMask);
	}

	/// <summary>
	/// Stores the transparency type and then keeps flag 16 in step with it: set only for the
	/// color-key type and cleared for every other type.
	/// </summary>
	internal static unsafe void SetScreenMaskTransparency(VisScreenMask_cl* self, VIS_TransparencyType transp)
	{
		SetRenderStateTransparency((VSimpleRenderState_t*)((byte*)self + 108), (int)transp);
		if (transp == VIS_TransparencyType.VIS_TRANSP_COLORKEY)
		{
			AddRenderStateFlags((VSimpleRenderState_t*)((byte*)self + 108), 16);
			return;
		}
		RemoveRenderStateFlags((VSimpleRenderState_t*)((byte*)self + 108), 16);
	}

	/// <summary>
	/// Walks the cyu(self) entries in order and compares each bok result with pResource by address.
	/// The first match returns 1; a count of zero or less returns 0 without any lookup.
	/// </summary>
	internal static unsafe int IsResourceRegistered(VResourceManager* self, VManagedResource* pResource)
	{
		int num = cyu(self);
		for (int i = 0; i < num; i++)
		{
			if ((nint)bok(self, i) == (nint)pResource)
			{
				return 1;
			}
		}
		return 0;
	}

	internal static unsafe VShaderConstantTable* GetConstantTable(hd* self)
	{
		return (VShaderConstantTable*)(*(int*)self);
	}

	internal static unsafe VShaderConstantTable* GetConstantTableForLookup(hd* self)
	{
		return (VShaderConstantTable*)(*(int*)self);
	}

	/// <summary>
	/// Returns the register stored at offset 12 of the matching table entry, or -1 when the buffer
	/// has no table or the name is not found.
	/// </summary>
	internal static unsafe int GetRegisterByName(IVConstantBuffer* self, sbyte* szVarName)
	{
		// The table pointer is checked before dcz runs, so a buffer without a table never looks
		// anything up.
		if (GetConstantTable((hd*)((byte*)self + 12)) == null)
		{
			return -1;
		}
		VShaderConstantTableEntry* ptr = dcz(GetConstantTableForLookup((hd*)((byte*)self + 12)), szVarName);
		if (ptr != null)
		{
			return *(int*)((byte*)ptr + 12);
		}
		return -1;
	}

	internal static unsafe void SetFloatConstants(VFloatConstantBuffer* self, int iRegister, float* pValues)
	{
		cjc((IVConstantBuffer*)self, iRegister, pValues);
	}

	/// <summary>
	/// Writes the four components in x, y, z, w order at 4-byte steps and returns self for
	/// chaining.
	/// </summary>
	internal static unsafe hkvVec4* InitVec4(hkvVec4* self, float _x, float _y, float _z, float _w)
	{
		*(float*)self = _x;
		*(float*)((byte*)self + 4) = _y;
		*(float*)((byte*)self + 8) = _z;
		*(float*)((byte*)self + 12) = _w;
		return self;
	}

	internal static unsafe sbyte* GetBufferData(le* self)
	{
		return (sbyte*)(*(int*)self);
	}

	/// <summary>
	/// The stream's data pointer lives in the buffer at offset 24, and its size is the int at
	/// offset 16 (GetMemoryStreamSize).
	/// </summary>
	internal static unsafe void* GetMemoryStreamData(VMemoryStream* self)
	{
		return (void*)GetBufferData((le*)((byte*)self + 24));
	}

	/// <summary>
	/// The memory stream pointer sits at offset 4108 of the out stream and is returned without
	/// taking a reference.
	/// </summary>
	internal static unsafe VMemoryStream* GetOutStreamMemoryStream(VMemoryOutStream* self)
	{
		return GetMemoryStreamPtr((hb*)((byte*)self + 4108));
	}

	internal static unsafe int GetMemoryStreamSize(VMemoryStream* self)
	{
		return *(int*)((byte*)self + 16);
	}

	internal static unsafe VMemoryStream* GetMemoryStreamPtr(hb* self)
	{
		return (VMemoryStream*)(*(int*)self);
	}

	/// <summary>
	/// Releases through boc when the slot is non-null but does not clear the slot, so calling it
	/// twice releases twice; ReleaseMemoryStreamPointer behaves the same.
	/// </summary>
	internal static unsafe void ReleaseObjectPointer(gx* self)
	{
		if (*(int*)self != 0L)
		{
			boc((VRefCounter*)(*(int*)self));
		}
	}

	internal static unsafe void DisposeLocalOutStream(VMemoryOutStreamLocal* self)
	{
		cbh((VMemoryOutStream*)self);
	}

	internal static unsafe void ReleaseMemoryStreamPointer(hb* self)
	{
		if (*(int*)self != 0L)
		{
			boc((VRefCounter*)(*(int*)self));
		}
	}

	/// <summary>
	/// Height and width are read as signed 16-bit values at offsets 74 and 72 and sign-extended to
	/// int.
	/// </summary>
	internal static unsafe int GetTextureHeight(VTextureObject* self)
	{
		return *(short*)((byte*)self + 74);
	}

	internal static unsafe int GetTextureWidth(VTextureObject* self)
	{
		return *(short*)((byte*)self + 72);
	}

	internal unsafe static float tanf(float _X)
	{
		return (float)Math.Tan(_X);
	}

	internal unsafe static float tan(float _X)
	{
		return tanf(_X);
	}

	/// <summary>
	/// Converts degrees to radians before taking the tangent; 45 degrees becomes about 0.7854
	/// radians, giving a result close to 1.
	/// </summary>
	internal static float TanDegrees(float deg)
	{
		return tan(deg * ((float)Math.PI / 180f));
	}

	/// <summary>
	/// Constructs the center vector with bqa first and then sets center and radius through cbp.
	/// </summary>
	internal static unsafe hkvBoundingSphere* InitBoundingSphere(hkvBoundingSphere* self, hkvVec3* vCenter, float fRadius)
	{
		bqa((hkvVec3*)self);
		cbp(self, vCenter, fRadius);
		return self;
	}

	/// <summary>
	/// Float division is used, so a zero from sqrtf gives positive infinity instead of throwing.
	/// </summary>
	internal static float InverseSqrt(float f)
	{
		return 1f / sqrtf(f);
	}

	internal static unsafe float GetInverseLength(hkvVec3* self)
	{
		return InverseSqrt(cil(self));
	}

	/// <summary>
	/// Scales the vector by InverseSqrt of cil(self) through cio, so a zero-length vector ends up
	/// scaled by infinity.
	/// </summary>
	internal static unsafe void NormalizeVector(hkvVec3* self)
	{
		cio(self, GetInverseLength(self));
	}

	/// <summary>
	/// Multiplies the matrix by the vector, treating the nine floats as three columns at offsets 0,
	/// 12 and 24.
	/// </summary>
	internal static unsafe hkvVec3* TransformVector(hkvMat3* self, hkvVec3* result, hkvVec3* vector)
	{
		cds(self);
		float x = *(float*)vector;
		float y = *(float*)((byte*)vector + 4);
		float z = *(float*)((byte*)vector + 8);
		// Each output takes one row across the columns. resultX, for example, is m[0]*x + m[3]*y +
		// m[6]*z, read from byte offsets 0, 12 and 24.
		float resultX = *(float*)self * x + *(float*)((byte*)self + 12) * y + *(float*)((byte*)self + 24) * z;
		float resultY = *(float*)((byte*)self + 4) * x + *(float*)((byte*)self + 16) * y + *(float*)((byte*)self + 28) * z;
		float resultZ = *(float*)((byte*)self + 8) * x + *(float*)((byte*)self + 20) * y + *(float*)((byte*)self + 32) * z;
		// All inputs are copied into locals before the result is written, so result may be the
		// same vector as the input.
		bqa(result, resultX, resultY, resultZ);
		return result;
	}

	/// <summary>
	/// Sizes are the max corner (offsets 12, 16, 20) minus the min corner (0, 4, 8); a box whose
	/// min exceeds its max gives a negative size.
	/// </summary>
	internal static unsafe float GetBoxSizeY(hkvAlignedBBox* self)
	{
		cey(self);
		return *(float*)((byte*)self + 16) - *(float*)((byte*)self + 4);
	}

	internal static unsafe float GetBoxSizeZ(hkvAlignedBBox* self)
	{
		cey(self);
		return *(float*)((byte*)self + 20) - *(float*)((byte*)self + 8);
	}

	internal static unsafe float GetBoxSizeX(hkvAlignedBBox* self)
	{
		cey(self);
		return *(float*)((byte*)self + 12) - *(float*)self;
	}

	internal static unsafe IVSky* GetSkyPtr(jw* self)
	{
		return (IVSky*)(*(int*)self);
	}

	/// <summary>
	/// The sky is read from the slot at offset 8 of the world, and no reference is taken.
	/// </summary>
	internal static unsafe IVSky* GetWorldSky(VisWorld_cl* self)
	{
		return GetSkyPtr((jw*)((byte*)self + 8));
	}

	internal static unsafe IVObjectComponent** GetComponentArrayData(lq* self)
	{
		return (IVObjectComponent**)(*(int*)self);
	}

	/// <summary>
	/// Up to one component is kept inline at offset 24, while larger collections keep their data in
	/// the array at offset 12.
	/// </summary>
	internal static unsafe IVObjectComponent** GetComponents(VObjectComponentCollection* self)
	{
		// A count of 0 or 1 returns the inline address, so callers must use GetComponentCount to
		// tell whether the inline entry is valid.
		if (*(int*)((byte*)self + 8) <= 1)
		{
			return (IVObjectComponent**)((byte*)self + 24);
		}
		return GetComponentArrayData((lq*)((byte*)self + 12));
	}

	internal static unsafe IVRendererNode* GetRendererNode(jg* self)
	{
		return (IVRendererNode*)(*(int*)self);
	}

	internal static unsafe int GetComponentCount(VObjectComponentCollection* self)
	{
		return *(int*)((byte*)self + 8);
	}

	/// <summary>
	/// Releases through offset 64, the same counter SetRendererNodePointer references, and leaves
	/// the slot unchanged.
	/// </summary>
	internal static unsafe void ReleaseRendererNodePointer(jg* self)
	{
		if (*(int*)self != 0L)
		{
			boc((VRefCounter*)((byte*)(*(int*)self) + 64));
		}
	}

	internal static unsafe void SetMessageMask(VisMessage_cl* self, uint iMask)
	{
		*(int*)((byte*)self + 48) = (int)iMask;
	}

	internal static unsafe uint GetMessageMask(VisMessage_cl* self)
	{
		return (uint)(*(int*)((byte*)self + 48));
	}

	/// <summary>
	/// Render loops keep their counter at offset 0, so both the reference and the release use the
	/// pointer directly.
	/// </summary>
	internal static unsafe void SetRenderLoopPointer(je* self, IVisRenderLoop_cl* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			IVisRenderLoop_cl* ptr = (IVisRenderLoop_cl*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				boe((VRefCounter*)pPtr);
			}
			if (ptr != null)
			{
				boc((VRefCounter*)ptr);
			}
		}
	}

	internal static unsafe je* AssignRenderLoopPointer(je* self, IVisRenderLoop_cl* pPtr)
	{
		SetRenderLoopPointer(self, pPtr);
		return self;
	}

	/// <summary>
	/// Routes the assignment through the reference-holding slot at offset 24 of the helper.
	/// </summary>
	internal static unsafe void SetRenderLoop(VisRenderLoopHelper_cl* self, IVisRenderLoop_cl* pRenderLoop)
	{
		AssignRenderLoopPointer((je*)((byte*)self + 24), pRenderLoop);
	}

	/// <summary>
	/// True only when the byte at offset 78 equals 3.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsTextureType3(VTextureObject* self)
	{
		return ((byte*)self)[78] == 3;
	}

	/// <summary>
	/// Lights and entities both keep their object key at offset 100, and the name comes from cij.
	/// </summary>
	internal static unsafe sbyte* GetLightObjectKey(VisLightSource_cl* self)
	{
		return cij((VisObjectKey_cl*)((byte*)self + 100));
	}

	internal static unsafe sbyte* GetEntityObjectKey(VisBaseEntity_cl* self)
	{
		return cij((VisObjectKey_cl*)((byte*)self + 100));
	}

	internal static unsafe int GetMeshSurfaceCount(VBaseMesh* self)
	{
		return *(int*)((byte*)self + 112);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetMeshFlag(VBaseMesh* self)
	{
		return ((byte*)self)[87] != 0;
	}

	/// <summary>
	/// Returns 1 when the int at offset 4 is zero and 0 otherwise.
	/// </summary>
	internal static unsafe int HasNoBaseType(VType* self)
	{
		if (*(int*)((byte*)self + 4) == 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Both collection adders pass the item as an untyped pointer to dev on the shared
	/// render-collection base.
	/// </summary>
	internal static unsafe void AddEntityToCollection(VisEntityCollection_cl* self, VisBaseEntity_cl* pEntity)
	{
		dev((VisRenderCollection_cl*)self, (void*)pEntity);
	}

	internal static unsafe uint GetVisibilityFilterMask(VVisibilityData* self)
	{
		return (uint)(*(int*)((byte*)self + 28));
	}

	internal static unsafe void AddGeometryInstanceToCollection(VisStaticGeometryInstanceCollection_cl* self, VisStaticGeometryInstance_cl* pMeshInstance)
	{
		dev((VisRenderCollection_cl*)self, (void*)pMeshInstance);
	}

	/// <summary>
	/// The far limit lives at offset 40 and the near limit at offset 32. A limit that is not
	/// positive is ignored. With 40 set to 5 and 32 set to 100, fDistSqr 16 is clipped (under 25),
	/// 10000 is clipped (at or over 10000), and 400 is not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDistanceClipped(VVisibilityData* self, float fDistSqr)
	{
		// Distances are compared against squared limits, so callers pass a squared distance and
		// the square root is never taken.
		if (!(*(float*)((byte*)self + 40) > 0f) || !(fDistSqr < *(float*)((byte*)self + 40) * *(float*)((byte*)self + 40)))
		{
			if (!(*(float*)((byte*)self + 32) > 0f) || !(fDistSqr >= *(float*)((byte*)self + 32) * *(float*)((byte*)self + 32)))
			{
				return false;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// A filter with no bits in common with the mask at offset 28, or either of bits 1 and 2 set at
	/// offset 36, excludes the object before cda is asked.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsVisibilityExcluded(VVisibilityData* self, uint iFilterMask, hkvVec3* vCameraPos, float fLODScaleSqr)
	{
		if ((*(int*)((byte*)self + 28) & iFilterMask) == 0 || (*(int*)((byte*)self + 36) & 6) != 0)
		{
			return true;
		}
		return cda(self, vCameraPos, fLODScaleSqr);
	}

	internal static unsafe VisStaticGeometryType_e GetGeometryType(VisStaticGeometryInstance_cl* self)
	{
		return (VisStaticGeometryType_e)(*(int*)((byte*)self + 72));
	}

	/// <summary>
	/// Reads the float at offset 456 of the render context as is.
	/// </summary>
	internal static unsafe float GetRenderContextScale(VisRenderContext_cl* self)
	{
		return *(float*)((byte*)self + 456);
	}

	internal static unsafe VisSurface_cl* GetMeshSurfaces(VBaseMesh* self)
	{
		return (VisSurface_cl*)(*(int*)((byte*)self + 116));
	}

	internal static unsafe void DisposeSurfaceDataObject(VisSurface_cl.VisSurfaceDataObject_cl* self)
	{
		cih((IVisCallbackDataObject_cl*)self);
	}

	internal static unsafe sbyte* GetShaderParamName(VShaderParam* self)
	{
		return dey(*(int*)((byte*)self + 8));
	}

	internal static unsafe int GetHandleValue(ho* self)
	{
		return *(int*)self;
	}

	/// <summary>
	/// Unlocks through cdl when a resource is held but keeps the pointer, so each lock should be
	/// released once.
	/// </summary>
	internal static unsafe void ReleaseResourceLock(VResourceLock* self)
	{
		if (*(int*)self != 0L)
		{
			cdl((VManagedResource*)(*(int*)self));
		}
	}

	/// <summary>
	/// Increments the 16-bit counter at offset 26 before calling bue; the counter wraps past 65535.
	/// </summary>
	internal static unsafe void LockResource(VManagedResource* self)
	{
		*(short*)((byte*)self + 26) = (short)(*(ushort*)((byte*)self + 26) + 1);
		bue(self);
	}

	/// <summary>
	/// Stores the resource first and locks it only when it is non-null, so a lock built on null
	/// holds nothing.
	/// </summary>
	internal static unsafe VResourceLock* InitResourceLock(VResourceLock* self, VManagedResource* pRes)
	{
		*(int*)self = (int)pRes;
		if (*(int*)self != 0L)
		{
			LockResource((VManagedResource*)(*(int*)self));
		}
		return self;
	}

	internal static unsafe void TerminateString(VString* self)
	{
		*(sbyte*)cdp(self) = 0;
	}

	/// <summary>
	/// Writes a zero byte at the position cdp gives before handing back the buffer; a null buffer
	/// is returned without that write.
	/// </summary>
	internal static unsafe sbyte* GetStringChars(VString* self)
	{
		if (*(int*)self != 0L)
		{
			TerminateString(self);
		}
		return (sbyte*)(*(int*)self);
	}

	/// <summary>
	/// Constructs both corners with bqb, then sets the first to (x1, y1) and the one at offset 8 to
	/// (x2, y2).
	/// </summary>
	internal static unsafe VRectanglef* InitRectangle(VRectanglef* self, float x1, float y1, float x2, float y2)
	{
		bqb((hkvVec2*)self);
		bqb((hkvVec2*)((byte*)self + 8));
		cic((hkvVec2*)self, x1, y1);
		cic((hkvVec2*)((byte*)self + 8), x2, y2);
		return self;
	}

	internal static unsafe hkvVec2* SetVec2(hkvVec2* self, float _x, float _y)
	{
		*(float*)self = _x;
		*(float*)((byte*)self + 4) = _y;
		return self;
	}

	/// <summary>
	/// Multiplies by a fixed factor, so 1.5707964 becomes about 90.
	/// </summary>
	internal static float RadToDeg(float f)
	{
		return 57.295776f * f;
	}

	/// <summary>
	/// dfy fills the three outputs first and each is then converted in place, so the pointers must
	/// be writable and distinct.
	/// </summary>
	internal static unsafe void ToEulerDegrees(hkvMat3* m, float* out_fRotation1, float* out_fRotation2, float* out_fRotation3, hkvEulerMode.Enum EulerMode)
	{
		dfy(m, out_fRotation1, out_fRotation2, out_fRotation3, EulerMode);
		*out_fRotation1 = RadToDeg(*out_fRotation1);
		*out_fRotation2 = RadToDeg(*out_fRotation2);
		*out_fRotation3 = RadToDeg(*out_fRotation3);
	}

	/// <summary>
	/// Uses the ZYX order and returns roll, pitch and yaw in that order, all in degrees.
	/// </summary>
	internal static unsafe void GetRollPitchYaw(hkvMat3* self, float* out_fRoll, float* out_fPitch, float* out_fYaw)
	{
		cds(self);
		ToEulerDegrees(self, out_fRoll, out_fPitch, out_fYaw, hkvEulerMode.Enum.ZYX);
	}

	internal static unsafe long GetObjectValue(VisTypedEngineObject_cl* self)
	{
		return *(long*)((byte*)self + 16);
	}

	/// <summary>
	/// Zeroes the three ints at offsets 0, 4 and 8 and returns self.
	/// </summary>
	internal static unsafe VTriangle* InitTriangle(VTriangle* self)
	{
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)self = 0;
		return self;
	}

	internal static unsafe hkvPlane* InitPlane(hkvPlane* self, hkvInit_None init)
	{
		bqa((hkvVec3*)self);
		return self;
	}

	/// <summary>
	/// Constructs the embedded vectors, plane and 2D vector with the bbx tag and zeroes only the
	/// int at offset 0.
	/// </summary>
	internal static unsafe VisTraceLineInfo_t* InitTraceLineInfo(VisTraceLineInfo_t* self)
	{
		bqa((hkvVec3*)((byte*)self + 24), bbx);
		InitPlane((hkvPlane*)((byte*)self + 44), bbx);
		bqa((hkvVec3*)((byte*)self + 60), bbx);
		bqb((hkvVec2*)((byte*)self + 72), bbx);
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Writes nothing and returns self, so the components keep whatever the memory held.
	/// </summary>
	internal static unsafe hkvVec4* InitVec4(hkvVec4* self, hkvInit_None init)
	{
		return self;
	}

	internal static unsafe void SetVec4(hkvVec4* self, float _x, float _y, float _z, float _w)
	{
		*(float*)self = _x;
		*(float*)((byte*)self + 4) = _y;
		*(float*)((byte*)self + 8) = _z;
		*(float*)((byte*)self + 12) = _w;
	}

	/// <summary>
	/// Bytes are stored blue, green, red, alpha at offsets 0 to 3; each argument is cut to its low
	/// 8 bits.
	/// </summary>
	internal static unsafe void SetColor(VColorRef* self, uint red, uint green, uint blue, uint alpha)
	{
		*(sbyte*)((byte*)self + 2) = (sbyte)red;
		*(sbyte*)((byte*)self + 1) = (sbyte)green;
		*(sbyte*)self = (sbyte)blue;
		*(sbyte*)((byte*)self + 3) = (sbyte)alpha;
	}

	/// <summary>
	/// Sets every fog field to a fixed default, including three colors through bqc and the two
	/// bytes at 48 and 49 to 0 and 1.
	/// </summary>
	internal static unsafe VFogParameters* InitFogParameters(VFogParameters* self)
	{
		*(int*)self = 0;
		*(float*)((byte*)self + 4) = 0f;
		*(float*)((byte*)self + 8) = 32000f;
		bqc((VColorRef*)((byte*)self + 12), 100, 120, 140, byte.MaxValue);
		*(int*)((byte*)self + 16) = 0;
		*(float*)((byte*)self + 20) = 0.01f;
		bqc((VColorRef*)((byte*)self + 24), byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		bqc((VColorRef*)((byte*)self + 28), byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		*(float*)((byte*)self + 32) = 1000f;
		*(float*)((byte*)self + 36) = 0f;
		*(float*)((byte*)self + 40) = 0f;
		*(float*)((byte*)self + 44) = 10000f;
		((byte*)self)[48] = 0;
		((byte*)self)[49] = 1;
		*(float*)((byte*)self + 52) = -1f;
		return self;
	}

	/// <summary>
	/// Zeroes all four bytes with a single int write.
	/// </summary>
	internal static unsafe VColorRef* ClearColor(VColorRef* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe float GetTimeDelta(IVTimer* self)
	{
		return *(float*)((byte*)self + 60);
	}

	internal static unsafe int GetLightmapCount(VLightmapSceneInfo* self)
	{
		return *(int*)((byte*)self + 168);
	}

	internal static unsafe void DisposeLightmapInfoDataObject(VLightmapInfoDataObject_cl* self)
	{
		cih((IVisCallbackDataObject_cl*)self);
	}

	/// <summary>
	/// Takes the component-wise minimum through cgz.
	/// </summary>
	internal static unsafe void SetMin(hkvVec3* self, hkvVec3* lhs, hkvVec3* rhs)
	{
		cit(lhs);
		cit(rhs);
		// All six components are read before self is written, which keeps the two-argument
		// overload correct when self is also lhs.
		float lhsX = *(float*)lhs;
		float lhsY = *(float*)((byte*)lhs + 4);
		float lhsZ = *(float*)((byte*)lhs + 8);
		float rhsX = *(float*)rhs;
		float rhsY = *(float*)((byte*)rhs + 4);
		float rhsZ = *(float*)((byte*)rhs + 8);
		*(float*)self = cgz(lhsX, rhsX);
		*(float*)((byte*)self + 4) = cgz(lhsY, rhsY);
		*(float*)((byte*)self + 8) = cgz(lhsZ, rhsZ);
	}

	internal static unsafe void SetMin(hkvVec3* self, hkvVec3* rhs)
	{
		SetMin(self, self, rhs);
	}

	/// <summary>
	/// Returns t1 when the values are equal or when the comparison fails, so a NaN in t2 is ignored
	/// while a NaN in t1 is kept.
	/// </summary>
	internal static float Max(float t1, float t2)
	{
		float result;
		if (t1 < t2)
		{
			result = t2;
		}
		else
		{
			result = t1;
		}
		return result;
	}

	/// <summary>
	/// Component-wise maximum, reading every input before writing, just as SetMin does.
	/// </summary>
	internal static unsafe void SetMax(hkvVec3* self, hkvVec3* lhs, hkvVec3* rhs)
	{
		cit(lhs);
		cit(rhs);
		float lhsX = *(float*)lhs;
		float lhsY = *(float*)((byte*)lhs + 4);
		float lhsZ = *(float*)((byte*)lhs + 8);
		float rhsX = *(float*)rhs;
		float rhsY = *(float*)((byte*)rhs + 4);
		float rhsZ = *(float*)((byte*)rhs + 8);
		*(float*)self = Max(lhsX, rhsX);
		*(float*)((byte*)self + 4) = Max(lhsY, rhsY);
		*(float*)((byte*)self + 8) = Max(lhsZ, rhsZ);
	}

	internal static unsafe void SetMax(hkvVec3* self, hkvVec3* rhs)
	{
		SetMax(self, self, rhs);
	}

	/// <summary>
	/// Grows the box to cover rhs, taking the minimum over the min corners at offset 0 and the
	/// maximum over the max corners at offset 12.
	/// </summary>
	internal static unsafe void ExpandBox(hkvAlignedBBox* self, hkvAlignedBBox* rhs)
	{
		cey(self);
		cey(rhs);
		SetMin((hkvVec3*)self, (hkvVec3*)rhs);
		SetMax((hkvVec3*)((byte*)self + 12), (hkvVec3*)((byte*)rhs + 12));
	}

	/// <summary>
	/// Valid only when each min component is at most its max; any NaN makes the box invalid.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsBoxValid(hkvAlignedBBox* self)
	{
		cey(self);
		if (*(float*)self <= *(float*)((byte*)self + 12) && *(float*)((byte*)self + 4) <= *(float*)((byte*)self + 16) && *(float*)((byte*)self + 8) <= *(float*)((byte*)self + 20))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores the flag as the byte 1 or 0 at offset 32.
	/// </summary>
	internal static unsafe void SetFixStepEnabled(VFixStepSceneUpdateController* self, [MarshalAs(UnmanagedType.U1)] bool bEnabled)
	{
		*(sbyte*)((byte*)self + 32) = (sbyte)(bEnabled ? 1 : 0);
	}

	/// <summary>
	/// The controller's counter is at offset 12, and it is used for both the reference and the
	/// release.
	/// </summary>
	internal static unsafe void SetUpdateSceneControllerPointer(ka* self, IVisUpdateSceneController_cl* pPtr)
	{
		if ((nint)(nint)(*(int*)self) != (nint)pPtr)
		{
			IVisUpdateSceneController_cl* ptr = (IVisUpdateSceneController_cl*)(*(int*)self);
			*(int*)self = (int)pPtr;
			if (pPtr != null)
			{
				boe((VRefCounter*)((byte*)pPtr + 12));
			}
			if (ptr != null)
			{
				boc((VRefCounter*)((byte*)ptr + 12));
			}
		}
	}

	internal static unsafe ka* AssignUpdateSceneControllerPointer(ka* self, IVisUpdateSceneController_cl* pPtr)
	{
		SetUpdateSceneControllerPointer(self, pPtr);
		return self;
	}

	/// <summary>
	/// The controller slot sits at offset 192 of the app, next to the physics module pointer at
	/// offset 184.
	/// </summary>
	internal static unsafe void SetUpdateSceneController(IVisApp_cl* self, IVisUpdateSceneController_cl* pController)
	{
		AssignUpdateSceneControllerPointer((ka*)((byte*)self + 192), pController);
	}

	internal static unsafe IVisPhysicsModule_cl* GetPhysicsModulePtr(jz* self)
	{
		return (IVisPhysicsModule_cl*)(*(int*)self);
	}

	internal static unsafe IVisPhysicsModule_cl* GetPhysicsModule(IVisApp_cl* self)
	{
		return GetPhysicsModulePtr((jz*)((byte*)self + 184));
	}

	internal static unsafe void DisposeZoneRepositionDataObject(VisZoneRepositionDataObject_cl* self)
	{
		cih((IVisCallbackDataObject_cl*)self);
	}

	internal static unsafe hkvVec3d* InitVec3d(hkvVec3d* self)
	{
		return self;
	}

	/// <summary>
	/// Returns the address of the struct embedded at offset 80 rather than reading a stored
	/// pointer.
	/// </summary>
	internal static unsafe VisZoneRepositionInfo_t* GetZoneRepositionInfo(IVisSceneManager_cl* self)
	{
		return (VisZoneRepositionInfo_t*)((byte*)self + 80);
	}

	/// <summary>
	/// Byte 0 of rgba goes to red, byte 1 to green, byte 2 to blue and byte 3 to alpha; 0x11223344
	/// gives red 0x44, green 0x33, blue 0x22 and alpha 0x11.
	/// </summary>
	internal static unsafe void SetColor(VColorRef* self, uint rgba)
	{
		*(sbyte*)((byte*)self + 2) = (sbyte)(rgba & 0xFF);
		*(sbyte*)((byte*)self + 1) = (sbyte)((rgba >> 8) & 0xFF);
		*(sbyte*)self = (sbyte)((rgba >> 16) & 0xFF);
		*(sbyte*)((byte*)self + 3) = (sbyte)((rgba >> 24) & 0xFF);
	}

	/// <summary>
	/// Passes and the pass count both come from the hg at offset 20 of the technique.
	/// </summary>
	internal static unsafe VCompiledShaderPass* GetShaderPass(VCompiledTechnique* self, int iIndex)
	{
		return chj((hg*)((byte*)self + 20), iIndex);
	}

	internal static unsafe VShaderPassResource* GetShaderPassResource(hf* self)
	{
		return (VShaderPassResource*)(*(int*)self);
	}

	internal static unsafe uint GetShaderPassCount(VCompiledTechnique* self)
	{
		return (uint)chq((hg*)((byte*)self + 20));
	}

	internal static unsafe VShaderEffectResource* GetShaderEffectResource(hh* self)
	{
		return (VShaderEffectResource*)(*(int*)self);
	}

	/// <summary>
	/// Reads a signed 16-bit value at offset 52 and sign-extends it.
	/// </summary>
	internal static unsafe int GetSurfaceTextureValue(VisSurfaceTextures_cl* self)
	{
		return *(short*)((byte*)self + 52);
	}

	/// <summary>
	/// Returns null when cfu finds no texture in the slot at offset 28 (offset 24 for the first
	/// name); otherwise the name comes from buf.
	/// </summary>
	internal static unsafe sbyte* GetSecondTextureName(VisSurfaceTextures_cl* self)
	{
		if (cfu((gv*)((byte*)self + 28)) != null)
		{
			return buf((VManagedResource*)cfv((gv*)((byte*)self + 28)));
		}
		return null;
	}

	internal static unsafe sbyte* GetFirstTextureName(VisSurfaceTextures_cl* self)
	{
		if (cfu((gv*)((byte*)self + 24)) != null)
		{
			return buf((VManagedResource*)cfv((gv*)((byte*)self + 24)));
		}
		return null;
	}
}
