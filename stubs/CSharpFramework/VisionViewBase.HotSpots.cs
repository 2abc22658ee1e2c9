// Stand-in for the editor framework: the handles (hot spots) the view shows for the selected shape.
using CSharpFramework.View;

namespace CSharpFramework
{
  public partial class VisionViewBase
  {
    public HotSpotCollection HotSpots { get; } = new HotSpotCollection();
  }
}
