/*
 * Places a mesh file in the scene as an engine instance of the sound collision type. The shape
 * keeps the mesh file name and whether it is selected, and it passes the selection on to the
 * engine instance. It applies the selection again whenever that instance is rebuilt, at creation
 * or after the mesh file changes. Only the mesh file name is serialized, and a clone starts
 * unselected.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Shapes;
using SoundManaged;

namespace SoundEditorPlugin
{
    /// <summary>
    /// A mesh that occludes sounds. Its engine instance places the collision mesh and a helper
    /// entity that shows the mesh while the shape is selected.
    /// </summary>
    [Serializable, ShapeTypeNiceName("Sound Collision")]
    public class SoundCollisionShape : Shape3D
    {
        /// <summary>
        /// Remembers the selection so that an engine instance created later, for example after
        /// MeshFile changes, starts with the same state; it is not serialized.
        /// </summary>
        bool _bSelected;

        public SoundCollisionShape(string nodeName) : base(nodeName)
        {
        }

        public override int GetIconIndex()
        {
            // AddBitmap is called on every request, with black passed as the second argument.
            return EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\sound_collision.png"), System.Drawing.Color.Black);
        }

        [Browsable(false)]
        EngineInstanceSoundCollision EngineInstance
        {
            get { return (EngineInstanceSoundCollision)_engineInstance; }
        }

        #region Engine instance

        public override void CreateEngineInstance(bool bCreateChildren)
        {
            // The instance is built from the current mesh file name, which is still null if none
            // was ever set.
            _engineInstance = new EngineInstanceSoundCollision(_sMeshFile);
            SetEngineInstanceBaseProperties();
            // The remembered selection is applied before the base creates the children.
            EngineInstance.SetSelected(_bSelected);
            base.CreateEngineInstance(bCreateChildren);
        }

        public override void OnSelected()
        {
            // The base is notified before the flag is set here, while OnUnSelected clears the flag
            // first and calls the base last.
            base.OnSelected();
            _bSelected = true;
            if (HasEngineInstance())
                EngineInstance.SetSelected(true);
        }

        public override void OnUnSelected()
        {
            _bSelected = false;
            if (HasEngineInstance())
                EngineInstance.SetSelected(false);
            base.OnUnSelected();
        }

        #endregion

        #region Properties

        string _sMeshFile;
        [SortedCategory("Collision", 5), PropertyOrder(1)]
        [Description("The mesh file whose geometry occludes sounds")]
        public string MeshFile
        {
            get { return _sMeshFile; }
            set
            {
                _sMeshFile = value;
                // The entity and the mesh instance are created from the file, so both are created
                // again.
                if (!HasEngineInstance())
                    return;
                // Without an engine instance, only the field changes, and the new file is used
                // when the instance is created later.
                RemoveEngineInstance(false);
                CreateEngineInstance(false);
            }
        }

        #endregion

        #region Serialization and cloning

        protected SoundCollisionShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Only the mesh file is restored, so a loaded shape starts unselected.
            _sMeshFile = info.GetString("_sMeshFile");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_sMeshFile", _sMeshFile);
        }

        public override ShapeBase Clone()
        {
            SoundCollisionShape clone = (SoundCollisionShape)base.Clone();
            // A copy made from a selected shape starts unselected.
            clone._bSelected = false;
            return clone;
        }

        #endregion

        public override EditorPluginInfo GetPluginInformation()
        {
            return EditorPlugin.EDITOR_PLUGIN_INFO;
        }
    }
}
