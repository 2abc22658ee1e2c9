// Native helpers used while importing engine scenes and terrain into the world editor
internal unsafe partial class ImportModule
{
    internal static void delete(void* ptr)
    {
        VBaseDealloc_rel(ptr);
    }

    internal static void Free(void* ptr)
    {
        VBaseDealloc_rel(ptr);
    }

    internal static void* Allocate(uint iSize)
    {
        return VBaseAlloc_rel(iSize);
    }

    // Transforms the vector in place by a 4x4 matrix (row major)
    internal static VisVector_cl* TransformByMatrix(VisVector_cl* vector, VisMatrix4x4_cl* matrix)
    {
        // The input x, y and z are copied first because v[0..2] are overwritten below; each output
        // is a dot product of one matrix row with (x, y, z), plus that row's last element as the
        // translation term, so w is taken as 1.
        float* v = (float*)vector;
        float* m = (float*)matrix;
        float x = v[0];
        float y = v[1];
        float z = v[2];
        v[0] = (float)((double)m[1] * y + (double)m[0] * x + (double)m[2] * z + m[3]);
        v[1] = (float)((double)m[5] * y + (double)m[4] * x + (double)m[6] * z + m[7]);
        v[2] = (float)((double)m[9] * y + (double)m[8] * x + (double)m[10] * z + m[11]);
        // The fourth component is written from the fourth row even though the input w is never
        // read.
        v[3] = (float)((double)m[13] * y + (double)m[12] * x + (double)m[14] * z + m[15]);
        return vector;
    }

    // Reads every terrain sector; all but the last row and column take one extra sample
    // so that neighbouring sectors share their border vertices
    internal static bool ImportTerrain(VTerrain* pTerrain, FENMERIA.WorldEditor.Helper.ImportMesh importMesh)
    {
        // The sector counts and total sample counts are read at fixed offsets from this block,
        // which starts at byte 108 of the terrain object.
        byte* config = (byte*)pTerrain + 108;
        int sectorCountX = *(int*)(config + 12);
        int sectorCountY = *(int*)(config + 16);
        // Example: 4 sectors and 256 total samples give 64 samples per sector in X; any remainder
        // of the division is dropped.
        int samplesPerSectorX = *(int*)(config + 136) / sectorCountX;
        int samplesPerSectorY = *(int*)(config + 140) / sectorCountY;

        // With a sector count of 1 in either direction, these interior loops run zero times and
        // only the final corner read remains for that axis.
        for (int y = 0; y < sectorCountY - 1; y++)
        {
            for (int x = 0; x < sectorCountX - 1; x++)
            {
                // Interior sectors start at x * 64 and read 65 samples, so the last sample
                // overlaps the first sample of the next sector.
                ReadSector(x * samplesPerSectorX, samplesPerSectorX + 1, y * samplesPerSectorY, samplesPerSectorY + 1, pTerrain, importMesh);
            }
        }

        // Last column
        for (int y = 0; y < sectorCountY - 1; y++)
        {
            // The last column starts at (4 - 1) * 64 = 192 and reads only 64 samples in X, because
            // there is no neighbour to share an edge with; it still reads the extra sample in Y.
            ReadSector((sectorCountX - 1) * samplesPerSectorX, samplesPerSectorX, y * samplesPerSectorY, samplesPerSectorY + 1, pTerrain, importMesh);
        }

        // Last row
        for (int x = 0; x < sectorCountX - 1; x++)
        {
            // The last row mirrors the last column: it reads the extra sample in X but not in Y.
            ReadSector(x * samplesPerSectorX, samplesPerSectorX + 1, (sectorCountY - 1) * samplesPerSectorY, samplesPerSectorY, pTerrain, importMesh);
        }

        ReadSector((sectorCountX - 1) * samplesPerSectorX, samplesPerSectorX, (sectorCountY - 1) * samplesPerSectorY, samplesPerSectorY, pTerrain, importMesh);
        // Returns true in every case.
        return true;
    }

    internal static void OnBeginArchive(VSceneLoader* loader, VShapesArchive* archive)
    {
    }

    internal static void OnObjectRead(VSceneLoader* loader, VShapesArchive* archive, VTypedObject* pObject)
    {
    }

    internal static void OnEndArchive(VSceneLoader* loader, VShapesArchive* archive)
    {
    }

    internal static VManagedResource* GetResourceByIndex(VResourceManager* manager, int iIndex)
    {
        // The resource list is read at byte 12 of the manager, and the pointer stored in the slot
        // that GetListEntry returns is dereferenced.
        return *GetListEntry((VResourceList*)((byte*)manager + 12), iIndex);
    }

    // Frees all stored text lines and resets the line count
    internal static void ClearLines(VisSampleApp* app)
    {
        StringPointerArray* lines = (StringPointerArray*)((byte*)app + 4476);
        // This is the array's own allocated size at offset 4 of the array, not the line count.
        // Every slot is visited, and GetElement never resizes here because i stays below size.
        int size = *(int*)((byte*)app + 4480);
        for (int i = 0; i < size; i++)
        {
            if (*GetElement(lines, (uint)i) != null)
            {
                VBaseDealloc_rel(*GetElement(lines, (uint)i));
                *GetElement(lines, (uint)i) = null;
            }
        }
        *(int*)((byte*)app + 4492) = 0;
    }

    // Stores a copy of the line; the line count grows even for a null line
    internal static void AddLine(VisSampleApp* app, byte* pszLine)
    {
        // The line count doubles as the next free slot index.
        int* lineCount = (int*)((byte*)app + 4492);
        if (pszLine != null)
        {
            int length = 0;
            while (pszLine[length] != 0)
            {
                length++;
            }

            byte* copy = (byte*)VBaseAlloc_rel((uint)(length + 1));
            // The loop runs to length inclusive, so the zero terminator is copied into the length
            // + 1 byte buffer.
            for (int i = 0; i <= length; i++)
            {
                copy[i] = pszLine[i];
            }

            *GetElement((StringPointerArray*)((byte*)app + 4476), (uint)(*lineCount)) = copy;
        }
        *lineCount = *lineCount + 1;
    }

    internal static VisScreenMask_cl* GetScreenMask(ScreenMaskRef* reference)
    {
        // Both screen mask accessors read the pointer stored in the first field of the reference.
        return *(VisScreenMask_cl**)reference;
    }

    internal static VisScreenMask_cl* GetScreenMaskPointer(ScreenMaskRef* reference)
    {
        return *(VisScreenMask_cl**)reference;
    }

    // Returns the element slot, growing the array to at least 16 entries and then by doubling
    internal static byte** GetElement(StringPointerArray* array, uint index)
    {
        // Size is at offset 4 and the slot data pointer is at offset 8 of the array.
        uint size = *(uint*)((byte*)array + 4);
        if (index >= size)
        {
            uint newSize = size;
            if (newSize < 16u)
            {
                newSize = 16u;
            }
            // Example: size 16 and index 40 grow as 16 -> 32 -> 64; size 0 and index 0 grow to 16.
            while (newSize < index + 1u)
            {
                newSize = newSize << 1;
            }
            Resize(array, newSize);
        }
        // The data pointer is re-read after Resize, so the returned slot address belongs to the
        // current buffer.
        return *(byte***)((byte*)array + 8) + index;
    }

    internal static void SetTextureRange(VisScreenMask_cl* mask, float uLower, float vLower, float uUpper, float vUpper)
    {
        *(float*)((byte*)mask + 68) = uLower;
        *(float*)((byte*)mask + 72) = vLower;
        *(float*)((byte*)mask + 60) = uUpper;
        *(float*)((byte*)mask + 64) = vUpper;
    }

    internal static void GetTextureSize(VisScreenMask_cl* mask, int* iXSize, int* iYSize)
    {
        *iXSize = *(int*)((byte*)mask + 32);
        *iYSize = *(int*)((byte*)mask + 36);
    }

    internal static void SetVisible(VisScreenMask_cl* mask, int visible)
    {
        *(int*)((byte*)mask + 84) = visible != 0 ? -1 : 0;
    }

    internal static VTextureObject* GetTextureObject(VisScreenMask_cl* mask)
    {
        return *(VTextureObject**)((byte*)mask + 116);
    }

    internal static void AddResourceFlags(VManagedResource* resource, int iMask)
    {
        ushort* flags = (ushort*)((byte*)resource + 20);
        *flags = (ushort)(*flags | (ushort)iMask);
    }

    internal static void SetStateFlag(VisScreenMask_cl* mask, int bStatus)
    {
        // The flag word is two bytes into the render state at byte 112, the same word that
        // SetTransparency edits.
        ushort* flags = (ushort*)((byte*)mask + 112 + 2);
        if (bStatus != 0)
        {
            *flags = (ushort)(*flags | 8);
        }
        else
        {
            *flags = (ushort)(*flags & 65527);
        }
    }

    internal static void SetOrder(VisScreenMask_cl* mask, int newOrder)
    {
        *(int*)((byte*)mask + 80) = newOrder;
    }

    internal static void SetTargetSize(VisScreenMask_cl* mask, float xSize, float ySize)
    {
        *(float*)((byte*)mask + 52) = xSize;
        *(float*)((byte*)mask + 56) = ySize;
    }

    internal static void SetPos(VisScreenMask_cl* mask, float xPos, float yPos)
    {
        *(float*)((byte*)mask + 88) = xPos;
        *(float*)((byte*)mask + 92) = yPos;
    }

    // Color key transparency needs the alpha test flag of the render state
    internal static void SetTransparency(VisScreenMask_cl* mask, VIS_TransparencyType transp)
    {
        // The transparency type is stored in the first byte of the render state.
        byte* renderState = (byte*)mask + 112;
        *(sbyte*)renderState = (sbyte)(int)transp;
        ushort* flags = (ushort*)(renderState + 2);
        if (transp == VIS_TransparencyType.VIS_TRANSP_COLORKEY)
        {
            *flags = (ushort)(*flags | 16);
        }
        else
        {
            *flags = (ushort)(*flags & 65519);
        }
    }

    internal static void DestroyShapesArchive(VShapesArchive* archive)
    {
        DestroyArchive((VArchive*)archive);
    }

    internal static void DestroySceneShapesArchive(VSceneShapesArchive* archive)
    {
        DestroyArchive((VArchive*)archive);
    }

    // Keys are stored from offset 0, values from offset 4096 and the count at offset 8192
    internal static int LookupValue(IntLookupTable* table, int iKey, int iDefault)
    {
        int* keys = (int*)table;
        int* values = (int*)((byte*)table + 4096);
        int count = *(int*)((byte*)table + 8192);
        // This is a linear scan, so with duplicate keys the first match wins; a count of zero
        // returns the default.
        for (int i = 0; i < count; i++)
        {
            if (keys[i] == iKey)
            {
                return values[i];
            }
        }
        return iDefault;
    }

    internal static VisBoundingBox_cl* InitBoundingBox(VisBoundingBox_cl* box, float fMinX, float fMinY, float fMinZ, float fMaxX, float fMaxY, float fMaxZ)
    {
        float* values = (float*)box;
        // Indices 3 and 7 are set to 1, and indices 4 to 6 are zeroed before being overwritten, so
        // the final layout is min x, y, z, 1 followed by max x, y, z, 1.
        values[3] = 1f;
        values[6] = 0f;
        values[5] = 0f;
        values[4] = 0f;
        values[7] = 1f;
        values[0] = fMinX;
        values[1] = fMinY;
        values[2] = fMinZ;
        values[4] = fMaxX;
        values[5] = fMaxY;
        values[6] = fMaxZ;
        return box;
    }
}
