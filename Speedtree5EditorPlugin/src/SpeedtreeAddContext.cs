/*
 * Places a new speedtree instance where the mouse ray hits the scene, but only on a click made
 * while a key modifier is held. The instance gets a randomized scale, yaw and seed. It is added to
 * the current speedtree group through an AddShapeAction.
 */
using System;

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
	/// <summary>
	/// This context adds a new instance at the clicked scene position
	/// 
	/// </summary>
	public class SpeedtreeAddContext : SpeedtreeBaseContext
	{
		Random rnd = new Random();
		public float ScaleVariation = 0.1f;
		public float UniformScaling = 1.0f;

		public override bool OnMouseClick()
		{
			bool bObjPicked = base.OnMouseClick();
			if (_keyMod != KeyModifier.None)
			{

				SpeedTree5GroupShape speedtree = SpeedTree5GroupShape.CurrentSpeedtree;
				if (speedtree == null)
				{
					// With no current group there is nowhere to put the instance, so only the base
					// pick result is returned.
					return bObjPicked;
				}
					
				Vector3F start, dir,hit;
				hit = new Vector3F();
				EditorManager.EngineManager.GetRayAtScreenPos(out start, out dir, MouseX, MouseY, EditorManager.Settings.MaxPickingDistance);
				// do the trace:		
				if (!EditorManager.EngineManager.GetTraceHit(start,dir,ref hit) )
				{
					return bObjPicked;
				}
				SpeedtreeInstance ss = new SpeedTreeInstanceProxyShape("Speedtree");
				ss.Position = hit;
				// NextDouble is in [0,1), so the factor spans [1-ScaleVariation,
				// 1+ScaleVariation); with variation 0.1 and r=0.25, scale = 1*(1+0.05-0.1) = 0.95.
				float scale = UniformScaling * (1.0f + (float)rnd.NextDouble() * ScaleVariation * 2 - ScaleVariation);
				ss.UniformScaling = scale;
				ss.Yaw = (float)rnd.NextDouble() * 360.0f;
				ss.RandomSeed = (float)rnd.NextDouble();
				EditorManager.Actions.Add(new AddShapeAction(ss, speedtree, speedtree.ParentLayer, true));
				bObjPicked = true;
			}

			return bObjPicked;
		}
		
	}
}
