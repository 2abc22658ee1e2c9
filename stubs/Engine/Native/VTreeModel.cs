// Stand-in for the native engine: a tree model of the tree engine plug-in, loaded from its model file.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTreeModel
{
    /// <summary>The model file name (ANSI, zero-terminated).</summary>
    public fixed byte m_szFilename[260];
}
