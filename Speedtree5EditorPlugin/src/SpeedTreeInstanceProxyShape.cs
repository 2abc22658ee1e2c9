using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin
{
	/// <summary>
	/// One tree of a SpeedTree5GroupShape: a child shape without an engine instance of its own.
	/// Every change (transformation, seed, parent) is handed on to the parent group, which
	/// rebuilds its caches and pushes its instances to the engine.
	/// </summary>
	[Serializable]
	[ShapeTypeNiceName("Speedtree5 Instance")]
	public class SpeedTreeInstanceProxyShape : SpeedtreeInstance
	{
		public SpeedTreeInstanceProxyShape(string name) : base(name)
		{
		}

		/// <summary>
		/// The box of the tree in its own space, scaled by the instance scaling (rotation and
		/// position are applied by the caller).
		/// </summary>
		[Browsable(false)]
		public BoundingBox LocalBoundingBox
		{
			get
			{
				Vector3F scale = Scaling;
				BoundingBox bbox = new BoundingBox();
				bbox.Set(_fCachedLocalMinX * scale.X, _fCachedLocalMinY * scale.Y, _fCachedLocalMinZ * scale.Z,
					_fCachedLocalMaxX * scale.X, _fCachedLocalMaxY * scale.Y, _fCachedLocalMaxZ * scale.Z);
				return bbox;
			}
		}

		/// <summary>
		/// The unscaled box of the tree model; the framework places it for AbsoluteBoundingBox.
		/// </summary>
		public override bool GetLocalBoundingBox(ref BoundingBox bbox)
		{
			bbox.Set(_fCachedLocalMinX, _fCachedLocalMinY, _fCachedLocalMinZ, _fCachedLocalMaxX, _fCachedLocalMaxY, _fCachedLocalMaxZ);
			return true;
		}

		public override void OnTransformationChanged()
		{
			base.OnTransformationChanged();
			TriggerGroupUpdate();
		}

		protected override void OnParentChanged(ShapeBase oldParent, ShapeBase newParent)
		{
			base.OnParentChanged(oldParent, newParent);
			// Both groups change: the old one loses the tree, the new one gains it.
			UpdateGroup(oldParent as SpeedTree5GroupShape, true);
			TriggerGroupUpdate();
		}

		protected override void TriggerGroupUpdate()
		{
			UpdateGroup(Parent as SpeedTree5GroupShape, true);
		}

		protected override void TriggerSeedUpdate()
		{
			// A new seed can pick another model, so only the per-model buckets are rebuilt.
			UpdateGroup(Parent as SpeedTree5GroupShape, false);
		}

		static void UpdateGroup(SpeedTree5GroupShape group, bool bInstances)
		{
			if (group == null)
			{
				return;
			}
			if (bInstances)
			{
				group.InvalidateInstances();
			}
			else
			{
				group.InvalidateSeeds();
			}
			group.UpdateInstances();
		}

		#region Serialization

		protected SpeedTreeInstanceProxyShape(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_fRandomSeed = info.GetSingle("_fRandomSeed");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_fRandomSeed", _fRandomSeed);
		}

		#endregion
	}
}
