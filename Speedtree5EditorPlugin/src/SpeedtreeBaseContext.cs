/*
 * Camera-move context that turns off normal shape selection and records the current key modifier.
 * A modifier click with _canPick set selects the speedtree instance under the mouse in the current
 * group.
 */
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Contexts;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.UndoRedo;
using Speedtree5Managed;


namespace Speedtree5EditorPlugin
{
	public class SpeedtreeBaseContext : CameraMoveContext
	{
		protected KeyModifier _keyMod = KeyModifier.None;
		/// <summary>
		/// Defaults to false, so the pick in OnMouseClick runs only after a derived context sets
		/// it.
		/// </summary>
		protected bool _canPick;
		public SpeedtreeBaseContext()
		{
			AllowShapeSelection = false;
		}

		public override bool OnMouseClick()
		{
			bool bObjPicked = base.OnMouseClick ();
			if (_canPick && _keyMod!=KeyModifier.None)
			{
				SpeedtreeInstance pickedObj = SpeedTree5GroupShape.PickSpeedtree (this.MouseX, this.MouseY);
				if (pickedObj != null)
				{

					// add to selection:
					SpeedTree5GroupShape.CurrentSpeedtree.AddToSelection (pickedObj, true);

					bObjPicked = true;
				}
			}


			return bObjPicked;
		}

		public override void OnKeyModifierChanged(KeyModifier eOldMod, KeyModifier eNewMod)
		{
			base.OnKeyModifierChanged (eOldMod, eNewMod);

			// Kept so that later clicks, here and in derived contexts, can check whether a
			// modifier is held.
			_keyMod = eNewMod;
		}
	}
}
