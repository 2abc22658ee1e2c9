// Stand-in for the native engine: a sound of the sound plug-in; starts with its 3D object, then what the sound calls set.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VSoundObject
{
    public VisObject3D_cl m_base;
    /// <summary>The creation flags (SoundCreationFlags_e).</summary>
    public int m_iFlags;
    public float m_fVolume;
    public float m_fFadeMin;
    public float m_fFadeMax;
    /// <summary>Cone angles in degrees; -1 when the sound is not directional.</summary>
    public float m_fConeInside;
    public float m_fConeOutside;
    public int m_bPlaying;
    public int m_bDisposed;
}
