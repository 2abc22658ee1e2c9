using System;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin
{
	/// <summary>
	/// Base of the group actions that change many instances of one group: the group pushes its
	/// instances to the engine once, after all of them changed.
	/// </summary>
	public abstract class SpeedtreeLockedGroupAction : GroupAction
	{
		protected SpeedTree5GroupShape _shape;

		protected SpeedtreeLockedGroupAction(SpeedTree5GroupShape shape, string name) : base(name)
		{
			_shape = shape;
		}

		public override void Do()
		{
			_shape.UpdateLock++;
			base.Do();
			_shape.UpdateLock--;
		}

		public override void Undo()
		{
			_shape.UpdateLock++;
			base.Undo();
			_shape.UpdateLock--;
		}
	}

	/// <summary>
	/// Undoable action that removes the given instances from their group.
	/// </summary>
	public class RemoveSpeedtreeAction : SpeedtreeLockedGroupAction
	{
		SpeedtreeInstance[] _instances;

		public RemoveSpeedtreeAction(SpeedTree5GroupShape shape, SpeedtreeInstance[] instances)
			: base(shape, "Remove Speedtree instances")
		{
			_instances = instances;
			foreach (SpeedtreeInstance instance in instances)
			{
				Add(new RemoveShapeAction(instance));
			}
		}

		public override void Do()
		{
			// removed trees can't stay selected
			foreach (SpeedtreeInstance instance in _instances)
			{
				_shape.RemoveFromSelection(instance);
			}
			base.Do();
		}
	}

	/// <summary>
	/// Undoable action that moves the group's pivot to the center of its instances; the instances
	/// keep their positions.
	/// </summary>
	public class RecenterSpeedtreesAction : SpeedtreeLockedGroupAction
	{
		public RecenterSpeedtreesAction(SpeedTree5GroupShape shape)
			: base(shape, "Re-center Speedtree group")
		{
			SpeedtreeInstance[] instances = shape.Instances;
			if (instances.Length == 0)
			{
				return;
			}
			Vector3F center = Vector3F.Zero;
			foreach (SpeedtreeInstance instance in instances)
			{
				center += instance.Position;
			}
			center *= 1.0f / instances.Length;
			Vector3F delta = center - shape.Position;

			// Moving the group carries its children along; each child is then moved back.
			Add(new MoveShapeAction(shape, shape.Position, center));
			foreach (SpeedtreeInstance instance in instances)
			{
				Add(new MoveShapeAction(instance, instance.Position + delta, instance.Position));
			}
		}
	}

	/// <summary>
	/// Undoable action that drops the given instances (all when null) onto the floor below them:
	/// the scene's geometry, or the collider shapes where given.
	/// </summary>
	public class SpeedtreeDropToFloorAction : SpeedtreeLockedGroupAction
	{
		public SpeedtreeDropToFloorAction(SpeedTree5GroupShape shape, SpeedtreeInstance[] instances, DropToFloorMode mode, ShapeCollection colliderShapes)
			: base(shape, "Drop Speedtrees to floor")
		{
			if (instances == null)
			{
				instances = shape.Instances;
			}
			foreach (SpeedtreeInstance instance in instances)
			{
				Vector3F pos = instance.Position;
				// the height of the pivot above the lowest point of the tree
				float fBottom = mode == DropToFloorMode.BoundingBox ? pos.Z - instance.AbsoluteBoundingBox.Z1 : 0.0f;
				Vector3F start = pos;
				Vector3F end = new Vector3F(start.X, start.Y, start.Z - EditorManager.Settings.MaxPickingDistance);
				float fFloor;
				if (!TraceFloor(start, end, colliderShapes, out fFloor))
				{
					continue;
				}
				Add(new MoveShapeAction(instance, pos, new Vector3F(pos.X, pos.Y, fFloor + fBottom)));
			}
		}

		/// <summary>
		/// The height of the closest hit below start, against the collider shapes if given, else
		/// against the scene.
		/// </summary>
		static bool TraceFloor(Vector3F start, Vector3F end, ShapeCollection colliderShapes, out float fFloor)
		{
			fFloor = 0.0f;
			if (colliderShapes == null)
			{
				Vector3F hit = new Vector3F();
				if (!EditorManager.EngineManager.GetTraceHit(start, end, ref hit))
				{
					return false;
				}
				fFloor = hit.Z;
				return true;
			}
			ShapeTraceResult result = new ShapeTraceResult();
			foreach (ShapeBase collider in colliderShapes)
			{
				Shape3D shape3D = collider as Shape3D;
				if (shape3D != null && shape3D.HasEngineInstance())
				{
					shape3D._engineInstance.TraceShape(shape3D, start, end, ref result);
				}
			}
			if (result.HitShape == null)
			{
				return false;
			}
			fFloor = start.Z - result.HitDistance;
			return true;
		}
	}
}
