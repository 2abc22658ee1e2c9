// Native helpers used while importing engine scenes and terrain into the world editor: sector reading and array storage
internal unsafe partial class ImportModule
{
    // Adds the samples x0 to x0 + countX - 1 by y0 to y0 + countY - 1 as a grid of vertices and
    // two triangles per grid cell
    internal static void ReadSector(int x0, int countX, int y0, int countY, VTerrain* pTerrain, FENMERIA.WorldEditor.Helper.ImportMesh importMesh)
    {
        VisVector_cl pos;
        int first = -1;
        for (int y = 0; y < countY; y++)
        {
            for (int x = 0; x < countX; x++)
            {
                VTerrain_GetSamplePos(pTerrain, x0 + x, y0 + y, &pos);
                int index = importMesh.addVertex(pos.x, pos.y, pos.z);
                if (first < 0)
                {
                    first = index;
                }
            }
        }

        for (int y = 0; y < countY - 1; y++)
        {
            for (int x = 0; x < countX - 1; x++)
            {
                int i = first + y * countX + x;
                importMesh.addTriangle(i, i + 1, i + countX);
                importMesh.addTriangle(i + 1, i + countX + 1, i + countX);
            }
        }
    }

    internal static VManagedResource** GetListEntry(VResourceList* list, int iIndex)
    {
        return *(VManagedResource***)((byte*)list + 8) + iIndex;
    }

    // Reallocates the storage to newSize slots, keeping the stored pointers and clearing the new slots
    internal static void Resize(StringPointerArray* array, uint newSize)
    {
        uint size = *(uint*)((byte*)array + 4);
        byte** oldStorage = *(byte***)((byte*)array + 8);
        byte** newStorage = (byte**)Allocate((uint)(newSize * sizeof(byte*)));
        for (uint i = 0; i < newSize; i++)
        {
            newStorage[i] = i < size ? oldStorage[i] : null;
        }
        if (oldStorage != null)
        {
            Free(oldStorage);
        }
        *(byte***)((byte*)array + 8) = newStorage;
        *(uint*)((byte*)array + 4) = newSize;
    }

    internal static void DestroyArchive(VArchive* archive)
    {
        VArchive_Close(archive);
        delete(archive);
    }
}
