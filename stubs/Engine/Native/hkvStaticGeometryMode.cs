// Stand-in for the native engine: how the physics world merges static geometry (HK_STATICGEOMMODE).
public enum hkvStaticGeometryMode
{
    SingleInstances = 0,
    MergedInstances = 1
}
