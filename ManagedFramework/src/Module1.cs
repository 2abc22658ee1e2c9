/*
 * Static helpers let the managed editor work directly on native engine objects by reading and
 * writing fields at fixed byte offsets. Addresses are kept as 32-bit ints throughout. Several
 * groups share a layout convention: Init methods zero or set up a struct before any Get, Set or
 * Release call; Destroy and Free methods reset the slot afterwards. Smart-pointer slots follow one
 * pattern: Set stores the new address, takes a reference on it, then hands the old one back.
 * GCHandle slots keep the managed engine manager reachable from native memory. A few managed loops
 * drive render hooks and snap-point sprites through the EngineManager.
 */
using CSharpFramework;
using CSharpFramework.PlugIns;
using CSharpFramework.WizardSupport;
using CSharpFramework.DockSite;
using CSharpFramework.Actions;
using CSharpFramework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using VisionEditorPlugin.Shapes;
using CSharpFramework.Properties;
using CSharpFramework.Actions.Wizards;
using CSharpFramework.Serialization;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using VisionManaged;
using CSharpFramework.Content;
using ManagedFramework;

internal partial class Module1
{
    internal static unsafe float GetPostProcessorPriority(VPostProcessingBaseComponent* component)
    {
        // The priority is the float at byte offset 144 of the component; IsPostProcessorActive
        // reads the byte at offset 154 of the same object.
        float priority = *(float*)((nint)component + 144);
        return priority;
    }
    /// <summary>
    /// Sets up a growable array of 48-byte elements: the int at offset 0 holds the element buffer
    /// address, the region from offset 4 is handed to cyd, and the int at offset 52 is the
    /// capacity. With initSize 3 the buffer is 144 bytes from VBaseAlloc; with 0 no memory is taken
    /// and the address stays 0, which FreeVariableArray and GetVariableArrayElement both handle.
    /// </summary>
    internal static unsafe bg* InitVariableArray(bg* array, uint initSize)
    {
        cyd(((VisVariable_cl*)((nint)array + 4)));
        *(int*)((nint)array + 52) = (int)initSize;
        if ((uint)(*(int*)((nint)array + 52)) > 0u)
        {
            *(int*)array = (int)VBaseAlloc((uint)(*(int*)((nint)array + 52) * 48));
            // The fresh buffer is passed with the element count to bnn before the array is
            // returned.
            bnn((VisVariable_cl*)*(int*)array, (int)initSize);
        }
        else
        {
            *(int*)array = 0;
        }
        return array;
    }
    internal static unsafe void FreeVariableArray(bg* array)
    {
        // A zero buffer address means nothing was allocated, so only the slot is rewritten; a
        // second call after a free therefore does no further work.
        if (*(int*)array != 0)
        {
            // Elements go to DestroyVariables with the stored capacity before the block is
            // returned through VBaseDealloc.
            DestroyVariables((VisVariable_cl*)*(int*)array, *(int*)((nint)array + 52));
            VBaseDealloc((void*)*(int*)array);
        }
        *(int*)array = 0;
    }
    /// <summary>
    /// Returns the address of element index, growing first when index is not below the capacity at
    /// offset 52. Example: capacity 16 and index 20 ask bnl for GetGrownCapacity(16, 21) = 32, then
    /// the element sits at buffer + 960.
    /// </summary>
    internal static unsafe VisVariable_cl* GetVariableArrayElement(bg* array, uint index)
    {
        if (index >= (uint)(*(int*)((nint)array + 52)))
        {
            bnl(array, GetGrownCapacity((uint)(*(int*)((nint)array + 52)), index + 1u));
        }
        // The buffer address is read only after the growth step, so it reflects whatever bnl left
        // at offset 0.
        VisVariable_cl* element = ((VisVariable_cl*)((nint)(*(int*)array) + (int)(index * 48u)));
        return element;
    }
    /// <summary>
    /// The size starts at no less than 16 and doubles until it meets the requirement: (0, 5) gives
    /// 16, (10, 40) goes 16, 32, 64, and (100, 50) returns 100 unchanged.
    /// </summary>
    internal static uint GetGrownCapacity(uint iCurrentSize, uint iRequiredSize)
    {
        if (iCurrentSize < 16u)
        {
            iCurrentSize = 16u;
        }
        while (iCurrentSize < iRequiredSize)
        {
            iCurrentSize = iCurrentSize * 2u;
        }
        uint capacity = iCurrentSize;
        return capacity;
    }
    internal static unsafe void DestroyVariables(VisVariable_cl* pElements, int nCount)
    {
        // Advances by the 48-byte element stride; the count is tested before it is decremented, so
        // a count of 0 runs no iterations.
        while (nCount-- != 0)
        {
            pElements = ((VisVariable_cl*)((nint)pElements + 48));
        }
    }
    internal static unsafe void delete(void* memory, void* place)
    {

    }
    /// <summary>
    /// Placement form: returns the address it was given and allocates nothing, pairing with the
    /// empty two-argument delete above.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        void* result = _Where;
        return result;
    }
    /// <summary>
    /// Stores the value cyi returns at offset 88; GetComponentName reads the same slot back through
    /// cyr.
    /// </summary>
    internal static unsafe void SetComponentName(IVObjectComponent* component, sbyte* szName)
    {
        *(int*)((nint)component + 88) = cyi(szName);
    }
    internal static unsafe int GetRefCount(VRefCounter* counter)
    {
        // The reference count is the int at offset 4, the same field AddRef increments atomically.
        int count = *(int*)((nint)counter + 4);
        return count;
    }
    internal static unsafe VObjectComponentCollection* GetComponentCollection(VisTypedEngineObject_cl* engineObject)
    {
        // The collection is embedded at offset 24 of the engine object, so the result is an
        // interior address and not a separate allocation.
        VObjectComponentCollection* collection = ((VObjectComponentCollection*)((nint)engineObject + 24));
        return collection;
    }
    internal static unsafe sbyte* GetVariableName(VisVariable_cl* variable)
    {
        int address;
        // Prefers the pointer at offset 4 when it is nonzero and falls back to the one at offset
        // 0.
        if (*(int*)((nint)variable + 4) != 0)
        {
            address = *(int*)((nint)variable + 4);
        }
        else
        {
            address = *(int*)variable;
        }
        sbyte* name = ((sbyte*)((void*)address));
        return name;
    }
    internal static unsafe sbyte* GetComponentName(IVObjectComponent* component)
    {
        sbyte* name = cyr(*(int*)((nint)component + 88));
        return name;
    }
    internal static unsafe int AtomicDecrement(int* i32)
    {
        // Returns the value after the atomic change, as InterlockedDecrement does; AtomicIncrement
        // below mirrors this.
        int result = InterlockedDecrement(i32);
        return result;
    }
    /// <summary>
    /// Only the first int is set to 0; the rest of the VString is left as it was.
    /// </summary>
    internal static unsafe VString* InitString(VString* text)
    {
        *(int*)text = 0;
        return text;
    }
    internal static unsafe sbyte* GetStringChars(VString* text)
    {
        sbyte* chars = bog(text);
        return chars;
    }
    internal static unsafe int AtomicIncrement(int* i32)
    {
        int result = InterlockedIncrement(i32);
        return result;
    }
    internal static unsafe uint AddRef(VRefCounter* counter)
    {
        // Atomically raises the count at offset 4 and returns the new count, so the first AddRef
        // on a count of 0 returns 1.
        uint count = ((uint)(AtomicIncrement(((int*)((nint)counter + 4)))));
        return count;
    }
    internal static unsafe sbyte* GetCString(VString* text)
    {
        sbyte* chars = bog(text);
        return chars;
    }
    internal static unsafe VManagedResource* GetResourcePointer(fn* resourcePtr)
    {
        // The slot's first 32-bit int is the resource address; GetResource and GetResourceTarget
        // read the same slot and change no reference count.
        VManagedResource* resource = (VManagedResource*)*(int*)resourcePtr;
        return resource;
    }
    internal static unsafe VManagedResource* GetResourceByIndex(VResourceManager* manager, int iIndex)
    {
        // The resource list is embedded at offset 12 of the manager; cyt yields the slot for
        // iIndex, whose first int is the resource address.
        VManagedResource* resource = (VManagedResource*)*(int*)cyt(((VResourceList*)((nint)manager + 12)), iIndex);
        return resource;
    }
    internal static unsafe VManagedResource* GetResource(fn* resourcePtr)
    {
        VManagedResource* resource = (VManagedResource*)*(int*)resourcePtr;
        return resource;
    }
    internal static unsafe VManagedResource* GetResourceTarget(fn* resourcePtr)
    {
        VManagedResource* resource = (VManagedResource*)*(int*)resourcePtr;
        return resource;
    }
    internal static unsafe VResourceSnapshotEntryXML* GetSnapshotEntry(gc* entryPtr)
    {
        VResourceSnapshotEntryXML* entry = (VResourceSnapshotEntryXML*)*(int*)entryPtr;
        return entry;
    }
    internal static unsafe int GetSnapshotEntryCount(VResourceSnapshot* snapshot)
    {
        int count = *(int*)((nint)snapshot + 16);
        return count;
    }
    /// <summary>
    /// Adds up the size fields chosen by the bits of eTypeBits: bit 1 takes offset 32, bit 2 offset
    /// 36, bit 4 offset 40 and bit 8 offset 44. Example: eTypeBits 5 sums the fields at 32 and 40;
    /// 0 returns 0, and higher bits add nothing.
    /// </summary>
    internal static unsafe int GetResourceMemoryUsage(VManagedResource* resource, VResourceMemoryType_e eTypeBits)
    {
        int total = 0;
        if ((eTypeBits & (VResourceMemoryType_e)1) != 0)
        {
            total = total + *(int*)((nint)resource + 32);
        }
        if ((eTypeBits & (VResourceMemoryType_e)2) != 0)
        {
            total = total + *(int*)((nint)resource + 36);
        }
        if ((eTypeBits & (VResourceMemoryType_e)4) != 0)
        {
            total = total + *(int*)((nint)resource + 40);
        }
        if ((eTypeBits & (VResourceMemoryType_e)8) != 0)
        {
            total = total + *(int*)((nint)resource + 44);
        }
        int usage = total;
        return usage;
    }
    internal static unsafe VResourceManager* GetParentManager(VManagedResource* resource)
    {
        // The owning manager's address is the int at offset 12 of the resource.
        VResourceManager* manager = (VResourceManager*)*(int*)((nint)resource + 12);
        return manager;
    }
    /// <summary>
    /// Writes the float at offset 68, which GetTimeScale reads back; SetTimerEnabled writes a
    /// single byte at offset 23.
    /// </summary>
    internal static unsafe void SetTimeScale(IVTimer* timer, float fTimeScale)
    {
        *(float*)((nint)timer + 68) = fTimeScale;
    }
    internal static unsafe void SetTimerEnabled(IVTimer* timer, [MarshalAsAttribute(UnmanagedType.U1)] bool bEnable)
    {
        *(bool*)((nint)timer + 23) = bEnable;
    }
    internal static unsafe float GetTimeScale(IVTimer* timer)
    {
        float scale = *(float*)((nint)timer + 68);
        return scale;
    }
    internal static unsafe VisEditorManager_cl.EditorMode_e GetEditorMode(VisEditorManager_cl* editorManager)
    {
        // The mode is the int at offset 164 cast to the enum, so values outside the enum pass
        // through unchanged.
        VisEditorManager_cl.EditorMode_e mode = ((VisEditorManager_cl.EditorMode_e)(*(int*)((nint)editorManager + 164)));
        return mode;
    }
    internal static unsafe VMeshType_e GetMeshType(VBaseMesh* mesh)
    {
        VMeshType_e type = ((VMeshType_e)(*(int*)((nint)mesh + 192)));
        return type;
    }
    /// <summary>
    /// Copies the raw 16-bit pattern with no conversion to or from float; AssignFloat16 below does
    /// the same for VFloat16.
    /// </summary>
    [SpecialNameAttribute]
    internal static unsafe D3DXFLOAT16* AssignHalf(D3DXFLOAT16* target, D3DXFLOAT16* source)
    {
        *(ushort*)target = *(ushort*)source;
        return target;
    }
    [SpecialNameAttribute]
    internal static unsafe std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* target, std._Exception_ptr* _Rhs)
    {
        // The copy goes through __ExceptionPtrCopy, and target is returned so assignments can
        // chain.
        __ExceptionPtrCopy(((void*)target), ((void*)_Rhs));
        return target;
    }
    internal static unsafe void* @new(uint iSize)
    {
        void* memory = VBaseAlloc(iSize);
        return memory;
    }
    internal static unsafe void* AllocateMemory(uint iSize)
    {
        void* memory = VBaseAlloc(iSize);
        return memory;
    }
    internal static unsafe void delete(void* ptr)
    {
        VBaseDealloc(ptr);
    }
    internal static unsafe void FreeMemory(void* ptr)
    {
        VBaseDealloc(ptr);
    }
    internal static unsafe void* AllocateBlock(uint iSize)
    {
        void* memory = VBaseAlloc(iSize);
        return memory;
    }
    internal static unsafe void FreeBlock(void* ptr)
    {
        VBaseDealloc(ptr);
    }
    internal static unsafe void ReleaseBlock(void* ptr)
    {
        VBaseDealloc(ptr);
    }
    internal static unsafe int GetListCount(VPList* list)
    {
        // The element count is the int at offset 16; GetTypedListCount reuses this read.
        int count = *(int*)((nint)list + 16);
        return count;
    }
    internal static unsafe void ClearList(VPList* list)
    {
        czh(list, 0);
    }
    internal static int MaxOf(int t1, int t2)
    {
        // MaxOf forwards to Max, so ties return t1.
        int result = Max(t1, t2);
        return result;
    }
    [SpecialNameAttribute]
    internal static unsafe VFloat16* AssignFloat16(VFloat16* target, VFloat16* Other)
    {
        *(ushort*)target = *(ushort*)Other;
        return target;
    }
    /// <summary>
    /// Each component gets its own bpt() call, unlike the parameterless InitMatrix, which fills all
    /// nine floats from a single call.
    /// </summary>
    internal static unsafe hkvVec3* InitVector3(hkvVec3* vector)
    {
        *(float*)vector = ((float)(bpt()));
        *(float*)((nint)vector + 4) = ((float)(bpt()));
        *(float*)((nint)vector + 8) = ((float)(bpt()));
        return vector;
    }
    internal static unsafe hkvVec2* InitVector2(hkvVec2* vector)
    {
        *(float*)vector = ((float)(bpt()));
        *(float*)((nint)vector + 4) = ((float)(bpt()));
        return vector;
    }
    /// <summary>
    /// Channels are stored with blue at offset 0, green at 1, red at 2 and alpha at 3; GetColorRgba
    /// reads them back in the opposite packing.
    /// </summary>
    internal static unsafe VColorRef* InitColor(VColorRef* color, byte red, byte green, byte blue, byte alpha)
    {
        *(byte*)((nint)color + 2) = red;
        *(byte*)((nint)color + 1) = green;
        *(byte*)color = blue;
        *(byte*)((nint)color + 3) = alpha;
        return color;
    }
    [SpecialNameAttribute]
    internal static unsafe hkvMat_ElementFloat* AssignMatrixElement(hkvMat_ElementFloat* target, hkvMat_ElementFloat* rhs)
    {
        *(int*)target = *(int*)rhs;
        return target;
    }
    internal static unsafe VBitfield* InitBitfield(VBitfield* bitfield)
    {
        // Starts the bitfield empty by running InitBitArray with 0 bits; DestroyBitfield and
        // AssignBitfield likewise forward to the ha helpers.
        InitBitArray(((ha*)bitfield), 0);
        return bitfield;
    }
    internal static unsafe void DestroyBitfield(VBitfield* bitfield)
    {
        DestroyBitArray(((ha*)bitfield));
    }
    internal static unsafe VBitfield* AssignBitfield(VBitfield* target, VBitfield* source)
    {
        AssignBitArray(((ha*)target), ((ha*)source));
        VBitfield* result = target;
        return result;
    }
    /// <summary>
    /// The three vectors sit at offsets 8, 20 and 32, 12 bytes apart; the first 8 bytes are left
    /// untouched. DestroyControlPoints steps over points with a 44-byte stride.
    /// </summary>
    internal static unsafe VGPath.ControlPoint* InitControlPoint(VGPath.ControlPoint* point)
    {
        InitVector3(((hkvVec3*)((nint)point + 8)));
        InitVector3(((hkvVec3*)((nint)point + 20)));
        InitVector3(((hkvVec3*)((nint)point + 32)));
        return point;
    }
    /// <summary>
    /// The bit count is the int at offset 0. The storage pointer at offset 4 starts out aimed at
    /// inline storage beginning at offset 8, before bsb is called with the count and 0.
    /// </summary>
    internal static unsafe ha* InitBitArray(ha* bits, int iBitCount)
    {
        *(int*)bits = iBitCount;
        *(int*)((nint)bits + 4) = ((int)((nint)bits + 8));
        bsb(bits, iBitCount, 0);
        return bits;
    }
    internal static unsafe void DestroyBitArray(ha* bits)
    {
        FreeBitArray(bits);
    }
    internal static unsafe ha* AssignBitArray(ha* bits, ha* other)
    {
        bsc(bits, other);
        ha* result = bits;
        return result;
    }
    internal static unsafe void ReleaseResourcePtr(gv* resourcePtr)
    {
        // An empty slot is skipped, so releasing a null resource pointer does nothing; otherwise
        // the resource goes to czi.
        if (*(int*)resourcePtr != 0)
        {
            czi((VManagedResource*)*(int*)resourcePtr);
        }
    }
    internal static unsafe void DestroyPointerList(kw* list)
    {
        czf(((VPList*)list));
    }
    internal static unsafe void FreeBitArray(ha* bits)
    {
        // Storage is freed only when the pointer is nonzero and not the inline area at offset 8,
        // so arrays that never left inline storage skip FreeMemory.
        if ((*(int*)((nint)bits + 4) != ((nint)bits + 8)) && (*(int*)((nint)bits + 4) != 0))
        {
            FreeMemory((void*)*(int*)((nint)bits + 4));
            *(int*)((nint)bits + 4) = 0;
        }
        *(int*)bits = 0;
        *(int*)((nint)bits + 4) = ((int)((nint)bits + 8));
    }
    internal static unsafe void DestroyTypedList(hu* list)
    {
        bsn(((kw*)list));
    }
    internal static unsafe void AddToList(kw* list, kx* ptr)
    {
        czg(((VPList*)list), ((void*)ptr));
    }
    internal static unsafe int GetTypedListCount(kw* list)
    {
        int count = GetListCount(((VPList*)list));
        return count;
    }
    internal static unsafe kx** GetTypedListElement(kw* list, int i)
    {
        // bpl gives an element address, which is reinterpreted as a pointer to a kx pointer.
        kx** element = ((kx**)((void*)bpl(((VPList*)list), i)));
        return element;
    }
    internal static unsafe int GetBitArrayIntCount(ha* bits)
    {
        // Rounds the bit count up to 32-bit words with (count + 31) >> 5: 0 bits give 0, 32 give
        // 1, 33 give 2.
        int count = *(int*)bits + 31 >> 5;
        return count;
    }
    internal static unsafe void ClearTypedList(kw* list)
    {
        ClearList(((VPList*)list));
    }
    internal static int Max(int t1, int t2)
    {
        // When t1 and t2 are equal, t1 is returned.
        int larger;
        if (t1 < t2)
        {
            larger = t2;
        }
        else
        {
            larger = t1;
        }
        int result = larger;
        return result;
    }
    /// <summary>
    /// Copy construction: the four ints of the destination are zeroed first, so bst starts from an
    /// empty array rather than from leftover memory. The mk overload below does the same before
    /// bsz.
    /// </summary>
    [SpecialNameAttribute]
    internal static unsafe kc* CopyArray(kc* array, kc* other)
    {
        *(int*)array = 0;
        *(int*)((nint)array + 12) = 0;
        *(int*)((nint)array + 8) = 0;
        *(int*)((nint)array + 4) = 0;
        bst(array, other);
        return array;
    }
    [SpecialNameAttribute]
    internal static unsafe mk* CopyArray(mk* array, mk* other)
    {
        *(int*)array = 0;
        *(int*)((nint)array + 12) = 0;
        *(int*)((nint)array + 8) = 0;
        *(int*)((nint)array + 4) = 0;
        bsz(array, other);
        return array;
    }
    internal static unsafe void DestroyVectors(hkvVec3* pElements, int nCount)
    {
        // Steps by the 12-byte hkvVec3 size; the count is tested before the decrement, so 0 runs
        // nothing.
        while (nCount-- != 0)
        {
            pElements = ((hkvVec3*)((nint)pElements + 12));
        }
    }
    internal static unsafe void DestroyControlPoints(VGPath.ControlPoint* pElements, int nCount)
    {
        while (nCount-- != 0)
        {
            pElements = ((VGPath.ControlPoint*)((nint)pElements + 44));
        }
    }
    internal static unsafe long GetUsedMemory(VResourceManager* manager)
    {
        // Used memory is the sum of the 64-bit counters at offsets 104 and 112; GetMemoryLimit
        // reads the 64-bit value at 96.
        long used = *(long*)((nint)manager + 104) + *(long*)((nint)manager + 112);
        return used;
    }
    internal static unsafe long GetMemoryLimit(VResourceManager* manager)
    {
        long limit = *(long*)((nint)manager + 96);
        return limit;
    }
    internal static unsafe uint GetColorRgba(VColorRef* color)
    {
        // Packs red into the low byte, then green, blue and alpha. Example: InitColor with red
        // 0x11, green 0x22, blue 0x33 and alpha 0x44 yields 0x44332211.
        uint value = (((uint)(*(byte*)((nint)color + 2))) + (((uint)(*(byte*)((nint)color + 1))) << 8)) + (((uint)(*(byte*)color)) << 16) + (((uint)(*(byte*)((nint)color + 3))) << 24);
        return value;
    }
    internal static unsafe int HasManagerFlags(VResourceManager* manager, int iMask)
    {
        int isSet;
        // Every bit of iMask must be set: flags 0b0110 with mask 0b0010 give 1, mask 0b1010 gives
        // 0, and mask 0 gives 1.
        if ((*(int*)((nint)manager + 8) & iMask) == iMask)
        {
            isSet = 1;
        }
        else
        {
            isSet = 0;
        }
        int result = isSet;
        return result;
    }
    internal static unsafe IVResourcePreview* GetPreviewPtr(js* previewPtr)
    {
        IVResourcePreview* preview = (IVResourcePreview*)*(int*)previewPtr;
        return preview;
    }
    internal static unsafe IVResourcePreview* GetResourcePreview(VisProfiling_cl* profiling)
    {
        // The preview slot is at offset 64 of the profiling object; the pointer is returned
        // without touching its reference count.
        IVResourcePreview* preview = GetPreviewPtr(((js*)((nint)profiling + 64)));
        return preview;
    }
    internal static float DegreesToRadians(float f)
    {
        // 0.017453292 is pi/180, so 90 degrees become about 1.5707964 and 180 about 3.1415925.
        float radians = 0.017453292f * f;
        return radians;
    }
    internal static unsafe hkvMat3* InitRotationMatrix(hkvMat3* matrix, float fRotation1, float fRotation2, float fRotation3, hkvEulerMode.Enum EulerMode)
    {
        // All three angles are given in degrees and converted before czv receives them, in their
        // original order and with EulerMode unchanged.
        czv(matrix, ((float)(DegreesToRadians(fRotation1))), ((float)(DegreesToRadians(fRotation2))), ((float)(DegreesToRadians(fRotation3))), EulerMode);
        hkvMat3* result = matrix;
        return result;
    }
    /// <summary>
    /// The hkvInit_None overload leaves the matrix memory as it was.
    /// </summary>
    internal static unsafe hkvMat3* InitMatrix(hkvMat3* matrix, hkvInit_None init)
    {
        return matrix;
    }
    internal static unsafe hkvVec3* InitVector3(hkvVec3* vector, float _x, float _y, float _z)
    {
        *(float*)vector = _x;
        *(float*)((nint)vector + 4) = _y;
        *(float*)((nint)vector + 8) = _z;
        return vector;
    }
    internal static unsafe void SetObjectKey(VisObjectKey_cl* key, sbyte* pszChar)
    {
        czk(((VString*)key), pszChar);
    }
    /// <summary>
    /// Releases the held entity first. Bit 1 of flags then also frees the holder itself through
    /// VBaseDealloc. The holder's address is returned either way.
    /// </summary>
    internal static unsafe void* DeleteEntityPtr(gi* entityPtr, uint flags)
    {
        ReleaseEntityPtr(entityPtr);
        if ((flags & 1u) != 0u)
        {
            delete(((void*)entityPtr));
        }
        void* result = ((void*)entityPtr);
        return result;
    }
    internal static unsafe gi* InitEntityPtr(gi* entityPtr)
    {
        *(int*)entityPtr = 0;
        return entityPtr;
    }
    internal static unsafe void ReleaseEntityPtr(gi* entityPtr)
    {
        // A zero slot is skipped; otherwise the entity goes to dae.
        if (*(int*)entityPtr != 0)
        {
            dae((VisBaseEntity_cl*)*(int*)entityPtr);
        }
    }
    internal static unsafe VisBaseEntity_cl* GetEntity(gi* entityPtr)
    {
        VisBaseEntity_cl* entity = (VisBaseEntity_cl*)*(int*)entityPtr;
        return entity;
    }
    internal static unsafe void SetResourceFlags(VManagedResource* resource, int iMask)
    {
        *(short*)((nint)resource + 24) = ((short)(((int)((ushort)(*(ushort*)((nint)resource + 24)))) | iMask));
    }
    internal static unsafe void TouchResource(VManagedResource* resource)
    {
        *(float*)((nint)resource + 28) = ((float)(bub()));
        SetResourceFlags(resource, 1);
    }
    internal static unsafe void SetSurfaceName(VisSurface_cl* surface, sbyte* szNewString)
    {
        // The surface name is a VHashString embedded at offset 72, set through daj.
        daj(((VHashString*)((nint)surface + 72)), szNewString);
    }
    internal static unsafe int HasResourceFlags(VManagedResource* resource, int iMask)
    {
        int isSet;
        // Tests the same 16-bit field SetResourceFlags writes, with the all-bits rule of
        // HasManagerFlags.
        if ((((int)((ushort)(*(ushort*)((nint)resource + 24)))) & iMask) == iMask)
        {
            isSet = 1;
        }
        else
        {
            isSet = 0;
        }
        int result = isSet;
        return result;
    }
    internal static unsafe int IsResourceLoaded(VManagedResource* resource)
    {
        int result = HasResourceFlags(resource, 1);
        return result;
    }
    internal static unsafe sbyte* GetResourceFilename(VManagedResource* resource)
    {
        // The filename pointer is the int at offset 60 of the resource.
        sbyte* filename = (sbyte*)*(int*)((nint)resource + 60);
        return filename;
    }
    internal static unsafe sbyte* GetPathChars(gw* path)
    {
        // The gw buffer's characters start at its own address; GetPathBuffer returns the same
        // pointer.
        sbyte* chars = ((sbyte*)path);
        return chars;
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsResult(hkvResult* result, hkvResultEnum e)
    {
        int differs;
        // Returns true only when the stored result code differs from e; equal codes give false.
        if (*(int*)result != ((int)e))
        {
            differs = 1;
        }
        else
        {
            differs = 0;
        }
        bool value = ((differs != 0) ? (true) : (false));
        return value;
    }
    /// <summary>
    /// Clears the two leading bytes; the derived result types place their path buffers from offset
    /// 2 onward.
    /// </summary>
    internal static unsafe VFileAccessManager.PathResult* InitPathResult(VFileAccessManager.PathResult* result)
    {
        *(sbyte*)result = 0;
        *(sbyte*)((nint)result + 1) = 0;
        return result;
    }
    internal static unsafe void ClearPathBuffer(gw* path)
    {
        *(sbyte*)path = 0;
    }
    internal static unsafe gw* InitPathBuffer(gw* path)
    {
        ClearPathBuffer(path);
        return path;
    }
    internal static unsafe VFileAccessManager.NativePathResult* InitNativePathResult(VFileAccessManager.NativePathResult* result)
    {
        InitPathResult(((VFileAccessManager.PathResult*)result));
        InitPathBuffer(((gw*)((nint)result + 2)));
        return result;
    }
    internal static unsafe hkvMat3* InitMatrix(hkvMat3* matrix)
    {
        // One bpt() value is written to all nine floats of the 3x3 matrix.
        float value = bpt();
        for (int index = 0; index < 9; index++)
        {
            *(float*)((nint)matrix + index * 4) = value;
        }
        return matrix;
    }
    internal static unsafe sbyte* GetPathKey(VisPath_cl* path)
    {
        // The path's object key is embedded at offset 100 and read through cij.
        sbyte* key = cij(((VisObjectKey_cl*)((nint)path + 100)));
        return key;
    }
    internal static unsafe VisLightGridManager_cl.LightGridMode GetLightGridMode(VisLightGridManager_cl* manager)
    {
        VisLightGridManager_cl.LightGridMode mode = ((VisLightGridManager_cl.LightGridMode)(*(int*)((nint)manager + 216)));
        return mode;
    }
    /// <summary>
    /// Writes 1 at offset 0, 4 at offset 4 and the float -1 at offset 8; any later fields are left
    /// untouched.
    /// </summary>
    internal static unsafe vHavokRigidBody.InitTemplate* InitRigidBodyTemplate(vHavokRigidBody.InitTemplate* template)
    {
        *(int*)template = 1;
        *(int*)((nint)template + 4) = 4;
        *(float*)((nint)template + 8) = -1f;
        return template;
    }
    /// <summary>
    /// Zeroes six ints, the first 24 bytes of the info.
    /// </summary>
    internal static unsafe vHavokColliderInfo_t* InitColliderInfo(vHavokColliderInfo_t* info)
    {
        *(int*)info = 0;
        *(int*)((nint)info + 4) = 0;
        *(int*)((nint)info + 8) = 0;
        *(int*)((nint)info + 12) = 0;
        *(int*)((nint)info + 16) = 0;
        *(int*)((nint)info + 20) = 0;
        return info;
    }
    /// <summary>
    /// The float at offset 0 is zeroed, the vectors at 4 and 16 are set up, and the collider info
    /// at 28 covers the following 24 bytes.
    /// </summary>
    internal static unsafe vHavokSweepResult* InitSweepResult(vHavokSweepResult* result)
    {
        *(float*)result = 0f;
        InitVector3(((hkvVec3*)((nint)result + 4)));
        InitVector3(((hkvVec3*)((nint)result + 16)));
        InitColliderInfo(((vHavokColliderInfo_t*)((nint)result + 28)));
        return result;
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static unsafe bool IsPostProcessorActive(VPostProcessingBaseComponent* component)
    {
        bool active = *(byte*)((nint)component + 154) != 0;
        return active;
    }
    internal static unsafe void OnLoadWorldProgress(ManagedFramework.EditorLoadWorldCallback_cl* callback, IVisCallbackDataObject_cl* pData)
    {
        sbyte* status;
        VisProgressDataObject_cl* progress = ((VisProgressDataObject_cl*)pData);
        int mask = 1792;
        // The progress flags at offset 8 are tested against 1792, bits 8 to 10; when none of them
        // is set, the callback does nothing.
        if ((*(int*)((nint)progress + 8) & mask) == 0)
        {

        }
        else
        {
            status = null;
            if ((status != null) && (*status != 0))
            {
                CSharpFramework.EditorManager.Progress.Percentage = *(float*)((nint)progress + 12);
            }
        }
    }
    /// <summary>
    /// Both fo slots, at offsets 12 and 16, go through cib with 0 before the int at offset 8 is
    /// cleared.
    /// </summary>
    internal static unsafe void ResetRenderloopListener(ManagedFramework.EditorRenderloopListener_cl* listener)
    {
        cib(((fo*)((nint)listener + 12)), 0);
        cib(((fo*)((nint)listener + 16)), 0);
        *(int*)((nint)listener + 8) = 0;
    }
    /// <summary>
    /// Fetches the shared hook list from EngineManager on every call; a null list renders nothing.
    /// Count is re-read on each pass, shapes without an engine instance are skipped, and iConst is
    /// passed to OnRenderHook unchanged.
    /// </summary>
    internal static unsafe void CallRenderHooks(ManagedFramework.EditorRenderloopListener_cl* listener, int iConst)
    {
        System.Collections.Generic.List<CSharpFramework.Shapes.ShapeBase> hooks = null;
        hooks = CSharpFramework.EditorManager.EngineManager._renderHookList;
        if (hooks == null)
        {

        }
        else
        {
            for (int index = 0; index < hooks.Count; index++)
            {
                if (hooks[index].HasEngineInstance())
                {
                    hooks[index]._engineInstance.OnRenderHook(hooks[index], iConst);
                }
            }
        }
    }
    /// <summary>
    /// The callback is treated as an IVisCallbackHandler_cl and passed to dnh;
    /// DestroyChangeRequestCallback does the same.
    /// </summary>
    internal static unsafe void DestroyLoadWorldCallback(ManagedFramework.EditorLoadWorldCallback_cl* callback)
    {
        dnh(((IVisCallbackHandler_cl*)callback));
    }
    internal static unsafe void DestroyChangeRequestCallback(ManagedFramework.EditorChangeRequestCallback_cl* callback)
    {
        dnh(((IVisCallbackHandler_cl*)callback));
    }
    internal static unsafe void DestroyViewProperties(VisContextViewProperties* properties)
    {
        // The view properties are handled as a VRefCounter and passed to bpn.
        bpn(((VRefCounter*)properties));
    }
    /// <summary>
    /// The base result occupies offsets 0 and 1, with path buffers at offsets 2 and 4099, 4097
    /// bytes apart. Only the first character of each buffer is cleared. InitRelativePathResult uses
    /// the same layout.
    /// </summary>
    internal static unsafe VFileAccessManager.AbsolutePathResult* InitAbsolutePathResult(VFileAccessManager.AbsolutePathResult* result)
    {
        InitPathResult(((VFileAccessManager.PathResult*)result));
        InitPathBuffer(((gw*)((nint)result + 2)));
        InitPathBuffer(((gw*)((nint)result + 4099)));
        return result;
    }
    internal static unsafe VFileAccessManager.RelativePathResult* InitRelativePathResult(VFileAccessManager.RelativePathResult* result)
    {
        InitPathResult(((VFileAccessManager.PathResult*)result));
        InitPathBuffer(((gw*)((nint)result + 2)));
        InitPathBuffer(((gw*)((nint)result + 4099)));
        return result;
    }
    /// <summary>
    /// Draws one sprite per visible snap point, and a null list draws nothing. Each icon colour is
    /// modulated by iModColor, and FinalRadius and Radius are passed through unchanged.
    /// </summary>
    internal static void RenderSnapPoints(CSharpFramework.VisionViewBase view, System.Collections.Generic.List<CSharpFramework.View.ShapeSnapPoint> pSnapPoints, uint iModColor)
    {
        CSharpFramework.View.ShapeSnapPoint snapPoint = null;
        if (pSnapPoints == null)
        {

        }
        else
        {
            for (int index = 0; index < pSnapPoints.Count; index++)
            {
                snapPoint = pSnapPoints[index];
                if (!snapPoint.Visible)
                {
                    continue;
                }
                uint color = CSharpFramework.VisionColors.Modulate(snapPoint.IconColor, iModColor);
                CSharpFramework.EditorManager.EngineManager.RenderSprite(snapPoint.AbsolutePosition, snapPoint.IconFilename, color, snapPoint.FinalRadius, snapPoint.Radius);
            }
        }
    }
    internal static unsafe sbyte* GetPathBuffer(gw* path)
    {
        sbyte* chars = ((sbyte*)path);
        return chars;
    }
    internal static unsafe hb* InitMemoryStreamPtr(hb* streamPtr, VMemoryStream* pPtr)
    {
        *(int*)streamPtr = 0;
        // The slot is zeroed first, so SetMemoryStreamPtr sees no previous stream and releases
        // nothing.
        SetMemoryStreamPtr(streamPtr, pPtr);
        return streamPtr;
    }
    [SpecialNameAttribute]
    internal static unsafe gv* CopyResourcePtr(gv* resourcePtr, gv* other)
    {
        *(int*)resourcePtr = 0;
        // The destination is zeroed before cab receives caa(other), so no stale address is treated
        // as a previous value.
        cab(resourcePtr, caa(other));
        return resourcePtr;
    }
    internal static unsafe VShaderPassResource* GetShaderPass(hf* passPtr)
    {
        VShaderPassResource* pass = (VShaderPassResource*)*(int*)passPtr;
        return pass;
    }
    internal static unsafe int GetHandleValue(hj* handle)
    {
        // Returns the handle's first int as is.
        int value = *(int*)handle;
        return value;
    }
    internal static unsafe fo* InitTechniquePtr(fo* techniquePtr)
    {
        *(int*)techniquePtr = 0;
        return techniquePtr;
    }
    internal static unsafe void ReleaseTechniquePtr(fo* techniquePtr)
    {
        if (*(int*)techniquePtr != 0)
        {
            // A zero slot is skipped; otherwise the technique goes to dng.
            dng((VCompiledTechnique*)*(int*)techniquePtr);
        }
    }
    internal static unsafe VCompiledTechnique* GetTechnique(fo* techniquePtr)
    {
        VCompiledTechnique* technique = (VCompiledTechnique*)*(int*)techniquePtr;
        return technique;
    }
    internal static unsafe VShaderEffectLib* GetEffectLib(io* libPtr)
    {
        VShaderEffectLib* lib = (VShaderEffectLib*)*(int*)libPtr;
        return lib;
    }
    internal static unsafe ja* InitRenderContextPtr(ja* contextPtr, VisRenderContext_cl* pPtr)
    {
        *(int*)contextPtr = 0;
        // Same init pattern as the other slots: zero the slot, then bzz stores pPtr.
        bzz(contextPtr, pPtr);
        return contextPtr;
    }
    internal static unsafe void ReleaseRenderContextPtr(ja* contextPtr)
    {
        if (*(int*)contextPtr != 0)
        {
            bzy((VisRenderContext_cl*)*(int*)contextPtr);
        }
    }
    internal static unsafe VisRenderContext_cl* GetRenderContext(ja* contextPtr)
    {
        VisRenderContext_cl* context = (VisRenderContext_cl*)*(int*)contextPtr;
        return context;
    }
    internal static unsafe jg* InitRendererNodePtr(jg* nodePtr, IVRendererNode* pPtr)
    {
        *(int*)nodePtr = 0;
        // The slot is zeroed before bzx so it starts empty.
        bzx(nodePtr, pPtr);
        return nodePtr;
    }
    internal static unsafe IVRendererNode* GetRendererNode(jg* nodePtr)
    {
        IVRendererNode* node = (IVRendererNode*)*(int*)nodePtr;
        return node;
    }
    internal static unsafe js* InitPreviewPtr(js* previewPtr, IVResourcePreview* pPtr)
    {
        *(int*)previewPtr = 0;
        SetPreviewPtr(previewPtr, pPtr);
        return previewPtr;
    }
    internal static unsafe void ReleasePreviewPtr(js* previewPtr)
    {
        if (*(int*)previewPtr != 0)
        {
            // A zero slot is skipped; otherwise the preview is passed to boc as a VRefCounter.
            boc((VRefCounter*)*(int*)previewPtr);
        }
    }
    internal static unsafe IVResourcePreview* GetPreview(js* previewPtr)
    {
        IVResourcePreview* preview = (IVResourcePreview*)*(int*)previewPtr;
        return preview;
    }
    internal static unsafe jt* AssignLightGridPtr(jt* gridPtr, VLightGrid_cl* pPtr)
    {
        // Unlike the Init helpers, the slot is not zeroed first, because it already holds a grid
        // that SetLightGridPtr must hand back.
        SetLightGridPtr(gridPtr, pPtr);
        jt* result = gridPtr;
        return result;
    }
    internal static unsafe tx* InitShaderProviderPtr(tx* providerPtr, IVisShaderProvider_cl* pPtr)
    {
        *(int*)providerPtr = 0;
        SetShaderProviderPtr(providerPtr, pPtr);
        return providerPtr;
    }
    internal static unsafe void ReleaseShaderProviderPtr(tx* providerPtr)
    {
        if (*(int*)providerPtr != 0)
        {
            // The provider's reference counter lives at offset 12, matching the offset
            // SetShaderProviderPtr uses.
            boc((VRefCounter*)(*(int*)providerPtr + 12));
        }
    }
    internal static unsafe IVisShaderProvider_cl* GetShaderProvider(tx* providerPtr)
    {
        IVisShaderProvider_cl* provider = (IVisShaderProvider_cl*)*(int*)providerPtr;
        return provider;
    }
    internal static unsafe IVisShaderProvider_cl* GetShaderProviderTarget(tx* providerPtr)
    {
        IVisShaderProvider_cl* provider = (IVisShaderProvider_cl*)*(int*)providerPtr;
        return provider;
    }
    internal static unsafe ty* InitAppPtr(ty* appPtr, IVisApp_cl* pPtr)
    {
        *(int*)appPtr = 0;
        SetAppPtr(appPtr, pPtr);
        return appPtr;
    }
    internal static unsafe void ReleaseAppPtr(ty* appPtr)
    {
        if (*(int*)appPtr != 0)
        {
            boc((VRefCounter*)*(int*)appPtr);
        }
    }
    internal static unsafe IVisApp_cl* GetApp(ty* appPtr)
    {
        IVisApp_cl* app = (IVisApp_cl*)*(int*)appPtr;
        return app;
    }
    internal static unsafe fp* InitEngineManagerHandle(fp* handlePtr, CSharpFramework.IEngineManager t)
    {
        // GCHandle.Alloc makes a normal handle that keeps the manager reachable by the garbage
        // collector until FreeEngineManagerHandle runs. The handle is stored as a 32-bit int.
        IntPtr handle = ((IntPtr)(GCHandle.Alloc(((object)t))));
        *(int*)handlePtr = (int)handle.ToPointer();
        return handlePtr;
    }
    [System.Security.SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeEngineManagerHandle(fp* handlePtr)
    {
        // The slot must hold a live handle from InitEngineManagerHandle; after Free it is zeroed
        // and must be initialised again before use.
        IntPtr address = new IntPtr(*(int*)handlePtr);
        GCHandle handle = ((GCHandle)address);
        handle.Free();
        *(int*)handlePtr = 0;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe CSharpFramework.IEngineManager GetEngineManager(fp* handlePtr)
    {
        CSharpFramework.IEngineManager manager;
        IntPtr address = new IntPtr(*(int*)handlePtr);
        GCHandle handle = ((GCHandle)address);
        // Resolves the stored handle back to its object; this requires a handle that has not yet
        // been freed.
        manager = ((CSharpFramework.IEngineManager)handle.Target);
        return manager;
    }
    internal static unsafe gi* AssignEntityPtr(gi* entityPtr, VisBaseEntity_cl* pPtr)
    {
        // byg receives the slot and pPtr directly, without the slot being zeroed first.
        byg(entityPtr, pPtr);
        gi* result = entityPtr;
        return result;
    }
    internal static unsafe VisBaseEntity_cl* GetEntityTarget(gi* entityPtr)
    {
        VisBaseEntity_cl* entity = (VisBaseEntity_cl*)*(int*)entityPtr;
        return entity;
    }
    internal static unsafe ya* InitRenderableTexturePtr(ya* texturePtr, VisRenderableTexture_cl* pPtr)
    {
        *(int*)texturePtr = 0;
        // The slot is zeroed before byh stores pPtr. Release goes through czi, as
        // ReleaseResourcePtr does.
        byh(texturePtr, pPtr);
        return texturePtr;
    }
    internal static unsafe void ReleaseRenderableTexturePtr(ya* texturePtr)
    {
        if (*(int*)texturePtr != 0)
        {
            czi((VManagedResource*)*(int*)texturePtr);
        }
    }
    internal static unsafe VisRenderableTexture_cl* GetRenderableTexture(ya* texturePtr)
    {
        VisRenderableTexture_cl* texture = (VisRenderableTexture_cl*)*(int*)texturePtr;
        return texture;
    }
    internal static unsafe VisRenderableTexture_cl* GetRenderTarget(ya* texturePtr)
    {
        VisRenderableTexture_cl* texture = (VisRenderableTexture_cl*)*(int*)texturePtr;
        return texture;
    }
    internal static unsafe VisRenderableTexture_cl* GetRenderableTextureTarget(ya* texturePtr)
    {
        VisRenderableTexture_cl* texture = (VisRenderableTexture_cl*)*(int*)texturePtr;
        return texture;
    }
    /// <summary>
    /// The first int is set to 16384 and the pointer at offset 16388 to offset 4, so an inline area
    /// of 16384 bytes lies between them. bxr is then called with iInitialSize and false.
    /// </summary>
    internal static unsafe yc* InitByteBuffer(yc* buffer, int iInitialSize)
    {
        *(int*)buffer = 16384;
        *(int*)((nint)buffer + 16388) = ((int)((nint)buffer + 4));
        bxr(buffer, iInitialSize, false);
        return buffer;
    }
    internal static unsafe void DestroyByteBuffer(yc* buffer)
    {
        byi(buffer);
    }
    internal static unsafe void* GetByteBufferData(yc* buffer)
    {
        // Returns whichever address is stored at offset 16388, the inline area until something
        // else is written there.
        void* data = ((void*)*(int*)((nint)buffer + 16388));
        return data;
    }
    /// <summary>
    /// The count at offset 0, the field at offset 4 and the data pointer at offset 8 are all
    /// zeroed, so EnsureIntArrayCapacity starts with no buffer.
    /// </summary>
    internal static unsafe yd* InitIntArray(yd* array, int iInitCapacity)
    {
        *(int*)((nint)array + 4) = 0;
        *(int*)array = 0;
        *(int*)((nint)array + 8) = 0;
        EnsureIntArrayCapacity(array, iInitCapacity);
        return array;
    }
    internal static unsafe void DestroyIntArray(yd* array)
    {
        // byj runs first; the data block is then freed and its pointer zeroed, and a zero pointer
        // skips the free.
        byj(array);
        if (*(int*)((nint)array + 8) != 0)
        {
            FreeMemory((void*)*(int*)((nint)array + 8));
            *(int*)((nint)array + 8) = 0;
        }
    }
    internal static unsafe int GetIntArrayCount(yd* array)
    {
        int count = *(int*)array;
        return count;
    }
    /// <summary>
    /// dbn receives the current data pointer, the address of the field at offset 4 and iCount; its
    /// result becomes the new data pointer.
    /// </summary>
    internal static unsafe void EnsureIntArrayCapacity(yd* array, int iCount)
    {
        *(int*)((nint)array + 8) = dbn(*(int*)((nint)array + 8), ((int*)((nint)array + 4)), iCount);
    }
    internal static unsafe void DestroyCollection(ye* collection)
    {
        // Both collection overloads are handled as xc and passed to dbi.
        dbi(((xc*)collection));
    }
    internal static unsafe void DestroyCollection(yf* collection)
    {
        dbi(((xc*)collection));
    }
    internal static unsafe void SetMemoryStreamPtr(hb* streamPtr, VMemoryStream* pPtr)
    {
        // Assigning the pointer already held does nothing, so the reference count stays unchanged.
        if ((void*)((nuint)((uint)(*(int*)streamPtr))) == pPtr)
        {

        }
        else
        {
            VMemoryStream* previous = (VMemoryStream*)*(int*)streamPtr;
            *(int*)streamPtr = (int)pPtr;
            if (pPtr != null)
            {
                // The reference on the new stream is taken before the previous one goes to boc.
                AddRef(((VRefCounter*)pPtr));
            }
            if (previous != null)
            {
                boc(((VRefCounter*)previous));
            }
        }
    }
    internal static unsafe void SetPreviewPtr(js* previewPtr, IVResourcePreview* pPtr)
    {
        // Same set pattern as SetMemoryStreamPtr, applied to a preview slot.
        if ((void*)((nuint)((uint)(*(int*)previewPtr))) == pPtr)
        {

        }
        else
        {
            IVResourcePreview* previous = (IVResourcePreview*)*(int*)previewPtr;
            *(int*)previewPtr = (int)pPtr;
            if (pPtr != null)
            {
                AddRef(((VRefCounter*)pPtr));
            }
            if (previous != null)
            {
                boc(((VRefCounter*)previous));
            }
        }
    }
    /// <summary>
    /// Same set pattern, except that the grid is handled as a VManagedResource, with das for the
    /// new value and czi for the previous one.
    /// </summary>
    internal static unsafe void SetLightGridPtr(jt* gridPtr, VLightGrid_cl* pPtr)
    {
        if ((void*)((nuint)((uint)(*(int*)gridPtr))) == pPtr)
        {

        }
        else
        {
            VLightGrid_cl* previous = (VLightGrid_cl*)*(int*)gridPtr;
            *(int*)gridPtr = (int)pPtr;
            if (pPtr != null)
            {
                das(((VManagedResource*)pPtr));
            }
            if (previous != null)
            {
                czi(((VManagedResource*)previous));
            }
        }
    }
    /// <summary>
    /// Same set pattern, but the counter is at offset 12 of the provider, for both the AddRef and
    /// the boc call.
    /// </summary>
    internal static unsafe void SetShaderProviderPtr(tx* providerPtr, IVisShaderProvider_cl* pPtr)
    {
        if ((void*)((nuint)((uint)(*(int*)providerPtr))) == pPtr)
        {

        }
        else
        {
            IVisShaderProvider_cl* previous = (IVisShaderProvider_cl*)*(int*)providerPtr;
            *(int*)providerPtr = (int)pPtr;
            if (pPtr != null)
            {
                AddRef(((VRefCounter*)((nint)pPtr + 12)));
            }
            if (previous != null)
            {
                boc(((VRefCounter*)((nint)previous + 12)));
            }
        }
    }
    internal static unsafe void SetAppPtr(ty* appPtr, IVisApp_cl* pPtr)
    {
        // Same set pattern as SetMemoryStreamPtr, applied to the app slot.
        if ((void*)((nuint)((uint)(*(int*)appPtr))) == pPtr)
        {

        }
        else
        {
            IVisApp_cl* previous = (IVisApp_cl*)*(int*)appPtr;
            *(int*)appPtr = (int)pPtr;
            if (pPtr != null)
            {
                AddRef(((VRefCounter*)pPtr));
            }
            if (previous != null)
            {
                boc(((VRefCounter*)previous));
            }
        }
    }
}
