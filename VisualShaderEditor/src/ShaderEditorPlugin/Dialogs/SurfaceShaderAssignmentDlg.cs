using System;
using System.Collections;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.PickHandler;
using CSharpFramework.Scene;
using ShaderEditorManaged;

namespace ShaderEditorPlugin.Dialogs
{
    /// <summary>
    /// Assigns the edited shader to surfaces picked in the view. Picked materials become the editor's
    /// selected materials, which the shader editors apply their shader to; with highlighting on, the
    /// selected surfaces are highlighted in the view.
    /// </summary>
    public class SurfaceShaderAssignmentDlg : Form
    {
        private static SurfaceShaderAssignmentDlg _Me;
        private static bool _HighlightSelectedSurfaces;
        private CheckBox checkBoxHighlight;

        /// <summary>
        /// Raised when HighlightSelectedSurfaces changes
        /// </summary>
        public static event EventHandler HighlightSelectedSurfacesChanged;

        public SurfaceShaderAssignmentDlg()
        {
            Text = "Surface Shader Assignment";
            checkBoxHighlight = new CheckBox();
            checkBoxHighlight.Text = "Highlight selected surfaces";
            checkBoxHighlight.AutoSize = true;
            checkBoxHighlight.Checked = _HighlightSelectedSurfaces;
            checkBoxHighlight.CheckedChanged += new EventHandler(checkBoxHighlight_CheckedChanged);
            Controls.Add(checkBoxHighlight);
            HighlightSelectedSurfacesChanged += new EventHandler(SurfaceShaderAssignmentDlg_HighlightSelectedSurfacesChanged);
        }

        /// <summary>
        /// The one instance of the dialog
        /// </summary>
        public static SurfaceShaderAssignmentDlg Me
        {
            get
            {
                if (_Me == null)
                    _Me = new SurfaceShaderAssignmentDlg();
                return _Me;
            }
        }

        /// <summary>
        /// Gets or sets whether the selected surfaces are highlighted in the view
        /// </summary>
        public static bool HighlightSelectedSurfaces
        {
            get { return _HighlightSelectedSurfaces; }
            set
            {
                if (_HighlightSelectedSurfaces == value)
                    return;
                _HighlightSelectedSurfaces = value;
                ShaderLibManager.SetHighlightSelectedSurfaces(value);
                if (HighlightSelectedSurfacesChanged != null)
                    HighlightSelectedSurfacesChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns whether the selected surfaces are highlighted
        /// </summary>
        public bool GetHighlightSelected()
        {
            return _HighlightSelectedSurfaces;
        }

        /// <summary>
        /// Makes the material the selected one, or adds it to the selected materials
        /// </summary>
        public void AssignMaterial(Material PickedMaterial, bool AddToSelection)
        {
            if (PickedMaterial == null)
                return;
            ArrayList selection = new ArrayList();
            if (AddToSelection && EditorManager.SelectedMaterialList != null)
                selection.AddRange(EditorManager.SelectedMaterialList);
            if (!selection.Contains(PickedMaterial))
                selection.Add(PickedMaterial);
            EditorManager.SelectedMaterialList = selection;
        }

        private void checkBoxHighlight_CheckedChanged(object sender, EventArgs e)
        {
            HighlightSelectedSurfaces = checkBoxHighlight.Checked;
        }

        private void SurfaceShaderAssignmentDlg_HighlightSelectedSurfacesChanged(object sender, EventArgs e)
        {
            checkBoxHighlight.Checked = _HighlightSelectedSurfaces;
        }

        /// <summary>
        /// Pick handler of the view: the material of the surface under the mouse is handed to the dialog
        /// </summary>
        public class AssignShaderPickHandler : IPickHandler
        {
            private SurfaceShaderAssignmentDlg _Dialog;
            private bool _AddToSelection;

            public AssignShaderPickHandler(SurfaceShaderAssignmentDlg Dialog, bool AddToSelection)
            {
                _Dialog = Dialog;
                _AddToSelection = AddToSelection;
            }

            public override void OnPick(VisionViewBase View, int X, int Y)
            {
                _Dialog.AssignMaterial(View.EngineManager.PickMaterial(X, Y), _AddToSelection);
            }
        }
    }
}
