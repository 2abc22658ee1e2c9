/*
 * Checks the value rules the plug-in's operations depend on. These are the wrapping of a tree's
 * wind phase offset, how the generator turns a position into an offset, and the clamping of
 * generator settings and of the wind strengths shared by all trees. The last test checks how
 * conversion to version 5 groups trees by model file. Shapes come from TreeScene, so each test
 * starts with an empty scene and the plug-ins loaded.
 */
using System.Linq;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using Speedtree5EditorPlugin;

namespace SpeedtreeEditorPlugin.Tests
{
  /// <summary>The rules the plug-in's jobs rest on.</summary>
  [TestFixture]
  public class SpeedtreeRulesTests : TreeScene
  {
    [Test]
    public void WindPhaseOffset_WrapsInto0To100()
    {
      SpeedTreeShape tree = CreateTree("oak.spt", 0, 0);
      tree.WindPhaseOffset = 130;
      // Values wrap by 100: 130 becomes 30 and -30 becomes 70, while 100 itself stays 100 instead
      // of wrapping to 0.
      Assert.AreEqual(30f, tree.WindPhaseOffset, 1e-4);
      tree.WindPhaseOffset = -30;
      Assert.AreEqual(70f, tree.WindPhaseOffset, 1e-4);
      tree.WindPhaseOffset = 100;
      Assert.AreEqual(100f, tree.WindPhaseOffset);
    }

    [Test]
    public void Offset_IsTheDistanceAlongTheGeneratorsXAxisInWaveLengths_PlusRandomness()
    {
      SpeedTreeWindOfsShape generator = Create<SpeedTreeWindOfsShape>("WindOffsetGenererator", 100, 0);
      generator.Yaw = 90;
      generator.WaveLength = 200;
      generator.Randomness = 0;
      // With yaw 90, only the 50 units along world y count: 50 / 200 × 100 = 25, and -50 gives
      // -25, which wraps to 75.
      Assert.AreEqual(25f, generator.GetOffsetForPosition(new Vector3F(500, 50, 0)), 1e-3);
      Assert.AreEqual(75f, generator.GetOffsetForPosition(new Vector3F(100, -50, 0)), 1e-3);

      generator.Randomness = 20;
      float offset = generator.GetOffsetForPosition(new Vector3F(100, 0, 0));
      // At the generator's own position, randomness 20 is expected to put the offset somewhere
      // from 10 to 20.
      Assert.That(offset, Is.InRange(10f, 20f));
    }

    [Test]
    public void WaveLengthRandomnessAndGlobalWind_AreClamped_GlobalWindIsSharedByAllTrees()
    {
      SpeedTreeWindOfsShape generator = Create<SpeedTreeWindOfsShape>("WindOffsetGenererator", 0, 0);
      generator.WaveLength = 0.2f;
      generator.Randomness = 150;
      // Wave length is held at 1 or more and randomness within 0 to 100.
      Assert.AreEqual(new[] { 1f, 100f }, new[] { generator.WaveLength, generator.Randomness });
      generator.Randomness = -5;
      Assert.AreEqual(0f, generator.Randomness);

      SpeedTreeShape a = CreateTree("oak.spt", 0, 0), b = CreateTree("oak.spt", 5, 0);
      a.BranchStrength = 3;
      a.LeafStrength = -1;
      // Strengths set on a show on b: branch strength is clamped to at most 2 and leaf strength to
      // at least 0.
      Assert.AreEqual(new[] { 2f, 0f }, new[] { b.BranchStrength, b.LeafStrength });
      // Sets both shared strengths to 0.3, since they are held for all trees rather than per tree.
      a.BranchStrength = a.LeafStrength = 0.3f;
    }

    [Test]
    public void Conversion_MakesOneGroupPerModelFile_TreesWithoutModelAreOnlyRemoved()
    {
      SpeedTreeShape[] trees = { CreateTree("oak.spt", 0, 0), CreateTree("birch.spt", 10, 0), CreateTree("oak.spt", 20, 0), CreateTree(null, 30, 0) };
      for (int i = 0; i < trees.Length; i++)
        trees[i].PerformRelevantOperation("Convert to version 5.0 group", i, trees.Length);

      SpeedTree5GroupShape[] groups = EditorManager.Scene.AllShapes.OfType<SpeedTree5GroupShape>().ToArray();
      CollectionAssert.AreEquivalent(new[] { "oak.srt", "birch.srt" }, groups.Select(g => g.SingleModelFile));
      // Both oak trees go into the one oak group.
      Assert.AreEqual(2, groups.Single(g => g.SingleModelFile == "oak.srt").ChildCollection.Count);
      // 15 is the mean x of all four trees, (0 + 10 + 20 + 30) / 4.
      Assert.AreEqual(new Vector3F(15, 0, 0), groups[0].Position);
      // The tree without a model gets no group but is still removed.
      Assert.IsFalse(EditorManager.Scene.AllShapes.OfType<SpeedTreeShape>().Any());
    }
  }
}
