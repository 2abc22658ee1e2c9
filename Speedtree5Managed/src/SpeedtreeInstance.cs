/*
 * Serializable editor shape for a single SpeedTree instance, holding a seed described as choosing
 * a model from a model group, its group entry, and a cached radius and local bounds. Both
 * constructors start the cache as radius 1 with local bounds from -1 to 1 on each axis. Setting
 * RandomSeed clamps the value and then calls the overridable TriggerSeedUpdate hook.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Actions;
using CSharpFramework.View;
using CSharpFramework.Scene;
using CSharpFramework.Controls;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using CSharpFramework.DialogEditors;

namespace Speedtree5Managed
{
	/// <summary>
	/// Instance class inherited from CSharpFramework.Shapes.Shape3D (enables a lot of features from the editor framework)
	/// </summary>
	[Serializable]
	public class SpeedtreeInstance : CSharpFramework.Shapes.Shape3D
	{
		public float _fRandomSeed;
		public CSharpFramework.Scene.ModelGroup.GroupEntry m_pGroupEntry;
		
		public float _fCachedRadius;

		public float _fCachedLocalMinX;
		public float _fCachedLocalMinY;
		public float _fCachedLocalMinZ;
		public float _fCachedLocalMaxX;
		public float _fCachedLocalMaxY;
		public float _fCachedLocalMaxZ;

		public SpeedtreeInstance(string name) : base(name)
		{
			_fRandomSeed = 0f;
			m_pGroupEntry = null;
			_fCachedRadius = 1.0f;

			_fCachedLocalMinX = -1f;
			_fCachedLocalMinY = -1f;
			_fCachedLocalMinZ = -1f;
			_fCachedLocalMaxX = 1f;
			_fCachedLocalMaxY = 1f;
			_fCachedLocalMaxZ = 1f;
		}

		/// <summary>
		/// The cache fields are not read from the stream, so they get the same defaults as a new
		/// instance.
		/// </summary>
		protected SpeedtreeInstance(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_fCachedRadius = 1.0f;
			_fCachedLocalMinX = _fCachedLocalMinY = _fCachedLocalMinZ = -1f;
			_fCachedLocalMaxX = _fCachedLocalMaxY = _fCachedLocalMaxZ = 1f;
		}

		[SortedCategoryAttribute("Seed", 5)]
		[PropertyOrder(1), Description("Random value to pick a model from the model group")]
		public float RandomSeed
		{
			get 
			{
				return _fRandomSeed;
			}
			set 
			{
				_fRandomSeed = value;
				// Values are clamped to the range 0 to 1, so 1.7 becomes 1 and -0.2 becomes 0.
				if (value < 0f)
				{
					_fRandomSeed = 0f;
				}
				else if (value > 1f)
				{
					_fRandomSeed = 1f;
				}
				// The hook runs on every set, even when the value has not changed.
				TriggerSeedUpdate();
			}
		}

		protected virtual void TriggerGroupUpdate()
		{
		}

		protected virtual void TriggerSeedUpdate()
		{
		}
	}
}
