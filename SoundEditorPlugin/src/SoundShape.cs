/*
 * Places a playable sound in the scene. The 3D and streaming kind is fixed at construction; Looped
 * joins them in the creation flags. Changes to the file or Looped create the native sound again.
 * Volume, distance and cone changes are only pushed to the existing instance through
 * SetEngineInstanceBaseProperties. While the shape is selected, a press button is added to the
 * active view, and releasing it toggles playback. All settings, the kind included, are serialized;
 * a clone gets no button.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using SoundManaged;

namespace SoundEditorPlugin
{
    /// <summary>
    /// A sound placed in the scene. Its engine instance plays the sound file; while selected, a
    /// round button on the shape plays or stops it.
    /// </summary>
    [Serializable, ShapeTypeNiceName("Sound")]
    public class SoundShape : Shape3D
    {
        /// <summary>
        /// No property changes these two after construction, so they are only set by a constructor.
        /// </summary>
        bool _b3D;
        bool _bStreaming;
        /// <summary>
        /// Exists only between OnSelected and OnUnSelected, and is null otherwise.
        /// </summary>
        HotSpotPressButton _hotSpotPlay;

        /// <param name="b3D">Positioned in 3D (fades with distance) rather than heard the same everywhere.</param>
        /// <param name="bStreaming">Streamed from the file while it plays rather than loaded at once.</param>
        public SoundShape(string nodeName, bool b3D, bool bStreaming) : base(nodeName)
        {
            _b3D = b3D;
            _bStreaming = bStreaming;
            // The default distances are scaled once at creation; loaded shapes keep their stored
            // values instead.
            _fMinDistance *= EditorManager.Settings.GlobalUnitScaling;
            // The field initializers run before this body, so the defaults are scaled. For
            // example, with a scaling of 2, 100 and 1000 become 200 and 2000. The deserializing
            // constructor doesn't scale; it overwrites both fields.
            _fMaxDistance *= EditorManager.Settings.GlobalUnitScaling;
        }

        public override int GetIconIndex()
        {
            return EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\sound.png"), System.Drawing.Color.Black);
        }

        [Browsable(false)]
        EngineInstanceSound EngineInstance
        {
            get { return (EngineInstanceSound)_engineInstance; }
        }

        /// <summary>
        /// The kind chosen at creation (3D, streaming) and the Looped property.
        /// </summary>
        SoundCreationFlags_e CreationFlags
        {
            get
            {
                // For example, a looped 3D sound that isn't streamed gives Is3D | Looped.
                SoundCreationFlags_e eFlags = SoundCreationFlags_e.None;
                if (_b3D)
                    eFlags |= SoundCreationFlags_e.Is3D;
                if (_bStreaming)
                    eFlags |= SoundCreationFlags_e.Streaming;
                if (_bLooped)
                    eFlags |= SoundCreationFlags_e.Looped;
                return eFlags;
            }
        }

        #region Engine instance

        public override void CreateEngineInstance(bool bCreateChildren)
        {
            _engineInstance = new EngineInstanceSound();
            // The sound is created before the base properties are set, so that volume, distances
            // and cones are applied to it.
            EngineInstance.CreateSound(_sFilename, CreationFlags);
            SetEngineInstanceBaseProperties();
            base.CreateEngineInstance(bCreateChildren);
        }

        public override void SetEngineInstanceBaseProperties()
        {
            // Property setters call this at any time, so without an engine instance it does
            // nothing.
            if (!HasEngineInstance())
                return;
            base.SetEngineInstanceBaseProperties();
            // Any single change pushes volume, distances and cones together.
            EngineInstance.SetVolume(_fVolume);
            EngineInstance.Set3DFadeDistance(_fMinDistance, _fMaxDistance);
            // The cone angles are sent even when the sound isn't directional; the flag goes with
            // them.
            EngineInstance.SetConeAngles(_bDirectional, _fConeInside, _fConeOutside);
        }

        /// <summary>
        /// The file and the flags are fixed when the native sound is created, so a change of either
        /// creates it again.
        /// </summary>
        void RecreateSound()
        {
            if (!HasEngineInstance())
                return;
            // The existing instance creates its sound again, then volume, distances and cones are
            // applied once more, since they belong to the sound just created.
            EngineInstance.CreateSound(_sFilename, CreationFlags);
            SetEngineInstanceBaseProperties();
        }

        #endregion

        #region Play button

        public override void OnSelected()
        {
            base.OnSelected();
            // A new button is made on each selection, with size 10 and grey and white passed as
            // its colours.
            _hotSpotPlay = new HotSpotPressButton(this, @"textures\Hotspot_Play.dds", VisionColors.Grey, VisionColors.White, 10.0f);
            _hotSpotPlay.ToolTipText = "Play / stop";
            EditorManager.ActiveView.HotSpots.Add(_hotSpotPlay);
        }

        public override void OnUnSelected()
        {
            // The null check covers an unselect with no button present.
            if (_hotSpotPlay != null)
            {
                EditorManager.ActiveView.HotSpots.Remove(_hotSpotPlay);
                _hotSpotPlay.Remove();
                _hotSpotPlay = null;
            }
            base.OnUnSelected();
        }

        /// <summary>
        /// The button was released over itself: a playing sound stops, any other starts.
        /// </summary>
        public override void OnHotSpotDragEnd(HotSpotBase hotSpot, VisionViewBase view)
        {
            // Releases of other hotspots are ignored, and so is a release when the shape has no
            // engine instance.
            if (hotSpot != _hotSpotPlay || !HasEngineInstance())
                return;
            if (EngineInstance.IsPlaying())
                EngineInstance.Stop();
            else
                EngineInstance.Play();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The category names and sort orders are protected, so subclasses can put their own
        /// properties into the same groups.
        /// </summary>
        protected const string CAT_SOUND = "Sound";
        protected const int CATORDER_SOUND = 5;
        protected const string CAT_3D = "3D";
        protected const int CATORDER_3D = 6;

        string _sFilename;
        [SortedCategory(CAT_SOUND, CATORDER_SOUND), PropertyOrder(1)]
        [Description("The sound file")]
        public string Filename
        {
            get { return _sFilename; }
            set
            {
                _sFilename = value;
                // Without an engine instance, only the field changes; the new file is used when
                // the instance is created.
                RecreateSound();
            }
        }

        /// <summary>
        /// Defaults to true, so a new sound repeats; a change recreates the sound, because Looped
        /// is one of the creation flags.
        /// </summary>
        bool _bLooped = true;
        [SortedCategory(CAT_SOUND, CATORDER_SOUND), PropertyOrder(2)]
        [Description("If set, the sound starts again when it ends")]
        public bool Looped
        {
            get { return _bLooped; }
            set
            {
                _bLooped = value;
                RecreateSound();
            }
        }

        float _fVolume = 1.0f;
        [SortedCategory(CAT_SOUND, CATORDER_SOUND), PropertyOrder(3)]
        [Description("The volume, 0 (silent) to 1 (full)")]
        public float Volume
        {
            get { return _fVolume; }
            set
            {
                // The value is passed on as set, with no clamping to the range 0 to 1 here.
                _fVolume = value;
                SetEngineInstanceBaseProperties();
            }
        }

        float _fMinDistance = 100.0f;
        [SortedCategory(CAT_3D, CATORDER_3D), PropertyOrder(1)]
        [Description("Within this distance in world units the sound is heard at full volume")]
        public float MinDistance
        {
            get { return _fMinDistance; }
            set
            {
                // Nothing here keeps MinDistance at or below MaxDistance; both values are passed
                // on as set.
                _fMinDistance = value;
                SetEngineInstanceBaseProperties();
            }
        }

        float _fMaxDistance = 1000.0f;
        [SortedCategory(CAT_3D, CATORDER_3D), PropertyOrder(2)]
        [Description("Beyond this distance in world units the sound is no longer heard")]
        public float MaxDistance
        {
            get { return _fMaxDistance; }
            set
            {
                _fMaxDistance = value;
                SetEngineInstanceBaseProperties();
            }
        }

        bool _bDirectional;
        [SortedCategory(CAT_3D, CATORDER_3D), PropertyOrder(3)]
        [Description("If set, the sound is emitted along the shape's direction within the cone angles")]
        public bool Directional
        {
            get { return _bDirectional; }
            set
            {
                _bDirectional = value;
                SetEngineInstanceBaseProperties();
            }
        }

        /// <summary>
        /// The two defaults, 90 and 180, give an inner cone half as wide as the outer one.
        /// </summary>
        float _fConeInside = 90.0f;
        [SortedCategory(CAT_3D, CATORDER_3D), PropertyOrder(4)]
        [Description("Angle in degrees of the inner cone, heard at full volume (directional sounds only)")]
        public float ConeInside
        {
            get { return _fConeInside; }
            set
            {
                _fConeInside = value;
                SetEngineInstanceBaseProperties();
            }
        }

        float _fConeOutside = 180.0f;
        [SortedCategory(CAT_3D, CATORDER_3D), PropertyOrder(5)]
        [Description("Angle in degrees of the outer cone, beyond which the sound is no longer heard (directional sounds only)")]
        public float ConeOutside
        {
            get { return _fConeOutside; }
            set
            {
                _fConeOutside = value;
                SetEngineInstanceBaseProperties();
            }
        }

        #endregion

        #region Serialization and cloning

        protected SoundShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The keys must match those written in GetObjectData, because a missing key makes the
            // SerializationInfo getters throw.
            _b3D = info.GetBoolean("_b3D");
            _bStreaming = info.GetBoolean("_bStreaming");
            _sFilename = info.GetString("_sFilename");
            _bLooped = info.GetBoolean("_bLooped");
            _fVolume = info.GetSingle("_fVolume");
            _fMinDistance = info.GetSingle("_fMinDistance");
            _fMaxDistance = info.GetSingle("_fMaxDistance");
            _bDirectional = info.GetBoolean("_bDirectional");
            _fConeInside = info.GetSingle("_fConeInside");
            _fConeOutside = info.GetSingle("_fConeOutside");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_b3D", _b3D);
            info.AddValue("_bStreaming", _bStreaming);
            info.AddValue("_sFilename", _sFilename);
            info.AddValue("_bLooped", _bLooped);
            info.AddValue("_fVolume", _fVolume);
            info.AddValue("_fMinDistance", _fMinDistance);
            info.AddValue("_fMaxDistance", _fMaxDistance);
            info.AddValue("_bDirectional", _bDirectional);
            info.AddValue("_fConeInside", _fConeInside);
            info.AddValue("_fConeOutside", _fConeOutside);
        }

        public override ShapeBase Clone()
        {
            SoundShape clone = (SoundShape)base.Clone();
            // The copy gets no button of its own until it is selected.
            clone._hotSpotPlay = null;
            return clone;
        }

        #endregion

        public override EditorPluginInfo GetPluginInformation()
        {
            return EditorPlugin.EDITOR_PLUGIN_INFO;
        }
    }
}
