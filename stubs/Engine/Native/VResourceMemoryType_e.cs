// Stand-in for the native engine: the memory a resource's size is asked for.
public enum VResourceMemoryType_e
{
    VRESMEMTYPE_SYSTEM,
    VRESMEMTYPE_GPU
}
