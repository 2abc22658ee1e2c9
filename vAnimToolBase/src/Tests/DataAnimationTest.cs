/*
 * NUnit fixture for animation data, with empty setup and teardown and no tests.
 */
using NUnit.Framework;
using vAnimToolBase.Editor;

namespace vAnimToolBase.Tests
{
    [TestFixture]
    class DataAnimationTest
    {
        [SetUp]
        public void InitTest()
        {
        }

        [TearDown]
        public void DeInitTest()
        {
        }
    }

}
