/*
 * Adds sound collision shapes to the editor's shape list under the Sound category and places each
 * new one at the scene's spawn position.
 */
using System.IO;
using CSharpFramework;
using CSharpFramework.Shapes;

namespace SoundEditorPlugin
{
    /// <summary>
    /// Creates sound collision shapes.
    /// </summary>
    class SoundCollisionShapeCreator : IShapeCreatorPlugin
    {
        public SoundCollisionShapeCreator()
        {
            // The same bitmap as SoundCollisionShape.GetIconIndex is registered once, when the
            // creator is built.
            IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\sound_collision.png"), System.Drawing.Color.Black);
        }

        public override string GetPluginName()
        {
            return "Sound Collision Mesh";
        }

        public override string GetPluginCategory()
        {
            return "Sound";
        }

        public override string GetPluginDescription()
        {
            return "Adds a mesh whose geometry occludes sounds. The mesh is shown only while the shape is selected.";
        }

        public override ShapeBase CreateShapeInstance()
        {
            SoundCollisionShape shape = new SoundCollisionShape("Sound Collision");
            // Only the shape is made and placed here; this method creates no engine instance.
            shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
            return shape;
        }
    }
}
