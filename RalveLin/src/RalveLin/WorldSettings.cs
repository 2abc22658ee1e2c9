using CSharpFramework;
using System.Drawing.Design;
using CSharpFramework.Serialization;
using System.Windows.Forms;

namespace RalveLin
{
  /// <summary>
  /// Wraps the initialization settings of the Havok world export. 
  /// Changes actually need a reload of the scene to the the settings to 
  /// be forwarded to the native world export.
  /// </summary>
  public class WorldSetupSettings
  {
    public WorldSetupSettings()
    {
    }

    /// <summary>
    /// Changes to these settings take effect only after the scene is reloaded.
    /// </summary>
    public float m_havokToVisionScale;

    /// <summary>
    /// Reflects the HK_STATICGEOMMODE enum
    /// </summary>
    public int m_staticGeomMode;

    /// <summary>
    /// Reflects the vHavokWorldExportSettings::MergedGeometryWeldingType enum
    /// </summary>
    public int m_mergedStaticWeldingType;
  }

  /// <summary>
  /// Wraps the runtime settings of the Havok world export. 
  /// The supported parameters can be changed at runtime and the settings will be propagated 
  /// to the native export world even without reloading the vscene.
  /// </summary>
  public class WorldRuntimeSettings
  {
    public WorldRuntimeSettings()
    {
      // One mask per collision group; 32 groups are always allocated.
      m_collisionGroupMasks = new uint[32];
    }

    public bool m_broadPhaseSizeAuto;

    public bool m_disableConstrainedBodiesCollisions;

    public bool m_enableLegacyCompoundShapes;

    /// <summary>
    /// Used when m_broadPhaseSizeAuto is false.
    /// </summary>
    public float m_broadPhaseSizeManual;

    public float m_gravityX;

    public float m_gravityY;

    public float m_gravityZ;

    /// <summary>
    /// Reflects vHavokWorldExportSettings::m_bDiskShapeCaching
    /// </summary>
    public bool m_diskShapeCaching;

    public uint[] m_collisionGroupMasks;

    public int m_solverIterations;

    public int m_solverHardness;
  }
}
