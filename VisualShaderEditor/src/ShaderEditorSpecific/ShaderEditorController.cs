using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NodeSystem.Model;
using VisualShaderEditor.ShaderSpecialization;
using NodeSystem.View;
using NodeSystem.Controller;
using System.Linq;
using ManagedBase;
using ManagedBase.LogManaged;
using ShaderEditorBase.Shader;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using CSharpFramework;
using CSharpFramework.BaseTypes;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Scene;
using VisualShaderEditor.Helper;
using Context = NodeSystem.Model.Graph;
using System.Diagnostics;
using VisualShaderEditor.ShaderEditorView;
using ShaderEditorManaged;
using CSharpFramework.Dialogs;
using SlimDX;
using System.Xml;
using System.Text.RegularExpressions;
using ShaderEditorPlugin.Dialogs;
using System.Xml.XPath;
 
namespace VisualShaderEditor.ShaderEditorSpecific
{
	/// <summary>
	/// Defines the shader editor context for the visual shader editor plugin
	/// </summary>
	public class ShaderEditorController : Controller, LogInterface
	{
		/// <summary>
		/// This is the side length of the square preview render target, in pixels.
		/// </summary>
		private const int ReferencePreviewResolutionInPixel = 202;

		/// <summary>
		/// Target platforms used when the shader library is saved for all platforms
		/// </summary>
		private const TargetPlatformSupport_e SaveTargetPlatforms = (TargetPlatformSupport_e)743;

		/// <summary>
		/// Texture type used for preview registration of standard sampler hints
		/// </summary>
		private const TextureType_e DefaultSamplerTextureType = (TextureType_e)5;

		public enum TextureUsage
		{
			USE_CUSTOM_TEXTURE,
			DO_NOT_USE_CUSTOM_TEXTURE,
		}

		#region Events

		#region ShaderObjectChanged
		public event ShaderObjectChanged ShaderObjectChanged;
		#endregion

		#region DirtyFlagChanged
		public event DirtyFlagChanged DirtyFlagChanged;
		#endregion

		#region ShaderLoaded
		public event ShaderLoaded ShaderLoaded;
		#endregion

		#region Compile state
		public event ShaderCompileStateChanged ShaderCompileStateChanged;
		#endregion

		#endregion

		#region Members
		/// <summary>
		/// Dictionary of entry function names (key) and sources (value) for the base vertex shaders to load
		/// </summary>
		Dictionary<string, VertexShaderSource> _VertexShaderSource=new Dictionary<string, VertexShaderSource>();
		/// <summary>
		/// Current shader command factory which should be used in the current view
		/// </summary>
		ShaderCommandFactory _ShaderCommandFactory;
		/// <summary>
		/// The shader preview renderer which is the rendering host for the preview window
		/// </summary>
		ShaderPreviewRendererBase _ShaderPreviewRenderer;
		/// <summary>
		/// List of backups we made for materials we changed
		/// </summary>
		List<PreviousMaterialBackup> _PreviousMaterialBackup=new List<PreviousMaterialBackup>();
		/// <summary>
		/// Base source code file for the preview effect file
		/// </summary>
		ReloadableTextFile _ShaderPreviewBaseSource;
		/// <summary>
		/// Timer for periodic preview updates
		/// </summary>
		System.Windows.Forms.Timer _PreviewUpdateTimer;
		/// <summary>
		/// Determines, if changes to the graph are automatically re-compiled or not.
		/// </summary>
		bool _AutomaticRecompileEnabled=true;
		/// <summary>
		/// Shader generator instance
		/// </summary>
		ShaderGenerator _ShaderGenerator;
		/// <summary>
		/// The data path important to access the SCD
		/// </summary>
		string _DataPath;
		/// <summary>
		/// Reference to the current shader library
		/// </summary>
		ShaderEffectLib _CurrentShaderLibrary;
		/// <summary>
		/// Reference to the current shader effect
		/// </summary>
		ShaderEffect _CurrentShaderEffect;
		/// <summary>
		/// Reference to the current shader resource
		/// </summary>
		ShaderResource _CurrentShaderResource;
		/// <summary>
		/// Source of the base shader lib PS file
		/// </summary>
		ReloadableTextFile _ShaderLibPSSource;
		/// <summary>
		/// Reference to the currently selected command
		/// </summary>
		ShaderCommand _CurrentSelectedCommand;
		/// <summary>
		/// Holds all identifiers (vars & methods) which are currently defined inside the shader
		/// </summary>
		HashSet<string> _Identifiers=new HashSet<string>();
		/// <summary>
		/// Indicates, if the current shader was changed for the last time
		/// </summary>
		bool _Dirty=false;
		/// <summary>
		/// Block all updates block variable
		/// </summary>
		bool _BlockUpdate=false;
		/// <summary>
		/// Contains the switchable editing properties for a node, referenced by it's instance content
		/// </summary>
		Dictionary<Node,DynamicPropertyCollection> _EditableProperties;
		/// <summary>
		/// List of all compiler errors from log, key = log msg type, value = msg, updated on forced design update
		/// </summary>
		List< KeyValuePair<ShaderErrorType,string> > _ShaderGenerationErrors;
		/// <summary>
		/// Holds performance metrics
		/// </summary>
		string _ShaderPerformanceMetrics;
		/// <summary>
		/// Holds shader preview renderer specific properties
		/// </summary>
		VSEShaderProperties _VSEShaderProperties;
		/// <summary>
		/// Counters to numerate input properties of nodes
		/// </summary>
		Dictionary<string,int> _PropertyNumberReplacement;
		/// <summary>
		/// Because of a recursion scenario in the graph there has to be some depth information to stop the regeneration of the GUI preview 
		/// before all changes were carried out
		/// </summary>
		int _MassUpdateRecursionDepth=0;
		/// <summary>
		/// If this member is true, and Regenerate is called, only the compilation of the QLM-preview file will be performed.
		/// </summary>
		public bool _CompileForPreviewOnly=false;
		#endregion

		#region Constructor / Destructor
		/// <summary>
		/// Instantiates the controller
		/// </summary>
		/// <param name="graph">The graph to work on, multiple editors can exist with the same graph</param>
		/// <param name="nodeView">The node graph itself</param>
		/// <param name="dataPath">Local directory of VET data path to load/save resource files (comments, picture, etc.)</param>
		/// 
		public ShaderEditorController(Graph graph, NodeViewControl nodeView, string dataPath) : base(graph, nodeView) 
		{
			_DataPath = dataPath;

			// Create shader command factory
			_ShaderCommandFactory = new ShaderCommandFactory(GetDataDirectory() + @"SCD.xml");
				
			// Create shader preview renderer
			{
				NodeControl ctrl = new NodeControl();
				_ShaderPreviewRenderer = new ShaderPreviewRendererDX9(ReferencePreviewResolutionInPixel, ReferencePreviewResolutionInPixel);
				ctrl = null;
			}
			_PreviewUpdateTimer = new System.Windows.Forms.Timer();
			_PreviewUpdateTimer.Tick += new EventHandler(Preview_Tick);
			// The preview renderer is updated every 40 ms, about 25 times per second, on the UI
			// thread.
			_PreviewUpdateTimer.Interval = 40;
			_PreviewUpdateTimer.Start();

			// Register graph events
			_Graph.PinsConnectMade += new PinsConnected(Graph_PinConnectionEvent);
			_Graph.PinsConnectionBroke += new PinsDisconnected(Graph_PinConnectionEvent);
			_Graph.BeginMassUpdateEvent += new BeginMassUpdate(Graph_OnBeginMassUpdate);
			_Graph.EndMassUpdateEvent += new EndMassUpdate(Graph_OnEndMassUpdate);

			// Loaded shader stuff
			_ShaderPreviewBaseSource = new ReloadableTextFile(Path.Combine(GetDataDirectory(),"Base_Preview.fx"));
			_ShaderLibPSSource = new ReloadableTextFile(Path.Combine(GetDataDirectory(), "Base_PS.hlsl"));

			// Create the shader program generator
			_ShaderGenerator = new ShaderGenerator(_Graph, _ShaderCommandFactory);
			_ShaderGenerator.ShaderChanged += ShaderGenerator_ShaderChanged;

			// Set dirty to false due to construction
			this.Dirty=false;

			// Block all update flag (can be set to true during loading)
			_BlockUpdate=false;

			// Fill editable properties
			_EditableProperties=new Dictionary<Node, DynamicPropertyCollection>();

			// Generated shader errors
			_ShaderGenerationErrors=new List<KeyValuePair<ShaderErrorType,string>>();

			// Register nodeview invalidated
			this._NodeView.Invalidated+=new InvalidateEventHandler(NodeView_Invalidated);

			// Register event handler for comments and performance metrics
			this._NodeView.CommentRequested += NodeView_CommentRequested;
			this._NodeView.PerformanceMetricsRequested+=new PerformanceMetricsRequested(NodeView_PerformanceMetricsRequested);

			// Register callbacks for multi-node selection bulk ops
			this._NodeView.MultiDeleteRequest+=new MultiNodeSelectionDelegate(NodeView_MultiDeleteRequest);
			this._NodeView.MultiDuplicateRequest+=new MultiNodeSelectionDelegate(NodeView_MultiDuplicateRequest);

			// Initialize performance metrics to default state
			_ShaderPerformanceMetrics="";

			// Initialize number replacement
			_PropertyNumberReplacement=new Dictionary<string,int>();

			// Enumerate vertex shaders
			string[] vsList=Directory.GetFiles(GetDataDirectory(),"*_VS.hlsl");
			List<string> vsEntryList=new List<string>();
			bool hasBase=false;

			foreach(var vs in vsList)
			{
				// Shader path
				string shaderName=Path.GetFileNameWithoutExtension(vs);

				// Chop off _VS
				shaderName=shaderName.Substring(0,shaderName.Length-3);
				
				// Create a VS source element
				VertexShaderSource curFx=new VertexShaderSource(vs);

				// Add entry name to the list
				vsEntryList.Add(shaderName);

				// Catch base element
				if(shaderName=="Base")
					hasBase=true;

				// Add the source object
				_VertexShaderSource.Add(shaderName, curFx);
			}

			_VSEShaderProperties=new VSEShaderProperties(vsEntryList);

			// Check for base shader existence
			if(!hasBase)
				EditorManager.ShowMessageBox("The Base_VS.hlsl file is missing for the VisualShaderEditor!","Missing File",MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			else
				// Set current VS to the base one for a new shader
				_VSEShaderProperties.VertexShader="Base";

			// Constant property update callback
			_VSEShaderProperties.PropertyChanged+=new EventHandler(VSEShaderProperties_PropertyChanged);
		}

		~ShaderEditorController()
		{
			if (_Graph!=null)
			{
				_Graph.PinsConnectMade-=new PinsConnected(Graph_PinConnectionEvent);
				_Graph.PinsConnectionBroke-=new PinsDisconnected(Graph_PinConnectionEvent);
				_Graph.BeginMassUpdateEvent-=new BeginMassUpdate(Graph_OnBeginMassUpdate);
				_Graph.EndMassUpdateEvent-=new EndMassUpdate(Graph_OnEndMassUpdate);
			}

			if (_ShaderGenerator!=null)
				_ShaderGenerator.ShaderChanged-=ShaderGenerator_ShaderChanged;

			this._NodeView.Invalidated-=new InvalidateEventHandler(NodeView_Invalidated);

			this._NodeView.CommentRequested-=NodeView_CommentRequested;
			this._NodeView.PerformanceMetricsRequested-=NodeView_PerformanceMetricsRequested;
		}
		#endregion

		#region "Preview" timer
		void Preview_Tick(object sender, EventArgs e)
		{
			_ShaderPreviewRenderer.Update();
		}
		#endregion

		#region Bulk operations support

		/// <summary>
		/// Enables/disables the preview timer (e.g. for bulk updates)
		/// </summary>
		/// <param name="Enable"></param>
		public void PreviewTimerControl(bool Enable)
		{
			if (Enable)
				_PreviewUpdateTimer.Start();
			else
				_PreviewUpdateTimer.Stop();
		}

		private void Graph_OnBeginMassUpdate()
		{
			_MassUpdateRecursionDepth++;
		}

		private void Graph_OnEndMassUpdate()
		{
			_MassUpdateRecursionDepth--;
			// Only the outermost end of nested mass updates regenerates, once, after all changes
			// are in place.
			if (_MassUpdateRecursionDepth==0)
			{
				if (_AutomaticRecompileEnabled)
				{
					_CompileForPreviewOnly=true;
					ForceShaderRegeneration();
					_CompileForPreviewOnly=false;
				}
			}
		}

		#endregion

		#region Events

		#region Graph events

		/// <summary>
		/// Called for every connection event
		/// </summary>
		/// <param name="e"></param>
		private void Graph_PinConnectionEvent(PinConnectionEvent e)
		{
			// The input pin has exactly one connection, so its state follows the event directly.
			// The output pin may still feed other inputs and is re-checked below.
			_PinToControlMapping[e.Input].HasConnection(e.ConnectEvent);
			_PinToControlMapping[e.Output].HasConnection(e.ConnectEvent);

			// If a connection was broken we must search for other connections at the same output pin, if there are any discard HasConnection call above
			if (e.ConnectEvent==false)
			{
				foreach(KeyValuePair<NodePin, NodePin> pair in _Graph.Connections)
				{
					if (pair.Value==e.Output)
					{
						_PinToControlMapping[e.Output].HasConnection(true);
						break;
					}
				}
			}

			// Control state is updated even while blocked, so the pin visuals stay correct during
			// loading and duplication.
			if(_BlockUpdate)
				return;

			// Touch nodes for later automatic regen
			e.Output.Owner.Touch();
			e.Input.Owner.Touch();

			if(_AutomaticRecompileEnabled)
			{
				_CompileForPreviewOnly=true;
				ForceShaderRegeneration();
				_CompileForPreviewOnly=false;
			}

			// We are dirty now
			Dirty=true;

			// Refresh the view
			_NodeView.Refresh();
		}
		#endregion
		
		#region ShaderGenerator
		/// <summary>
		/// After a successful save, the library is reloaded and reapplied to the selected
		/// materials, and the metrics are refreshed. Each of these needs the library written to
		/// disk.
		/// </summary>
		public void ShaderGenerator_ShaderChanged(ShaderChangedEventArgs Event)
		{
			if(_BlockUpdate)
				return;

			// Save the shader library
			if(!SaveShaderLibrary())
				EditorManager.ShowMessageBox("Shader couldn't be saved!");
			else
			{
				// Reload the shader lib
				ShaderEditorManaged.ShaderLibManager.UpdateAllEffects();

				// Apply changes
				this.ApplyShaderToSelectedMaterials(TextureUsage.USE_CUSTOM_TEXTURE);
				
				// Update performance metrics
				_ShaderPerformanceMetrics=GetShaderPerformanceMetrics();
	
				this._NodeView.Refresh();
			}
		}
		#endregion

		#region VSE Properties

		/// <summary>
		/// Called if a VSE constant property has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void VSEShaderProperties_PropertyChanged(object sender, EventArgs e)
		{
			if(_AutomaticRecompileEnabled)
			{
				_CompileForPreviewOnly=true;
				ForceShaderRegeneration();
				_CompileForPreviewOnly=false;
			}

			Dirty=true;
		}
		#endregion

		#region Node view multi-selection callbacks
		private void NodeView_MultiDeleteRequest(List<NodeControl> Nodes)
		{
			// The whole multi-delete runs as one mass update, so removing many nodes ends with a
			// single regeneration.
			Graph_OnBeginMassUpdate();
			foreach (NodeControl ctrl in Nodes)
				RemoveNode(GetNodeByNodeControl(ctrl));
			Graph_OnEndMassUpdate();
		}

		private void NodeView_MultiDuplicateRequest(List<NodeControl> NodeList)
		{
			List<NodeControl> Nodes = new List<NodeControl>(NodeList.Count);
			Nodes.AddRange(NodeList);

			if (Nodes.Count == 0)
				return;

			// Speed up shortcut
			if (Nodes.Count == 1)
			{
				NodeControl_DuplicateRequest(Nodes[0]);

			} else
			{
				// While duplicating, updates stay blocked so that each AddNode and ConnectPins
				// call does not trigger its own regeneration.
				_BlockUpdate = true;
				// Keep track of which NodeControls we created to support them in the connection recreation stage 
				List<NodeControl> copiedNodes = new List<NodeControl>(Nodes.Count);
				List<NodeControl> failedNodes = new List<NodeControl>(2);
				bool somethingFailed = false;

				foreach (NodeControl node in Nodes)
				{
					NodeControl nodeCtrl = node;
					ShaderCommand command = _ShaderCommandFactory.CreateClone(GetNodeByNodeControl(nodeCtrl) as ShaderCommand);

					Node newNode = AddNode(command, command.Type, new Point(nodeCtrl.Location.X, nodeCtrl.Location.Y),
						System.Guid.Empty, null);
					if (newNode == null)
					{
						somethingFailed = true;
						failedNodes.Add(nodeCtrl);
					} else
					{
						NodeControl newNodeCtrl = _NodeToControlMapping[newNode];
						copiedNodes.Add(newNodeCtrl);
					}
				}

				if (somethingFailed)
				{
					EditorManager.ShowMessageBox("Not all nodes were duplicated. This is most likely because some nodes cannot be instantiated more than once (e.g. the Lighting node).");
				}

				// Now iterate and remove failed nodes
				foreach (NodeControl failedNode in failedNodes)
				{
					Nodes.Remove(failedNode);
				}

				// First calculate the bounds of all nodes we would like to transform
				int minX = int.MaxValue;
				int maxX = int.MinValue;
				int minY = int.MaxValue;
				int maxY = int.MinValue;
				foreach (NodeControl nodeCtrl in Nodes) {
					if (nodeCtrl.Location.X < minX)
						minX = nodeCtrl.Location.X;
					if (nodeCtrl.Location.Y < minY)
						minY = nodeCtrl.Location.Y;
					if (nodeCtrl.Location.X + nodeCtrl.Width > maxX)
						maxX = nodeCtrl.Location.X + nodeCtrl.Width;
					if  (nodeCtrl.Location.Y + nodeCtrl.Height > maxY)
						maxY = nodeCtrl.Location.Y + nodeCtrl.Height;
				}

				// Calculate the extent
				int offsetX = maxX - minX;
				int offsetY = maxY - minY;

				// Translate the copies by the extent of the selection
				for (int i = 0; i < Nodes.Count; i++) {
					NodeControl originalNode = Nodes[i];
					Node walkthroughNode = GetNodeByNodeControl(originalNode);

					NodeControl newNode = copiedNodes[i];
					Node implementedNode = GetNodeByNodeControl(newNode);

					newNode.Left += offsetX;
					newNode.Top += offsetY;

					// Now we will iterate over the nodes pins and reconnect them to new nodes
					for (int p = 0; p < walkthroughNode.Pins.Count; p++)
					{
						var currentPin = walkthroughNode.Pins[p];
						var correspondingNewPin = implementedNode.Pins[p];

						// Only iterate over all output pins
						if (currentPin.IsInput) continue;

						List<NodePin> pinList = _Graph.GetInputPinsByOutputPin(currentPin);
						// Skip invalid, we don't have to care about input pins
						if (pinList.Count == 0) continue;

						foreach (var inputPin in pinList)
						{
							// Find our corresponding input node by iterating our actually will-be-copied nodes.
							// We will compare by reference (since we got the same list to deal with)
							var inputNodeAsCommand = inputPin.Owner;
							int iFoundMatchingWillbeCopiedNode = -1;
							for (int k = 0; k < Nodes.Count; k++)
							{
								// Only connections whose input node is also in the selection are
								// recreated between the copies.
								if (_NodeToControlMapping[inputNodeAsCommand] == Nodes[k])
								{
									iFoundMatchingWillbeCopiedNode = k;
									break;
								}
							}

							if (iFoundMatchingWillbeCopiedNode == -1)
								continue; // Wasn't copied, do nothing

							// Obtain the matching input pin index on the origin node, so that it matches on the new node as well later
							int iFoundMatchingInputPin = -1;
							for (int k = 0; k < inputPin.Owner.Pins.Count; k++)
							{
								if (inputPin.Owner.Pins[k] == inputPin)
								{
									iFoundMatchingInputPin = k;
									break;
								}
							}
							Debug.Assert(iFoundMatchingInputPin != -1);

							// Create connection
							var inputNewCopiedNodeCtrl = copiedNodes[iFoundMatchingWillbeCopiedNode];
							var inputNewCopiedNode = GetNodeByNodeControl(inputNewCopiedNodeCtrl);

							_Graph.ConnectPins(correspondingNewPin, inputNewCopiedNode.Pins[iFoundMatchingInputPin]);
						}
					}
				}
				// No regeneration runs after unblocking. The next graph event, or the next
				// explicit regeneration, picks up the duplicated nodes.
				_BlockUpdate = false;
			}
		}
		#endregion

		#region Control multi-selection callbacks
		
		/// <summary>
		/// Invalidate event callback
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void NodeView_Invalidated(object sender, InvalidateEventArgs e)
		{
		}

		#endregion

		#region User requests
		/// <summary>
		/// Called from the node view control if the comment of a node is requested
		/// </summary>
		/// <param name="Control">The node control which requests the comment of the related node</param>
		/// <returns>Comment string or empty string, of no comment is present</returns>
		string NodeView_CommentRequested(NodeControl Control)
		{
			Node node=GetNodeByNodeControl(Control);
			if (node!=null)
				return node.Comment;
			return "";
		}

		/// <summary>
		/// Called from the node view when the performance metrics are requested
		/// </summary>
		/// <returns></returns>
		string NodeView_PerformanceMetricsRequested()
		{
			return _ShaderPerformanceMetrics;
		}

		void NodeControl_DuplicateRequest(NodeControl sender)
		{
			if (sender==null)
				return;

			ShaderCommand cmd=GetNodeByNodeControl(sender) as ShaderCommand;
			if (cmd!=null)
				AddNode(_ShaderCommandFactory.CreateClone(cmd), cmd.Type, new Point(sender.Location.X+sender.Width,sender.Location.Y+sender.Height), System.Guid.Empty, null);
		}

		void Controller_BlockLivePreview(NodeControl sender)
		{
			_ShaderPreviewRenderer.PreviewBlocked=true;
		}

		void Controller_ContinueLivePreview(NodeControl sender)
		{
			_ShaderPreviewRenderer.PreviewBlocked=false;
		}

		public void HelpRequest(System.Windows.Forms.Control sender)
		{
			if (sender==null && _CurrentSelectedCommand!=null)
				sender=GetNodeControlByNode(_CurrentSelectedCommand);

			if (sender!=null && sender is NodeControl)
			{
				// The node is taken from the control's Tag, and "Some Node" becomes the anchor
				// "some_node".
				Node node=sender.Tag as Node;
				if (node!=null)
				{
					string CategoryName=node.Group;
					string NodeName=node.Type;

					NodeName=NodeName.Replace(' ','_').ToLowerInvariant();

					// String VET or vForge paths to help files like: "Vision%\\Middleware\\Middleware_Editing.htm#Working_with_the_Toolbox"
					string helpPath=EditorManager.HelpSystem.GetHelpPage(CategoryName, "vse-nodes");
					if (!String.IsNullOrEmpty(helpPath))
					{
						EditorManager.HelpSystem.ShowVisionManualHelpPage(this._NodeView, helpPath + "#" + NodeName);
						return;
					}
					else
					{
						EditorManager.ShowMessageBox("The node group '" + CategoryName + "' is not mapped in the help cvs.\nAny help group should be added to 'Data\\Vision\\Editor\\vForge\\Help\\vse-nodes.csv'", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}

			// Show the general help page
			EditorManager.HelpSystem.ShowHelpPage(this._NodeView, "Visual Shader Editor", "panels", null);
		}

		/// <summary>
		/// Saves the shader and reloads it into the tree view
		/// </summary>
		public void SaveAndReload()
		{
			_ShaderPreviewBaseSource.Reload();
			_ShaderLibPSSource.Reload();

			foreach(var curVSSource in _VertexShaderSource.Values)
				curVSSource.Reload();

			this.Save(true);

			LoadFromFile(GetShaderSavePath());
		}

		/// <summary>
		/// Restores the shaders of the selected materials
		/// </summary>
		public void RestoreMaterialBackups()
		{
			foreach(var material in _PreviousMaterialBackup)
				material.Restore();

			_PreviousMaterialBackup.Clear();
		}

		/// <summary>
		/// Creates a backup list so that all material properties can be restored
		/// </summary>
		private void CreateMaterialBackups(IList selectedMaterials)
		{
			if (selectedMaterials==null)
				return;

			foreach(Material mat in selectedMaterials)
				_PreviousMaterialBackup.Add(new PreviousMaterialBackup(mat));
		}

		public void SaveAs(string shaderName, string shaderLibPath)
		{
			string destDir;
			
			if (shaderLibPath==null)
				destDir= Path.GetDirectoryName(GetShaderSavePath());
			else
				destDir=Path.GetDirectoryName(shaderLibPath);

			// ".vsx" is added unless the name already ends with it, compared without regard to
			// case.
			string saveFileName = Path.Combine(destDir, shaderName.ToLower().EndsWith(".vsx") ? shaderName : shaderName+".vsx");
			
			SaveToFile(saveFileName, shaderLibPath, false);
			LoadFromFile(saveFileName);
		}

		public void Rename(string newShaderName)
		{
			// A rename to the same name is ignored, so the file is not deleted and rewritten under
			// itself.
			if (newShaderName==_CurrentShaderEffect.Name)
				return;

			string destDir=Path.GetDirectoryName(GetShaderSavePath());	
			string saveFileName = Path.Combine(destDir, newShaderName+".vsx");

			string oldfilename=Path.Combine(destDir, _CurrentShaderEffect.Name + ".vsx");

			// An existing file with the target name is replaced.
			if (File.Exists(saveFileName))
				File.Delete(saveFileName);

			string oldname=_CurrentShaderEffect.Name;
			
			// The shader is saved and reloaded under the new name first. The old effect, its
			// passes and the old .vsx are removed only afterwards.
			SaveToFile(saveFileName);
			LoadFromFile(saveFileName);

			List<ShaderResource> shaderList=new List<ShaderResource>();

			ShaderEffect effectToDel=null;
			foreach(ShaderEffect eff in _CurrentShaderLibrary.Effects)
				if (eff.Name==oldname)
				{
					foreach (ShaderTechnique pass in eff.Techniques)
					{
						foreach (ShaderResource res in pass.Passes)
							shaderList.Add(res);
					}
					effectToDel=eff;
					break;
				}

			if (effectToDel!=null)
			{
				_CurrentShaderLibrary.RemoveEffect(effectToDel);

				foreach(ShaderResource res in shaderList)
					_CurrentShaderLibrary.RemoveShader(res);
				
				SaveShaderLibrary();
			}

			if (File.Exists(oldfilename))
				File.Delete(oldfilename);
		}

		/// <summary>
		/// Applies the generated shader to the selected materials
		/// </summary>
		/// <param name="customTexture">USE_CUSTOM for using the already assigned Samplers-Textures, DO_NOT for taking the default textures of the shader editor</param>
		public void ApplyShaderToSelectedMaterials(TextureUsage customTexture)
		{
			if ((_CurrentShaderLibrary==null) || (_CurrentShaderEffect==null) || (_CurrentShaderResource==null))
				return;

			IList selMatList=EditorManager.SelectedMaterialList;

			// Earlier changes to the materials are restored before new backups are taken. The
			// backups therefore always hold the state from before this editor touched them.
			RestoreMaterialBackups();
			CreateMaterialBackups(selMatList);

			if (selMatList!=null && selMatList.Count>0)
			{
				ShaderEffectConfig shadCfg=new ShaderEffectConfig(null);

				// Build config
				shadCfg.EffectLibrary=_CurrentShaderLibrary.Filename;
				shadCfg.EffectName=_CurrentShaderEffect.Name;
				shadCfg.BuildParameterList();

				// The parameter string has the form "name=default;name=default;". For example, two
				// parameters give "A=1;B=0,0,1;".
				string paramString="";
				foreach (ShaderEffectParam param in _CurrentShaderEffect.Parameter)
					paramString+=param.Name+"="+param.DefaultValue+";";

				shadCfg.ParameterString=paramString;
				// Parsing the string is needed to build the config's local parameter collection,
				// which UpdateEffect uses.
				shadCfg.ParseParameterString(paramString); // Simulate load, required to create the actual local parameter collection in ShaderEffectConfig
				shadCfg.UpdateEffect();

				// Try to assign the texture to used materials
				foreach(Material mat in selMatList)
				{
					mat.SetShader(shadCfg); // Sets the shader config for this material, only works if user has PS2.0
					mat.IsActive = true;
					mat.UpdateCoreShader(true);
				
					// Go through samplers to check on input type!
					foreach(StateGroupSampler samp in _CurrentShaderResource.Sampler_PS)
					{
						if (samp.eTextureType==TextureType_e.TT_COLOR)
						{
							// With custom textures, a sampler that already has a file forces it
							// onto the material. An empty sampler takes the material's current
							// texture instead. The first selected material therefore sets the file
							// for all the others.
							if (customTexture==TextureUsage.USE_CUSTOM_TEXTURE)
							{
								if (samp.CustomTextureFilename!="")
									mat.BaseTexture=samp.CustomTextureFilename;
								else
									samp.CustomTextureFilename=mat.BaseTexture;
							}

							RegisterExistingTexture(mat.BaseTexture, samp.eTextureType);
						}
						else if (samp.eTextureType==TextureType_e.TT_SPECULAR)
						{
							if (customTexture==TextureUsage.USE_CUSTOM_TEXTURE)
							{
								if (samp.CustomTextureFilename!="")
									mat.SpecularMapTexture=samp.CustomTextureFilename;
								else
									samp.CustomTextureFilename=mat.SpecularMapTexture;
							}

							RegisterExistingTexture(mat.SpecularMapTexture, samp.eTextureType);
						}
						else if (samp.eTextureType==TextureType_e.TT_NORMAL)
						{
							if (customTexture==TextureUsage.USE_CUSTOM_TEXTURE)
							{
								if (samp.CustomTextureFilename!="")
									mat.NormalmapTexture=samp.CustomTextureFilename;
								else
									samp.CustomTextureFilename=mat.NormalmapTexture;
							}

							RegisterExistingTexture(mat.NormalmapTexture, samp.eTextureType);
						}
					}
				}
			}

			EditorManager.ActiveView.UpdateView(false);
		}

		/// <summary>
		/// Registers an existing texture for the actual preview
		/// </summary>
		/// <param name="FileName"></param>
		/// <param name="TextureType"></param>
		private void RegisterExistingTexture(string FileName, TextureType_e TextureType)
		{
			_ShaderPreviewRenderer.RegisterTexture(EditorManager.Project.MakeAbsolute(FileName),TextureType.ToString(),TextureType);

			// Search for a node with the prepared sampler hint info
			foreach(ShaderCommand cmd in _Graph.Nodes)
			{
				// Only the first node whose SamplerHint matches the texture type name, such as
				// "TT_COLOR", gets the file.
				if (cmd.GetAttribute("SamplerHint")==TextureType.ToString())
				{
					cmd.GetPropertyByName("TextureFile").Value=FileName;
					UpdateDynamicPropertiesFromCommand(cmd, _EditableProperties[cmd]);
					break;
				}
			}
		}
		#endregion
		
		#endregion
		#region Identifier cache
		internal void AddIdentifier(string Name)
		{
			_Identifiers.Add(Name);
		}

		internal void RemoveIdentifier(string Name)
		{
			_Identifiers.Remove(Name);
		}

		internal void RenameIdentifier(string OldName, string NewName)
		{
			RemoveIdentifier(OldName);
			AddIdentifier(NewName);
		}

		internal bool IsIdentifierDefined(string Name)
		{
			return _Identifiers.Contains(Name);
		}
		#endregion

		#region Interface to the outer world
		/// <summary>
		/// Returns a list of nodes which can be used inside the graph
		/// </summary>
		/// <returns></returns>
		public List<ShaderCommand> AvailableShaderCommands()
		{
			return _ShaderCommandFactory.AvailableShaderCommands();
		}

		/// <summary>
		/// Forces a redraw
		/// </summary>
		public void ForceRedraw()
		{
			this._NodeView.Refresh();
		}

		/// <summary>
		/// Performs a regeneration of the shader that is currently edited
		/// </summary>
		public void ForceShaderRegeneration()
		{
			ForceShaderRegeneration(false);
		}

		/// <summary>
		/// Performs a regeneration of the shader that is currently edited
		/// </summary>
		public void ForceShaderRegeneration(bool ForceRegenerationForAllNodes)
		{
			// This call does nothing while updates are blocked or a mass update is open. The
			// closing Graph_OnEndMassUpdate or an explicit call does the work later.
			if(_BlockUpdate || (_MassUpdateRecursionDepth>0))
				return;
			
			try {
				_ShaderGenerationErrors.Clear();
				if (ShaderCompileStateChanged!=null)
					ShaderCompileStateChanged();
				
				// No recompile while generating
				_ShaderPreviewRenderer.PreviewBlocked = true;

				// The selected vertex shader name must be a key of _VertexShaderSource, or this
				// indexer throws. The error is then only logged.
				_ShaderGenerator.GenerateShaderCode(_ShaderPreviewBaseSource.Text, _CurrentShaderResource, _CurrentShaderEffect, _CurrentShaderLibrary, _VertexShaderSource[_VSEShaderProperties.VertexShader] ,_ShaderLibPSSource.Text, null, ForceRegenerationForAllNodes);

				// If any permutation node carries a fragment with a BlendingFromSurface attribute,
				// blending comes from the surface, and the blending tab is disabled.
				bool usesBlendFromSurfaceExclusively = _Graph.Nodes.OfType<ShaderCommand>().
					Where(node => node.HasAttribute("permutations")).
					SelectMany(node => node.ShaderCodeFragments).
					Any(shader => shader.Value.HasAttribute("BlendingFromSurface"));

				EditorPlugin.Instance.ShaderProperties.TabPage_Blending.Enabled = !usesBlendFromSurfaceExclusively;

				// Update preview renderer parameters
				_ShaderPreviewRenderer.RemoveAllParameters();
				foreach (ShaderEffectParam param in _CurrentShaderEffect.Parameter)
				{
					// Default values are comma-separated component lists, for example "1,0.5,0". A
					// parameter whose components fail to parse is left out of the preview.
					string[] val=param.DefaultValue.Split(new char[]{','});

					switch (param.ValueType)
					{
						case ValueType_e.VT_FLOAT:

							// float.TryParse uses the current culture, so the decimal separator
							// depends on the system locale.
							float afloat;
							if (val.Length>=1 && float.TryParse(val[0], out afloat))
								_ShaderPreviewRenderer.SetParameter(param.Name, new ShaderPreviewRendererBase.PreviewParameter(afloat));
							break;

						case ValueType_e.VT_FLOAT2:

							float afloat2a, afloat2b;
							if (val.Length>=2 && float.TryParse(val[0], out afloat2a) && float.TryParse(val[1], out afloat2b))
								_ShaderPreviewRenderer.SetParameter(param.Name, new ShaderPreviewRendererBase.PreviewParameter(afloat2a,afloat2b));
							break;

						case ValueType_e.VT_FLOAT3:

							float afloat3a, afloat3b, afloat3c;
							if (val.Length>=3 && float.TryParse(val[0], out afloat3a) && float.TryParse(val[1], out afloat3b) && float.TryParse(val[2], out afloat3c))
								_ShaderPreviewRenderer.SetParameter(param.Name, new ShaderPreviewRendererBase.PreviewParameter(afloat3a,afloat3b,afloat3c));
							break;

						case ValueType_e.VT_FLOAT4:

							float afloat4a, afloat4b, afloat4c, afloat4d;
							if (val.Length>=4 && float.TryParse(val[0], out afloat4a) && float.TryParse(val[1], out afloat4b) && float.TryParse(val[2], out afloat4c) && float.TryParse(val[3], out afloat4d))
								_ShaderPreviewRenderer.SetParameter(param.Name, new ShaderPreviewRendererBase.PreviewParameter(afloat4a,afloat4b,afloat4c,afloat4d));
							break;
					}
				}
			} 
			catch (Exception ex) 
			{
				Log.Error(this, ex.Message);
			} 
			finally 
			{
				_ShaderPreviewRenderer.PreviewBlocked=false;
			}
		}

		/// <summary>
		/// Returns the data directory
		/// </summary>
		/// <returns></returns>
		public string GetDataDirectory()
		{
			// The result always ends in a separator, whether or not _DataPath does. For example,
			// "D:\Data" and "D:\Data\" both give "D:\Data\VisualShaderEditor\".
			return _DataPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? _DataPath + @"VisualShaderEditor" + Path.DirectorySeparatorChar : _DataPath + Path.DirectorySeparatorChar + @"VisualShaderEditor" + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Returns the project path depending on the fullpath of a texture
		/// </summary>
		/// <param name="fullpath">Complete filename</param>
		/// <returns></returns>
		public string GetProjectRelativePathFromFilePath(string fullpath)
		{
			// Paths outside the project are reduced to the bare file name.
			if (EditorManager.Project.CheckRelative(fullpath))
				return EditorManager.Project.MakeRelative(EditorManager.Project.MakeAbsolute(fullpath));
			else
				// Return a chopped one if the texture is not within the project
				return Path.GetFileName(fullpath);
		}

		/// <summary>
		/// In a sampler-input node the texture "Filename" can be set by external texture selectors
		/// </summary>
		/// <param name="Sampler">The type of the texture like: Custom_Texture, TT_COLOR or TT_NORMAL</param>
		/// <param name="TextureFile">Absolute path with filename of the texture</param>
		public void SetSamplerTexture(string Sampler, string TextureFile)
		{
			// Only the first sampler with that name is updated, but every node with that sampler
			// hint gets the file.
			foreach (StateGroupSampler sampler in _CurrentShaderResource.Sampler_PS)
			{
				if (sampler.SamplerName==Sampler)
				{
					sampler.CustomTextureFilename=TextureFile;
					break;
				}
			}

			foreach(ShaderCommand command in _Graph.Nodes)
			{
				if (command.HasAttribute("SamplerHint") && command.GetAttribute("SamplerHint")==Sampler)
				{
					command.GetPropertyByName("TextureFile").Value=TextureFile;
					_EditableProperties[command].SetPropertyValue("TextureFile", TextureFile);
				}
			}
		}

		private bool SaveShaderLibrary()
		{
			if (_CurrentShaderLibrary==null)
				return false;

			// A preview compile builds only DX9 with the final flag false. A full save compiles
			// for every target in SaveTargetPlatforms.
			if (_CompileForPreviewOnly)
			{
				// Log messages from the compile come back through HandleLogMessage, because this
				// controller is passed as the log interface.
				return ShaderLibManager.SaveShaderLibrary(_CurrentShaderLibrary, _CurrentShaderLibrary.Filename,
					this, CompileFlags_e.CF_NONE,
					TargetPlatformSupport_e.TPS_MS_DX9, false);
			} else
			return ShaderLibManager.SaveShaderLibrary(_CurrentShaderLibrary, _CurrentShaderLibrary.Filename, 
				this, CompileFlags_e.CF_NONE, SaveTargetPlatforms, true);
		}

		/// <summary>
		/// Gets performace metrics
		/// </summary>
		/// <returns></returns>
		private string GetShaderPerformanceMetrics()
		{
			string metric="Performance metrics (DX9):";
			var platform = TargetPlatformSupport_e.TPS_MS_DX9;

			if (_CurrentShaderLibrary==null)
				return metric + "\n<no shader library>";

			// Disassemble the shader
			var instructionCount=new ShaderDisassembleInfo();
			bool success = ShaderLibManager.ValidateShaderResource(_CurrentShaderLibrary, _CurrentShaderResource, null, instructionCount, ShaderLibraryPanel.OverrideFlags, platform, false);
			if (!success) return metric + "\n<shader compilation failed>";

			string psInstruction="";
			string vsInstruction="";

			if (instructionCount.VS_Source!=null)
			{
				// Search for instruction slot info
				string[] varray=instructionCount.VS_Source.Split('\n');
				for (int i=0;i<varray.Length; ++i)
				{
					if (varray[i].IndexOf("instruction slot")!=-1)
					{
						vsInstruction=varray[i];
						break;
					}
				}
			}
			
			if (instructionCount.PS_Source!=null)
			{
				// Search for instruction slot info
				string[] psarray=instructionCount.PS_Source.Split('\n');
				for (int i=0;i<psarray.Length; ++i)
				{
					if (psarray[i].IndexOf("instruction slot")!=-1)
					{
						psInstruction=psarray[i];
						break;
					}
				}
			}
			metric+=vsInstruction.Length>0 ? ("\nVertexShader: "+vsInstruction.Replace("//","").Trim()) : ("\nVertexShader: N/A");
			metric+=psInstruction.Length>0 ? ("\nPixelShader: "+psInstruction.Replace("//","").Trim()) : ("\nPixelShader: N/A");
			return metric;
		}

		/// <summary>
		/// Creates a GSE property collection for a specific instance of a shader command which can be edited in the property panel of vForge
		/// </summary>
		/// <param name="Command"></param>
		/// <returns></returns>
		private DynamicPropertyCollection CreatePropertiesForNode(ShaderCommand Command)
		{
			DynamicPropertyCollectionType CollectionType=new DynamicPropertyCollectionType("GSETypes");

			// Iterate properties of command, Set replacement values
			foreach (ShaderCommandProperty commandProp in Command.Properties)
			{
				// Replace %Number%
				if (commandProp.Value.IndexOf(@"%Number%")!=-1)
				{
					// Each command type and property pair has its own counter, starting at 0 and
					// increasing on each new node. The counter never goes down on removal. For
					// example, the first Color node's "Color%Number%" becomes "Color0" and the
					// next becomes "Color1".
					if(!_PropertyNumberReplacement.ContainsKey(Command.Type+commandProp.Name))
						_PropertyNumberReplacement.Add(Command.Type+commandProp.Name, 0);
					else
						_PropertyNumberReplacement[Command.Type+commandProp.Name]++;

					commandProp.Value=commandProp.Value.Replace(@"%Number%", _PropertyNumberReplacement[Command.Type+commandProp.Name].ToString());
				}
			}

			// Iterate properties of command
			foreach (ShaderCommandProperty commandProp in Command.Properties)
			{
				// Map type to DynamicPropertyType
				DynamicPropertyType propType=new DynamicPropertyType(commandProp.Name, typeof(string),commandProp.Value ,commandProp.Description);

				// ParameterName must be a valid HLSL identifier, such as "myParam_1". A name like
				// "1x" is rejected.
				if(commandProp.Name=="ParameterName")
					propType.AddValidationAttribute(new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$"), "Parameter name \"{0}\" is not a valid HLSL identifier.");

				// Add type to type collection
				CollectionType.Add(propType);
			}

			DynamicPropertyType commentProperty=new DynamicPropertyType("Comment", typeof(string), "", Command.Description);
			CollectionType.Add(commentProperty);
			
			// Create a new property collection instance
			DynamicPropertyCollection Collection=new DynamicPropertyCollection(null,CollectionType);

			// Update properties
			this.UpdateDynamicPropertiesFromCommand(Command,Collection);

			// Return the new collection
			return Collection;
		}

		/// <summary>
		/// Updates the GSE properties for a specific command
		/// </summary>
		/// <param name="Command"></param>
		/// <returns></returns>
		private void UpdateDynamicPropertiesFromCommand(ShaderCommand Command, DynamicPropertyCollection Collection)
		{
			// Iterate properties of command
			foreach (ShaderCommandProperty commandProp in Command.Properties)
			{
				// Find existing dynproperty for this command property
				DynamicPropertyType ExisingVSEProperty=null;
				foreach (DynamicProperty gseProp in Collection.Properties)
				{
					if (gseProp.PropertyType.Name==commandProp.Name)
					{
						ExisingVSEProperty=gseProp.PropertyType;
						break;
					}
				}

				// Command properties with no matching dynamic property are skipped.
				if (ExisingVSEProperty==null)
				{
					// Do nothing if not in GSE's
				} else

				// Map type to what we need
				if (commandProp.Type=="float")
				{
					ExisingVSEProperty.NativeType=typeof(float);
					
					// Set current value in collection
					Collection.SetPropertyValue(commandProp.Name, commandProp.Value.Length!=0 ? float.Parse(commandProp.Value) : (float)0);
				} else
					if (commandProp.Type=="sampler2D")
				{
					ExisingVSEProperty.NativeType=typeof(string);
					ExisingVSEProperty.AddAssetBrowseAttribute(new string[]{"Texture"});

					// Set current value in collection
					Collection.SetPropertyValue(commandProp.Name, commandProp.Value);
				} else
					if (commandProp.Type=="sampler3D")
				{
					ExisingVSEProperty.NativeType=typeof(string);
					ExisingVSEProperty.AddAssetBrowseAttribute(new string[]{"Texture"});

					// Set current value in collection
					Collection.SetPropertyValue(commandProp.Name, commandProp.Value);
				} else
					if (commandProp.Type=="string")
				{
					ExisingVSEProperty.NativeType=typeof(string);

					// Set current value in collection
					Collection.SetPropertyValue(commandProp.Name, commandProp.Value);
				} else
					if (commandProp.Type=="color")
				{
					ExisingVSEProperty.NativeType=typeof(Color4F);

					// Set current value in collection
					Color4F col=Color4F.Parse(commandProp.Value);
					Collection.SetPropertyValue(commandProp.Name, col);
				} else 
					if (commandProp.Type=="bool")
				{
					ExisingVSEProperty.NativeType=typeof(bool);
	
					// Set current value in collection
					bool outBool=false;
					// An unparsable bool value shows as false.
					bool.TryParse(commandProp.Value,out outBool);
					Collection.SetPropertyValue(commandProp.Name, outBool);
				}
			}

			// Search "Comment"-property
			foreach (DynamicProperty gseProp in Collection.Properties)
			{
				if(gseProp.PropertyType.Name=="Comment")
				{
					gseProp.Value=Command.Comment;
					gseProp.PropertyType.AddAttribute(new System.ComponentModel.EditorAttribute(typeof(DescriptionTextEditor), typeof(System.Drawing.Design.UITypeEditor)));
					break;
				}
			}
		}

		/// <summary>
		/// Called by the base class to instantiate a node by string
		/// </summary>
		/// <param name="Type"></param>
		/// <returns></returns>
		public override Node CreateNode(string Type)
		{
			return _ShaderCommandFactory.CreateShaderCommand(Type);
		}

		/// <summary>
		/// Creates the new node control
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override NodeControl CreateNodeControl(string type)
		{
			return new NodeControl(type);
		}

		/// <summary>
		/// Creates the visual node pin control
		/// </summary>
		/// <param name="pinName"></param>
		/// <returns></returns>
		public override NodePinControl CreateNodePinControl(string Type, string PinName)
		{
			ShaderCommand command=_ShaderCommandFactory.CreateShaderCommand(Type);

			string pic="";
			string des="";
			if (command.GetInputByName(PinName)!=null)
			{
				pic= command.GetInputByName(PinName).PictureFile;
				des=command.GetInputByName(PinName).Description;
			}

			// When a pin name exists as both an input and an output, the output's picture and
			// description take precedence.
			if (command.GetOutputByName(PinName)!=null)
			{
				pic= command.GetOutputByName(PinName).PictureFile;
				des=command.GetOutputByName(PinName).Description;
			}

			if (pic=="")
				pic="default.png";

			if(des=="")
				des="<No description available>";

			NodePinControl ctrl=new NodePinControl(PinName,PinName+Environment.NewLine+des);
			try{
				// Only a missing file falls back to default.png. Other image load errors are
				// passed on to the caller.
				ctrl.BackgroundImage=Image.FromFile(GetDataDirectory() + "pin_pictures" + Path.DirectorySeparatorChar + pic);
			} catch(FileNotFoundException)
			{
				ctrl.BackgroundImage = Image.FromFile(GetDataDirectory() + "pin_pictures" + Path.DirectorySeparatorChar + "default.png");
			}

			return ctrl;
		}

		public override void SaveToFile(string shaderFileName)
		{
			SaveToFile(shaderFileName, null, false);
		}

		public void SaveToFile(string shaderFileName, bool surpressErrorMsgBox)
		{
			SaveToFile(shaderFileName, null, surpressErrorMsgBox);
		}

		public void SaveToFile(string shaderFileName, string optionalShaderLib, bool surpressErrorMsgBox)
		{
			SaveShaderLibrary();

			if(!surpressErrorMsgBox && ShaderGenerationErrors.Count>0)
			{
				string msg="This shader (or another one inside this ShaderLib) did not compile and therefore will not work. However your current settings will be saved.";
				EditorManager.ShowMessageBox(msg,"Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// Create settings for file output
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = Encoding.Unicode;
			settings.OmitXmlDeclaration = false;
		
			// Go through all nodes and calculate the most left pos, and then the most top pos
			int left=0;
			int top= 0;
			foreach(NodeControl curCtrl in _NodeToControlMapping.Values)
			{
				if (curCtrl.Location.X<left)
					left=curCtrl.Location.X;
				if (curCtrl.Location.Y<top)
					top=curCtrl.Location.Y;
			}
			left=Math.Abs(left);
			top=Math.Abs(top);

			// The file is checked out in revision control before writing and added after writing.
			RCS.GetProvider().EditFile(shaderFileName);
			// XmlWriter is IDisposable
			using(XmlWriter Writer = XmlWriter.Create(shaderFileName, settings)) {

				// Write material shader version
				Writer.WriteStartDocument();

				Writer.WriteStartElement(@"Material");
    
				Writer.WriteStartAttribute(@"version");
					Writer.WriteValue(@"1.0");
				Writer.WriteEndAttribute();
				
				Writer.WriteStartAttribute(@"library");
				if (optionalShaderLib==null)
					Writer.WriteValue(_CurrentShaderLibrary!=null ? Path.GetFileName(_CurrentShaderLibrary.Filename) : "");
				else
					Writer.WriteValue(optionalShaderLib);
				Writer.WriteEndAttribute();

				// Write specific properties of the vse x xml file
				_VSEShaderProperties.WriteAttributesToXML(Writer, ShaderResource);

				Writer.WriteStartElement(@"CommandInstances");

					foreach(Node curNode in _NodeToControlMapping.Keys)
					{
						Writer.WriteStartElement(@"CommandInstance");
					
						Writer.WriteStartAttribute(@"name");
							Writer.WriteValue(curNode.Type);
						Writer.WriteEndAttribute();

						Writer.WriteStartAttribute(@"guid");
							Writer.WriteValue(curNode.GUID.ToString());
						Writer.WriteEndAttribute();

						Writer.WriteStartAttribute("comment");
							Writer.WriteValue(curNode.Comment != null ? curNode.Comment : "");
						Writer.WriteEndAttribute();

						Writer.WriteStartAttribute(@"x");
							Writer.WriteValue(_NodeToControlMapping[curNode].Location.X+left);
						Writer.WriteEndAttribute();

						Writer.WriteStartAttribute(@"y");
							Writer.WriteValue(_NodeToControlMapping[curNode].Location.Y+top);
						Writer.WriteEndAttribute();

						Writer.WriteStartAttribute("fixed");
							Writer.WriteValue(_NodeToControlMapping[curNode].Fixed);
						Writer.WriteEndAttribute();

						// Write the owner id's of the pin instances
						foreach(NodePin pin in curNode.Pins)
						{
							Writer.WriteStartElement("PinInstance");
							Writer.WriteStartAttribute(@"name");
								Writer.WriteValue(pin.Name);
							Writer.WriteEndAttribute();
							Writer.WriteStartAttribute(@"guid");
								Writer.WriteValue(pin.GUID.ToString());
							Writer.WriteEndAttribute();
							Writer.WriteEndElement();
						}

						// Determine the exception that we do not assign the texture file to the config if it is a texture node
						ShaderCommand comm=(curNode as ShaderCommand);
						// Material texture nodes omit TextureFile unless the editor settings ask
						// to save input texture paths. The material then supplies the texture.
						bool isTextureNodeWithTextureFile = (comm.Group == "Texture (Material)");

						// Write properties
						foreach(ShaderCommandProperty prop in comm.Properties)
						{
							if (isTextureNodeWithTextureFile && !EditorManager.Settings.SavePathForInputTextures && prop.Name == "TextureFile")
								continue;

							Writer.WriteStartElement("Property");
							Writer.WriteStartAttribute(@"name");
                                Writer.WriteValue(prop.Name);
                            Writer.WriteEndAttribute();
                            Writer.WriteStartAttribute("value");
                                Writer.WriteValue(prop.Value);
							Writer.WriteEndAttribute();
							Writer.WriteEndElement();
						}

						Writer.WriteEndElement();
					}
				
				Writer.WriteEndElement();
				Writer.WriteStartElement("Connections");

					// Write the connection list in correct order
					foreach(KeyValuePair<NodePin, NodePin> conn in _Graph.ConnectionsInOrder) 
					{
						Writer.WriteStartElement(@"Connection");
						Writer.WriteStartAttribute(@"from");
							Writer.WriteValue(conn.Key.GUID.ToString());
						Writer.WriteEndAttribute();
						Writer.WriteStartAttribute(@"to");
							Writer.WriteValue(conn.Value.GUID.ToString());
						Writer.WriteEndAttribute();
						Writer.WriteStartAttribute(@"to-type");
							// "to-type" is written but not read by NewFromTemplate.
							Writer.WriteValue(conn.Value.CurrentType);
						Writer.WriteEndAttribute();
						Writer.WriteEndElement();
					}
					
				Writer.WriteEndElement();
				Writer.WriteEndElement();

				Writer.WriteEndDocument();

				Writer.Flush();
			}
			RCS.GetProvider().AddFile(shaderFileName, false);

			this.Dirty=false;
		}

		public override void LoadFromFile(string fileName)
		{
			NewFromTemplate(fileName, null);
		}

		/// <summary>
		/// Loads a .vsx graph. A non-null templateRename loads it as a template under a new effect
		/// name, without linking it to the file's stored library.
		/// </summary>
		public void NewFromTemplate(string fileName, string templateRename)
		{
			// Disable preview timer
			this.PreviewTimerControl(false);

			try
			{

			// Lock all updates
			this._BlockUpdate=true;

			// Reset performance metrics
			_ShaderPerformanceMetrics="";

			// Reset identifier list
			_Identifiers.Clear();

			// Clear current data
			base.New();

			// Load the shader file
			XmlDocument loadedDoc = new XmlDocument();
			// With no resolver, external DTDs and entities in the .vsx file are never fetched.
			loadedDoc.XmlResolver = null;
			loadedDoc.Load(fileName);

			XmlNode materialNode = loadedDoc.SelectSingleNode("//Material");
			if (materialNode==null)
			{
				// Updates are unblocked before throwing. Otherwise the controller would ignore all
				// later graph events.
				this._BlockUpdate=false;
				throw new Exception("The shader contains no material node!");
			}

			// Resource must never exist in contrast to effect!
			string EffectName=(templateRename==null ? CSharpFramework.Helper.FileHelper.RemoveExtension(Path.GetFileName(fileName), "vsx") : templateRename);
			this._CurrentShaderEffect=null;

			// Create a new shader resource and load the attributes
			this._CurrentShaderResource=new ShaderResource(EffectName);

			// Read in the shader properties
			_VSEShaderProperties.ReadAttributesFromXML(materialNode.Attributes, _CurrentShaderResource);

			if (!_VertexShaderSource.ContainsKey(_VSEShaderProperties.VertexShader))
			{
				EditorManager.ShowMessageBox("The shader uses the vertex shader \""+_VSEShaderProperties.VertexShader+"\" which is not available in the source directory!","Missing base vertex shader file!",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// The load stops here with an empty graph and no effect or library set. Save and
				// GetShaderSavePath then do nothing or return "".
				this._BlockUpdate=false;
				return;
			}

			// Catch special properties
			string relpath=Path.GetDirectoryName(GetProjectRelativePathFromFilePath(fileName));
			string shaderLib="";
			if (templateRename==null)
			{
				if(materialNode.Attributes.GetNamedItem("library")!=null)
					shaderLib=materialNode.Attributes.GetNamedItem("library").Value;

				if (shaderLib.Length>0)
				{
					// Take the shader lib directory never the source files
					shaderLib=Path.Combine(relpath, Path.GetFileName(shaderLib));

					// Set shader lib
					this.ShaderLibrary=ShaderLibManager.LoadShaderLibrary(shaderLib, true);
					// If the library cannot be loaded, an empty one with the same name is created,
					// so the effect below is always added to some library.
					if (_CurrentShaderLibrary==null)
						this.ShaderLibrary=new ShaderEffectLib(shaderLib);
				}

				if(_CurrentShaderLibrary!=null)
				{
					// Search for the right shader effect it must have the same name like the saved material
					foreach(ShaderEffect eff in _CurrentShaderLibrary.Effects)
					{
						if(eff.Name==CSharpFramework.Helper.FileHelper.RemoveExtension(Path.GetFileName(fileName), "vsx"))
						{
							this.ShaderEffect=eff;
							break;
						}
					}
				}
			}

			bool schemaErrorOccured=false;
			// Resource must exist if effect is existing
			if(_CurrentShaderEffect!=null)
			{
				// Set shader resource from effect
				ShaderTechnique tech  = (ShaderTechnique)this.ShaderEffect.Techniques[0];
				_CurrentShaderResource = (ShaderResource)tech.Passes[0];
				_VSEShaderProperties.PassType = tech.PassType;

				// A library that is valid must hold a technique named like the effect with a first
				// pass. A mismatch is recorded here and reported only after the load has
				// completed.
				if(_CurrentShaderResource == null || tech.Name != EffectName)
				{
					schemaErrorOccured = true;
				}
			}

			// Create a dummy effect container
			if (_CurrentShaderEffect==null)
			{
				// A file that names no library joins the open one; with none open it cannot load.
				if (this.ShaderLibrary==null)
					throw new Exception("The shader names no shader library and none is open!");

				ShaderEffect sheff=new ShaderEffect(EffectName);
				
				// Create a dummy technique
				ShaderTechnique techFX=new ShaderTechnique(EffectName);

				// Enforce dx9 end
				this._CurrentShaderResource.PixelShaderMinimumTarget = PixelShaderModel_e.PS_20b;
				this._CurrentShaderResource.VertexShaderMinimumTarget = VertexShaderModel_e.VS_20;

				techFX.Passes.Add(_CurrentShaderResource);
				sheff.AddTechnique(techFX);
				this.ShaderEffect=sheff;
				this.ShaderLibrary.AddShader(_CurrentShaderResource);
				this.ShaderLibrary.AddEffect(this.ShaderEffect);
			}

			// Instantiate nodes, Iterate nodes
			XPathNavigator nav = loadedDoc.CreateNavigator();
			XPathNodeIterator it = nav.Select("//CommandInstances");
			if(it.MoveNext()) {
				XPathNodeIterator childit = it.Current.SelectChildren("CommandInstance","");
				
				while(childit.MoveNext()) {
					string name=childit.Current.GetAttribute("name","");
					Point point=new Point(int.Parse(childit.Current.GetAttribute("x","")),int.Parse(childit.Current.GetAttribute("y","")));
					Guid guid=new Guid(childit.Current.GetAttribute("guid",""));
					bool isFixed = false;

					// Only on versions after version 1.7b3 the "fixed" attribute is existing, do not assign it to old shaders -> prevent crashes
					try
					{
						isFixed = bool.Parse(childit.Current.GetAttribute("fixed", ""));
					}
					catch (Exception)
					{
						// Older shaders have no fixed attribute
					}

					// Create pinGUID list
					Dictionary<string, Guid> pinGUIDs=new Dictionary<string,Guid>();
				
					// Do pin GUIDs
					XPathNodeIterator pinit = childit.Current.SelectChildren("PinInstance","");
					while(pinit.MoveNext()) {
						pinGUIDs.Add(pinit.Current.GetAttribute("name",""), new Guid(pinit.Current.GetAttribute("guid","")));
					}

					// AddNode can return null, for example for a node type that may only exist
					// once. Such a node is skipped, and its connections then fail to resolve by
					// GUID.
					ShaderCommand command=AddNode(name, point, guid, pinGUIDs) as ShaderCommand;
					if (command!=null)
					{
						command.Comment=childit.Current.GetAttribute("comment","");
						this._NodeToControlMapping[command].Fixed=isFixed;

						XPathNodeIterator propit = childit.Current.SelectChildren("Property","");
						while(propit.MoveNext())
						{
							foreach(ShaderCommandProperty prop in command.Properties)
							{
								if(prop.Name==propit.Current.GetAttribute("name",""))
								{
									prop.Value=propit.Current.GetAttribute("value","");
									break;
								}
							}
						}
				
						if(command.HasAttribute("SamplerHint"))
						{
							// Go thru the samplers and assign the attributes
							string Name=null;
							TextureType_e TT=DefaultSamplerTextureType;
							// Standard sampler hints use the hint itself as the engine name and
							// keep the default texture type. Custom, cubemap, 3D and auxiliary
							// samplers take their name from the EngineName property, and their
							// type is parsed from the hint text.
							if (command.GetAttribute("SamplerHint")!="Custom_Texture" && command.GetAttribute("SamplerHint")!="Cubemap" && command.GetAttribute("SamplerHint")!="Texture3D" && command.GetAttribute("SamplerHint")!="Auxiliary_Texture")
							{
								Name=command.GetAttribute("SamplerHint");
							}
							else
							{
								ShaderCommandProperty prop=command.GetPropertyByName("EngineName");
								if (prop!=null)
								{
									Name=prop.Value;
								}
								// Enum.Parse throws if the hint text is not a TextureType_e member
								// name.
								TT=(TextureType_e)Enum.Parse(typeof(TextureType_e), command.GetAttribute("SamplerHint"));
							}
								
							if(Name!= null)
							{
								this.AddIdentifier(Name);
							}

							if(command.GetPropertyByName("TextureFile")!=null && command.GetPropertyByName("TextureFile").Value.Length>0)
							{
								string absPath=EditorManager.Project.MakeAbsolute(command.GetPropertyByName("TextureFile").Value);
								_ShaderPreviewRenderer.RegisterTexture(absPath,Name,TT);
							}
						}
				
						// Update editable properties
						this.UpdateDynamicPropertiesFromCommand(command, this._EditableProperties[command]);

						// Apply existing textures for the shader file param textures
						if (command.HasAttribute("SamplerHint") && command.GetPropertyByName("TextureFile")!=null && command.GetAttribute("SamplerHint")!="Custom_Texture" && command.GetAttribute("SamplerHint")!="Cubemap" && command.GetAttribute("SamplerHint")!="Texture3D")
							this.SetSamplerTexture(command.GetAttribute("SamplerHint"), command.GetPropertyByName("TextureFile").Value);

					}
				}
			}

			// Create connections
			it = nav.Select("//Connections");
			if(it.MoveNext()) {
				XPathNodeIterator childit = it.Current.SelectChildren("Connection","");
				while(childit.MoveNext()) {
					Guid from=new Guid(childit.Current.GetAttribute("from",""));
					Guid to=new Guid(childit.Current.GetAttribute("to",""));
					// Connections are restored only after every node exists, because the pin GUIDs
					// they refer to are created when each node is added in the loop above.
					this.ConnectPins(_Graph.GetPinByGUID(from), _Graph.GetPinByGUID(to));
				}
			}

			// Touch all nodes for regen
			foreach(Node node in _Graph.Nodes)
				node.Touched=true;

			// Reallow updates
			this._BlockUpdate=false;

			// Force shader regen and update
			this.ForceShaderRegeneration();

			// Enable perdiodc update again
			this.PreviewTimerControl(true);

			// Shaders loaded without a shader library are dirty
			if (shaderLib.Length==0)
				this.Dirty=true;
			else
				this.Dirty=false;

			// Notify shader loaded
			if (ShaderLoaded!=null)
				ShaderLoaded(fileName);

			// Make sure there are no "greyed out" properties showing
			if (this._NodeView!=null)
				this._NodeView.ValidateActiveNode();

			// The schema error is thrown only at the end, so the graph, the regeneration and the
			// ShaderLoaded notification have already finished. The caller sees the error while the
			// shader stays open.
			if (schemaErrorOccured)
			{
				throw new Exception("The shader resource doesn't exist in the shader lib which was loaded,\nprobably the shader library was manually edited which is not advised.");
			}
			}
			catch (Exception)
			{
				// Reallow updates and the periodic preview before passing the error on
				this._BlockUpdate=false;
				this.PreviewTimerControl(true);
				throw;
			}
		}
			

		/// <summary>
		/// Called by the view to validate connections
		/// </summary>
		/// <param name="First"></param>
		/// <param name="Second"></param>
		/// <returns></returns>
		public override bool OverrideConnectionValidity(NodePin First, NodePin Second)
		{
			// Determine input and output pin
			NodePin InputPin=First.IsInput ? First : Second;
			// One of the pins must be an input. If both pins are outputs or both are inputs, the
			// same pin is picked for both roles and the link is rejected.
			NodePin OutputPin= Second.IsOutput ? Second : First;

			// Eliminate self connections
			if (InputPin==OutputPin)
				return false;

			// Check for type cast possibility -> both have custom -> first have custom
			if (InputPin.CurrentType.Length==0 && OutputPin.CurrentType.Length>0)
			{
				foreach(string aType in InputPin.ValidTypes)
					if (_ShaderCommandFactory.ContainsPatchCode(OutputPin.CurrentType, aType))
						return true;
			} else
				if (OutputPin.CurrentType.Length==0 && InputPin.CurrentType.Length>0)
			{
				foreach(string aType in OutputPin.ValidTypes)
					if (_ShaderCommandFactory.ContainsPatchCode(aType, InputPin.CurrentType))
						return true;
			}  else
				if (OutputPin.CurrentType.Length==0 && InputPin.CurrentType.Length==0)
			{
				foreach(string aType in OutputPin.ValidTypes)
					foreach(string oType in InputPin.ValidTypes)
						if (_ShaderCommandFactory.ContainsPatchCode(aType, oType))
							return true;
			} else
			{
				// Pins with the same concrete type always connect. Otherwise a patch code from
				// output type to input type must exist.
				if (InputPin.CurrentType==OutputPin.CurrentType && InputPin.CurrentType.Length>0)
					return true;

				return _ShaderCommandFactory.ContainsPatchCode(OutputPin.CurrentType, InputPin.CurrentType);
			}

			return false;
		}

		/// <summary>
		/// Called by the view to do things, if a node was created
		/// </summary>
		/// <param name="newNode"></param>
		/// <param name="newNodeControl"></param>
		public override void OnNodeCreated(Node newNode, NodeControl newNodeControl)
		{
			var cmd = (newNode as ShaderCommand);
			
			// Register events from control for b-rq
			newNodeControl.DuplicateRequest += NodeControl_DuplicateRequest;
			newNodeControl.HelpRequest += HelpRequest;
			newNodeControl.BlockLivePreview += Controller_BlockLivePreview;
			newNodeControl.ContinueLivePreview += Controller_ContinueLivePreview;

			// Create editing properties
			this._EditableProperties.Add(newNode, this.CreatePropertiesForNode(cmd));

			// Set Preview
			_ShaderPreviewRenderer.AddPreview(cmd, newNodeControl.PreviewHandle);

			// Check for vertex streams/tracking mask
			if (cmd.HasAttribute("vertexstreams"))
			{
				// Collect the stream bits of all nodes
				StreamBits_e Mask=StreamBits_e.STATIC_BITS;
				foreach(ShaderCommand c in _Graph.Nodes)
				{
					if(!c.HasAttribute("vertexstreams"))
						continue;

					string[] streamarray=c.GetAttribute("vertexstreams").Split(',');
					foreach(var stream in streamarray)
					{
						// Skip empty entries, caused by duplicate commas
						if(stream.Length==0)
							continue;

						// Add flags
						Mask|=(StreamBits_e)Enum.Parse(typeof(StreamBits_e), stream);
					}
				}
				// _CurrentShaderResource must be set when such a node is created. Unlike the
				// removal path, there is no null check here.
				this._CurrentShaderResource.StreamMask=Mask;
				this._CurrentShaderResource.TrackingMask=TrackingBits_e.TB_MASK_ENABLE;
			}

			// Apply the current view scale but keep the location of the new node
			Point newLoc = newNodeControl.Location;
			EditorPlugin.Instance.GraphEditor.ViewControl.ApplyCurrentScale(newNodeControl);
			newNodeControl.Location = newLoc;

			// We just instantiated a new node, so we are dirty now
			Dirty=true;
		}

		/// <summary>
		/// Called from the view if a node is removed
		/// </summary>
		/// <param name="node"></param>
		/// <param name="nodeControl"></param>
		public override void OnNodeRemoval(Node node, NodeControl nodeControl)
		{
			// Touch the node -> remove registered preview
			node.Touch();

			var cmd=(node as ShaderCommand);

			// Remove preview
			_ShaderPreviewRenderer.RemovePreview(cmd);

			// Unregister
			nodeControl.DuplicateRequest -= NodeControl_DuplicateRequest;
			nodeControl.HelpRequest -= HelpRequest;
			nodeControl.BlockLivePreview -= Controller_BlockLivePreview;
			nodeControl.ContinueLivePreview -= Controller_ContinueLivePreview;

			// Remove edit properties
			this._EditableProperties.Remove(node);

			// Recalc vertex streams/tracking mask
			if(cmd.HasAttribute("vertexstreams"))
			{
				// On removal the mask starts at STATIC_BITS, as on creation, and adds the nodes'
				// attributes.
				StreamBits_e Mask=StreamBits_e.STATIC_BITS;

				foreach(ShaderCommand c in _Graph.Nodes)
				{
					if(!c.HasAttribute("vertexstreams"))
						continue;

					string[] streamarray=c.GetAttribute("vertexstreams").Split(',');
					foreach(var stream in streamarray)
					{
						// Skip empty entries, caused by duplicate commas
						if(stream.Length==0)
							continue;

						// Add flags
						Mask|=(StreamBits_e)Enum.Parse(typeof(StreamBits_e), stream);
					}
				}
				if (_CurrentShaderResource!=null)
					this._CurrentShaderResource.StreamMask=Mask;
			}

			// Block automatic feedback which is caused by removing self-connections
			if(_AutomaticRecompileEnabled)
			{
				_CompileForPreviewOnly=true;
				ForceShaderRegeneration();
				_CompileForPreviewOnly=false;
			}

			// We just removed a node, so we are dirty now
			Dirty=true;
		}

		/// <summary>
		/// Saves the shader to file
		/// </summary>
		public void Save(bool surpressErrorMsgBox)
		{
			// Without a loaded library and effect, nothing is saved.
			if (_CurrentShaderLibrary==null || _CurrentShaderEffect==null)
				return;

			// Save to shader file
			this.SaveToFile(GetShaderSavePath(), surpressErrorMsgBox);
		}

		/// <summary>
		/// Gets the path to the currenlty edited .vsx shader
		/// </summary>
		public string GetShaderSavePath()
		{
			if (_CurrentShaderLibrary==null || _CurrentShaderEffect==null)
			{
				// "" is returned when no library or effect is loaded.
				return "";
			} 
			
			string shaderPath;
			// Without a full path, the folder of the project-relative library file name is turned
			// into an absolute path.
			if (string.IsNullOrEmpty(this._CurrentShaderLibrary.FullPath)) {
				string dir = Path.GetDirectoryName(_CurrentShaderLibrary.Filename);
				shaderPath = EditorManager.Project.MakeAbsolute(dir);
			} else {
				shaderPath = Path.GetDirectoryName(this._CurrentShaderLibrary.FullPath);
			}
			return Path.Combine(shaderPath, _CurrentShaderEffect.Name + ".vsx");
		}

		/// <summary>
		/// Closes the current model
		/// </summary>
		public void Close()
		{
			// Lock all updates
			this._BlockUpdate=true;

			// Clear current data
			base.New();

			// Restore the last material backup
			RestoreMaterialBackups();

			// Clear references
			this._CurrentShaderLibrary=null;
			this._CurrentShaderEffect=null;
			this._CurrentShaderResource=null;
			this._CurrentSelectedCommand=null;
			this.Dirty=false;

			// Clear performance metrics
			_ShaderPerformanceMetrics="";

			// Reallow updates
			this._BlockUpdate=false;
		}

		/// <summary>
		/// Gets properties collection for a command
		/// </summary>
		/// <param name="Command">The shader command</param>
		/// <returns></returns>
		public DynamicPropertyCollection GetPropertiesForCommand(ShaderCommand Command)
		{
			if (_EditableProperties.ContainsKey(Command))
				return _EditableProperties[Command];
			return null;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns the currently selected shader library
		/// </summary>
		public ShaderEffectLib ShaderLibrary
		{
			get 
			{
				return _CurrentShaderLibrary;
			}
            set 
			{
				_CurrentShaderLibrary=value;

				if (ShaderObjectChanged!=null)
					ShaderObjectChanged(new ShaderObjectChangedEventArgs(value,null,null));
			}
		}

		/// <summary>
		/// Returns the currently selected effect
		/// </summary>
		public ShaderEffect ShaderEffect
		{
			get 
			{
				return _CurrentShaderEffect;
			}
            set 
			{
				_CurrentShaderEffect=value;

				if (ShaderObjectChanged!=null)
					ShaderObjectChanged(new ShaderObjectChangedEventArgs(null,value,null));
			}
		}

		/// <summary>
		/// Gets/sets the current shader resource
		/// </summary>
		public ShaderResource ShaderResource
		{
			get 
			{
				return _CurrentShaderResource;
			}
            set 
			{
				_CurrentShaderResource=value;

				if (ShaderObjectChanged!=null)
					ShaderObjectChanged(new ShaderObjectChangedEventArgs(null,null,value));
			}
		}

		/// <summary>
		/// Sets the currently selected command
		/// </summary>
		public ShaderCommand CurrentSelectedCommand
		{
			get 
			{
				return _CurrentSelectedCommand;
			}
            set 
			{
				_CurrentSelectedCommand=value;
				if (_CurrentSelectedCommand==null)
					DeactivateAllNodesInView();
			}
		}

		/// <summary>
		/// Gets/sets the dirty flag to indicate unsaved changes
		/// </summary>
		public bool Dirty
		{
			get 
			{
				return _Dirty;
			}
            set 
			{
				_Dirty=value;

				if (DirtyFlagChanged!=null)
					DirtyFlagChanged(_Dirty);
			}
		}

		/// <summary>
		/// Returns the controller instance of the shader preview renderer
		/// </summary>
		public ShaderPreviewRendererBase ShaderPreviewRenderer
		{
			get 
			{
				return _ShaderPreviewRenderer;
			}
		}

		/// <summary>
		/// Gets info about the status of the preview update timer
		/// </summary>
		public bool PreviewTimerEnabled
		{
			get 
			{
				return this._PreviewUpdateTimer.Enabled;
			}
		}

		/// <summary>
		/// Returns the log list
		/// </summary>
		public List< KeyValuePair<ShaderErrorType,string> > ShaderGenerationErrors
		{
			get 
			{
				return _ShaderGenerationErrors;
			}
		}

		/// <summary>
		/// Returns the current editable shader properties
		/// </summary>
		public VSEShaderProperties VSEShaderProperties
		{
			get 
			{
				return _VSEShaderProperties;
			}
		}

		/// <summary>
		/// Returns the most important error type
		/// </summary>
		public ShaderErrorType WorstError
		{
			get 
			{
				// SHADER_ERROR stops the scan at once. A warning only raises the result, so the
				// order is error > warning > message.
				var type=ShaderErrorType.SHADER_MESSAGE;
				foreach(var log in _ShaderGenerationErrors)
				{
					if(log.Key==ShaderErrorType.SHADER_ERROR)
					{
						type=ShaderErrorType.SHADER_ERROR;
						break;
					}
					else if(log.Key==ShaderErrorType.SHADER_WARNING)
					{
						type=ShaderErrorType.SHADER_WARNING;
					}
				}

				return type;
			}
		}

		/// <summary>
		/// Get / Set automatic recompiliation flag.
		/// </summary>
		public bool AutomaticRecompileEnabled
		{
			get
			{
				return _AutomaticRecompileEnabled;
			}
			set
			{
				_AutomaticRecompileEnabled=value;
			}
		}
		#endregion

		#region Log messages

		/// <summary>
		/// Called by QLM compiler if something was logged
		/// </summary>
		/// <param name="MsgType"></param>
		/// <param name="sText"></param>
		/// <param name="iIndentation"></param>
		/// <param name="sTag"></param>
		public void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag)
		{
			// Message types below zero are ignored
			if (MsgType < 0)
				return;

			var Count=_ShaderGenerationErrors.Count;

			switch (MsgType) 
			{
				
				case LogMsgType.Error:
				case LogMsgType.FatalError:
					_ShaderGenerationErrors.Add(new KeyValuePair<ShaderErrorType, string>(ShaderErrorType.SHADER_ERROR, sText));
					 
					// Call callback
					if(ShaderCompileStateChanged!=null)
						ShaderCompileStateChanged(); 
					return;

				case LogMsgType.Warning:
				case LogMsgType.SeriousWarning:
					_ShaderGenerationErrors.Add(new KeyValuePair<ShaderErrorType, string>(ShaderErrorType.SHADER_WARNING, sText));
					 
					// Call callback
					if(ShaderCompileStateChanged!=null)
						ShaderCompileStateChanged();
					return;
			}

			// Classify log messages which belong to compiler errors
			if (sText.Contains("error") && !sText.Contains("See log(s) above"))
				_ShaderGenerationErrors.Add(new KeyValuePair<ShaderErrorType, string>(ShaderErrorType.SHADER_ERROR, sText));

			// Classify unknown warnings as well
			if (sText.Contains("Ignore Platform") || (sText.Contains("vPlatformHandler DLL") && sText.Contains("unavailable")))
				_ShaderGenerationErrors.Add(new KeyValuePair<ShaderErrorType, string>(ShaderErrorType.SHADER_WARNING, sText));

			// Call callback
			if (Count != _ShaderGenerationErrors.Count && ShaderCompileStateChanged != null)
				ShaderCompileStateChanged();
		}
		
		#endregion

		#region Custom data types
		/// <summary>
		/// This holds a material's shader config, lighting method and three texture names, so that
		/// Restore can put them back and refresh the core material.
		/// </summary>
		class PreviousMaterialBackup
		{
			Material Material;
			string BaseTexture;
			string SpecularMap;
			string NormalMap;
			ShaderEffectConfig Config;
			LightingMethod_e LightingMethod;

			/// <summary>
			/// Only references and strings are captured. The config object itself is the one the
			/// material held.
			/// </summary>
			public PreviousMaterialBackup(Material Original)
			{
				Config=Original.Shader;
				LightingMethod=Original.LightingMethod;
				BaseTexture=Original.BaseTexture;
				SpecularMap=Original.SpecularMapTexture;
				NormalMap=Original.NormalmapTexture;
				Material = Original;
			}

			public void Restore()
			{
				Material.Shader=Config;
				Material.LightingMethod=LightingMethod;
				Material.BaseTexture=BaseTexture;
				Material.SpecularMapTexture=SpecularMap;
				Material.NormalmapTexture=NormalMap;
				Material.UpdateCoreMaterial(true);
			}

			public bool IsBackupMaterial(Material Original)
			{
				return (Material==Original);
			}
		}
		#endregion
	}
}
