using System.Windows.Forms;

using CSharpFramework.Docking;
using ShaderEditorBase.Shader;

namespace ShaderEditorBase.Controls
{
	/// <summary>
	/// Dockable panel with the properties of the edited shader: the selected object (shader
	/// resource or node) on the first tab, the resource's blending on the second, and the
	/// editor's own shader settings on the third.
	/// </summary>
	public class ShaderProperties : DockableForm
	{
		private TabControl _TabControl;
		private TabPage _TabPage_Properties;
		private TabPage _TabPage_Blending;
		private TabPage _TabPage_VSE;
		private ShaderPropertyGrid _PropertyGrid;
		private PropertyGrid _BlendingGrid;
		private PropertyGrid _VSEGrid;

		public ShaderProperties(DockingContainer container)
			: base(container)
		{
			this.Text = "Shader Properties";
			this.TabText = "Shader Properties";

			_PropertyGrid = new ShaderPropertyGrid();
			_BlendingGrid = new PropertyGrid();
			_VSEGrid = new PropertyGrid();
			_TabPage_Properties = CreateTabPage("Properties", _PropertyGrid);
			_TabPage_Blending = CreateTabPage("Blending", _BlendingGrid);
			_TabPage_VSE = CreateTabPage("Shader Editor", _VSEGrid);

			_TabControl = new TabControl();
			_TabControl.Dock = DockStyle.Fill;
			_TabControl.TabPages.Add(_TabPage_Properties);
			_TabControl.TabPages.Add(_TabPage_Blending);
			_TabControl.TabPages.Add(_TabPage_VSE);
			this.Controls.Add(_TabControl);

			// Blending is a part of the shader resource: its edits are reported as edits of the
			// main grid, which the editor listens to.
			_BlendingGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(BlendingGrid_PropertyValueChanged);
		}

		private static TabPage CreateTabPage(string text, PropertyGrid grid)
		{
			TabPage page = new TabPage(text);
			grid.Dock = DockStyle.Fill;
			page.Controls.Add(grid);
			return page;
		}

		private void BlendingGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			_PropertyGrid.RaisePropertyValueChanged(e);
		}

		#region Properties

		/// <summary>
		/// The grid of the selected object.
		/// </summary>
		public PropertyGrid PropertyGrid
		{
			get { return _PropertyGrid; }
		}

		/// <summary>
		/// The object shown on the first tab; a shader resource's blend state is shown on the
		/// blending tab.
		/// </summary>
		public object SelectedObject
		{
			get { return _PropertyGrid.SelectedObject; }
			set
			{
				_PropertyGrid.SelectedObject = value;
				ShaderResource resource = value as ShaderResource;
				_BlendingGrid.SelectedObject = resource != null ? resource.BlendState : null;
			}
		}

		/// <summary>
		/// The object shown on the shader editor's tab.
		/// </summary>
		public object VSETabObject
		{
			get { return _VSEGrid.SelectedObject; }
			set { _VSEGrid.SelectedObject = value; }
		}

		public TabPage TabPage_Blending
		{
			get { return _TabPage_Blending; }
		}

		#endregion

		/// <summary>
		/// Property grid whose value-changed event can also report edits made in another grid.
		/// </summary>
		private class ShaderPropertyGrid : PropertyGrid
		{
			public void RaisePropertyValueChanged(PropertyValueChangedEventArgs e)
			{
				OnPropertyValueChanged(e);
			}
		}
	}
}
