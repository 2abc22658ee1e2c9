using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Contexts;
using NUnit.Framework;
using ParticleEditorFramework.Contexts;

namespace ParticleManaged.Tests
{
  /// <summary>
  /// The particle view's mouse context, as written: activated with its view, it takes the mouse input.
  /// </summary>
  [TestFixture]
  public class ParticleOrbitCameraContextTests
  {
    [Test]
    public void ContextIsActivatedInItsViewAndTakesTheMouse()
    {
      VisionViewBase view = new VisionViewBase();
      ParticleOrbitCameraContext context = new ParticleOrbitCameraContext();

      view.CurrentContext = context;
      Assert.AreSame(view, context.View);
      MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0);
      Assert.IsTrue(context.OnMouseDown(e, KeyModifier.None, 0, 0));
      Assert.IsTrue(context.OnMouseWheel(e, KeyModifier.None, 10, 20));

      view.CurrentContext = new IMouseContext();
      Assert.IsNull(context.View);
    }
  }
}
