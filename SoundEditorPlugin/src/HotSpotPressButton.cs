/*
 * Press-button hot spot in the viewport: it stays on its owner shape, shows a highlight color
 * while the mouse is over it, and finishes a press only on release over it. Because IsMouseOver
 * sets Color, every hit test also refreshes the highlight.
 */
using CSharpFramework.View;
using System.Windows.Forms;
using CSharpFramework.Actions;
using CSharpFramework;
using ManagedBase;
using CSharpFramework.Helper;
using CSharpFramework.Shapes;
using CSharpFramework.Math;

namespace SoundEditorPlugin
{
    class HotSpotPressButton : HotSpotBase
    {
        uint _iColNrml;
        uint _iColHigh;

        public HotSpotPressButton(Shape3D owner, string bitmapfile, uint iColorNormal, uint iColorHigh, float fSize)
            : base(owner, bitmapfile, iColorNormal, PickType.Circle, fSize)
        {
            _iColNrml = iColorNormal;
            _iColHigh = iColorHigh;
        }

        public override void EvaluatePosition()
        {
            base.EvaluatePosition();
            // Overrides whatever position the base evaluation set, so the button follows the owner
            // shape.
            Position = Owner.Position;
        }

        public override void OnDragBegin(VisionViewBase view)
        {
            base.OnDragBegin(view);
        }
        public override void OnDrag(VisionViewBase view, float fDeltaX, float fDeltaY)
        {
            base.OnDrag(view, fDeltaX, fDeltaY);
        }
        public override void OnDragEnd(VisionViewBase view)
        {
            // Releasing outside the circle skips base.OnDragEnd, so moving away before release
            // cancels the press.
            if (IsMouseOver((float)view.CurrentContext.MouseX, (float)view.CurrentContext.MouseY))
                base.OnDragEnd(view);
        }
        public override Cursor MouseOverCursor
        {
            get
            {
                return Cursors.Hand;
            }
        }

        public override bool IsMouseOver(float fMouseX, float fMouseY)
        {
            bool b = base.IsMouseOver(fMouseX, fMouseY);
            // Each hit test recolors the button as a side effect.
            Color = b ? _iColHigh : _iColNrml;
            return b;
        }
    }
}
