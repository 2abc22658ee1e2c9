using System;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using CSharpFramework.UndoRedo;
using CSharpFramework.Math;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin
{
	/// <summary>
	/// Undoable action that gives every proxy child of a group a random yaw in the range 0 to 360,
	/// keeping the other two angles.
	/// </summary>
	public class SpeedtreeRandomYawAction : GroupAction
	{
		SpeedTree5GroupShape _shape;
		public SpeedtreeRandomYawAction(SpeedTree5GroupShape shape) : base("Random yaw for speedtrees") 
		{
			_shape = shape; 
			// iterate through shapes:
			foreach (ShapeBase childShape in shape.ChildCollection)
			{
				// Children that are not proxy shapes are skipped and get no rotate step.
				if (childShape is SpeedTreeInstanceProxyShape)
				{
					Vector3F currentOri = ((SpeedTreeInstanceProxyShape)childShape).Orientation;
					// The old orientation is captured here at construction, so undo restores the
					// values the children had when the action was built.
					Vector3F newOri = new Vector3F((float)(SpeedTree5GroupShape.Rnd.NextDouble() * 360) , currentOri.Y, currentOri.Z);
					Add(new RotateShapeAction((SpeedTreeInstanceProxyShape)childShape, currentOri, newOri));
				}
			}
		}

		public override void Do()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// redo the action:
			base.Do ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
		public override void Undo()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// undo the action:
			base.Undo ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
	}

	/// <summary>
	/// Undoable action that scales the selected instances, or all instances when the selection is
	/// null, by a random factor.
	/// </summary>
	public class SpeedtreeRandomScaleAction : GroupAction
	{
		SpeedTree5GroupShape _shape;
		public SpeedtreeRandomScaleAction(
			SpeedTree5GroupShape shape, 
			SpeedtreeInstance[] sel,
			float fPercentage) : base(String.Format("Apply Speedtree scaling +/-{0}%", fPercentage)) 
		{
			_shape = shape; 
			if (sel==null)
			{
				sel = shape.Instances;
			}
			foreach (SpeedtreeInstance instance in sel)
			{
				// The factor lies in 1 +/- fPercentage/100; for 10 percent, a random value of 0.9
				// gives 1 + 0.4*0.02*10 = 1.08.
				float scaleFactor=1+(float)(SpeedTree5GroupShape.Rnd.NextDouble() - 0.5) * 0.02f * fPercentage;
				Vector3F old = instance.Scaling;
				Vector3F newS = old * scaleFactor; 
				Add(new ScaleShapeAction(instance, old, newS));
			}
		}

		public override void Do()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// redo the action:
			base.Do ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
		public override void Undo()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// undo the action:
			base.Undo ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
	}

	/// <summary>
	/// Undoable action that spreads out crowded instance positions, using the selection or, when
	/// null, all instances.
	/// </summary>
	public class SpeedtreeRelaxAction : GroupAction
	{
		SpeedTree5GroupShape _shape;
		public SpeedtreeRelaxAction(
			SpeedTree5GroupShape shape, 
			SpeedtreeInstance[] sel) 
			: base(String.Format("Relax Speedtree positions")) 
		{
			_shape = shape; 
			if (sel==null)
			{
				sel = shape.Instances;
			}
			Vector3F [] newPos = new Vector3F[sel.Length];
			// newPos is filled by index to match sel, so the loop below must walk sel in the same
			// order.
			EngineInstanceSpeedtree5Group.RelaxPositions(sel, newPos, 20);

			int i=0;
			foreach (SpeedtreeInstance instance in sel)
			{
				Add(new MoveShapeAction(instance, instance.Position, newPos[i++]));
			}
		}

		public override void Do()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// redo the action:
			base.Do ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
		public override void Undo()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// undo the action:
			base.Undo ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
	}

/// <summary>
/// Undoable action that gives each selected instance, or all when the selection is null, a random
/// seed in [0,1).
/// </summary>
public class SpeedtreeRandomSeedAction : GroupAction
{
    SpeedTree5GroupShape	_shape;
    public SpeedtreeRandomSeedAction(SpeedTree5GroupShape shape, SpeedtreeInstance[] sel)
        : base("Random Seed")
    {
        _shape = shape;
        if (sel==null)
            sel = shape.Instances;

        foreach (SpeedtreeInstance instance in sel)
        {
            float randomSeed = (float) MathHelpers.RandomGenerator.NextDouble();
            Add(new SetPropertyAction(instance, "RandomSeed", randomSeed));
        }
    }

		public override void Do()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// redo the action:
			base.Do ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
		public override void Undo()
		{
			// deactivate updates for model:
			_shape.UpdateLock++;

			// undo the action:
			base.Undo ();

			// restore update mechanism:
			_shape.UpdateLock--;
		}
}


	/// <summary>
	/// Undoable action that merges all groups into the first: instances of the others are cloned
	/// into it and those groups are removed.
	/// </summary>
	public class SpeedtreeGroupMergeAction : GroupAction
	{
		SpeedTree5GroupShape _target;
		ShapeCollection _allNewInst;
		public SpeedtreeGroupMergeAction(ShapeCollection groups)
			: base(String.Format("Merge groups"))
		{
			// The collection must hold at least one group, and every entry must be a
			// SpeedTree5GroupShape or the cast throws.
			_target = (SpeedTree5GroupShape)groups[0];
			_allNewInst = new ShapeCollection();

			for(int i=1;i<groups.Count;i++)
			{
				SpeedTree5GroupShape g = (SpeedTree5GroupShape)groups[i];
				SpeedtreeInstance[] sel = g.Instances;
				foreach(SpeedtreeInstance inst in sel)
				{
					SpeedtreeInstance newInst = (SpeedtreeInstance)inst.Clone();
					_allNewInst.Add(newInst);
					Add(new AddShapeAction(newInst, _target,  _target.ParentLayer, true));
				}
				// remove old group
				Add(new RemoveShapeAction(g));
			}
		}

		public override void Do()
		{
			// deactivate updates for model:
			_target.UpdateLock++;

			// redo the action:
			base.Do ();

			// Clones are re-fitted to the target's space after they are added, because they came
			// from groups with other transforms.
			foreach (SpeedtreeInstance s in _allNewInst)
				s.RecomputeLocalSpaceTransformation();

			// restore update mechanism:
			_target.UpdateLock--;
		}
		public override void Undo()
		{
			// deactivate updates for model:
			_target.UpdateLock++;

			// undo the action:
			base.Undo ();

			// restore update mechanism:
			_target.UpdateLock--;
		}
	}

	/// <summary>
	/// Undoable action that moves the given instances into a clone of their parent group.
	/// </summary>
	public class SpeedtreeGroupSplitAction : GroupAction
	{
		public SpeedtreeGroupSplitAction(ShapeCollection instances)
			: base(String.Format("Split group"))
		{
			// All instances are assumed to share the parent of the first one; an empty collection
			// or a parent of another type fails here.
			SpeedTree5GroupShape parent = instances[0].Parent as SpeedTree5GroupShape;
			SpeedTree5GroupShape newGroup =(SpeedTree5GroupShape) parent.Clone();

			Add(new AddShapeAction(newGroup, parent.Parent, parent.ParentLayer, true));

			Vector3F currPos = Vector3F.Zero;
			foreach (SpeedTreeInstanceProxyShape inst in instances)
			{
				currPos += inst.Position;
				// set the new parent
				Add(new SetShapeParentAction(inst, newGroup));
			}
			// adjust pivot point of the new group
			newGroup.Position = currPos*(1.0f/instances.Count);
		}

		public override void Do()
		{
			base.Do ();
		}
		public override void Undo()
		{
			base.Undo ();
		}
	}

}
