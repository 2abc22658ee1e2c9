/*
 * Checks, one rule per test, the group behaviour that the Speedtree operations rest on. These are
 * seed clamping and entry choice, batching of native pushes under UpdateLock, invalidation of the
 * box and model buckets when a tree changes, operations that find nothing to do, and position
 * relaxing. HostScene supplies the host setup and the helpers that create groups and trees through
 * actions.
 */
using CSharpFramework;
using CSharpFramework.Math;
using NUnit.Framework;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin.Tests
{
  /// <summary>The rules the group's jobs rest on.</summary>
  [TestFixture]
  public class Speedtree5GroupRulesTests : HostScene
  {
    [Test]
    public void Seeds_AreClampedAndPickTheirEntry_EntriesWithoutFileGetNoTrees()
    {
      // Seeds are clamped to 0..1, so 1.7 becomes 1 and picks the last entry, b.srt, while -0.5
      // becomes 0. The tree at 0.5 picks the middle entry, which has an empty file. That entry's
      // bucket stays null, and only 2 of the 3 trees reach the native group.
      SpeedTree5GroupShape group = CreateGroup(null);
      group.GroupFile = WriteModelGroup("mix.modelgroup", "trees\\a.srt", "", "trees\\b.srt");
      SpeedtreeInstance high = AddTree(group, 0, 0, 1.7f);
      SpeedtreeInstance low = AddTree(group, 5, 0, -0.5f);
      AddTree(group, 10, 0, 0.5f);

      Assert.AreEqual(1f, high.RandomSeed);
      Assert.AreEqual(0f, low.RandomSeed);
      Assert.AreEqual("trees\\b.srt", high.m_pGroupEntry.Filename);
      Assert.IsNull(group.EngineGroup.m_pInstancesSortedByModel[1]);
      Assert.AreEqual(2, Native(group).m_iInstanceCount);
    }

    [Test]
    public void WhileUpdateLockIsHeld_NothingIsPushed_TheLastUnlockPushesOnce()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      // The lock counts. After two increments, the first decrement still pushes nothing, and only
      // the decrement that brings it to zero pushes both trees at once.
      group.UpdateLock++;
      group.UpdateLock++;
      AddTree(group, 0, 0);
      AddTree(group, 5, 0);
      group.UpdateLock--;
      Assert.AreEqual(0, Native(group).m_iInstanceCount);
      group.UpdateLock--;
      Assert.AreEqual(2, Native(group).m_iInstanceCount);
      Assert.AreEqual(2, group.EngineGroup.m_pInstances.Length);
    }

    [Test]
    public void ChangingATree_InvalidatesTheGroupsBoxAndModelBuckets()
    {
      SpeedTree5GroupShape group = CreateGroup(null);
      group.GroupFile = WriteModelGroup("mix.modelgroup", "trees\\a.srt", "trees\\b.srt");
      SpeedtreeInstance tree = AddTree(group, 0, 0, 0.1f);
      BoundingBox box = new BoundingBox();
      // Reading the box once before the change makes sure the second read reflects the change
      // rather than a stale value. A tree at x 20 gives X2 = 21, since the box reaches 1 unit past
      // each tree.
      group.GetLocalBoundingBox(ref box);

      tree.Position = new Vector3F(20, 0, 0);
      tree.RandomSeed = 0.9f;
      group.GetLocalBoundingBox(ref box);
      Assert.AreEqual(21f, box.X2);
      // Seed 0.1 put the tree in bucket 0. After the seed changes to 0.9 it sits only in bucket 1,
      // and bucket 0 is null again.
      Assert.IsNull(group.EngineGroup.m_pInstancesSortedByModel[0]);
      Assert.AreEqual(1, group.EngineGroup.m_pInstancesSortedByModel[1].Count);
    }

    [Test]
    public void NoOverlap_OrFewerThanTwoGroupsWithTrees_AddNoAction()
    {
      SpeedTree5GroupShape first = CreateGroup("oak.srt"), empty = CreateGroup("oak.srt");
      AddTree(first, 0, 0);
      AddTree(first, 10, 0);
      // Clearing the stack here means CanUndo can only become true from the calls below.
      EditorManager.Actions.Clear();

      // Trees 10 units apart do not overlap. The merge calls pass each group's index and the total
      // of two. Because the second group has no trees, nothing is merged and it stays in the
      // scene.
      first.RemoveOverlappingInstances(null);
      first.PerformRelevantOperation(SpeedTree5GroupShape.RO_MERGEGROUPS, 0, 2);
      empty.PerformRelevantOperation(SpeedTree5GroupShape.RO_MERGEGROUPS, 1, 2);
      Assert.IsFalse(EditorManager.Actions.CanUndo);
      Assert.IsNotNull(empty.Parent);
    }

    [Test]
    public void Relax_SeparatesTreesOnTheSameSpot_AndKeepsTheirHeight()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SpeedtreeInstance a = AddTree(group, 0, 0), b = AddTree(group, 0, 0);
      a.Position = b.Position = new Vector3F(0, 0, 3);
      Vector3F[] newPos = new Vector3F[2];
      // Runs 20 relax iterations on trees at the same spot. The results are written only to
      // newPos, so the trees themselves keep their positions. The pair ends at least 2 units apart
      // in x and y, while z stays at 3.
      EngineInstanceSpeedtree5Group.RelaxPositions(new[] { a, b }, newPos, 20);

      Vector3F d = newPos[1] - newPos[0];
      Assert.That(System.Math.Sqrt(d.X * d.X + d.Y * d.Y), Is.GreaterThanOrEqualTo(2 - 1e-4));
      Assert.AreEqual(3f, newPos[0].Z);
      Assert.AreEqual(new Vector3F(0, 0, 3), a.Position);
    }
  }
}
