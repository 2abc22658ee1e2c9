using System.Collections.Generic;
using CSharpFramework;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;
using Editor = CSharpFramework.Shapes;//Only a synonym
using SoundManaged;

namespace SoundEditorPlugin
{
    public class EditorPlugin : IEditorPluginModule
    {
        public static EditorPluginInfo EDITOR_PLUGIN_INFO = new EditorPluginInfo();

        /// <summary>
        /// Kept so that DeInitPluginModule removes exactly the same creator instances that were
        /// registered.
        /// </summary>
        IShapeCreatorPlugin[] creators;

        public EditorPlugin()
        {
            _version = 0;
            _name = "SoundEditorPlugin";
        }

        public override bool InitPluginModule ()
        {
            //enable managed viewport rendering
            ManagedModule.InitManagedModule();
            //tell the editor to load the native plugin that is included into the manaed framework
            EDITOR_PLUGIN_INFO.NativePluginNames = new string[] {"SoundEnginePlugin" };

            //create shape creators
            creators = new IShapeCreatorPlugin[] 
            {
                new SoundShapeCreator( true, false),
                new SoundShapeCreator( false, false),
                new SoundShapeCreator( true, true),
                new SoundShapeCreator( false, true),
                new SoundCollisionShapeCreator()
            };
            // One creator per combination of the two SoundShapeCreator flags, plus one for
            // collision shapes, all added to the editor's shared list.
            foreach (IShapeCreatorPlugin creator in creators)
                EditorManager.ShapeCreatorPlugins.Add(creator);

            // done
            return true;
        }

        /// <summary>
        /// Assumes InitPluginModule ran first, since it uses the creators array filled there.
        /// </summary>
        public override bool DeInitPluginModule ()
        {
            //remove managed viewport rendering
            ManagedModule.DeInitManagedModule();

            //remove the shape creators
            foreach (IShapeCreatorPlugin creator in creators)
                EditorManager.ShapeCreatorPlugins.Remove(creator);

            return true;
        }
    }
}
