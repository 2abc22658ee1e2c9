/*
 * Bit flags that select optional parts of a scene export. Each member is a distinct power of two,
 * so they combine with bitwise OR and are tested with AND. For example, SceneScript | SkySetup
 * gives 0x0006. Each Description attribute attaches readable text to its flag.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace ManagedFramework
{
  /// <summary>
  /// Defines all optional elements that can be exported into a scene.
  /// The flags can be handled by the AssetManagerBase::SetExportFlags or AssetManagerBase::SetIsExportFlagSet functions</summary>
  [Flags]
  public enum SceneExportFlags_e
  {
    [Description("Includes the used plugin references into the scene so vPlayer can load the plugins beforehand.")]
    PluginReferences = 0x0001,
    [Description("Include the scene script.")]
    SceneScript = 0x0002,
    [Description("Include the sky setup.")]
    SkySetup = 0x0004,
    [Description("Include the renderer node. If not included, the scene loader uses the node that is currently set.")]
    RendererNode = 0x0008,
    [Description("Include the time-of-day handler.")]
    TimeOfDaySetup = 0x0010,
    [Description("Include depth fog properties.")]
    FogSettings = 0x0020,
    [Description("Include view specific properties such as clip planes and current camera position.")]
    ViewSettings = 0x0040,
    [Description("Includes the zone references. This is required to activate automatic streaming.")]
    ZoneReferences = 0x0080,
    /// <summary>
    /// This is the ninth bit, so setting every flag gives 0x01FF.
    /// </summary>
    [Description("Include time stepping settings.")]
    TimeSteppingSettings = 0x0100,
  }
}
