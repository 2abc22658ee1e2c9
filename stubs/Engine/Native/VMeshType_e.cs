// Stand-in for the native engine: the kinds of mesh resources.
public enum VMeshType_e
{
    VMESH_STATICGEOMETRY,
    VMESH_DYNAMICMESH
}
