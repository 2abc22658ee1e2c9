// Stand-in for the native engine: the script manager interface (scene script, think interval).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct IVScriptManager
{
    public VScriptInstancePtr m_spSceneScript;
    public float m_fThinkInterval;
}
