/*
 * Checks that FileAccessManager reports itself initialized after Initialize, then saves a 3x2 PNG
 * in the temp folder and loads it back through ImageLoader, expecting the same size and an info
 * string starting with the dimensions.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NUnit.Framework;

namespace ManagedBase.Tests
{
    [TestFixture]
    public class EngineAccessTests
    {
        [Test]
        public void FileAccessInitializesAndImagesLoadThroughTheEngine()
        {
            FileAccessManager.Initialize();
            Assert.That(FileAccessManager.IsInitialized(), Is.True);

            string file = Path.Combine(Path.GetTempPath(), "ManagedBaseTests_image.png");
            using (Bitmap bitmap = new Bitmap(3, 2))
            {
                bitmap.Save(file, ImageFormat.Png);
            }
            string info;
            using (Image image = ImageLoader.LoadImage(file, out info))
            {
                Assert.That(image.Size, Is.EqualTo(new Size(3, 2)));
                Assert.That(info, Does.StartWith("3x2"));
            }
            File.Delete(file);
        }
    }
}
