/*
 * Checks how VisionPath turns device paths of the form ":root/..." into native paths under the
 * matching root directory in Roots, how it joins a search root with a relative path, and that it
 * gives null for paths outside every root.
 */
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using vFileServeBase;

namespace vFileServe.Tests
{
    [TestFixture]
    public class VisionPathTests
    {
        static readonly string Game = Path.Combine(Path.GetTempPath(), "game");
        static readonly List<RootDir> Roots = new List<RootDir> { new RootDir("havok_sdk", "/sdk"), new RootDir("Game", Game) };

        [Test]
        public void MapsARootNamedPathBelowThatRoot()
        {
            // The root name "game" matches "Game" without regard to case, both slash kinds split
            // parts, and "." is dropped.
            Assert.AreEqual(Path.Combine(Game, "Textures", "wall.dds"), new VisionPath(@":game\Textures/./wall.dds").ToNativePath(Roots));
            // "sub/.." cancels out, leaving only a.txt below Game.
            Assert.AreEqual(Path.Combine(Game, "a.txt"), new VisionPath(":Game/sub/../a.txt").ToNativePath(Roots));
        }

        [Test]
        public void CombinesSearchRootWithRelativePath()
        {
            Assert.AreEqual(Path.Combine(Game, "Data", "a.txt"), VisionPath.Combine(new VisionPath(":Game/Data/"), "/a.txt").ToNativePath(Roots));
            // A path that names a root itself is not put below the search root.
            Assert.AreEqual(Path.Combine("/sdk", "b.txt"), VisionPath.Combine(new VisionPath(":Game/Data"), ":havok_sdk/b.txt").ToNativePath(Roots));
        }

        [TestCase("relative/a.txt")]
        [TestCase(":nosuchroot/a.txt")]
        [TestCase(":Game/../../etc/passwd")]
        [TestCase(":")]
        public void PathOutsideEveryRootMapsToNothing(string path)
        {
            Assert.IsNull(new VisionPath(path).ToNativePath(Roots));
        }
    }
}
