// Stand-in for the native engine: a mesh resource; the stand-in's mesh calls read these fields.
public unsafe struct VBaseMesh
{
    public VManagedResource m_resource;
    /// <summary>Vertex count and positions (three floats each).</summary>
    public int m_iVertexCount;
    public float* m_pPositions;
    /// <summary>Triangle count and indices (three each).</summary>
    public int m_iTriangleCount;
    public int* m_pIndices;

    public VMeshType_e m_eMeshType;

    public VString FileName
    {
        get { return m_resource.FileName; }
    }

    public VMeshType_e GetCustomMeshType()
    {
        return m_eMeshType;
    }
}
