// Stand-in for the native engine: the tree engine plug-in's manager of tree models.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTreeManager
{
    /// <summary>The tree models found so far (VTreeManager::Find), one per model file.</summary>
    public VTreeModel** m_ppModels;
    public int m_iModelCount;
}
