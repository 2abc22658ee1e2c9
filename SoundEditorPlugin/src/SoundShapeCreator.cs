/*
 * Offers the editor one of four kinds of sound shape, chosen by the 3D and streaming flags fixed
 * at construction. The same flags pick the plugin name and the description. The name also becomes
 * the name of every shape created, and each new shape is placed at the scene's current spawn
 * position.
 */
using System.IO;
using CSharpFramework;
using CSharpFramework.Shapes;

namespace SoundEditorPlugin
{
    /// <summary>
    /// Creates sound shapes of one kind: positioned in 3D or not, streamed or loaded at once.
    /// </summary>
    class SoundShapeCreator : IShapeCreatorPlugin
    {
        bool _b3D;
        bool _bStreaming;

        public SoundShapeCreator(bool b3D, bool bStreaming)
        {
            _b3D = b3D;
            _bStreaming = bStreaming;
            // IconIndex keeps the index the shape tree image list returns for the sound icon.
            IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\sound.png"), System.Drawing.Color.Black);
        }

        public override string GetPluginName()
        {
            // With b3D true and bStreaming false this gives "3D Sound"; with false and true it
            // gives "2D Streaming Sound".
            return (_b3D ? "3D" : "2D") + (_bStreaming ? " Streaming Sound" : " Sound");
        }

        public override string GetPluginCategory()
        {
            return "Sound";
        }

        public override string GetPluginDescription()
        {
            string s = _b3D ?
                "Adds a sound that is heard from the shape's position: it fades out between the min and max distance and can be directional. " :
                "Adds a sound that is heard at the same volume everywhere in the scene. ";
            return s + (_bStreaming ?
                "The file is streamed while it plays, for long sounds such as music." :
                "The file is loaded into memory at once, for short sounds.");
        }

        public override ShapeBase CreateShapeInstance()
        {
            SoundShape shape = new SoundShape(GetPluginName(), _b3D, _bStreaming);
            shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
            return shape;
        }
    }
}
