// Stand-in for the native engine: the tree engine plug-in's calls that SpeedtreeManaged makes through Module1.
internal static unsafe partial class Module1
{
    /// <summary>How often the managed components were registered and not yet unregistered.</summary>
    internal static int s_iManagedComponentsRegistered;

    internal static VTreeBillboardGroup* VTreeBillboardGroup_VTreeBillboardGroup(VTreeBillboardGroup* pGroup)
    {
        return pGroup;
    }

    /// <summary>The stand-in renders no billboards, so it keeps no groups.</summary>
    internal static void VEnginePlugin_SpeedtreeEnginePlugin_AddInstanceToGroup(IVisPlugin_cl* pPlugin, VTreeBillboardGroup* pGroup)
    {
    }

    internal static void VEnginePlugin_SpeedtreeEnginePlugin_RemoveInstanceFromGroup(IVisPlugin_cl* pPlugin, VTreeBillboardGroup* pGroup)
    {
    }

    internal static void VEnginePlugin_SpeedtreeEnginePlugin_RegisterManagedComponents(IVisPlugin_cl* pPlugin)
    {
        s_iManagedComponentsRegistered++;
    }

    internal static void VEnginePlugin_SpeedtreeEnginePlugin_UnregisterManagedComponents(IVisPlugin_cl* pPlugin)
    {
        s_iManagedComponentsRegistered--;
    }
}
