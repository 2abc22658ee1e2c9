using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Dialogs;

namespace ShaderEditorPlugin.Dialogs
{
    /// <summary>
    /// Asks for the new name of a shader and, unless it renames, the shader library to save it to.
    /// DialogResult is OK only after the name was accepted.
    /// </summary>
    public class ShaderSaveAsDlg : Form
    {
        private TextBox textBoxShaderName;
        private TextBox textBoxShaderLib;
        private Button buttonShaderLib;
        private Button buttonOk;
        private Button buttonCancel;
        private List<string> _ForbiddenShaderNames = new List<string>();
        private string _CurrentShaderLibAbsPath = "";
        private string _OverwriteCheckDirectory = "";
        private bool _IsRenameDialog;
        private OpenFileDlg _ShaderLibSelesctionDialog;

        public ShaderSaveAsDlg()
        {
            Text = "Save shader as";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(400, 100);
            textBoxShaderName = new TextBox() { Location = new System.Drawing.Point(8, 8), Width = 384 };
            textBoxShaderLib = new TextBox() { Location = new System.Drawing.Point(8, 36), Width = 300, ReadOnly = true };
            buttonShaderLib = new Button() { Location = new System.Drawing.Point(312, 34), Width = 80, Text = "Library..." };
            buttonOk = new Button() { Location = new System.Drawing.Point(232, 68), Width = 76, Text = "OK" };
            buttonCancel = new Button() { Location = new System.Drawing.Point(316, 68), Width = 76, Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonShaderLib.Click += new EventHandler(buttonShaderLib_Click);
            buttonOk.Click += new EventHandler(buttonOk_Click);
            Controls.AddRange(new Control[] { textBoxShaderName, textBoxShaderLib, buttonShaderLib, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Gets or sets the new shader name (without extension)
        /// </summary>
        public string ShaderName
        {
            get { return textBoxShaderName.Text; }
            set { textBoxShaderName.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether the dialog renames the shader inside its library, so no library is chosen
        /// </summary>
        public bool IsRenameDialog
        {
            get { return _IsRenameDialog; }
            set
            {
                _IsRenameDialog = value;
                Text = value ? "Rename shader" : "Save shader as";
                textBoxShaderLib.Visible = !value;
                buttonShaderLib.Visible = !value;
            }
        }

        /// <summary>
        /// Gets the names the shader may not get, those of the shaders already in its library
        /// </summary>
        public List<string> ForbiddenShaderNames
        {
            get { return _ForbiddenShaderNames; }
        }

        /// <summary>
        /// Gets or sets the absolute path of the current shader library
        /// </summary>
        public string CurrentShaderLibAbsPath
        {
            get { return _CurrentShaderLibAbsPath; }
            set
            {
                _CurrentShaderLibAbsPath = value;
                textBoxShaderLib.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the directory searched for a .vsx of the same name before asking to overwrite
        /// </summary>
        public string OverwriteCheckDirectory
        {
            get { return _OverwriteCheckDirectory; }
            set { _OverwriteCheckDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the dialog that selects another shader library; after OK its FileName holds the
        /// chosen library, the current one if no other was chosen
        /// </summary>
        public OpenFileDlg ShaderLibSelesctionDialog
        {
            get { return _ShaderLibSelesctionDialog; }
            set { _ShaderLibSelesctionDialog = value; }
        }

        private void buttonShaderLib_Click(object sender, EventArgs e)
        {
            if (_ShaderLibSelesctionDialog != null && _ShaderLibSelesctionDialog.ShowDialog() == DialogResult.OK)
                textBoxShaderLib.Text = _ShaderLibSelesctionDialog.FileName;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (ValidateName(ShaderName, textBoxShaderLib.Text))
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks the name: not empty, a valid file name, not a name of the current library's shaders, and,
        /// if a .vsx of that name exists, the user agrees to overwrite it. Stores the chosen library.
        /// </summary>
        private bool ValidateName(string Name, string ShaderLibAbsPath)
        {
            Name = Name.EndsWith(".vsx", StringComparison.OrdinalIgnoreCase) ? Name.Substring(0, Name.Length - 4) : Name;
            if (Name.Length == 0 || Name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                EditorManager.ShowMessageBox("Please specify a valid name for the shader!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            bool sameLibrary = string.IsNullOrEmpty(ShaderLibAbsPath) || string.Equals(Path.GetFullPath(ShaderLibAbsPath), Path.GetFullPath(_CurrentShaderLibAbsPath), StringComparison.OrdinalIgnoreCase);
            if (sameLibrary && _ForbiddenShaderNames.Contains(Name))
            {
                EditorManager.ShowMessageBox("A shader with that name does already exist in the shader library!\nPlease select another one.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            string directory = sameLibrary ? _OverwriteCheckDirectory : Path.GetDirectoryName(ShaderLibAbsPath);
            if (File.Exists(Path.Combine(directory ?? "", Name + ".vsx")) &&
                EditorManager.ShowMessageBox("A shader with that name does already exist in the shader library directory!\nDo you really want to overwrite it?", "Shader Overwrite Check", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                return false;
            ShaderName = Name;
            if (_ShaderLibSelesctionDialog != null)
                _ShaderLibSelesctionDialog.FileName = string.IsNullOrEmpty(ShaderLibAbsPath) ? _CurrentShaderLibAbsPath : ShaderLibAbsPath;
            return true;
        }
    }
}
