// Stand-in for the native engine: the SpeedTree 5 plug-in's instance groups of one editor tree group (one group per model).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VSpeedTreeGroupCollection
{
    /// <summary>Number of model groups pushed since the last clear.</summary>
    public int m_iGroupCount;
    /// <summary>Number of instances over all model groups.</summary>
    public int m_iInstanceCount;
    /// <summary>The render contexts the trees show in; 0 hides them.</summary>
    public uint m_iVisibleBitMask;
    /// <summary>Where the light grid is sampled for all trees of the collection.</summary>
    public float m_fLightGridSampleX;
    public float m_fLightGridSampleY;
    public float m_fLightGridSampleZ;
}
