/*
 * Registers the tree group tools with the editor. On init it names the native engine plugin,
 * starts the managed module, then adds one group shape creator to the editor's creator list. On
 * deinit it removes those same creator objects before shutting the managed module down.
 */
using System.Resources;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin
{
	public class EditorPlugin : IEditorPluginModule
	{
		private IShapeCreatorPlugin[] creators;
		/// <summary>
		/// Static, so the native plugin names set in InitPluginModule are seen through this one
		/// shared object rather than per module instance.
		/// </summary>
		public static EditorPluginInfo EDITOR_PLUGIN_INFO = new EditorPluginInfo();

		public EditorPlugin()
		{
			_version = 0;
			_name = "Speedtree5EditorPlugin";
		}

		public override bool InitPluginModule()
		{
			EDITOR_PLUGIN_INFO.NativePluginNames = new string[1]
			{
				"Speedtree5EnginePlugin"
			};
			// The managed module is initialised before the creator registers, and
			// DeInitPluginModule shuts it down after the creators are removed, in reverse order.
			Speedtree5Managed.ManagedModule.InitManagedModule();

			this.creators = new IShapeCreatorPlugin[1]
			{
				new SpeedTree5GroupCreator()
			};
			foreach (IShapeCreatorPlugin plugin in this.creators)
			{
				EditorManager.ShapeCreatorPlugins.Add(plugin);
			}
			return true;
		}

		public override bool DeInitPluginModule()
		{
			foreach (IShapeCreatorPlugin plugin in this.creators)
			{
				EditorManager.ShapeCreatorPlugins.Remove(plugin);
			}
			Speedtree5Managed.ManagedModule.DeInitManagedModule();
			return true;
		}
	}
}
