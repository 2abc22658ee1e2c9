/*
 * Defines a mouse context that accepts every mouse event without acting on it. Activation and
 * deactivation only pass through to the base class, key modifier changes are ignored, and each
 * mouse handler returns true. It keeps no state, so it needs no order of calls.
 */
using CSharpFramework;
using CSharpFramework.View;
using CSharpFramework.Helper;
using CSharpFramework.Contexts;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.AssetManagement;

namespace ParticleEditorFramework.Contexts
{
    public class ParticleOrbitCameraContext : IMouseContext
    {
        public ParticleOrbitCameraContext()
        {
        }

        override public void OnActivate(VisionViewBase currentView)
        {
            // Forwards the view to the base, so the base activation logic still runs for it.
            base.OnActivate(currentView);
        }

        override public void OnDeactivate()
        {
            base.OnDeactivate();
        }

        override public void OnKeyModifierChanged(KeyModifier eOldMod, KeyModifier eNewMod)
        {
        }

        // Mouse interaction
        override public bool OnMouseDown(System.Windows.Forms.MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
        {
            // Returns true without reading the event arguments, modifiers or previous coordinates,
            // as do the up, move and wheel handlers below.
            return true;
        }

        override public bool OnMouseUp(System.Windows.Forms.MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
        {
            return true;
        }

        override public bool OnMouseMove(System.Windows.Forms.MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
        {            
            return true;
        }

        override public bool OnMouseWheel(System.Windows.Forms.MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
        {            
            return true;
        }
    }

}
