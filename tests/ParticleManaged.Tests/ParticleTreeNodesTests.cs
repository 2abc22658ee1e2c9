/*
 * Builds an effect template with three descriptors, one name repeated, and checks how a file tree
 * node exposes them. Index lookups go straight to the template's list, and name lookups return the
 * descriptor's node.
 */
using System.Windows.Forms;
using NUnit.Framework;
using ParticleEditorFramework.Particle;
using ParticleEditorPlugin.Controls;
using ParticleManaged;

namespace ParticleManaged.Tests
{
  /// <summary>
  /// An effect file and its descriptors as tree nodes; descriptor lookup by index and name.
  /// </summary>
  [TestFixture]
  public class ParticleTreeNodesTests
  {
    [Test]
    public void FileNodeListsAndFindsDescriptors()
    {
      ParticleEffectTemplate fx = new ParticleEffectTemplate();
      fx.Filename = "Fire.xml";
      // "Smoke" is added twice on purpose, so the name lookup has a duplicate to resolve.
      foreach (string name in new[] { "Fire", "Smoke", "Smoke" })
      {
        ParticleEffectDescriptor desc = new ParticleEffectDescriptor(fx);
        desc.Name = name;
        fx.AddDescriptor(desc);
      }

      ParticleFXFileTreeNode node = new ParticleFXFileTreeNode(fx);

      Assert.AreEqual("Fire.xml", node.Text);
      Assert.AreEqual(3, node.DescriptorCount);
      Assert.AreSame(fx.Descriptors[1], node.GetDescriptor(1));
      Assert.AreEqual("Smoke", node.GetDescriptorNode(1).Text);
      // With two descriptors named "Smoke", the lookup must return the one at index 1, the first
      // match.
      Assert.AreSame(fx.Descriptors[1], node.FindDescriptor("Smoke").Descriptor);
      Assert.IsNull(node.FindDescriptor("Rain"));
      // Index 3 equals the count of 3, so it is out of range and throws instead of returning null.
      Assert.Throws<System.ArgumentOutOfRangeException>(() => node.GetDescriptor(3));
    }
  }
}
