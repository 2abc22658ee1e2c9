/*
 * Supplies the editor's "Tree Group" shape creator. The constructor registers the shape-tree icon.
 * CreateShapeInstance optionally asks the user for a model or group file, builds a
 * SpeedTree5GroupShape at the scene's spawn position, and routes the chosen file to the matching
 * property by its extension. While the test manager is running, no dialog is shown and the group
 * is created without a file.
 */
using System.Resources;
using CSharpFramework;
using CSharpFramework.Dialogs;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;
using Speedtree5Managed;


namespace Speedtree5EditorPlugin
{
	class SpeedTree5GroupCreator : IShapeCreatorPlugin
	{
		public SpeedTree5GroupCreator() {
			// The icon index comes from adding the billboard bitmap to the shape tree image list,
			// with magenta passed as the colour key.
			base.IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap(System.IO.Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\Billboards.bmp"), System.Drawing.Color.Magenta);
        }

		public override string GetPluginName() {
			return "Tree Group";
		}

		public override string GetPluginCategory() {
			return "SpeedTree5";
		}

		public override string GetPluginDescription() {
			return @"Adds a group for speedtree objects to the scene.
A group consists of one ore more tree model types.
A group corresponds to spatial tree groups in the engine so compact groups are more efficient for visibility.
";
		}

		public override ShapeBase CreateShapeInstance() {
			string filename = null;
			// Skipping the dialog keeps automated runs from waiting on user input.
			if (!TestManager.IsRunning) {
				OpenFileDlg dlg = new OpenFileDlg();
				dlg.InitialDirectory = EditorManager.Project.ProjectDir;
				dlg.Text = "Select a model file";
				dlg.Caption = "Select a speedtree model file (.srt) or a group file (.modelgroup)";
				dlg.Description = "The model/group file can be changed later in the group shape properties";
				dlg.Filter = new string[] {
					".srt",
					".modelgroup"
				};
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// The path is stored relative to the project directory.
					filename = EditorManager.Project.MakeRelative(dlg.FileName);
				}
				dlg.Dispose();
			}
			SpeedTree5GroupShape cat = new SpeedTree5GroupShape("Tree group");
			cat.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
			if (!string.IsNullOrEmpty(filename)) {
				// The extension compare is case-sensitive, so a name such as "tree.SRT" matches
				// neither branch and the group keeps no file.
				if (string.Compare(System.IO.Path.GetExtension(filename), ".srt") == 0) {
					cat.SingleModelFile = filename;
				}
				else if (string.Compare(System.IO.Path.GetExtension(filename), ".modelgroup") == 0) {
					cat.GroupFile = filename;
				}
			}
			return cat;
		}
	}
}
