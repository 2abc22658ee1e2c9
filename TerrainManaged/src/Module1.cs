/*
 * Reads and writes fields of native terrain engine objects at fixed byte offsets from raw
 * pointers, with each method taking the object as its first argument. The terrain helpers split a
 * position into a short sector index and a local float offset, using sizes held in a
 * VTerrainConfig, and convert back to render space. Other methods cover sector, lock-region,
 * luminance, weightmap-channel and scene-graph node fields, plus small pointer holders and
 * growable lists, several of which keep their count at offset 0 and their data pointer at offset
 * 8. A GCHandle stored as an int ties a native slot to a managed EngineInstanceTerrain; it must be
 * allocated before its target is set or read, and it is freed last.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using std;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Integer division truncates toward zero. With the int at config+52 equal to 4, samples 0 to 3
    /// map to index 0 and sample 9 maps to 2. A zero divisor throws DivideByZeroException.
    /// </summary>
    internal static int ToHeightmapIndexX(VTerrainConfig* self, int iHMSampleX)
    {
        int index = iHMSampleX / *(int*)((int)self + 52);
        return index;
    }

    /// <summary>
    /// Works like the X version but divides by the int at config+56.
    /// </summary>
    internal static int ToHeightmapIndexY(VTerrainConfig* self, int iHMSampleY)
    {
        int index = iHMSampleY / *(int*)((int)self + 56);
        return index;
    }

    /// <summary>
    /// Clamps each coordinate on its own into the range 0 to limit-1, using the int at config+24
    /// for x and the int at config+28 for y. With a limit of 8, -2 becomes 0 and 9 becomes 7. A
    /// limit of 0 turns any non-negative value into -1.
    /// </summary>
    internal static void ClampToHeightmap(VTerrainConfig* self, int* x, int* y)
    {
        if (*x < 0)
        {
            *x = 0;
        }
        else if (*x >= *(int*)((int)self + 24))
        {
            *x = *(int*)((int)self + 24) - 1;
        }
        if (*y < 0)
        {
            *y = 0;
        }
        else if (*y >= *(int*)((int)self + 28))
        {
            *y = *(int*)((int)self + 28) - 1;
        }
    }

    /// <summary>
    /// The local vector at offset 0 goes through RandomizeVec3 first. FromRenderPosition is then
    /// called with the config and vRenderPos. Self is returned so the call can be chained like a
    /// constructor.
    /// </summary>
    internal static VLargePosition* SetLargePosition(VLargePosition* self, VTerrainConfig* config, hkvVec3* vRenderPos)
    {
        RandomizeVec3((hkvVec3*)self);
        FromRenderPosition(self, config, vRenderPos);
        return self;
    }

    /// <summary>
    /// A large bounding box is two 16-byte large positions placed back to back, with the minimum at
    /// offset 0 and the maximum at offset 16, each set from its own render-space corner.
    /// </summary>
    internal static VLargeBoundingBox* SetLargeBoundingBox(VLargeBoundingBox* self, VTerrainConfig* config, hkvVec3* vMin, hkvVec3* vMax)
    {
        SetLargePosition((VLargePosition*)self, config, vMin);
        SetLargePosition((VLargePosition*)((int)self + 16), config, vMax);
        return self;
    }

    /// <summary>
    /// Each render axis is base + sector * sector size + local. For x these are the base at
    /// config+40, the short sector index at +12 and the size at config+32; y uses config+44, +14
    /// and config+36. Z has no sector term and is the float at config+48 plus the local z. With
    /// base 0, size 1000, sector 3 and local 250, x comes out as 3250.
    /// </summary>
    internal static hkvVec3* ToRenderPosition(VLargePosition* self, hkvVec3* result, VTerrainConfig* config)
    {
        SetVec3(result, *(float*)((int)config + 40) + *(short*)((int)self + 12) * *(float*)((int)config + 32) + *(float*)self, *(float*)((int)config + 44) + *(short*)((int)self + 14) * *(float*)((int)config + 36) + *(float*)((int)self + 4), *(float*)((int)config + 48) + *(float*)((int)self + 8));
        return result;
    }

    /// <summary>
    /// Moves whole sector-sized steps out of the local x and y into the short sector indices, so
    /// the local part falls back into range. Z is left alone.
    /// </summary>
    internal static void NormalizeLargePosition(VLargePosition* self, VTerrainConfig* config)
    {
        if (*(float*)self < 0.0F)
        {
            // For a negative local value, one step more than the truncated quotient is taken so
            // the result ends non-negative. With size 1000 and x = -250, steps is 0.25 and count
            // is 1, so the sector index drops by 1 and x becomes 750.
            float steps = -*(float*)self / *(float*)((int)config + 32);
            int count = (int)(double)steps + 1;
            *(short*)((int)self + 12) = (short)(*(short*)((int)self + 12) - count);
            *(float*)self = *(float*)self + *(float*)((int)config + 32) * count;
        }
        else if (*(float*)self >= *(float*)((int)config + 224))
        {
            // At or above the limit at config+224, the truncated quotient is moved. With size 1000
            // and x = 2500, count is 2, so the sector index rises by 2 and x becomes 500.
            float steps = *(float*)self / *(float*)((int)config + 32);
            int count = (int)(double)steps;
            *(short*)((int)self + 12) = (short)(*(short*)((int)self + 12) + count);
            *(float*)self = *(float*)self - *(float*)((int)config + 32) * count;
        }
        // Y follows the same steps, using the size at config+36, the upper limit at config+228 and
        // the sector index at +14.
        if (*(float*)((int)self + 4) < 0.0F)
        {
            float steps = -*(float*)((int)self + 4) / *(float*)((int)config + 36);
            int count = (int)(double)steps + 1;
            *(short*)((int)self + 14) = (short)(*(short*)((int)self + 14) - count);
            *(float*)((int)self + 4) = *(float*)((int)self + 4) + *(float*)((int)config + 36) * count;
        }
        else if (*(float*)((int)self + 4) >= *(float*)((int)config + 228))
        {
            float steps = *(float*)((int)self + 4) / *(float*)((int)config + 36);
            int count = (int)(double)steps;
            *(short*)((int)self + 14) = (short)(*(short*)((int)self + 14) + count);
            *(float*)((int)self + 4) = *(float*)((int)self + 4) - *(float*)((int)config + 36) * count;
        }
    }

    /// <summary>
    /// Reads the short sector indices of both corners, with the minimum at +12/+14 and the maximum
    /// at +28/+30. Each pair is then clamped by ClampToHeightmap, so all four outputs lie within
    /// the limits at config+24 and config+28 when those limits are positive.
    /// </summary>
    internal static void GetClampedSectorRange(VLargeBoundingBox* self, VTerrainConfig* config, int* x1, int* y1, int* x2, int* y2)
    {
        *x1 = *(short*)((int)self + 12);
        *y1 = *(short*)((int)self + 14);
        *x2 = *(short*)((int)self + 28);
        *y2 = *(short*)((int)self + 30);
        ClampToHeightmap(config, x1, y1);
        ClampToHeightmap(config, x2, y2);
    }

    /// <summary>
    /// Walks every slot of the resource manager, reading the count again on each pass, and sets the
    /// byte at +72 of each non-null model. A null slot is skipped; it does not end the loop.
    /// </summary>
    internal static void SetAllDecorationModelFlags(VTerrainDecorationModelManager* self, [MarshalAs(UnmanagedType.U1)] bool bState)
    {
        for (int index = 0; index < GetResourceCount((VResourceManager*)self); index++)
        {
            IVTerrainDecorationModel* model = (IVTerrainDecorationModel*)GetResourceAt((VResourceManager*)self, index);
            if (model != null)
            {
                *(bool*)((int)model + 72) = bState;
            }
        }
    }

    internal static void ReleaseDecorationModel(VTerrainDecorationInstance* self)
    {
        // The instance keeps its model holder embedded at +56, and this drops the reference held
        // there.
        ReleaseModelPtr((DecorationModelPtr*)((int)self + 56));
    }

    /// <summary>
    /// The visible and locked flags are neighbouring bytes, at +1996 and +1997 of the sector
    /// manager.
    /// </summary>
    internal static void SetSectorsVisible(VTerrainSectorManager* self, [MarshalAs(UnmanagedType.U1)] bool bFlag)
    {
        *(bool*)((int)self + 1996) = bFlag;
    }

    internal static void SetSectorsLocked(VTerrainSectorManager* self, [MarshalAs(UnmanagedType.U1)] bool bFlag)
    {
        *(bool*)((int)self + 1997) = bFlag;
    }

    /// <summary>
    /// The unsigned mask is stored bit for bit in the int at +904, so high bits survive the cast.
    /// </summary>
    internal static void SetRenderMask(VTerrain* self, uint iMask)
    {
        *(int*)((int)self + 904) = (int)iMask;
    }

    /// <summary>
    /// Only two facts are kept. The byte at +162 records whether the low four bits equal exactly 1,
    /// and the byte at +163 records whether bit 16 is set. An eMode of 17 sets both bytes. An eMode
    /// of 2 stores 0 in the first byte, so GetLODMode will not give 2 back.
    /// </summary>
    internal static void SetLODMode(VTerrain* self, VTerrain.VTerrainLODMode_e eMode)
    {
        int baseMode;
        int extraFlag;
        if (((int)eMode & 15) == 1)
        {
            baseMode = 1;
        }
        else
        {
            baseMode = 0;
        }
        *(sbyte*)((int)self + 162) = (sbyte)baseMode;
        if (((int)eMode & 16) != 0)
        {
            extraFlag = 1;
        }
        else
        {
            extraFlag = 0;
        }
        *(sbyte*)((int)self + 163) = (sbyte)extraFlag;
    }

    /// <summary>
    /// Rebuilds the mode from the two bytes written by SetLODMode, so the result is always 0, 1, 16
    /// or 17.
    /// </summary>
    internal static VTerrain.VTerrainLODMode_e GetLODMode(VTerrain* self)
    {
        int mode = 0;
        if (*(byte*)((int)self + 162) != 0)
        {
            mode = mode | 1;
        }
        if (*(byte*)((int)self + 163) != 0)
        {
            mode = mode | 16;
        }
        VTerrain.VTerrainLODMode_e result = (VTerrain.VTerrainLODMode_e)mode;
        return result;
    }

    internal static void SetDetailDistance(VTerrain* self, float fValue)
    {
        *(float*)((int)self + 932) = fValue;
    }

    internal static void SetShadowsEnabled(VTerrain* self, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((int)self + 145) = bStatus;
    }

    internal static void SetFogEnabled(VTerrain* self, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((int)self + 146) = bStatus;
    }

    internal static VTerrainSectorManager* GetSectorManager(VTerrain* self)
    {
        // The sector manager is embedded in the terrain at +448 rather than pointed to, so the
        // returned pointer is valid only while the terrain is. GetEditableSector uses the same
        // offset.
        VTerrainSectorManager* manager = (VTerrainSectorManager*)((int)self + 448);
        return manager;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVisibleTile(VSectorTile* self)
    {
        // Only bit 0 of the int at +36 is tested; the other bits of that word are ignored.
        bool visible = (*(int*)((int)self + 36) & 1) != 0;
        return visible;
    }

    internal static int GetTexelCount(VLuminanceChannel* self)
    {
        // Multiplies the ints at +16 and +20, so 256 by 128 gives 32768.
        int count = *(int*)((int)self + 16) * *(int*)((int)self + 20);
        return count;
    }

    /// <summary>
    /// Writing -1 to the byte at +29 marks the enabled state as unknown, so the next
    /// IsLuminanceEnabled call tests it again.
    /// </summary>
    internal static void ResetLuminanceSigns(VLuminanceChannel* self)
    {
        *(sbyte*)((int)self + 28) = 1;
        *(sbyte*)((int)self + 29) = -1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLuminanceEnabled(VLuminanceChannel* self)
    {
        // The byte at +29 caches a three-way state: negative means unknown, 1 means enabled and 0
        // means disabled. TrySetLuminance(self, 0) is called only while the state is unknown. Its
        // result is stored, so later calls just read the cache.
        if (*(sbyte*)((int)self + 29) < 0)
        {
            int state;
            if (TrySetLuminance(self, 0))
            {
                state = 1;
            }
            else
            {
                state = 0;
            }
            *(sbyte*)((int)self + 29) = (sbyte)state;
        }
        bool enabled = *(sbyte*)((int)self + 29) == 1;
        return enabled;
    }

    internal static hkvVec3* GetSectorPosition(VTerrainSector* self)
    {
        hkvVec3* position = (hkvVec3*)((int)self + 248);
        return position;
    }

    internal static VTerrainSector.VPhysicsType_e GetPhysicsType(VTerrainSector* self)
    {
        // The physics type is stored as a plain int at +288, and SetPhysicsType writes the same
        // field back.
        VTerrainSector.VPhysicsType_e physicsType = (VTerrainSector.VPhysicsType_e)(*(int*)((int)self + 288));
        return physicsType;
    }

    internal static void SetPhysicsType(VTerrainSector* self, VTerrainSector.VPhysicsType_e ePhysicsType)
    {
        *(int*)((int)self + 288) = (int)ePhysicsType;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSectorEnabled(VTerrainSector* self)
    {
        // The enabled state is bit 4 of the byte at +364.
        bool enabled = (*(byte*)((int)self + 364) >> 4 & 1) != 0;
        return enabled;
    }

    /// <summary>
    /// Clears bit 4 with the mask 239 and ORs the new state back in, leaving the other seven bits
    /// untouched. For example, 0x35 with false becomes 0x25, and 0x05 with true becomes 0x15.
    /// </summary>
    internal static void SetSectorEnabled(VTerrainSector* self, [MarshalAs(UnmanagedType.U1)] bool bEnabled)
    {
        *(sbyte*)((int)self + 364) = (sbyte)(*(byte*)((int)self + 364) & 239 | (bEnabled ? 1 : 0) << 4);
    }

    internal static VTerrainLockObject* InitLockRegion(VTerrainLockObject* self, int x, int y, int iSizeX, int iSizeY, int iFlags)
    {
        SetLockRegion(self, x, y, iSizeX, iSizeY, iFlags);
        return self;
    }

    /// <summary>
    /// The default region has both sizes set to -1, which HasValidLockSize reports as invalid, and
    /// flags of 0.
    /// </summary>
    internal static VTerrainLockObject* InitLockRegion(VTerrainLockObject* self)
    {
        SetLockRegion(self, 0, 0, -1, -1, 0);
        return self;
    }

    /// <summary>
    /// Stores the origin, size and flags, sets the ints at +16 and +20 to -1, and clears the buffer
    /// pointer at +28 and the bytes at +24 and +25. Because +28 is zeroed without freeing,
    /// ReleaseLockBuffer has to run first when an object that already holds a buffer is reused.
    /// </summary>
    internal static void SetLockRegion(VTerrainLockObject* self, int x, int y, int iSizeX, int iSizeY, int iFlags)
    {
        *(int*)self = x;
        *(int*)((int)self + 4) = y;
        *(int*)((int)self + 8) = iSizeX;
        *(int*)((int)self + 12) = iSizeY;
        *(int*)((int)self + 16) = -1;
        *(int*)((int)self + 20) = -1;
        *(int*)((int)self + 28) = 0;
        *(sbyte*)((int)self + 25) = 0;
        *(sbyte*)((int)self + 24) = 0;
        *(int*)((int)self + 32) = iFlags;
    }

    internal static void ReleaseLockBuffer(VTerrainLockObject* self)
    {
        // The buffer is freed only when the byte at +24 is set and the pointer is non-null. The
        // pointer is then cleared, so a second call does nothing. With the byte clear, the buffer
        // is left untouched.
        if (*(byte*)((int)self + 24) != 0 && *(int*)((int)self + 28) != 0)
        {
            VBaseDealloc((void*)*(int*)((int)self + 28));
            *(int*)((int)self + 28) = 0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasValidLockSize(VTerrainLockObject* self)
    {
        // Both sizes must be positive, so the default of -1 fails, and so does a width of 0.
        bool valid = *(int*)((int)self + 8) > 0 && *(int*)((int)self + 12) > 0;
        return valid;
    }

    internal static void* GetLockBuffer(VTerrainLockObject* self)
    {
        void* buffer = (void*)*(int*)((int)self + 28);
        return buffer;
    }

    /// <summary>
    /// The three getters differ only in the texture holder (+24, +28 or +32), the string (+44, +48
    /// or +52) and the last argument to GetSectorTexture, which is 64 here and 0 in the other two.
    /// </summary>
    internal static VTextureObject* GetDetailTextureFirst(VTextureWeightmapChannelResource.DetailTextureProperties_t* self, int iSectorX, int iSectorY)
    {
        VTextureObject* texture = GetSectorTexture(iSectorX, iSectorY, GetTextureObject((TexturePtr*)((int)self + 24)), (VString*)((int)self + 44), 64);
        return texture;
    }

    internal static VTextureObject* GetDetailTextureSecond(VTextureWeightmapChannelResource.DetailTextureProperties_t* self, int iSectorX, int iSectorY)
    {
        VTextureObject* texture = GetSectorTexture(iSectorX, iSectorY, GetTextureObject((TexturePtr*)((int)self + 28)), (VString*)((int)self + 48), 0);
        return texture;
    }

    internal static VTextureObject* GetDetailTextureThird(VTextureWeightmapChannelResource.DetailTextureProperties_t* self, int iSectorX, int iSectorY)
    {
        VTextureObject* texture = GetSectorTexture(iSectorX, iSectorY, GetTextureObject((TexturePtr*)((int)self + 32)), (VString*)((int)self + 52), 0);
        return texture;
    }

    internal static void SetWeightmapChannelFlag(VTextureWeightmapChannelResource* self, [MarshalAs(UnmanagedType.U1)] bool bState)
    {
        *(bool*)((int)self + 29) = bState;
    }

    /// <summary>
    /// Comparator for an array of pointers: each argument addresses an element that is itself a
    /// channel pointer. Channels are ordered ascending by the int at +64 of the resource each
    /// channel holds at +36. Priorities 3 and 7 give -4, which puts the first channel ahead of the
    /// second.
    /// </summary>
    internal static int CompareChannelsByPriority(void* arg1, void* arg2)
    {
        VTextureWeightmapChannel* first = (VTextureWeightmapChannel*)*(int*)arg1;
        VTextureWeightmapChannel* second = (VTextureWeightmapChannel*)*(int*)arg2;
        int difference = *(int*)((int)GetWeightmapChannelResourceRaw((WeightmapChannelPtr*)((int)first + 36)) + 64) - *(int*)((int)GetWeightmapChannelResourceRaw((WeightmapChannelPtr*)((int)second + 36)) + 64);
        return difference;
    }

    /// <summary>
    /// Applies the same ascending ordering directly to resource pointers, reading the int at +64 of
    /// each.
    /// </summary>
    internal static int CompareResourcesByPriority(void* arg1, void* arg2)
    {
        VTextureWeightmapChannelResource* first = (VTextureWeightmapChannelResource*)*(int*)arg1;
        VTextureWeightmapChannelResource* second = (VTextureWeightmapChannelResource*)*(int*)arg2;
        int difference = *(int*)((int)first + 64) - *(int*)((int)second + 64);
        return difference;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSectorFlags(VEditableTerrainSector* self, int iFlag)
    {
        // True only when every bit of iFlag is set in the int at +376. So 0x6 tested against 0x4
        // is false, and an iFlag of 0 is always true.
        bool hasFlags = (*(int*)((int)self + 376) & iFlag) == iFlag;
        return hasFlags;
    }

    internal static VEditableTerrainSector* GetEditableSector(VEditableTerrain* self, int iIndexX, int iIndexY)
    {
        // Uses the same sector manager offset (+448) as VTerrain and casts the returned sector to
        // the editable type.
        VEditableTerrainSector* sector = (VEditableTerrainSector*)GetSector((VTerrainSectorManager*)((int)self + 448), iIndexX, iIndexY);
        return sector;
    }

    internal static void SetEditableFlag(VEditableTerrain* self, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((int)self + 2529) = bStatus;
    }

    internal static void SetEditableBaseTexture(VEditableTerrain* self, VTextureObject* pTex)
    {
        // The base texture holder is at +2520 and the minimap holder is next to it at +2524; both
        // are filled through SetTextureRef.
        SetTextureRef((TexturePtr*)((int)self + 2520), pTex);
    }

    internal static void SetEditableDecorationModel(VEditableTerrain* self, IVTerrainDecorationModel* pModel)
    {
        AssignModelPtr((DecorationModelPtr*)((int)self + 2544), pModel);
    }

    internal static void SetEditableId(VEditableTerrain* self, int iID)
    {
        *(int*)((int)self + 2568) = iID;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEditableScale(VEditableTerrain* self)
    {
        // Only a strictly positive float at +2564 counts as a scale; zero and negative values both
        // read as absent.
        bool hasScale = *(float*)((int)self + 2564) > 0.0F;
        return hasScale;
    }

    internal static void SetEditableMiniMap(VEditableTerrain* self, VTextureObject* pMiniMap)
    {
        SetTextureRef((TexturePtr*)((int)self + 2524), pMiniMap);
    }

    /// <summary>
    /// Writes the size to the int at +2540 and the per-sector choice to the byte at +2534 in one
    /// call.
    /// </summary>
    internal static void SetEditableSize(VEditableTerrain* self, int iSize, [MarshalAs(UnmanagedType.U1)] bool bPerSector)
    {
        *(int*)((int)self + 2540) = iSize;
        *(bool*)((int)self + 2534) = bPerSector;
    }

    internal static void SetEditableStatus(VEditableTerrain* self, [MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
        *(bool*)((int)self + 2531) = bStatus;
    }

    internal static int GetEditableCount(VEditableTerrain* self)
    {
        int count = GetContainerSize((ContainerSizeHolder*)((int)self + 2736));
        return count;
    }

    internal static void* AllocEditableBuffer(VEditableTerrain* self, int iByteSize)
    {
        // Grows the byte buffer at +2612 to hold at least iByteSize bytes, then returns its data.
        // Every call works on that one buffer, so results from separate calls share the same
        // memory.
        EnsureBufferCapacity((ByteBuffer*)((int)self + 2612), (uint)iByteSize);
        void* buffer = (void*)GetBufferData((ByteBuffer*)((int)self + 2612));
        return buffer;
    }

    /// <summary>
    /// Clears the collection, then frees the object's own memory only if bit 0 of flags is set.
    /// Self is returned in both cases, so when the bit is set the result must not be used.
    /// </summary>
    internal static void* DestroyUndoableCollection(VUndoableSectorActionCollection* self, uint flags)
    {
        ClearUndoableCollection(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal static void ClearUndoableCollection(VUndoableSectorActionCollection* self)
    {
        DestroyUndoableCollectionStorage((UndoableCollectionStorage*)self);
    }

    /// <summary>
    /// Follows the same pattern for lock objects: the buffer is released first, then the object is
    /// deleted if bit 0 of flags is set.
    /// </summary>
    internal static void* DestroyLockObject(VTerrainLockObject* self, uint flags)
    {
        ReleaseLockBuffer(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }
        return (void*)self;
    }

    internal static VString* GetNameString(VGNameable* self)
    {
        // The name string is embedded at +4, so callers get a pointer into the object, not a copy.
        VString* name = (VString*)((int)self + 4);
        return name;
    }

    internal static void SetNameString(VGNameable* self, VString* s)
    {
        ConcatenateVString((VString*)((int)self + 4), s);
    }

    internal static VGNameable* CopyNameFrom(VGNameable* self, VGNameable* rhs)
    {
        ConcatenateVString((VString*)((int)self + 4), (VString*)((int)rhs + 4));
        return self;
    }

    internal static hkvMat4* GetTransformMatrix(VGTransformable* self)
    {
        hkvMat4* matrix = (hkvMat4*)((int)self + 4);
        return matrix;
    }

    internal static VGNode* CopyNodeFrom(VGNode* self, VGNode* rhs)
    {
        // A node holds its name part at 0, its transform part at +8 and another string at +76. The
        // null test below keeps a null rhs from becoming address 8 when it is passed to
        // CopyTransformFrom.
        ConcatenateVString((VString*)((int)self + 76), (VString*)((int)rhs + 76));
        CopyNameFrom((VGNameable*)self, (VGNameable*)rhs);
        VGNode* transformable;
        if (rhs != null)
        {
            transformable = (VGNode*)((int)rhs + 8);
        }
        else
        {
            transformable = (VGNode*)null;
        }
        CopyTransformFrom((VGTransformable*)((int)self + 8), (VGTransformable*)transformable);
        return self;
    }

    internal static void CopyProxyToInstance(VGMeshProxy* self, VGInstance* inst)
    {
        // Self points at the part 80 bytes into its node, so subtracting 80 reaches the node. The
        // node's name at +4 and its transform at +8 are copied onto the instance's name and the
        // instance's transform at +8.
        SetNameString((VGNameable*)inst, GetNameString((VGNameable*)((int)self - 80)));
        SetTransformMatrix((VGTransformable*)((int)inst + 8), GetTransformMatrix((VGTransformable*)((int)self - 80 + 8)));
    }

    internal static void CopyInstanceToProxy(VGMeshProxy* self, VGInstance* inst)
    {
        // Copies in the reverse direction: the instance's name and transform overwrite those of
        // the node that contains self.
        SetNameString((VGNameable*)((int)self - 80), GetNameString((VGNameable*)inst));
        SetTransformMatrix((VGTransformable*)((int)self - 80 + 8), GetTransformMatrix((VGTransformable*)((int)inst + 8)));
    }

    internal static VGMeshProxy* CopyMeshProxyFrom(VGMeshProxy* self, VGMeshProxy* rhs)
    {
        *(int*)((int)self + 88) = *(int*)((int)rhs + 88);
        *(int*)((int)self + 92) = *(int*)((int)rhs + 92);
        *(int*)((int)self + 96) = *(int*)((int)rhs + 96);
        *(int*)((int)self + 100) = *(int*)((int)rhs + 100);
        *(int*)((int)self + 104) = *(int*)((int)rhs + 104);
        *(int*)((int)self + 108) = *(int*)((int)rhs + 108);
        *(int*)((int)self + 112) = *(int*)((int)rhs + 112);
        *(float*)((int)self + 116) = *(float*)((int)rhs + 116);
        *(float*)((int)self + 120) = *(float*)((int)rhs + 120);
        *(float*)((int)self + 124) = *(float*)((int)rhs + 124);
        *(float*)((int)self + 128) = *(float*)((int)rhs + 128);
        *(float*)((int)self + 132) = *(float*)((int)rhs + 132);
        *(byte*)((int)self + 136) = *(byte*)((int)rhs + 136);
        *(byte*)((int)self + 137) = *(byte*)((int)rhs + 137);
        *(byte*)((int)self + 138) = *(byte*)((int)rhs + 138);
        *(int*)((int)self + 140) = *(int*)((int)rhs + 140);
        *(int*)((int)self + 144) = *(int*)((int)rhs + 144);
        // After the proxy's own fields from +88 through +144 are copied one by one, the strings at
        // +148 and +152 follow. The node part and then the instantiable part at +80 come last.
        ConcatenateVString((VString*)((int)self + 148), (VString*)((int)rhs + 148));
        ConcatenateVString((VString*)((int)self + 152), (VString*)((int)rhs + 152));
        CopyNodeFrom((VGNode*)self, (VGNode*)rhs);
        VGMeshProxy* instantiable;
        // As in CopyNodeFrom, this test keeps a null rhs from becoming address 80.
        if (rhs != null)
        {
            instantiable = (VGMeshProxy*)((int)rhs + 80);
        }
        else
        {
            instantiable = (VGMeshProxy*)null;
        }
        CopyInstantiableFrom((VGInstantiable*)((int)self + 80), (VGInstantiable*)instantiable);
        return self;
    }

    internal static VGInstantiable* CopyInstantiableFrom(VGInstantiable* self, VGInstantiable* rhs)
    {
        // The instantiable part has only the string at +4 to copy.
        ConcatenateVString((VString*)((int)self + 4), (VString*)((int)rhs + 4));
        return self;
    }

    internal static VGPath.ControlPoint* ResetControlPoint(VGPath.ControlPoint* self)
    {
        // The three vectors at +8, +20 and +32, each 12 bytes apart, pass through RandomizeVec3.
        // The first 8 bytes are left as they were.
        RandomizeVec3((hkvVec3*)((int)self + 8));
        RandomizeVec3((hkvVec3*)((int)self + 20));
        RandomizeVec3((hkvVec3*)((int)self + 32));
        return self;
    }

    internal static void CopyDummyToInstance(VGDummy* self, VGInstance* inst)
    {
        // Same as the mesh proxy version: self sits 80 bytes into the dummy node.
        SetNameString((VGNameable*)inst, GetNameString((VGNameable*)((int)self - 80)));
        SetTransformMatrix((VGTransformable*)((int)inst + 8), GetTransformMatrix((VGTransformable*)((int)self - 80 + 8)));
    }

    internal static void CopyInstanceToDummy(VGDummy* self, VGInstance* inst)
    {
        SetNameString((VGNameable*)((int)self - 80), GetNameString((VGNameable*)inst));
        SetTransformMatrix((VGTransformable*)((int)self - 80 + 8), GetTransformMatrix((VGTransformable*)((int)inst + 8)));
    }

    internal static VGDummy* CopyDummyFrom(VGDummy* self, VGDummy* rhs)
    {
        // A dummy has no fields of its own, so only the node part and the instantiable part are
        // copied.
        CopyNodeFrom((VGNode*)self, (VGNode*)rhs);
        VGDummy* instantiable;
        if (rhs != null)
        {
            instantiable = (VGDummy*)((int)rhs + 80);
        }
        else
        {
            instantiable = (VGDummy*)null;
        }
        CopyInstantiableFrom((VGInstantiable*)((int)self + 80), (VGInstantiable*)instantiable);
        return self;
    }

    internal static _Container_proxy* ResetContainerProxy(_Container_proxy* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        return self;
    }

    internal static _Iterator_base12* ResetIteratorBase(_Iterator_base12* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        return self;
    }

    internal static _Iterator_base12* CopyIteratorBase(_Iterator_base12* self, _Iterator_base12* right)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        // Both links are cleared before AdoptIterator runs, so self keeps no values from its
        // previous state.
        AdoptIterator(self, right);
        return self;
    }

    internal static void ClearIteratorNode(_Iterator_base12* self)
    {
        *(int*)self = 0;
    }

    internal static _Iterator_base12** GetIteratorNodeLink(_Iterator_base12* self)
    {
        // Returns the address of the field at +4, so a caller can rewrite that link in place.
        _Iterator_base12** link = (_Iterator_base12**)((int)self + 4);
        return link;
    }

    internal static IteratorHolder* AssignIterator(IteratorHolder* self, IteratorHolder* other)
    {
        return self;
    }

    internal static void ApplyPivotHeight(IVTerrainDecorationModel* pNativeModel, float fPivotHeight)
    {
        // Nothing happens for a null model or when IsBoxValid rejects the box at +148.
        if (pNativeModel == (IVTerrainDecorationModel*)null || !IsBoxValid((hkvAlignedBBox*)((int)pNativeModel + 148)))
        {
            return;
        }
        // The float at +104 becomes (float at +168 - float at +156) * fPivotHeight. A span of 2.5
        // with fPivotHeight 0.4 stores 1.0.
        float height = *(float*)((int)pNativeModel + 168) - *(float*)((int)pNativeModel + 156);
        *(float*)((int)pNativeModel + 104) = height * fPivotHeight;
    }

    internal static sbyte* GetRawPointer(PathFlagHolder* self)
    {
        sbyte* buffer = (sbyte*)self;
        return buffer;
    }

    internal static BitmapPtr* InitBitmapPtr(BitmapPtr* self, VisBitmap_cl* pPtr)
    {
        *(int*)self = 0;
        // The slot was zeroed just before this call, so SetBitmapReference starts from an empty
        // reference instead of whatever the memory held.
        SetBitmapReference(self, pPtr);
        return self;
    }

    internal static void ReleaseBitmapPtr(BitmapPtr* self)
    {
        // Drops the reference through ReleaseManagedResource when it is non-null; the stored
        // pointer value itself is not cleared.
        if (*(int*)self != 0)
        {
            ReleaseManagedResource((VManagedResource*)*(int*)self);
        }
    }

    internal static VisBitmap_cl* GetBitmapPtr(BitmapPtr* self)
    {
        VisBitmap_cl* bitmap = (VisBitmap_cl*)*(int*)self;
        return bitmap;
    }

    internal static MeshPtr* InitMeshPtr(MeshPtr* self, VBaseMesh* pPtr)
    {
        SetMeshReference(self, pPtr);
        return self;
    }

    internal static DecorationModelPtr* InitModelPtr(DecorationModelPtr* self, IVTerrainDecorationModel* pPtr)
    {
        *(int*)self = 0;
        SetDecorationModelReference(self, pPtr);
        return self;
    }

    internal static DecorationModelPtr* CopyModelPtr(DecorationModelPtr* self, DecorationModelPtr* other)
    {
        *(int*)self = 0;
        // Self starts empty and then takes other's current model, so both holders refer to the
        // same model.
        SetDecorationModelReference(self, GetDecorationModel(other));
        return self;
    }

    internal static void ReleaseModelPtr(DecorationModelPtr* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseManagedResource((VManagedResource*)*(int*)self);
        }
    }

    internal static DecorationModelPtr* AssignModelPtr(DecorationModelPtr* self, IVTerrainDecorationModel* pPtr)
    {
        SetDecorationModelReference(self, pPtr);
        return self;
    }

    internal static IVTerrainDecorationModel* GetModelPtr(DecorationModelPtr* self)
    {
        IVTerrainDecorationModel* model = (IVTerrainDecorationModel*)*(int*)self;
        return model;
    }

    internal static IVTerrainDecorationModel* GetModelPtrRaw(DecorationModelPtr* self)
    {
        IVTerrainDecorationModel* model = (IVTerrainDecorationModel*)*(int*)self;
        return model;
    }

    internal static VTerrainSector* GetSectorPtr(SectorPtr* self)
    {
        VTerrainSector* sector = (VTerrainSector*)*(int*)self;
        return sector;
    }

    internal static VSectorVisibilityZone* GetVisibilityZonePtr(VisibilityZonePtr* self)
    {
        VSectorVisibilityZone* zone = (VSectorVisibilityZone*)*(int*)self;
        return zone;
    }

    internal static VSectorVisibilityZone* GetVisibilityZonePtrRaw(VisibilityZonePtr* self)
    {
        VSectorVisibilityZone* zone = (VSectorVisibilityZone*)*(int*)self;
        return zone;
    }

    internal static int GetDensityChannelCount(DensityChannelList* self)
    {
        int count = *(int*)self;
        return count;
    }

    internal static void AddDensityChannel(DensityChannelList* self, VDecorationDensityChannel* pElement)
    {
        // AddRef happens before the array grows, so the channel's reference count already includes
        // this list when it is stored. The list keeps its count at 0, its capacity at +4 and its
        // data at +8. GetArrayElementPointer receives the old data, the capacity's address and
        // count+1, and its result replaces the data pointer.
        AddRef((VRefCounter*)pElement);
        // The array is grown to hold one more channel, which is then stored after the last one.
        *(int*)((int)self + 8) = (int)GetArrayElementPointer((void**)*(int*)((int)self + 8), (int*)((int)self + 4), *(int*)self + 1);
        ((VDecorationDensityChannel**)*(int*)((int)self + 8))[*(int*)self] = pElement;
        *(int*)self = *(int*)self + 1;
    }

    internal static VTextureWeightmapChannelResource* GetWeightmapChannelResource(WeightmapChannelPtr* self)
    {
        VTextureWeightmapChannelResource* resource = (VTextureWeightmapChannelResource*)*(int*)self;
        return resource;
    }

    internal static VTextureWeightmapChannelResource* GetWeightmapChannelResourceRaw(WeightmapChannelPtr* self)
    {
        VTextureWeightmapChannelResource* resource = (VTextureWeightmapChannelResource*)*(int*)self;
        return resource;
    }

    internal static int GetChannelListCount(TextureChannelList* self)
    {
        int count = *(int*)self;
        return count;
    }

    internal static void RemoveChannelAt(TextureChannelList* self, int iIndex)
    {
        // The element's reference is released while it is still in the list. Then the data, the
        // count's address and the index are handed to SetArrayElementPointer.
        ReleaseRefCounter((VRefCounter*)GetChannelAt(self, iIndex));
        SetArrayElementPointer((void**)*(int*)((int)self + 8), (int*)self, iIndex);
    }

    internal static int IndexOfChannel(TextureChannelList* self, VTextureWeightmapChannel* pElement)
    {
        // Searches only the first count entries of the data array at +8.
        int index = FindPointerIndex((void**)*(int*)((int)self + 8), *(int*)self, (void*)pElement);
        return index;
    }

    internal static VTextureWeightmapChannel** GetChannelArray(TextureChannelList* self)
    {
        VTextureWeightmapChannel** channels = (VTextureWeightmapChannel**)*(int*)((int)self + 8);
        return channels;
    }

    internal static WeightmapChannelList* InitResourceList(WeightmapChannelList* self, int iInitCapacity)
    {
        *(int*)((int)self + 4) = 0;
        *(int*)self = 0;
        *(int*)((int)self + 8) = 0;
        // Count, the int at +4 and the data pointer have just been zeroed, so
        // ReserveWeightmapChannels starts from an empty list.
        ReserveWeightmapChannels(self, iInitCapacity);
        return self;
    }

    internal static void ReleaseResourceList(WeightmapChannelList* self)
    {
        // Elements are released first, then the data block is freed and its pointer nulled, so a
        // second call does not free it again.
        ReleaseWeightmapChannels(self);
        if (*(int*)((int)self + 8) != 0)
        {
            FreeRawMemory((void*)*(int*)((int)self + 8));
            *(int*)((int)self + 8) = 0;
        }
    }

    internal static int GetResourceListCount(WeightmapChannelList* self)
    {
        int count = *(int*)self;
        return count;
    }

    internal static VTextureWeightmapChannelResource** GetResourceArray(WeightmapChannelList* self)
    {
        VTextureWeightmapChannelResource** resources = (VTextureWeightmapChannelResource**)*(int*)((int)self + 8);
        return resources;
    }

    internal static void DestroyUndoableCollectionStorage(UndoableCollectionStorage* self)
    {
        // The undo action storage follows the same release-then-free order, with its data pointer
        // also at +8.
        ReleaseUndoableActions(self);
        if (*(int*)((int)self + 8) != 0)
        {
            FreeRawMemory((void*)*(int*)((int)self + 8));
            *(int*)((int)self + 8) = 0;
        }
    }

    internal static int GetContainerSize(ContainerSizeHolder* self)
    {
        int size = *(int*)self;
        return size;
    }

    internal static UndoActionHolder* InitUndoableAction(UndoActionHolder* self, VUndoableSectorAction* pPtr)
    {
        SetUndoAction(self, pPtr);
        return self;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static ManagedHandle* AllocManagedHandle(ManagedHandle* self)
    {
        // GCHandle.Alloc(null) creates a normal handle with no target yet. Its IntPtr value is
        // stored as an int in the slot, and SetManagedTarget fills in the target later.
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)self = (int)handle.ToPointer();
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeManagedHandle(ManagedHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        // After Free the slot is zeroed, and it must go through AllocManagedHandle again before
        // SetManagedTarget or GetManagedTarget can use it.
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static ManagedHandle* SetManagedTarget(ManagedHandle* self, TerrainManaged.EngineInstanceTerrain t)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        // Replaces the target in place; the handle value stored in the slot does not change.
        handle.Target = (object)t;
        return self;
    }

    [SecuritySafeCritical]
    internal static TerrainManaged.EngineInstanceTerrain GetManagedTarget(ManagedHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        // The cast throws InvalidCastException if the target is of another type. A handle with no
        // target yet yields null.
        TerrainManaged.EngineInstanceTerrain target = (TerrainManaged.EngineInstanceTerrain)handle.Target;
        return target;
    }

    internal static DecorationModelList* InitIntList(DecorationModelList* self, int iInitCapacity)
    {
        *(int*)((int)self + 4) = 0;
        *(int*)self = 0;
        *(int*)((int)self + 8) = 0;
        // Uses the same empty-then-reserve setup as InitResourceList, here for the decoration
        // model list.
        ReserveDecorationModels(self, iInitCapacity);
        return self;
    }

    internal static void ReleaseIntList(DecorationModelList* self)
    {
        ReleaseDecorationModels(self);
        if (*(int*)((int)self + 8) != 0)
        {
            FreeRawMemory((void*)*(int*)((int)self + 8));
            *(int*)((int)self + 8) = 0;
        }
    }

    internal static int GetIntListCount(DecorationModelList* self)
    {
        int count = *(int*)self;
        return count;
    }

    internal static uint GetVectorSize(StringVector* self)
    {
        // The vector keeps its start at +4, its end at +8 and its capacity end at +12, with 4-byte
        // elements. The size is the byte span shifted right by 2, so a span of 12 bytes gives 3.
        uint size = (uint)(*(int*)((int)self + 8) - *(int*)((int)self + 4) >> 2);
        return size;
    }

    internal static void AppendString(StringVector* self, VString* value)
    {
        // When value lies inside the vector's own storage, it is remembered by index rather than
        // by address. The source is rebuilt from the start pointer after the capacity step, so the
        // copy still reads the right element even if that step moves the storage.
        if (ContainsStringPointer(self, CopyStringPointer(value)))
        {
            uint index = (uint)((int)CopyStringPointer(value) - *(int*)((int)self + 4) >> 2);
            // Grows by one slot only when the end has reached the capacity end.
            if (*(int*)((int)self + 8) == *(int*)((int)self + 12))
            {
                EnsureStringCapacity(self, 1U);
            }
            OrphanStringRange(self, (VString*)*(int*)((int)self + 8), (VString*)*(int*)((int)self + 8));
            ConstructString((NativeCopyOperators*)((int)self + 16), (VString*)*(int*)((int)self + 8), (VString*)(*(int*)((int)self + 4) + (int)(index * 4U)));
            *(int*)((int)self + 8) = *(int*)((int)self + 8) + 4;
        }
        else
        {
            // Otherwise value is copied straight into the new end slot, and the end pointer
            // advances by 4.
            if (*(int*)((int)self + 8) == *(int*)((int)self + 12))
            {
                EnsureStringCapacity(self, 1U);
            }
            OrphanStringRange(self, (VString*)*(int*)((int)self + 8), (VString*)*(int*)((int)self + 8));
            AssignString((NativeCopyOperators*)((int)self + 16), (VString*)*(int*)((int)self + 8), value);
            *(int*)((int)self + 8) = *(int*)((int)self + 8) + 4;
        }
    }
}
