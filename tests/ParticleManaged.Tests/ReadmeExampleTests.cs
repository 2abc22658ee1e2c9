using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;
using ParticleEditorPlugin.Controls;
using ParticleManaged;

namespace ParticleManaged.Tests
{
  /// <summary>
  /// The README's example: the particle editor plug-in's part (init the module, import an effect into
  /// a template, show it in the tree nodes).
  /// </summary>
  [TestFixture]
  public class ReadmeExampleTests
  {
    [Test]
    public unsafe void ReadmeExampleRuns()
    {
      ManagedModule.InitManagedModule();

      VisParticleEffectFile_cl* pFile = VisParticleEffectFile_cl.Create("Particles\\Fire.xml");   // the engine's effect file
      VisParticleEffectFile_cl.AddEmitterGroup(pFile, "Flames")->m_pEmitter->particlesPerSec.Avg = 50;
      VisParticleEffectFile_cl.AddEmitterGroup(pFile, "Sparks");

      var fx = new ParticleEffectTemplate();
      fx.m_pFX = pFile;
      fx.Filename = "Particles\\Fire.xml";
      fx.DoImport();                                                   // groups -> descriptors

      var images = new ImageList();                                    // the tree uses icons 6 and 9
      for (int i = 0; i < 10; i++)
        images.Images.Add(new Bitmap(16, 16));
      var tree = new TreeView { ImageList = images };
      var fileNode = new ParticleFXFileTreeNode(fx);
      tree.Nodes.Add(fileNode);
      string sparks = fileNode.FindDescriptor("Sparks").Descriptor.Name; // "Sparks"

      fx.UnloadNativeEffect();
      fx.Dispose();
      ManagedModule.DeInitManagedModule();

      Assert.AreEqual("Sparks", sparks);
      Assert.AreEqual(50, fileNode.GetDescriptor(0).Emitter._particlesPerSec.Average);
    }
  }
}
