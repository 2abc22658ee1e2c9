/*
 * A scene shape that groups SpeedTree instances. Its child proxy shapes form the instance list,
 * and each instance gets a model entry chosen by its random seed, either from a .modelgroup file
 * or from a single .srt fallback. The resulting lists are pushed to the engine group object. The
 * instance list, the per-model lists, the local box and the default entry are cleared by setters
 * and invalidation calls and rebuilt lazily on next use. UpdateLock is a counter: while it is
 * above zero UpdateInstances does nothing, and bringing it back to zero triggers one push. The
 * shape also offers relevant operations as undoable actions, a per-group tree selection, a static
 * "current" group with a context dialog, and a hotspot for the light grid sample offset.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Actions;
using System.Drawing.Design;
using CSharpFramework.Dialogs;
using CSharpFramework.Math;
using CSharpFramework.PropertyEditors;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using System.Windows.Forms;
using VisionEditorPlugin.Dialogs;
using Speedtree5Managed;


namespace Speedtree5EditorPlugin
{
	[Serializable]
	[ShapeTypeNiceName("Speedtree5 Group")]
	public class SpeedTree5GroupShape : Shape3D
	{
		protected const string CAT_GROUP = "Group Properties";
		protected const int CATORDER_GROUP = 5;
		public const int LAST_CATEGORY_ORDER_ID = 5;

		public SpeedTree5GroupShape(string nodeName) : base(nodeName)
		{
		}



		#region Display

		public override int GetIconIndex()
		{
			// Registers the same bitmap as the creator and returns its image index.
			return EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\Billboards.bmp"), Color.Magenta);
		}

		public override void CreateEngineInstance(bool bCreateChildren)
		{
			// The lock keeps base creation and property setup from pushing instances before the
			// engine group exists. The decrement at the end pushes once, if no other lock is held.
			UpdateLock++;
			base.CreateEngineInstance(bCreateChildren);
			_engineInstance = new EngineInstanceSpeedtree5Group();
			SetEngineInstanceBaseProperties();
			UpdateLock--;
		}

		[Browsable(false)]
		public EngineInstanceSpeedtree5Group EngineGroup => (EngineInstanceSpeedtree5Group)_engineInstance;

		public override void SetEngineInstanceBaseProperties()
		{
			if (_engineInstance == null)
			{
				return;
			}
			base.SetEngineInstanceBaseProperties();
			// The offset is sent again here because the engine object may be new; the
			// LightGridSampleOfs setter only forwards it when an engine instance already exists.
			EngineGroup.SetRelativeLightGridSamplePos(_lightgridSamplePos.X, _lightgridSamplePos.Y, _lightgridSamplePos.Z);
		}

		/// <summary>
		/// Holds the lock across an engine reset, so no instances are pushed between BeforeReset
		/// and AfterReset. The AfterReset decrement back to zero sends them again.
		/// </summary>
		private void IScene_EngineInstancesChanged(object sender, EngineInstancesChangedArgs e)
		{
			if (e.action == EngineInstancesChangedArgs.Action.BeforeReset)
			{
				UpdateLock++;
			}
			if (e.action == EngineInstancesChangedArgs.Action.AfterReset)
			{
				UpdateLock--;
			}
		}

		public override void OnAddedToScene()
		{
			base.OnAddedToScene();
			// Each subscription here is paired with an unsubscribe in OnRemoveFromScene.
			EditorManager.SceneEvent += EditorManager_SceneEvent;
			ModelGroup.OnModelGroupFileSaved += ModelGroup_OnModelGroupFileSaved;
			IScene.EngineInstancesChanged += IScene_EngineInstancesChanged;
			AddHint(HintFlags_e.AcceptsChildTypes_Soft);
			AddHint(HintFlags_e.TypeSmallIcon);
		}

		public override void OnRemoveFromScene()
		{
			IScene.EngineInstancesChanged -= IScene_EngineInstancesChanged;
			EditorManager.SceneEvent -= EditorManager_SceneEvent;
			ModelGroup.OnModelGroupFileSaved -= ModelGroup_OnModelGroupFileSaved;
			base.OnRemoveFromScene();
		}

		private void EditorManager_SceneEvent(object sender, SceneEventArgs e)
		{
			if (e.action == SceneEventArgs.Action.AfterReset)
			{
				if (EngineGroup != null)
				{
					EngineGroup.UpdateLightgridColors();
				}
			}
		}
		#endregion

		#region Editor support functionality

		public override bool SupportsComponents => false;

		public override bool SupportsScripting => false;

		public override void OnTransformationChanged()
		{
			// Batches any updates the base transform handling causes into one push when the lock
			// drops back to zero.
			UpdateLock++;
			base.OnTransformationChanged();
			UpdateLock--;
		}

		public void InvalidateLocalBox()
		{
			_cachedLocalBox = null;
		}

		/// <summary>
		/// The box is built in group-local space by adding each proxy's local box, oriented by its
		/// local position and rotation. With no instances the method returns false, but the empty
		/// box stays cached until InvalidateLocalBox, and later calls report it through bbox.Valid.
		/// </summary>
		public override bool GetLocalBoundingBox(ref BoundingBox bbox)
		{
			if (_cachedLocalBox == null)
			{
				_cachedLocalBox = new BoundingBox();
				SpeedtreeInstance[] instances = Instances;
				if (instances == null || instances.Length == 0)
				{
					return false;
				}
				foreach (SpeedtreeInstance speedtreeInstance in instances)
				{
					// Instances collected by the Instances getter are proxy child shapes, so the
					// cast holds for them.
					SpeedTreeInstanceProxyShape instProxy = (SpeedTreeInstanceProxyShape)(object)speedtreeInstance;
					BoundingBox instBox = instProxy.LocalBoundingBox;
					_cachedLocalBox.AddOrientedBox(instBox, instProxy.LocalSpacePosition, instProxy.LocalSpaceRotation);
				}
			}
			bbox.Set(_cachedLocalBox.X1, _cachedLocalBox.Y1, _cachedLocalBox.Z1, _cachedLocalBox.X2, _cachedLocalBox.Y2, _cachedLocalBox.Z2);
			return bbox.Valid;
		}

		public override IAction GetCustomDropToFloorAction(DropToFloorMode mode, ShapeCollection colliderShapes)
		{
			SpeedtreeDropToFloorAction speedtreeDropToFloorAction = new SpeedtreeDropToFloorAction(this, null, mode, colliderShapes);
			return speedtreeDropToFloorAction;
		}

		public override PropertyFlags_e GetPropertyFlags(PropertyFlagsProviderInfo pd)
		{
			// While the group file has entries, ModelTypes and the seed lookup ignore the single
			// model file, so that file is shown read-only.
			if (pd.Name == "SingleModelFile" && _modelGroup != null && _modelGroup.Entries.Length != 0)
			{
				return PropertyFlags_e.ReadOnly;
			}
			return base.GetPropertyFlags(pd);
		}

		// model file This shape operates on
		private string _modelFile;
		private string _groupFile;
		private ModelGroup _modelGroup;

		/// <summary>
		/// Both caches are rebuilt on the next access to Instances or InstancesSortedByModel.
		/// </summary>
		public void InvalidateInstances()
		{
			_instances = null;
			_sortedByModel = null;
		}

		/// <summary>
		/// Keeps the instance list but forces every instance to get its model entry again from its
		/// seed.
		/// </summary>
		public void InvalidateSeeds()
		{
			_sortedByModel = null;
		}

		/// <summary>
		/// The filename match ignores case; returns null when no entry matches. Without a group
		/// this searches only the default entry built from SingleModelFile.
		/// </summary>
		public ModelGroup.GroupEntry GetGroupEntryByModelFile(string filename)
		{
			ModelGroup.GroupEntry[] modelTypes = ModelTypes;
			foreach (ModelGroup.GroupEntry groupEntry in modelTypes)
			{
				if (string.Compare(groupEntry.Filename, filename, ignoreCase: true) == 0)
				{
					return groupEntry;
				}
			}
			return null;
		}

		[Browsable(false)]
		public ModelGroup.GroupEntry[] ModelTypes
		{

			get
			{
				if (_modelGroup != null && _modelGroup.Entries.Length != 0)
				{
					return _modelGroup.Entries;
				}
				// The fallback is a one-element array holding the cached default entry.
				return new ModelGroup.GroupEntry[1]
				{
					GetDefaultEntry()
				};
			}
		}

		private ModelGroup.GroupEntry GetDefaultEntry()
		{
			if (_defaultEntry == null)
			{
				// The default entry uses SingleModelFile with no scale variation. It is reused
				// until the SingleModelFile setter clears it.
				_defaultEntry = new ModelGroup.GroupEntry(null);
				_defaultEntry.Filename = SingleModelFile;
				_defaultEntry.ScaleVariation = 0f;
			}
			return _defaultEntry;
		}

		/// <summary>
		/// With a non-empty group, the seed picks an entry through GetRandomEntry; otherwise every
		/// seed maps to the default entry.
		/// </summary>
		private ModelGroup.GroupEntry GetModelForSeed(float fSeed)
		{
			if (_modelGroup != null && _modelGroup.Entries.Length != 0)
			{
				return _modelGroup.GetRandomEntry(fSeed);
			}
			return GetDefaultEntry();
		}

		/// <summary>
		/// Returns the number of entries GetModelForSeed can choose from; InstancesSortedByModel
		/// uses it as its slot count.
		/// </summary>
		private int GetModelCount()
		{
			if (_modelGroup != null && _modelGroup.Entries.Length != 0)
			{
				return _modelGroup.Entries.Length;
			}
			return 1;
		}

		private BoundingBox _cachedLocalBox;
		private SpeedtreeInstance[] _instances;

		// cached sorted instances
		private ArrayList[] _sortedByModel;

		private ModelGroup.GroupEntry _defaultEntry;

		[Browsable(false)]
		[Description("Collection of Speedtree instances")]
		public SpeedtreeInstance[] Instances
		{
			get
			{
				if (_instances == null)
				{
					// Only children that are SpeedTreeInstanceProxyShape are kept; other child
					// types are skipped. The per-model cache is cleared because it was built from
					// the old list.
					ArrayList arrayList = new ArrayList(base.ChildCollection.Count);
					foreach (ShapeBase shape in base.ChildCollection)
					{
						if (shape is SpeedTreeInstanceProxyShape)
						{
							arrayList.Add(shape);
						}
					}
					_instances = (SpeedtreeInstance[])arrayList.ToArray(typeof(SpeedtreeInstance));
					_sortedByModel = null;
				}
				return _instances;
			}
			set
			{
				// An assigned list replaces the child-derived one and is pushed at once, unless
				// the update lock is held.
				_instances = value;
				_sortedByModel = null;
				UpdateInstances();
			}
		}

		private ArrayList[] InstancesSortedByModel
		{
			get
			{
				// Each instance is given its entry from its seed and is added to the list at that
				// entry's Index. An instance whose entry has no filename keeps the entry reference
				// but is left out of every list. Slots with no instances stay null. Example: with
				// two entries, three trees seeded to entry 0 and one to entry 1 give lists of 3
				// and 1. With no group and an empty SingleModelFile, every slot stays null.
				if (_sortedByModel == null)
				{
					SpeedtreeInstance[] instances = Instances;
					int modelCount = GetModelCount();
					_sortedByModel = new ArrayList[modelCount];
					foreach (SpeedtreeInstance speedtreeInstance in instances)
					{
						speedtreeInstance.m_pGroupEntry = GetModelForSeed(speedtreeInstance.RandomSeed);
						if (speedtreeInstance.m_pGroupEntry != null && !string.IsNullOrEmpty(speedtreeInstance.m_pGroupEntry.Filename))
						{
							if (_sortedByModel[speedtreeInstance.m_pGroupEntry.Index] == null)
							{
								_sortedByModel[speedtreeInstance.m_pGroupEntry.Index] = new ArrayList(128);
							}
							_sortedByModel[speedtreeInstance.m_pGroupEntry.Index].Add(speedtreeInstance);
						}
					}
				}
				return _sortedByModel;
			}
		}

		private int _iUpdateLock;

		[Browsable(false)]
		public int UpdateLock
		{
			get
			{
				return _iUpdateLock;
			}
			// Every assignment that leaves the counter at zero pushes instances, including a plain
			// "UpdateLock = 0".
			set
			{
				_iUpdateLock = value;
				if (_iUpdateLock == 0)
				{
					UpdateInstances();
				}
			}
		}

		public void UpdateInstances()
		{
			// Returns early while the lock is held or there is no engine instance. Otherwise it
			// drops the cached box (instances may have moved), sends the flat and per-model lists,
			// has the engine rebuild, and redraws the active view.
			if (_iUpdateLock > 0 || !HasEngineInstance())
			{
				return;
			}
			InvalidateLocalBox();
			EngineGroup.SetInstances(Instances, InstancesSortedByModel);
			EngineGroup.UpdateInstances();
			EditorManager.ActiveView.UpdateView(false);
		}

		[Editor(typeof(FilenameEditor), typeof(UITypeEditor))]
		[FileDialogFilter(new string[]
		{
			".srt"
		})]
		[ThumbnailFormat(new string[]
		{
			"{0}_data\\Thumbnail.bmp",
			"{0}_data\\Thumbnail.jpg"
		})]
		[Description("Speedtree model file (.srt file extension)")]
		[PropertyOrder(1)]
		[SortedCategory("Group Properties", 5)]
		public string SingleModelFile
		{
			get
			{
				return _modelFile;
			}
			set
			{
				// Assigning the same name does nothing. A new name clears the default entry so
				// that the fallback picks it up.
				if (!(_modelFile == value))
				{
					_modelFile = value;
					_defaultEntry = null;
					InvalidateSeeds();
					UpdateInstances();
				}
			}
		}

		[Editor(typeof(ModelGroupFilenameEditor), typeof(UITypeEditor))]
		[PropertyOrder(2)]
		[SortedCategory("Group Properties", 5)]
		[ModelGroupFileType(".srt", new string[]
		{
			"{0}_data\\Thumbnail.bmp",
			"{0}_data\\Thumbnail.jpg"
		})]
		public string GroupFile
		{
			get
			{
				return _groupFile;
			}
			set
			{
				_groupFile = value;
				// The group file is reloaded on every assignment, even for the same name.
				// OnDeserialization relies on this to load the group after only the filename was
				// restored.
				_modelGroup = ModelGroup.CreateFromFile(_groupFile);
				InvalidateSeeds();
				UpdateInstances();
			}
		}

		Vector3F _lightgridSamplePos = Vector3F.Zero;

		[PropertyOrder(10)]
		[SortedCategory("Group Properties", 5)]
		[Description("Defines the lightgrid sample position, relative to the groups's pivot. Light grid colors are used for all trees in the group")]
		public Vector3F LightGridSampleOfs
		{
			get
			{
				return _lightgridSamplePos;
			}
			set
			{
				_lightgridSamplePos = value;
				if (HasEngineInstance())
				{
					EngineGroup.SetRelativeLightGridSamplePos(_lightgridSamplePos.X, _lightgridSamplePos.Y, _lightgridSamplePos.Z);
				}
			}
		}


		private void ModelGroup_OnModelGroupFileSaved(object sender, EventArgs e)
		{
			ModelGroup modelGroup = sender as ModelGroup;
			// Reacts to any saved model group, but only adopts it when its filename equals this
			// group's (a case-sensitive compare). The entries are then reassigned from the seeds.
			if (_modelGroup != null && modelGroup != null && !(modelGroup.Filename != _modelGroup.Filename))
			{
				_modelGroup = modelGroup;
				InvalidateSeeds();
				UpdateInstances();
			}
		}

		/// <summary>
		/// A single shared Random, created on first access.
		/// </summary>
		private static Random _rnd = null;

		[Browsable(false)]
		public static Random Rnd
		{

			get
			{
				if (_rnd == null)
				{
					_rnd = new Random();
				}
				return _rnd;
			}
		}

		#endregion

		#region Relevant operations

		public static string RO_RANDOMSEED = "Random Seed";
		public static string RO_RECENTER = "Re-center group pivot";
		public static string RO_RELAX = "Relax positions";
		public static string RO_REMOVEOVERLAPPING = "Remove overlapping instances";
		public static string RO_MERGEGROUPS = "Merge Speedtree groups";


		public void RelaxPositions(SpeedtreeInstance[] sel)
		{
			// Operations go through EditorManager.Actions so that they are undoable.
			SpeedtreeRelaxAction action = new SpeedtreeRelaxAction(this, sel);
			EditorManager.Actions.Add(action);
		}

		public void ApplyRandomScale(SpeedtreeInstance[] sel, float fPercentage)
		{
			SpeedtreeRandomScaleAction action = new SpeedtreeRandomScaleAction(this, sel, fPercentage);
			EditorManager.Actions.Add(action);
		}

		public void RemoveOverlappingInstances(SpeedtreeInstance[] sel)
		{
			// A null selection means every instance in the group.
			if (sel == null)
			{
				sel = Instances;
			}
			ArrayList arrayList = new ArrayList(100);
			// Each pair of distinct, not-yet-marked instances with intersecting absolute boxes
			// marks the inner one, and marked instances are not compared again. Example: if A
			// overlaps B and B overlaps C but A and C are apart, the outer pass for A marks B, B
			// is then skipped, and C meets no unmarked overlap, so only B is removed.
			foreach (SpeedtreeInstance speedtreeInstance in sel)
			{
				foreach (SpeedtreeInstance speedtreeInstance2 in sel)
				{
					if (!arrayList.Contains(speedtreeInstance) && !arrayList.Contains(speedtreeInstance2) && !object.ReferenceEquals(speedtreeInstance, speedtreeInstance2))
					{
						BoundingBox absoluteBoundingBox = speedtreeInstance.AbsoluteBoundingBox;
						BoundingBox absoluteBoundingBox2 = speedtreeInstance2.AbsoluteBoundingBox;
						if (absoluteBoundingBox.Intersects(absoluteBoundingBox2))
						{
							arrayList.Add(speedtreeInstance2);
						}
					}
				}
			}
			if (arrayList.Count >= 1)
			{
				// All marked instances are removed by one action.
				EditorManager.Actions.Add(new RemoveSpeedtreeAction(this, (SpeedtreeInstance[])arrayList.ToArray(typeof(SpeedtreeInstance))));
			}
		}

		public override bool CanGroupRelevantOperation(string name, ShapeBase otherShape)
		{
			if (name == RO_MERGEGROUPS)
			{
				// Merging is only offered with other tree groups.
				return otherShape is SpeedTree5GroupShape;
			}
			return base.CanGroupRelevantOperation(name, otherShape);
		}

		public override ArrayList RelevantOperations
		{

			get
			{
				// The base may return null, in which case a new list is started.
				ArrayList arrayList = base.RelevantOperations;
				if (arrayList == null)
				{
					arrayList = new ArrayList(4);
				}
				arrayList.Add(RO_RANDOMSEED);
				arrayList.Add(RO_RECENTER);
				arrayList.Add(RO_RELAX);
				arrayList.Add(RO_REMOVEOVERLAPPING);
				// Merge is listed only when more than one shape is selected.
				if (EditorManager.SelectedShapes.Count > 1)
				{
					arrayList.Add(RO_MERGEGROUPS);
				}
				return arrayList;
			}
		}


		// static collection used for merge operation
		private static ShapeCollection _tempROCollection = null;

		public override void PerformRelevantOperation(string name, int iShapeIndex, int iShapeCount)
		{
			if (name == RO_RANDOMSEED)
			{
				EditorManager.Actions.Add(new SpeedtreeRandomSeedAction(this, null));
				return;
			}
			if (name == RO_RECENTER)
			{
				EditorManager.Actions.Add(new RecenterSpeedtreesAction(this));
				return;
			}
			if (name == RO_RELAX)
			{
				RelaxPositions(null);
				return;
			}
			if (name == RO_REMOVEOVERLAPPING)
			{
				RemoveOverlappingInstances(null);
				return;
			}
			if (name == RO_MERGEGROUPS)
			{
				// Merge is called once per selected shape with its index and the total count.
				// Index 0 starts a fresh static collection, and each group with instances adds
				// itself. The last index issues a single merge when at least two groups were
				// collected, then clears the collection. Example: three selected groups, one of
				// them empty, collect 2 and merge.
				if (iShapeIndex == 0)
				{
					_tempROCollection = new ShapeCollection();
				}
				if (Instances.Length != 0)
				{
					_tempROCollection.Add(this);
				}
				if (iShapeIndex == iShapeCount - 1)
				{
					if (_tempROCollection.Count > 1)
					{
						EditorManager.Actions.Add(new SpeedtreeGroupMergeAction(_tempROCollection));
					}
					_tempROCollection = null;
				}
			}
			if (name == Shape3D.OP_RANDOM_SCALE10)
			{
				ApplyRandomScale(null, 10f);
				return;
			}
			if (name == Shape3D.OP_RANDOM_SCALE30)
			{
				ApplyRandomScale(null, 30f);
				return;
			}
			if (name == Shape3D.OP_RANDOM_YAW)
			{
				EditorManager.Actions.Add(new SpeedtreeRandomYawAction(this));
				return;
			}
			base.PerformRelevantOperation(name, iShapeIndex, iShapeCount);
		}

		#endregion

		#region Selection

		public ShapeCollection _selectedSpeedtreeShapes;

		// instances that are selected
		public ArrayList _selectedSpeedtrees;

		public ArrayList _customHotSpots;

		[Browsable(false)]
		public SpeedtreeInstance[] CurrentSelection
		{

			get
			{
				// Returns null when nothing is selected, otherwise an array copy of the selection
				// list.
				if (_selectedSpeedtrees == null || _selectedSpeedtrees.Count < 1)
				{
					return null;
				}
				return (SpeedtreeInstance[])_selectedSpeedtrees.ToArray(typeof(SpeedtreeInstance));
			}
		}

		public void OnSelectionChanged()
		{
		}

		public void AddToSelection(SpeedtreeInstance inst, bool bXOR)
		{
			if (_selectedSpeedtrees == null)
			{
				_selectedSpeedtrees = new ArrayList();
			}
			// An instance already selected is removed only when bXOR is set; otherwise adding it
			// again leaves the selection unchanged.
			if (_selectedSpeedtrees.Contains(inst))
			{
				if (bXOR)
				{
					_selectedSpeedtrees.Remove(inst);
				}
			}
			else
			{
				_selectedSpeedtrees.Add(inst);
			}
			OnSelectionChanged();
		}

		public void RemoveFromSelection(SpeedtreeInstance inst)
		{
			if (_selectedSpeedtrees != null && _selectedSpeedtrees.Contains(inst))
			{
				_selectedSpeedtrees.Remove(inst);
				OnSelectionChanged();
			}
		}

		public void ClearSelection()
		{
			// The list is recreated by the next AddToSelection.
			_selectedSpeedtrees = null;
			OnSelectionChanged();
		}

		#endregion

		#region Tracing

		public SpeedtreeInstance TraceSpeedtree(Vector3F startRay, Vector3F endRay)
		{
			// Without an engine instance nothing can be hit, so null is returned. Otherwise the
			// engine group tests the ray against this group's instances.
			if (!HasEngineInstance())
			{
				return null;
			}
			return EngineGroup.GetBestTraceHit(this, Instances, startRay, endRay);
		}

		#endregion

		protected SpeedTree5GroupShape(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// _modelFile and the offset are always read, while _groupFile is read only when
			// present and otherwise stays null. The group file itself is loaded in
			// OnDeserialization.
			_modelFile = info.GetString("_modelFile");
			_lightgridSamplePos = (Vector3F)info.GetValue("_lightgridSamplePos", typeof(Vector3F));
			if (SerializationHelper.HasElement(info, "_groupFile"))
			{
				_groupFile = info.GetString("_groupFile");
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_modelFile", _modelFile);
			info.AddValue("_lightgridSamplePos", _lightgridSamplePos);
			info.AddValue("_groupFile", _groupFile);
		}

		public override void OnDeserialization()
		{
			base.OnDeserialization();
			// Assigning through the setter loads the ModelGroup from the restored name and
			// reassigns the entries.
			GroupFile = _groupFile;
		}

		public override ShapeBase Clone()
		{
			SpeedTree5GroupShape catLightGridInstance = (SpeedTree5GroupShape)base.Clone();
			// The hotspot belongs to the original's selection state, so the clone starts without
			// one.
			catLightGridInstance._hotSpotLightGridOfs = null;
			// The caches and the tree selection are the original's: the clone builds its own.
			catLightGridInstance._selectedSpeedtrees = null;
			catLightGridInstance.InvalidateInstances();
			catLightGridInstance.InvalidateLocalBox();
			return catLightGridInstance;
		}


		public override EditorPluginInfo GetPluginInformation()
		{
			return EditorPlugin.EDITOR_PLUGIN_INFO;
		}

		#region Speedtree specific Editor functions

		
		/// <summary>
		/// At most one group is current across the editor. Its tree selection and the shared
		/// context dialog follow it.
		/// </summary>
		private static SpeedTree5GroupShape _currentTree = null;

		[PrefabRelevant(false)]
		[Browsable(false)]
		public static SpeedTree5GroupShape CurrentSpeedtree
		{



			get
			{
				return _currentTree;
			}
			set
			{
				if (_currentTree != value)
				{
					// The old group's tree selection is cleared before switching. Setting null
					// only hides the dialog.
					if (_currentTree != null)
					{
						_currentTree.ClearSelection();
					}
					_currentTree = value;
					if (_currentTree == null)
					{
						if (_contextDlg != null)
						{
							_contextDlg.Visible = false;
						}
						return;
					}
					// The dialog is created once, shown over the active view, and then reused. A
					// group with no instances switches it to its add context.
					if (_contextDlg == null)
					{
						_contextDlg = new TreeInstanceContextDlg();
						_contextDlg.Show(EditorManager.ActiveView);
					}
					_contextDlg.Visible = true;
					_currentTree.ClearSelection();
					if (_currentTree.Instances.Length == 0)
					{
						_contextDlg.SetSpeedtreeAddContext();
					}
				}
			}
		}

		private static TreeInstanceContextDlg _contextDlg;
		public static SpeedtreeInstance PickSpeedtree(int mx, int my)
		{
			SpeedTree5GroupShape currentSpeedtree = CurrentSpeedtree;
			if (currentSpeedtree == null)
			{
				return null;
			}

			// Screen coordinates become a ray limited by the picking distance setting. Only the
			// current group's trees are traced, and null is returned when no group is current.
			EditorManager.EngineManager.GetRayAtScreenPos(out var rayStart, out var rayEnd, mx, my,
			EditorManager.Settings.MaxPickingDistance);
			SpeedtreeInstance instance = currentSpeedtree.TraceSpeedtree(rayStart, rayEnd);
			return instance;
		}

		#endregion

		public override void OnSelected()
		{
			base.OnSelected();
			// A group becomes current only when it is the sole selected shape.
			if (EditorManager.SelectedShapes.Count == 1)
			{
				CurrentSpeedtree = this;
			}
			_hotSpotLightGridOfs = new HotSpot3D(this, 16f);
			_hotSpotLightGridOfs.ToolTipText = "light grid offset";
			// The hotspot starts at the current offset relative to the group.
			_hotSpotLightGridOfs.StartPosition = LightGridSampleOfs;
			EditorManager.ActiveView.HotSpots.Add(_hotSpotLightGridOfs);
		}

		public override void OnUnSelected()
		{
			base.OnUnSelected();
			// Deselection drops the tree selection, releases the current-group status if this
			// group holds it, and removes the hotspot from the view.
			ClearSelection();
			if (CurrentSpeedtree == this)
			{
				CurrentSpeedtree = null;
			}
			if (_hotSpotLightGridOfs != null)
			{
				EditorManager.ActiveView.HotSpots.Remove(_hotSpotLightGridOfs);
				_hotSpotLightGridOfs.Remove();
				_hotSpotLightGridOfs = null;
			}
		}

		public override void OnHotSpotDragEnd(CSharpFramework.View.HotSpotBase hotSpot, VisionViewBase view)
		{
			if (hotSpot == _hotSpotLightGridOfs)
			{
				// The offset is first reset to its pre-drag value, then the final position is
				// applied through SetPropertyAction. The change therefore goes through an undoable
				// action that starts from the original value.
				Vector3F currentPosition = _hotSpotLightGridOfs.CurrentPosition;
				LightGridSampleOfs = _hotSpotLightGridOfs.StartPosition;
				EditorManager.Actions.Add(new SetPropertyAction(this, "LightGridSampleOfs", currentPosition));
			}
		}

		public override void OnHotSpotEvaluatePosition(CSharpFramework.View.HotSpotBase hotSpot)
		{
			if (hotSpot == _hotSpotLightGridOfs)
			{
				_hotSpotLightGridOfs.Visible = true;
				// While dragging, the offset follows the hotspot live. Otherwise the hotspot is
				// moved back to the property value, so edits made elsewhere show up on it.
				if (_hotSpotLightGridOfs.IsDragging)
				{
					LightGridSampleOfs = _hotSpotLightGridOfs.CurrentPosition;
				}
				else
				{
					_hotSpotLightGridOfs.StartPosition = LightGridSampleOfs;
				}
			}
		}

		private HotSpot3D _hotSpotLightGridOfs;
	}
}
