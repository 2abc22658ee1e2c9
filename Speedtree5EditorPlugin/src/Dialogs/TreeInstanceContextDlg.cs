using System;
using System.Drawing;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Contexts;
using CSharpFramework.Shapes;
using Speedtree5EditorPlugin;
using Speedtree5Managed;

namespace VisionEditorPlugin.Dialogs
{
	/// <summary>
	/// Tool window of the current tree group: switches the view between adding trees and picking
	/// single trees, and applies the group operations to the picked trees.
	/// </summary>
	public class TreeInstanceContextDlg : Form
	{
		RadioButton _addButton;
		RadioButton _selectButton;

		public TreeInstanceContextDlg()
		{
			Text = "Speedtree instances";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			ClientSize = new Size(200, 230);

			_addButton = AddRadioButton("Add trees (modifier + click)", 8);
			_addButton.CheckedChanged += (sender, e) => { if (_addButton.Checked) SetSpeedtreeAddContext(); };
			_selectButton = AddRadioButton("Pick trees (modifier + click)", 32);
			_selectButton.CheckedChanged += (sender, e) => { if (_selectButton.Checked) SetSpeedtreeSelectContext(); };

			AddButton("Relax positions", 64, (group, sel) => group.RelaxPositions(sel));
			AddButton("Random scale +/-10%", 92, (group, sel) => group.ApplyRandomScale(sel, 10f));
			AddButton("Random seed", 120, (group, sel) => EditorManager.Actions.Add(new SpeedtreeRandomSeedAction(group, sel)));
			AddButton("Remove overlapping", 148, (group, sel) => group.RemoveOverlappingInstances(sel));
			AddButton("Split into new group", 176, (group, sel) =>
			{
				ShapeCollection instances = new ShapeCollection();
				instances.AddRange(sel);
				EditorManager.Actions.Add(new SpeedtreeGroupSplitAction(instances));
			});
		}

		RadioButton AddRadioButton(string text, int y)
		{
			RadioButton button = new RadioButton();
			button.Text = text;
			button.Location = new Point(8, y);
			button.AutoSize = true;
			Controls.Add(button);
			return button;
		}

		/// <summary>
		/// A button that applies the operation to the picked trees of the current group; nothing
		/// happens while no tree is picked.
		/// </summary>
		void AddButton(string text, int y, Action<SpeedTree5GroupShape, SpeedtreeInstance[]> operation)
		{
			Button button = new Button();
			button.Text = text;
			button.Bounds = new Rectangle(8, y, 164, 24);
			button.Click += (sender, e) =>
			{
				SpeedTree5GroupShape group = SpeedTree5GroupShape.CurrentSpeedtree;
				if (group != null && group.CurrentSelection != null)
				{
					operation(group, group.CurrentSelection);
				}
			};
			Controls.Add(button);
		}

		/// <summary>
		/// Modifier and click in the view adds a tree to the current group.
		/// </summary>
		public void SetSpeedtreeAddContext()
		{
			_addButton.Checked = true;
			if (!(CurrentContext is SpeedtreeAddContext))
			{
				CurrentContext = new SpeedtreeAddContext();
			}
		}

		/// <summary>
		/// Modifier and click in the view picks a tree of the current group (again: un-picks it).
		/// </summary>
		public void SetSpeedtreeSelectContext()
		{
			_selectButton.Checked = true;
			if (!(CurrentContext is SpeedtreeSelectContext))
			{
				CurrentContext = new SpeedtreeSelectContext();
			}
		}

		/// <summary>
		/// The mouse context of the active view.
		/// </summary>
		static IMouseContext CurrentContext
		{
			get { return EditorManager.ActiveView != null ? EditorManager.ActiveView.CurrentContext : null; }
			set
			{
				if (EditorManager.ActiveView != null)
				{
					EditorManager.ActiveView.CurrentContext = value;
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// without a current group the tree contexts have nothing to work on; shown again, the
			// checked mode is the active one
			if (!Visible && CurrentContext is SpeedtreeBaseContext)
			{
				CurrentContext = new CameraMoveContext();
			}
			else if (Visible && _addButton.Checked)
			{
				SetSpeedtreeAddContext();
			}
			else if (Visible && _selectButton.Checked)
			{
				SetSpeedtreeSelectContext();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// the dialog is kept for the next current group
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		/// <summary>
		/// The base context with picking switched on.
		/// </summary>
		class SpeedtreeSelectContext : SpeedtreeBaseContext
		{
			public SpeedtreeSelectContext()
			{
				_canPick = true;
			}
		}
	}
}
