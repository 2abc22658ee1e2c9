// Stand-in for the native engine: an engine plug-in (opaque); Init marks it initialized.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVisPlugin_cl
{
    public int m_bInitialized;
    public fixed byte m_data[60];
}
