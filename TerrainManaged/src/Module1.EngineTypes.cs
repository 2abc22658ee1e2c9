/*
 * Wraps engine value types and handles held as raw pointers, reading and writing their fields at
 * fixed byte offsets, and delegates growth, release and checks to helpers such as VBaseAlloc,
 * GrowBuffer, ReleaseManagedResource and CheckVec3. Smart-pointer fields hold a 4-byte address:
 * assigning one takes a reference on the new object before dropping the old one, and releasing one
 * leaves the stored address in place. Vector, box and matrix helpers treat hkvVec3 as three
 * consecutive floats and hkvAlignedBBox as a min corner at offset 0 followed by a max corner at
 * offset 12. Texture atlases cross into managed code through GCHandles whose address is stored as
 * an int and must be freed with FreeGcHandle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Atomic decrement that returns the value after decrementing, so a result of 0 means this call
    /// took the counter from 1 to 0.
    /// </summary>
    internal static unsafe int Decrement(int* i32)
    {
        int result = System.Threading.Interlocked.Decrement(ref *i32);
        return result;
    }

    /// <summary>
    /// Registers the handler on the callback and returns the same pointer so calls can be chained;
    /// DetachCallbackHandler is its reverse.
    /// </summary>
    internal static unsafe VCallback* InitCallback(VCallback* self, IVisCallbackHandler_cl* pHandler) { RegisterCallback(self, pHandler); VCallback* result = self; return result; }
    internal static unsafe VCallback* DetachCallbackHandler(VCallback* self, IVisCallbackHandler_cl* pHandler) { UnregisterCallback(self, pHandler); VCallback* result = self; return result; }

    /// <summary>
    /// All three rhs components are copied to locals and all result components are computed before
    /// SetVec3 writes, so result may point to self or rhs. Example: (1,0,0)×(0,1,0) gives z = 1·1 −
    /// 0·0 = 1, y = 0·0 − 1·0 = 0, x = 0·0 − 0·1 = 0, that is (0,0,1).
    /// </summary>
    internal static unsafe hkvVec3* CrossProduct(hkvVec3* self, hkvVec3* result, hkvVec3* rhs) { CheckVec3(self); CheckVec3(rhs); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); float z = *(float*)self * rhsY - *(float*)((nint)self + 4) * rhsX; float y = *(float*)((nint)self + 8) * rhsX - *(float*)self * rhsZ; float x = *(float*)((nint)self + 4) * rhsZ - *(float*)((nint)self + 8) * rhsY; SetVec3(result, x, y, z); hkvVec3* returned = result; return returned; }

    internal static unsafe float DotProduct(hkvVec3* self, hkvVec3* rhs) { CheckVec3(self); CheckVec3(rhs); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); float dot = *(float*)self * rhsX + *(float*)((nint)self + 4) * rhsY + *(float*)((nint)self + 8) * rhsZ; return dot; }

    /// <summary>
    /// Only the first 12 bytes of the plane, read as a vector, are filled through RandomizeVec3;
    /// the remaining fields are left as they were.
    /// </summary>
    internal static unsafe hkvPlane* InitUninitializedPlane(hkvPlane* self, hkvInit_None init) { RandomizeVec3((hkvVec3*)self); return self; }

    /// <summary>
    /// Empties the list by resizing it to zero entries through ResizePointerList.
    /// </summary>
    internal static unsafe void ClearList(VPList* self) { ResizePointerList(self, 0); }

    internal static unsafe void ClearPointerList(ResettableList* self) { ClearList((VPList*)self); }
    internal static unsafe void ClearFkList(TypedResettableList* self) { DisposeList((ResettableList*)self); }

    /// <summary>
    /// The entry count is the int stored 16 bytes into the list.
    /// </summary>
    internal static unsafe int GetListCount(VPList* self) { int count = *(int*)((nint)self + 16); return count; }

    internal static unsafe int GetPointerListCount(ResettableList* self) { int count = GetListCount((VPList*)self); return count; }

    internal static unsafe void AddListItem(ResettableList* self, ListItem* ptr) { AddPointerToList((VPList*)self, (void*)ptr); }

    internal static unsafe ListItem** GetListItemRef(ResettableList* self, int i) { ListItem** item = (ListItem**)GetListEntryRef((VPList*)self, i); return item; }

    internal static unsafe void* AllocateMemory(uint iSize) { void* memory = VBaseAlloc(iSize); return memory; }

    /// <summary>
    /// Floats sit at index·4 bytes, so the 1.0 entries at offsets 0, 20, 40 and 60 are indices 0,
    /// 5, 10 and 15, the diagonal of a 4×4 matrix; the other twelve are zeroed.
    /// </summary>
    internal static unsafe void SetIdentityMatrix(hkvMat4* self) { *(float*)self = 1.0f; *(float*)((nint)self + 16) = 0.0f; *(float*)((nint)self + 32) = 0.0f; *(float*)((nint)self + 48) = 0.0f; *(float*)((nint)self + 4) = 0.0f; *(float*)((nint)self + 20) = 1.0f; *(float*)((nint)self + 36) = 0.0f; *(float*)((nint)self + 52) = 0.0f; *(float*)((nint)self + 8) = 0.0f; *(float*)((nint)self + 24) = 0.0f; *(float*)((nint)self + 40) = 1.0f; *(float*)((nint)self + 56) = 0.0f; *(float*)((nint)self + 12) = 0.0f; *(float*)((nint)self + 28) = 0.0f; *(float*)((nint)self + 44) = 0.0f; *(float*)((nint)self + 60) = 1.0f; }

    /// <summary>
    /// GetFillValue is called once and that single value is written to all 16 floats.
    /// </summary>
    internal static unsafe hkvMat4* FillMatrixRandom(hkvMat4* self) { float value = GetFillValue(); for (int index = 0; index < 16; index++) { *(float*)((nint)self + index * 4) = value; } return self; }

    /// <summary>
    /// The first int of the buffer is its data address; it is zero when the buffer holds no
    /// storage.
    /// </summary>
    internal static unsafe sbyte* GetBufferData(ByteBuffer* self) { sbyte* data = (sbyte*)*(int*)self; return data; }

    /// <summary>
    /// Capacity lives at offset 8 and is compared unsigned; GrowBuffer runs only when minSize is
    /// strictly larger, so a request equal to the capacity does nothing.
    /// </summary>
    internal static unsafe void EnsureBufferCapacity(ByteBuffer* self, uint minSize) { if (minSize > (uint)(*(int*)((nint)self + 8))) { GrowBuffer(self, minSize); } }

    internal static unsafe sbyte* GetStringData(VString* self) { sbyte* text = GetStringChars(self); return text; }

    /// <summary>
    /// Zeros the stored address without releasing it, so use it only on fresh storage or storage
    /// whose reference has already been dropped.
    /// </summary>
    internal static unsafe TexturePtr* ResetObjectRef(TexturePtr* self) { *(int*)self = 0; return self; }

    /// <summary>
    /// Releases the held texture when the address is non-zero, but leaves the field pointing at it;
    /// clear or reassign it before it is read again.
    /// </summary>
    internal static unsafe void ReleaseObjectRef(TexturePtr* self) { if (*(int*)self != 0) { ReleaseManagedResource((VManagedResource*)*(int*)self); } }

    internal static unsafe VTextureObject* GetTextureObject(TexturePtr* self) { VTextureObject* texture = (VTextureObject*)*(int*)self; return texture; }

    internal static unsafe void* AllocateBlock(uint iSize) { void* memory = VBaseAlloc(iSize); return memory; }

    /// <summary>
    /// Loaded means bit value 8 is set in the resource's flag word (see TestResourceFlags).
    /// </summary>
    internal static unsafe int IsResourceLoaded(VManagedResource* self) { int loaded = TestResourceFlags(self, 8); return loaded; }

    internal static unsafe void* AllocateSized(uint _Size) { void* memory = VBaseAlloc(_Size); return memory; }

    /// <summary>
    /// True when min ≤ max on every axis (min at offsets 0 to 8, max at 12 to 20); a box from
    /// ResetBoundingBox fails, and any NaN component fails because comparisons with NaN are false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBoxValid(hkvAlignedBBox* self)
    {
        CheckBox(self);
        int valid = *(float*)self <= *(float*)((nint)self + 12) && *(float*)((nint)self + 4) <= *(float*)((nint)self + 16) && *(float*)((nint)self + 8) <= *(float*)((nint)self + 20) ? 1 : 0;
        bool result = valid != 0;
        return result;
    }

    /// <summary>
    /// Reads the 16-bit flag word at offset 24 and returns 1 only if every bit of iMask is set.
    /// Example: flags 0x0009 with mask 8 gives 9 &amp; 8 = 8, so 1; mask 0 always gives 1.
    /// </summary>
    internal static unsafe int TestResourceFlags(VManagedResource* self, int iMask) { int matches = (*(ushort*)((nint)self + 24) & iMask) == iMask ? 1 : 0; int result = matches; return result; }

    internal static unsafe int IsResourceEnabled(VManagedResource* self) { int enabled = TestResourceFlags(self, 1); return enabled; }

    /// <summary>
    /// In memory the bytes are ordered blue, green, red, alpha (offsets 0 to 3), so the parameter
    /// order differs from the storage order.
    /// </summary>
    internal static unsafe VColorRef* SetColorRgba(VColorRef* self, byte red, byte green, byte blue, byte alpha) { *(byte*)((nint)self + 2) = red; *(byte*)((nint)self + 1) = green; *(byte*)self = blue; *(byte*)((nint)self + 3) = alpha; return self; }

    internal static unsafe void FreeMemory(void* ptr) { VBaseDealloc(ptr); }

    internal static unsafe void FreeMemoryBlock(void* ptr) { VBaseDealloc(ptr); }

    /// <summary>
    /// Returns t2 when the values are equal.
    /// </summary>
    internal static int MinOfInts(int t1, int t2) { int smaller; if (t1 < t2) { smaller = t1; } else { smaller = t2; } int result = smaller; return result; }

    internal static int MinOfIntsChecked(int t1, int t2) { int result = MinOfInts(t1, t2); return result; }

    internal static unsafe VManagedResource* GetResourceAt(VResourceManager* self, int iIndex) { VManagedResource* resource = (VManagedResource*)*(int*)GetResourceListEntry((VResourceList*)((nint)self + 12), iIndex); return resource; }

    internal static unsafe hkvVec4* SetVector4(hkvVec4* self, float _x, float _y, float _z, float _w) { *(float*)self = _x; *(float*)((nint)self + 4) = _y; *(float*)((nint)self + 8) = _z; *(float*)((nint)self + 12) = _w; return self; }

    /// <summary>
    /// Returns t2 whenever t1 &lt; t2 is false, which includes ties and any NaN operand.
    /// </summary>
    internal static float MinFloat(float t1, float t2) { float smaller; if (t1 < t2) { smaller = t1; } else { smaller = t2; } float result = smaller; return result; }

    /// <summary>
    /// Returns t1 whenever t1 &lt; t2 is false, so with a NaN operand the result is t1.
    /// </summary>
    internal static float MaxFloat(float t1, float t2) { float larger; if (t1 < t2) { larger = t2; } else { larger = t1; } float result = larger; return result; }

    /// <summary>
    /// True only if all three components pass IsFloatFinite; the &amp;&amp; chain stops at the
    /// first one that fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVec3Finite(hkvVec3* self) { int finite = IsFloatFinite(*(float*)self) && IsFloatFinite(*(float*)((nint)self + 4)) && IsFloatFinite(*(float*)((nint)self + 8)) ? 1 : 0; bool result = finite != 0; return result; }

    internal static unsafe void ScaleVec3(hkvVec3* self, float factor) { CheckVec3(self); *(float*)self *= factor; *(float*)((nint)self + 4) *= factor; *(float*)((nint)self + 8) *= factor; }

    /// <summary>
    /// Math.Sqrt of 0 makes this +infinity, and a negative input gives NaN.
    /// </summary>
    internal static float InverseSqrt(float value) { float result = 1 / SquareRoot(value); return result; }

    internal static unsafe float GetInverseLength(hkvVec3* self) { float result = InverseSqrt(GetSquaredLength(self)); return result; }

    /// <summary>
    /// Has no zero or finiteness check, so a zero vector is scaled by 1/0; TryNormalizeVec3 guards
    /// against that.
    /// </summary>
    internal static unsafe void NormalizeVec3(hkvVec3* self) { ScaleVec3(self, GetInverseLength(self)); }

    internal static unsafe hkvResult* SetResultCode(hkvResult* result, hkvResultEnum code) { *(int*)result = (int)code; return result; }

    /// <summary>
    /// Writes HKV_FAILURE and leaves the vector untouched when it is within fEpsilon of zero or has
    /// a non-finite component; otherwise it normalizes. Example: (3,0,4) has squared length 25,
    /// inverse length 0.2, and becomes (0.6,0,0.8).
    /// </summary>
    internal static unsafe hkvResult* TryNormalizeVec3(hkvVec3* self, hkvResult* result, float fEpsilon)
    {
        hkvResult* returned;
        // The zero test runs first, and || skips the finiteness check once it succeeds.
        if (IsVec3Zero(self, fEpsilon) || !IsVec3Finite(self))
        {
            SetResultCode(result, hkvResultEnum.HKV_FAILURE);
            returned = result;
            return returned;
        }
        NormalizeVec3(self);
        SetResultCode(result, hkvResultEnum.HKV_SUCCESS);
        returned = result;
        return returned;
    }

    /// <summary>
    /// Computed in double, then narrowed back to float.
    /// </summary>
    internal static float SquareRoot(float _X) { float result = (float)System.Math.Sqrt((double)_X); return result; }

    internal static unsafe float GetSquaredLength(hkvVec3* self) { CheckVec3(self); float length = (*(float*)self) * (*(float*)self) + (*(float*)((nint)self + 4)) * (*(float*)((nint)self + 4)) + (*(float*)((nint)self + 8)) * (*(float*)((nint)self + 8)); return length; }

    internal static unsafe void FreeRawMemory(void* memory) { VBaseDealloc(memory); }

    internal static unsafe void delete(void* ptr) { VBaseDealloc(ptr); }

    /// <summary>
    /// The address is saved before being overwritten, the new texture gains a reference before the
    /// old one is released, and assigning the pointer already held does nothing, so no object's
    /// count drops while this reference still needs it.
    /// </summary>
    internal static unsafe void AssignTextureRef(TexturePtr* self, VTextureObject* pPtr)
    {
        if (*(int*)self != (int)pPtr)
        {
            VTextureObject* previous = (VTextureObject*)*(int*)self;
            *(int*)self = (int)pPtr;
            // Null is allowed and simply clears the reference.
            if (pPtr != null) { AddRef((VRefCounter*)pPtr); }
            if (previous != null) { ReleaseManagedResource((VManagedResource*)previous); }
        }
    }

    /// <summary>
    /// Same as AssignTextureRef, but returns the smart pointer so calls can be chained.
    /// </summary>
    internal static unsafe TexturePtr* SetTextureRef(TexturePtr* self, VTextureObject* pPtr) { AssignTextureRef(self, pPtr); TexturePtr* result = self; return result; }

    /// <summary>
    /// Copies all four colour bytes as a single int.
    /// </summary>
    internal static unsafe VColorRef* CopyColorRef(VColorRef* self, VColorRef* other) { *(int*)self = *(int*)other; VColorRef* result = self; return result; }

    /// <summary>
    /// Leaves the components as they are; the argument only selects the no-initialisation form.
    /// </summary>
    internal static unsafe hkvVec2* InitUninitializedVec2(hkvVec2* self, hkvInit_None init) { return self; }

    internal static unsafe hkvVec3* InitUninitializedVec3(hkvVec3* self, hkvInit_None init) { return self; }

    internal static unsafe void SubtractVec3(hkvVec3* self, hkvVec3* rhs) { CheckVec3(self); CheckVec3(rhs); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); *(float*)self -= rhsX; *(float*)((nint)self + 4) -= rhsY; *(float*)((nint)self + 8) -= rhsZ; }

    /// <summary>
    /// Both corners are overwritten with fill values before AssignBoxMinMax stores the given min
    /// and max.
    /// </summary>
    internal static unsafe hkvAlignedBBox* SetBoxMinMax(hkvAlignedBBox* self, hkvVec3* vMin, hkvVec3* vMax) { RandomizeVec3((hkvVec3*)self); RandomizeVec3((hkvVec3*)((nint)self + 12)); AssignBoxMinMax(self, vMin, vMax); return self; }

    internal static unsafe sbyte* GetStringText(VString* self) { sbyte* text = GetStringChars(self); return text; }

    internal static unsafe void AddVec3(hkvVec3* self, hkvVec3* rhs) { CheckVec3(self); CheckVec3(rhs); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); *(float*)self += rhsX; *(float*)((nint)self + 4) += rhsY; *(float*)((nint)self + 8) += rhsZ; }

    internal static unsafe hkvVec3* SetVec3(hkvVec3* self, float _x, float _y, float _z) { *(float*)self = _x; *(float*)((nint)self + 4) = _y; *(float*)((nint)self + 8) = _z; return self; }

    internal static unsafe void AssignVec3(hkvVec3* self, float _x, float _y, float _z) { *(float*)self = _x; *(float*)((nint)self + 4) = _y; *(float*)((nint)self + 8) = _z; }

    internal static unsafe void SetVec22(hkvVec2* self, float _x, float _y) { *(float*)self = _x; *(float*)((nint)self + 4) = _y; }

    /// <summary>
    /// Each component gets its own GetFillValue call.
    /// </summary>
    internal static unsafe hkvVec3* RandomizeVec3(hkvVec3* self)
    {
        *(float*)self = GetFillValue();
        *(float*)((nint)self + 4) = GetFillValue();
        *(float*)((nint)self + 8) = GetFillValue();
        return self;
    }

    internal static unsafe hkvVec2* RandomizeVec2(hkvVec2* self) { *(float*)self = GetFillValue(); *(float*)((nint)self + 4) = GetFillValue(); return self; }

    /// <summary>
    /// Zeros the first int of the string without freeing anything it referred to.
    /// </summary>
    internal static unsafe VString* ClearString(VString* self) { *(int*)self = 0; return self; }

    /// <summary>
    /// Copies every field from the pivot vertex, then overrides the corner pair at offset 24 and
    /// the UV pair at offset 16; the copy must come first or it would undo the overrides.
    /// </summary>
    internal static unsafe void SetBillboardVertex(VBillboardStaticMesh.VBillboardVertex_t* self, VBillboardStaticMesh.VBillboardVertex_t* pivot, float cornerX, float cornerY, float u, float v) { CopyBillboardVertex(self, pivot); SetVec22((hkvVec2*)((nint)self + 24), cornerX, cornerY); SetVec22((hkvVec2*)((nint)self + 16), u, v); }

    internal static unsafe VisSurface_cl* GetBillboardSurface(VBillboardStaticMesh* self) { VisSurface_cl* surface = GetMeshSurface((VBaseMesh*)self, 0); return surface; }

    /// <summary>
    /// Sets the texture slot at offset 32 of surface 0 of the instance's static mesh, using the
    /// reference-counted assignment of SetTextureRef.
    /// </summary>
    internal static unsafe void SetBillboardTexture(VBillboardGroupInstance* self, VTextureObject* pTex) { VBillboardStaticMesh* mesh = (VBillboardStaticMesh*)GetInstanceStaticMesh((VisStaticMeshInstance_cl*)self); SetTextureRef((TexturePtr*)((nint)GetBillboardSurface(mesh) + 32), pTex); }

    internal static unsafe int GetDecorationModelKey(IVTerrainDecorationModel* self) { int key = *(int*)((nint)self + 84); return key; }

    internal static unsafe float GetDecorationScale(VTerrainDecorationInstance* self) { float scale = *(float*)((nint)self + 48); return scale; }

    internal static unsafe void CreateBillboardDecorationModel(VTerrainDecorationBillboardMeshFactory* self) { InitModelFactory((IVTerrainDecorationModelFactory*)self); }

    /// <summary>
    /// Always reports the billboard model type, whatever the instance's state.
    /// </summary>
    internal static unsafe IVTerrainDecorationModel.ModelType_e GetModelType(VTerrainDecorationBillboardMesh* self) { IVTerrainDecorationModel.ModelType_e type = IVTerrainDecorationModel.ModelType_e.MODELTYPE_BILLBOARD; return type; }

    /// <summary>
    /// Has no body; calling it changes nothing.
    /// </summary>
    internal static unsafe void OnResourceSnapshot(VTerrainDecorationBillboardMesh* self, VResourceSnapshot* snapshot) { }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanMergeInstances(VTerrainDecorationBillboardMesh* self) { bool canMerge = false; return canMerge; }

    internal static unsafe float GetFadeDistance(VTerrainDecorationBillboardMesh* self) { float distance = 0.0f; return distance; }

    /// <summary>
    /// Releases the model through ReleaseDecorationModel first, then clears bit value 4 of the int
    /// at offset 144 and keeps every other bit.
    /// </summary>
    internal static unsafe void ClearBillboardFlagBit(VTerrainDecorationBillboardMesh* self)
    {
        ReleaseDecorationModel((IVTerrainDecorationModel*)self);
        *(int*)((nint)self + 144) = (*(int*)((nint)self + 144)) & ~4;
    }

    /// <summary>
    /// Has no body, so billboard instances passed here are not drawn by this method.
    /// </summary>
    internal static unsafe void RenderDecorationInstances(VTerrainDecorationBillboardMesh* self, VTerrainVisibilityCollectorComponent* pInfoComp, VTerrainDecorationInstance** pInstList, int iCount, hkvVec3* vTranslate, IVTerrainDecorationModel.RenderMode_e eRenderMode) { }

    internal static unsafe void ReleaseObjectHandle(MeshPtr* self) { if (*(int*)self != 0) { ReleaseManagedResource((VManagedResource*)*(int*)self); } }

    /// <summary>
    /// Allocates a GCHandle with no target and stores its address as an int in the atlas handle;
    /// SetGcHandleTarget can set the target later, and FreeGcHandle must eventually free it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe AtlasHandle* AllocGcHandle(AtlasHandle* self) { IntPtr handle = (IntPtr)GCHandle.Alloc(null); *(int*)self = (int)handle.ToPointer(); return self; }

    /// <summary>
    /// The handle keeps the atlas reachable by the garbage collector until FreeGcHandle frees it.
    /// </summary>
    internal static unsafe AtlasHandle* AllocGcHandleForAtlas(AtlasHandle* self, CSharpFramework.View.TextureAtlas t) { IntPtr handle = (IntPtr)GCHandle.Alloc(t); *(int*)self = (int)handle.ToPointer(); return self; }

    /// <summary>
    /// Frees the GCHandle and zeros the stored address; the handle must not be resolved or
    /// retargeted after this.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(AtlasHandle* self) { IntPtr pointer = new IntPtr(*(int*)self); GCHandle handle = (GCHandle)pointer; handle.Free(); *(int*)self = 0; }

    /// <summary>
    /// Changes the target of an existing handle in place, so the stored address stays the same and
    /// self must already hold a live handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe AtlasHandle* SetGcHandleTarget(AtlasHandle* self, CSharpFramework.View.TextureAtlas t) { AtlasHandle* result; IntPtr pointer = new IntPtr(*(int*)self); GCHandle handle = (GCHandle)pointer; handle.Target = t; result = self; return result; }

    /// <summary>
    /// Copies only the target: self's handle comes to point at the same atlas as r's, and the two
    /// handles are still freed separately.
    /// </summary>
    internal static unsafe AtlasHandle* SetGcHandleTargetFromHandle(AtlasHandle* self, AtlasHandle* r) { CSharpFramework.View.TextureAtlas atlas = null; atlas = GetAtlasFromHandle(r); AtlasHandle* result; IntPtr pointer = new IntPtr(*(int*)self); GCHandle handle = (GCHandle)pointer; handle.Target = atlas; result = self; return result; }

    /// <summary>
    /// Returns the handle's target cast to TextureAtlas; it is null for a handle allocated by
    /// AllocGcHandle and not yet given a target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CSharpFramework.View.TextureAtlas GetAtlasFromHandle(AtlasHandle* self) { CSharpFramework.View.TextureAtlas atlas; IntPtr pointer = new IntPtr(*(int*)self); GCHandle handle = (GCHandle)pointer; atlas = (CSharpFramework.View.TextureAtlas)handle.Target; return atlas; }

    [SecuritySafeCritical]
    internal static unsafe CSharpFramework.View.TextureAtlas ResolveAtlasHandle(AtlasHandle* self) { CSharpFramework.View.TextureAtlas atlas; IntPtr pointer = new IntPtr(*(int*)self); GCHandle handle = (GCHandle)pointer; atlas = (CSharpFramework.View.TextureAtlas)handle.Target; return atlas; }

    /// <summary>
    /// When index reaches the size stored at offset 8, the array is resized first using
    /// GetGrownCapacity(size, index + 1); the element address is then base + index·4, with each
    /// entry a 4-byte pointer.
    /// </summary>
    internal static unsafe VisTypedEngineObject_cl** GetElementRef(EngineObjectArray* self, uint index) { if (index >= (uint)(*(int*)((nint)self + 8))) ResizeElementArray(self, GetGrownCapacity((uint)(*(int*)((nint)self + 8)), index + 1u)); VisTypedEngineObject_cl** element = (VisTypedEngineObject_cl**)(*(int*)self + (int)(index * 4u)); return element; }

    /// <summary>
    /// Returns CompareIntegers' result for the two sizes, reinterpreted as unsigned.
    /// </summary>
    internal static uint GetGrownCapacity(uint iCurrentSize, uint iRequiredSize) { uint capacity = (uint)CompareIntegers((int)iCurrentSize, (int)iRequiredSize); return capacity; }

    internal static unsafe VisTypedEngineObject_cl** GetElementsPointer(EngineObjectArray* self) { VisTypedEngineObject_cl** elements = (VisTypedEngineObject_cl**)*(int*)self; return elements; }

    internal static unsafe int GetTextureMipCount(VTextureObject* self) { int count = *(short*)((nint)self + 74); return count; }

    internal static unsafe VTextureObject* GetTextureRef(TexturePtr* self) { VTextureObject* texture = (VTextureObject*)*(int*)self; return texture; }

    internal static unsafe int GetTextureFormatCode(VTextureObject* self) { int format = *(short*)((nint)self + 72); return format; }

    /// <summary>
    /// Fills both corners per component, then overwrites each corner with a single GetFillValue
    /// result, so each corner ends with three equal components.
    /// </summary>
    internal static unsafe hkvAlignedBBox* RandomizeBox(hkvAlignedBBox* self)
    {
        RandomizeVec3((hkvVec3*)self);
        RandomizeVec3((hkvVec3*)((nint)self + 12));
        SetVec3Uniform((hkvVec3*)self, GetFillValue());
        SetVec3Uniform((hkvVec3*)((nint)self + 12), GetFillValue());
        return self;
    }

    /// <summary>
    /// Enlarges self to enclose rhs by taking the component-wise min of the min corners and max of
    /// the max corners. Example: a box from ResetBoundingBox extended by (1,2,3)–(4,5,6) becomes
    /// exactly that box, since min(3.4e38, 1) = 1 and max(−3.4e38, 4) = 4.
    /// </summary>
    internal static unsafe void ExtendBox(hkvAlignedBBox* self, hkvAlignedBBox* rhs) { CheckBox(self); CheckBox(rhs); MinVec3InPlace((hkvVec3*)self, (hkvVec3*)rhs); MaxVec3InPlace((hkvVec3*)((nint)self + 12), (hkvVec3*)((nint)rhs + 12)); }

    internal static unsafe void SetVec3Uniform(hkvVec3* self, float xyz) { *(float*)self = xyz; *(float*)((nint)self + 4) = xyz; *(float*)((nint)self + 8) = xyz; }

    /// <summary>
    /// Sets min to +float.MaxValue and max to −float.MaxValue, an inverted box that IsBoxValid
    /// rejects and that the first ExtendBox replaces with the added box.
    /// </summary>
    internal static unsafe void ResetBoundingBox(hkvAlignedBBox* self) { SetVec3Uniform((hkvVec3*)self, 3.40282347e+38f); SetVec3Uniform((hkvVec3*)((nint)self + 12), -3.40282347e+38f); }

    /// <summary>
    /// Every input component is read into a local before self is written, so self may be lhs or
    /// rhs; MinVec3InPlace relies on this.
    /// </summary>
    internal static unsafe void MinVec3(hkvVec3* self, hkvVec3* lhs, hkvVec3* rhs)
    {
        CheckVec3(lhs); CheckVec3(rhs); float lhsX = *(float*)lhs; float lhsY = *(float*)((nint)lhs + 4); float lhsZ = *(float*)((nint)lhs + 8); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); *(float*)self = MinFloat(lhsX, rhsX); *(float*)((nint)self + 4) = MinFloat(lhsY, rhsY); *(float*)((nint)self + 8) = MinFloat(lhsZ, rhsZ);
    }

    /// <summary>
    /// Passing self as both target and lhs works because MinVec3 reads its inputs before writing.
    /// </summary>
    internal static unsafe void MinVec3InPlace(hkvVec3* self, hkvVec3* rhs) { MinVec3(self, self, rhs); }

    internal static unsafe void MaxVec3(hkvVec3* self, hkvVec3* lhs, hkvVec3* rhs)
    {
        CheckVec3(lhs); CheckVec3(rhs); float lhsX = *(float*)lhs; float lhsY = *(float*)((nint)lhs + 4); float lhsZ = *(float*)((nint)lhs + 8); float rhsX = *(float*)rhs; float rhsY = *(float*)((nint)rhs + 4); float rhsZ = *(float*)((nint)rhs + 8); *(float*)self = MaxFloat(lhsX, rhsX); *(float*)((nint)self + 4) = MaxFloat(lhsY, rhsY); *(float*)((nint)self + 8) = MaxFloat(lhsZ, rhsZ);
    }

    internal static unsafe void MaxVec3InPlace(hkvVec3* self, hkvVec3* rhs) { MaxVec3(self, self, rhs); }

    internal static unsafe VisMeshBuffer_cl* GetMeshBufferPtr(MeshBufferPtr* self) { VisMeshBuffer_cl* buffer = (VisMeshBuffer_cl*)*(int*)self; return buffer; }

    internal static unsafe VisMeshBuffer_cl* GetBaseMeshBuffer(VBaseMesh* self) { VisMeshBuffer_cl* buffer = GetMeshBufferPtr((MeshBufferPtr*)((nint)self + 76)); return buffer; }

    internal static unsafe VisStaticMesh_cl* GetStaticMeshPtr(StaticMeshPtr* self) { VisStaticMesh_cl* mesh = (VisStaticMesh_cl*)*(int*)self; return mesh; }

    internal static unsafe VisStaticMesh_cl* GetInstanceStaticMesh(VisStaticMeshInstance_cl* self) { VisStaticMesh_cl* mesh = GetStaticMeshPtr((StaticMeshPtr*)((nint)self + 168)); return mesh; }

    internal static unsafe VColorRef* ClearColorRef(VColorRef* self) { *(int*)self = 0; return self; }

    internal static unsafe void AssignVec4(hkvVec4* self, float _x, float _y, float _z, float _w) { *(float*)self = _x; *(float*)((nint)self + 4) = _y; *(float*)((nint)self + 8) = _z; *(float*)((nint)self + 12) = _w; }

    /// <summary>
    /// Copies the raw 16-bit pattern with no conversion; AssignVFloat16 does the same for VFloat16.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe D3DXFLOAT16* AssignFloat16(D3DXFLOAT16* self, D3DXFLOAT16* other) { *(ushort*)self = *(ushort*)other; return self; }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* self, std._Exception_ptr* _Rhs) { __ExceptionPtrCopy((void*)self, (void*)_Rhs); return self; }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe VFloat16* AssignVFloat16(VFloat16* self, VFloat16* Other) { *(ushort*)self = *(ushort*)Other; return self; }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe hkvMat_ElementFloat* AssignMatElement(hkvMat_ElementFloat* self, hkvMat_ElementFloat* rhs) { *(int*)self = *(int*)rhs; return self; }

    /// <summary>
    /// Starts the bitfield with zero bits.
    /// </summary>
    internal static unsafe VBitfield* InitBitfield(VBitfield* self) { InitBitArray((NativeBitArray*)self, 0); return self; }

    internal static unsafe void DisposeBitfield(VBitfield* self) { ReleaseBitArray((NativeBitArray*)self); }

    internal static unsafe VBitfield* CopyBitfield(VBitfield* self, VBitfield* other) { CopyBitArray((NativeBitArray*)self, (NativeBitArray*)other); VBitfield* result = self; return result; }

    /// <summary>
    /// Layout is the bit count at offset 0, the data address at offset 4, and inline storage from
    /// offset 8; the data address starts at the inline storage before AllocateBits runs.
    /// </summary>
    internal static unsafe NativeBitArray* InitBitArray(NativeBitArray* self, int iBitCount) { *(int*)self = iBitCount; *(int*)((nint)self + 4) = (int)((nint)self + 8); AllocateBits(self, iBitCount, 0); return self; }

    internal static unsafe void ReleaseBitArray(NativeBitArray* self) { ResetBitArray(self); }

    internal static unsafe NativeBitArray* CopyBitArray(NativeBitArray* self, NativeBitArray* other) { AssignBitArray(self, other); NativeBitArray* result = self; return result; }

    /// <summary>
    /// Frees the data only when it is non-null and not the inline storage at offset 8, then resets
    /// the count to 0 and points the data back at the inline storage, so the array can be reused.
    /// </summary>
    internal static unsafe void ResetBitArray(NativeBitArray* self) { if (!(*(int*)((nint)self + 4) == (int)((nint)self + 8)) && *(int*)((nint)self + 4) != 0) { FreeRawMemory((void*)*(int*)((nint)self + 4)); *(int*)((nint)self + 4) = 0; } *(int*)self = 0; *(int*)((nint)self + 4) = (int)((nint)self + 8); }

    /// <summary>
    /// Rounds up to whole 32-bit words: 33 bits gives (33 + 31) &gt;&gt; 5 = 2, 32 gives 1 and 0
    /// gives 0.
    /// </summary>
    internal static unsafe int GetBitArrayWordCount(NativeBitArray* self) { int count = (*(int*)self + 31) >> 5; return count; }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTextureLoaderEnabled(VTextureLoader* self) { bool enabled = *(byte*)((nint)self + 33) != 0; return enabled; }

    /// <summary>
    /// Deallocates only a non-zero data address but always zeros it; the capacity at offset 8 is
    /// left unchanged.
    /// </summary>
    internal static unsafe void FreeBuffer(ByteBuffer* self) { if (*(int*)self != 0) { VBaseDealloc((void*)*(int*)self); } *(int*)self = 0; }

    /// <summary>
    /// Stores the capacity at offset 8, allocates that many bytes only when it is above zero (else
    /// the data address is 0), and then FillBuffer applies the default element value.
    /// </summary>
    internal static unsafe ByteBuffer* InitBuffer(ByteBuffer* self, uint initSize, sbyte* defaultElementValue) { *(int*)((nint)self + 8) = (int)initSize; if ((uint)(*(int*)((nint)self + 8)) > 0u) { *(int*)self = (int)VBaseAlloc((uint)(*(int*)((nint)self + 8))); } else { *(int*)self = 0; } FillBuffer(self, defaultElementValue); return self; }

    internal static float SquareRootOf(float value) { float result = SquareRoot(value); return result; }

    /// <summary>
    /// Bilinear sample of a float grid whose stride counts elements, not bytes. Example: x = 2.25,
    /// y = 1.5 on a 4×4 grid uses columns 2 and 3 with weight 0.25 and rows 1 and 2 with weight
    /// 0.5.
    /// </summary>
    internal static unsafe float SampleBilinearFloat(float* pSrc, int iSizeX, int iSizeY, int iSrcStride, float x, float y)
    {
        int x0 = (int)x;
        int y0 = (int)y;
        int y1;
        float top;
        int x1;
        // The fractions come from the truncated, unclamped x0 and y0, before the clamping below
        // changes them.
        float fracX = x - x0;
        float result, bottom;
        float fracY = y - y0;
        // Clamping keeps the base cell inside the grid; for x = 3.7 and iSizeX = 4, x0 = 3 and x1
        // = min(4, 3) = 3, so both samples are the same texel.
        if (x0 < 0) { x0 = 0; } else if (x0 >= iSizeX) { x0 = iSizeX - 1; }
        if (y0 < 0) { y0 = 0; } else if (y0 >= iSizeY) { y0 = iSizeY - 1; }
        // The neighbour is capped at the last column or row so that reads never pass the grid
        // edge.
        x1 = MinOfIntsChecked(x0 + 1, iSizeX - 1);
        y1 = MinOfIntsChecked(y0 + 1, iSizeY - 1);
        // Indices are converted to bytes with ·4 because each float takes four bytes.
        top = *(float*)((nint)pSrc + (y0 * iSrcStride + x0) * 4) + (*(float*)((nint)pSrc + (y0 * iSrcStride + x1) * 4) - *(float*)((nint)pSrc + (y0 * iSrcStride + x0) * 4)) * fracX;
        bottom = *(float*)((nint)pSrc + (y1 * iSrcStride + x0) * 4) + (*(float*)((nint)pSrc + (y1 * iSrcStride + x1) * 4) - *(float*)((nint)pSrc + (y1 * iSrcStride + x0) * 4)) * fracX;
        result = top + (bottom - top) * fracY;
        return result;
    }

    /// <summary>
    /// Same as SampleBilinearFloat for byte texels, indexed directly in bytes.
    /// </summary>
    internal static unsafe float SampleBilinearByte(byte* pSrc, int iSizeX, int iSizeY, int iSrcStride, float x, float y)
    {
        int x0 = (int)x;
        int y0 = (int)y;
        int y1;
        float top;
        int x1;
        float fracX = x - x0;
        float result, bottom;
        float fracY = y - y0;
        if (x0 < 0) { x0 = 0; } else if (x0 >= iSizeX) { x0 = iSizeX - 1; }
        if (y0 < 0) { y0 = 0; } else if (y0 >= iSizeY) { y0 = iSizeY - 1; }
        x1 = MinOfIntsChecked(x0 + 1, iSizeX - 1);
        y1 = MinOfIntsChecked(y0 + 1, iSizeY - 1);
        // Bytes are promoted to int before subtracting, so a negative difference interpolates
        // correctly; the result is a float between the texel values.
        top = *(pSrc + (y0 * iSrcStride + x0)) + (*(pSrc + (y0 * iSrcStride + x1)) - *(pSrc + (y0 * iSrcStride + x0))) * fracX;
        bottom = *(pSrc + (y1 * iSrcStride + x0)) + (*(pSrc + (y1 * iSrcStride + x1)) - *(pSrc + (y1 * iSrcStride + x0))) * fracX;
        result = top + (bottom - top) * fracY;
        return result;
    }

    /// <summary>
    /// Zeroing first means SetStreamRef sees no previous stream and does not release whatever the
    /// storage held before.
    /// </summary>
    internal static unsafe MemoryStreamPtr* InitStreamRef(MemoryStreamPtr* self, VMemoryStream* pPtr) { *(int*)self = 0; SetStreamRef(self, pPtr); return self; }

    internal static unsafe VMemoryStream* GetStreamRef(MemoryStreamPtr* self) { VMemoryStream* stream = (VMemoryStream*)*(int*)self; return stream; }

    /// <summary>
    /// Clears the fields at offsets 0, 4 and 8 before ReserveArrayCapacity, which works from the
    /// data address at offset 8 and the field at offset 4.
    /// </summary>
    internal static unsafe UndoableCollectionStorage* InitGrowableArray(UndoableCollectionStorage* self, int iInitCapacity) { *(int*)((nint)self + 4) = 0; *(int*)self = 0; *(int*)((nint)self + 8) = 0; ReserveArrayCapacity(self, iInitCapacity); return self; }

    /// <summary>
    /// Same ordering as AssignTextureRef, but the old stream is released with ReleaseRef instead of
    /// ReleaseManagedResource.
    /// </summary>
    internal static unsafe void SetStreamRef(MemoryStreamPtr* self, VMemoryStream* pPtr)
    {
        if (*(int*)self != (int)pPtr)
        {
            VMemoryStream* previous = (VMemoryStream*)*(int*)self;
            *(int*)self = (int)pPtr;
            if (pPtr != null) { AddRef((VRefCounter*)pPtr); }
            if (previous != null) { ReleaseRef((VRefCounter*)previous); }
        }
    }

    /// <summary>
    /// Replaces the data address at offset 8 with GetArrayElementPointer's result, passing the old
    /// address and the address of the field at offset 4.
    /// </summary>
    internal static unsafe void ReserveArrayCapacity(UndoableCollectionStorage* self, int iCount) { *(int*)((nint)self + 8) = (int)GetArrayElementPointer((void**)*(int*)((nint)self + 8), (int*)((nint)self + 4), iCount); }

    internal static unsafe int GetArrayCount(UndoableCollectionStorage* self) { int count = *(int*)self; return count; }

    internal static unsafe void SetArchiveVersion(VArchive* self, int iLoadingVersion) { *(int*)((nint)self + 164) = iLoadingVersion; }

    internal static unsafe void CloseMemoryInStream(VMemoryInStreamLocal* self) { CloseInStream((VMemoryInStream*)self); }

    /// <summary>
    /// Reserves iCount bytes at the write position (offset 16) and returns their address, advancing
    /// the position. Example: position 10 and iCount 4 make sure the capacity is at least 14,
    /// return data + 10, and leave the position at 14.
    /// </summary>
    internal static unsafe void* ReserveStreamBytes(VMemoryStream* self, int iCount)
    {
        void* result;
        // A zero or negative count returns null and leaves the position and buffer unchanged.
        if (iCount < 1) { result = null; }
        else
        {
            // The data address is read only after this check, so it reflects any growth that
            // happened.
            EnsureBufferCapacity((ByteBuffer*)((nint)self + 24), (uint)(*(int*)((nint)self + 16) + iCount));
            void* position = (void*)((nint)GetBufferData((ByteBuffer*)((nint)self + 24)) + *(int*)((nint)self + 16));
            *(int*)((nint)self + 16) = *(int*)((nint)self + 16) + iCount;
            result = position;
        }
        return result;
    }

    internal static unsafe void* GetStreamData(VMemoryStream* self) { void* data = GetBufferData((ByteBuffer*)((nint)self + 24)); return data; }

    internal static unsafe int GetStreamPosition(VMemoryStream* self) { int position = *(int*)((nint)self + 16); return position; }

    internal static unsafe VMemoryStream* GetStreamPtr(MemoryStreamPtr* self) { VMemoryStream* stream = (VMemoryStream*)*(int*)self; return stream; }

    internal static unsafe void ReleaseStreamRef(RefCounterPtr* self) { if (*(int*)self != 0) { ReleaseRef((VRefCounter*)*(int*)self); } }

    internal static unsafe void CloseMemoryOutStream(VMemoryOutStreamLocal* self) { CloseOutStream((VMemoryOutStream*)self); }

    internal static unsafe void ReleaseStreamHandle(MemoryStreamPtr* self) { if (*(int*)self != 0) { ReleaseRef((VRefCounter*)*(int*)self); } }

    /// <summary>
    /// Returns 1 when the int at offset 44 is non-zero.
    /// </summary>
    internal static unsafe int IsArchiveLoading(VArchive* self) { int loading = *(int*)((nint)self + 44) != 0 ? 1 : 0; int result = loading; return result; }

    /// <summary>
    /// True once __native_dllmain_reason differs from uint.MaxValue, the value that means no reason
    /// has been recorded.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainInitialized() { int initialized = __native_dllmain_reason != 4294967295u ? 1 : 0; bool result = initialized != 0; return result; }

    /// <summary>
    /// True only while the recorded reason is 1, the Windows value for DLL_PROCESS_ATTACH.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainAttach() { int attach = __native_dllmain_reason == 1u ? 1 : 0; bool result = attach != 0; return result; }
}
