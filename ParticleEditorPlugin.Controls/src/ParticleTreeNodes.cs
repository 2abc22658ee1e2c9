using System.Windows.Forms;

using ParticleManaged;
using ParticleEditorFramework.Particle;

namespace ParticleEditorPlugin.Controls
{
	/// <summary>
	/// A node for ParticleFX files.
	/// </summary>
	public class ParticleFXFileTreeNode : TreeNode
	{
		/// <summary>Constructor</summary>
		public ParticleFXFileTreeNode(ParticleEffectTemplate fx)
			: base(((IParticleEffectTemplate)fx).Filename, 6, 6)
		{
			_particleFX = fx;

			// Child order follows the template's descriptor order, which keeps GetDescriptor(i)
			// lined up with Descriptors[i].
			foreach (ParticleEffectDescriptor desc in ((IParticleEffectTemplate)fx).Descriptors)
			{
				Nodes.Add(new ParticleDescriptorTreeNode(desc));
			}

			Expand();
		}

		/// <summary>The loaded particle effect template file</summary>
		public ParticleEffectTemplate ParticleEffect => _particleFX;

		/// <summary>Returns the number of particle effect descriptors in the file.</summary>
		public int DescriptorCount => Nodes.Count;

		/// <summary>Returns the descriptor at the specified index.</summary>
		public ParticleEffectDescriptor GetDescriptor(int i)
		{
			// The cast assumes every child node is a descriptor node, which holds while only the
			// constructor adds children; an index outside 0..DescriptorCount-1 throws.
			ParticleDescriptorTreeNode node = (ParticleDescriptorTreeNode)Nodes[i];
			return node.Descriptor;
		}

		/// <summary>Returns the descriptor at the specified index.</summary>
		public ParticleDescriptorTreeNode GetDescriptorNode(int i)
		{
			return (ParticleDescriptorTreeNode)Nodes[i];
		}

		/// <summary>Returns the descriptor tree node with the given name (null if nonexistent)</summary>
		public ParticleDescriptorTreeNode FindDescriptor(string name)
		{
			// The foreach casts each child, so a node of another type added later would throw
			// here. The first match wins when names repeat.
			foreach (ParticleDescriptorTreeNode node in Nodes)
			{
				if (node.Descriptor.Name == name)
					return node;
			}
			return null;
		}

		ParticleEffectTemplate _particleFX;
	}

	/// <summary>
	/// A node for ParticleDescriptor files.
	/// </summary>
	public class ParticleDescriptorTreeNode : TreeNode
	{
		/// <summary>Constructor</summary>
		public ParticleDescriptorTreeNode(ParticleEffectDescriptor desc)
			: base(desc.Name, 9, 9)
		{
			_desc = desc;
		}

		/// <summary>The loaded particle effect descriptor file</summary>
		public ParticleEffectDescriptor Descriptor => _desc;

		ParticleEffectDescriptor _desc;
	}
}
