/*
 * A modal dialog that collects a name for a new shader and, optionally, a template file. The
 * constructor records the library's effect names and a directory, which is the library file's
 * folder or else the project folder. The caller sets AbsTemplateDir (and usually
 * OverwriteCheckDirectory) before ShowDialog, because ShowDialog scans the template folder for
 * .vsx files with .png thumbnails and lists existing names on a second tab. Picking a template
 * rewrites the typed name so that it ends with that template's group tag. OK checks the name, and
 * only then does the caller read ShaderName and SelectedTemplate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CSharpFramework;
using System.IO;
using CSharpFramework.Helper;
using System.Diagnostics;
using System.Drawing;
using ShaderEditorBase.Shader;
using CSharpFramework.Controls;


namespace VisualShaderEditor.View
{
    /// <summary>
    /// Dialog that asks for a new shader name and an optional template; DialogResult is OK only
    /// after buttonOk_Click accepts the name.
    /// </summary>
    public class ShaderCreation : Form
    {

        #region internal members

        /// <summary>
        /// Must stay identical to the designer's initial Text, because the prompt is recognised
        /// only by exact string comparison in buttonOk_Click and textBoxShaderName_LostFocus.
        /// </summary>
        private const string USER_PROMP_FOR_SHADER_NAME = "Give your new shader a name...";
        /// <summary>
        /// Ends in a newline because the AbsTemplateDir setter appends the template path directly
        /// after it.
        /// </summary>
        private const string DESCRIPTION_DIALOG = "Please specify the name of your shader and optionally choose a template. Template folder:\n";
        private const string DESCRIPTION_VSX_IN_SAME_DIRECTORY = "If you have other shader libs or vsx files in the same directory you won't be able to use these names for your new shader.";
        private const string DESCRIPTION_VSX_IN_SAME_SHADERLIB = "All shaders within a shader lib need distinct names.";

        private string _ShaderLibAbsDir;     // absolute directory of the shader library (falls back to the project directory)
        /// <summary>
        /// Stays null until AbsTemplateDir is set; while it is null, no templates are listed and
        /// the "Open Template Directory" menu item does nothing.
        /// </summary>
        private string _AbsTemplateDir;
        private ShaderEffectLib _ShaderLib;
        /// <summary>
        /// Names of effects already in the library; a new name must not match any of them exactly,
        /// so names differing only in case are allowed.
        /// </summary>
        private List<string> _ForbiddenShaderNames;

        #endregion
        private System.Windows.Forms.Button buttonOk;
        private DialogCaptionBar dialogCaptionBar;
        private System.Windows.Forms.TextBox textBoxShaderName;
        private System.Windows.Forms.ListView listViewTemplates;
        private System.Windows.Forms.ImageList templateImageList;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageTemplates;
        private System.Windows.Forms.TabPage tabPageShaderLib;
        private System.Windows.Forms.ListView listViewShaderLibrary;
        private System.Windows.Forms.ImageList shaderLibImageList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Filled by prepareShaderLibList with .vsx files in the library folder whose names are not
        /// library effects; buttonOk_Click reads neither this list nor listViewShaderLibrary.
        /// </summary>
        private System.Windows.Forms.ListView listViewUsedShaderNames;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShaderDirectory;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTemplateDirectory;
        private String _OverwriteCheckDirectory;

        // absolute path to the template directory
        public string AbsTemplateDir
        {
            get { return _AbsTemplateDir; }
            set 
            { 
                // GetFullPath turns a relative value into an absolute path against the current
                // working directory, so the caption and the later directory scan see the same
                // path.
                _AbsTemplateDir = Path.GetFullPath(value);

                // Keeps the caption short: a path longer than 85 characters is shown as "..." plus
                // its last 82 characters, e.g. a 100-character path loses its first 18.
                if ( _AbsTemplateDir.Length > 85)
                    dialogCaptionBar.Description = DESCRIPTION_DIALOG + "..." + _AbsTemplateDir.Substring(_AbsTemplateDir.Length - 82, 82);
                else
                    dialogCaptionBar.Description = DESCRIPTION_DIALOG + _AbsTemplateDir;
            }
        }

        public string ShaderName
        {
            // After OK this holds the bare name without ".vsx"; after Cancel it may still hold the
            // prompt or a suggestion.
            get { return textBoxShaderName.Text; }
        }

        public string SelectedTemplate
        {
            get 
            {
                // Tag holds the full path of the template file, set in prepareTemplateList; null
                // when nothing is selected.
                return listViewTemplates.SelectedItems.Count > 0 ? (string) listViewTemplates.SelectedItems[0].Tag : null;
            }
        }

        /// <summary>
        /// Directory searched for an existing .vsx of the chosen name before asking to overwrite;
        /// it starts as "", so the check then looks in the current working directory.
        /// </summary>
        public string OverwriteCheckDirectory
        {
            get => _OverwriteCheckDirectory;
            set => _OverwriteCheckDirectory = value;
        }
//////////////////////////////////////////////////////////////////////////

        public ShaderCreation(ShaderEffectLib shaderLib)
        {
            // Creates the controls; the AbsTemplateDir setter writes to dialogCaptionBar, so that
            // property can only be set after this call.
            InitializeComponent();

            _ShaderLib = shaderLib;
            // An unsaved library has no FullPath, so the project directory is used instead.
            _ShaderLibAbsDir = Path.GetDirectoryName(shaderLib.FullPath != null && shaderLib.FullPath != "" ? shaderLib.FullPath : EditorManager.Project.ProjectDir);
            // The names are copied once here and reused by every ShowDialog and OK check; effects
            // added to the library later are not included.
            _ForbiddenShaderNames = new List<string>();
            foreach (ShaderEffect effect in shaderLib.Effects)
                _ForbiddenShaderNames.Add(effect.Name);


            OverwriteCheckDirectory = "";
        }

        /// <summary>
        /// Rebuilds both lists on every call so files added since the last show appear; the result
        /// starts as Cancel so closing the form without OK reports Cancel.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // Also removes the eleven placeholder items that the designer adds, so that only
            // scanned templates remain.
            listViewTemplates.Items.Clear();
            prepareTemplateList();
            prepareShaderLibList();

            // GetDirectoryName may return null, e.g. for a root path; in that case no name is
            // suggested and the prompt is shown instead. The suggestion's extension is the graph
            // editor's selected filter name, lowercased and followed by ".vsx".
            if (_ShaderLibAbsDir != null)
            {
                // suggest a file name
                textBoxShaderName.Text = FileHelper.CreateUniqueFilename(_ShaderLibAbsDir, "shader", EditorPlugin.Instance.GraphEditor.SelectedFilter.ToLower() + ".vsx", 2);
            }
            else
            {
                textBoxShaderName.Text = USER_PROMP_FOR_SHADER_NAME;
            }

            // Grey text marks the box as holding a suggestion; the first click or key press clears
            // it.
            textBoxShaderName.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            // Puts the caret at the start without selecting text, so the grey suggestion is not
            // highlighted.
            textBoxShaderName.Select(0, 0);
            textBoxShaderName.Focus();

            DialogResult = DialogResult.Cancel;
            // Blocks until buttonOk_Click sets DialogResult to OK or the user closes the form.
            return base.ShowDialog();
        }

        /// <summary>
        /// Prepare the shader library lists:
        /// </summary>
        private void prepareShaderLibList()
        {
            // ListView.Clear also removes columns; both name lists use View.List, which needs
            // none.
            listViewShaderLibrary.Clear();
            if (_ForbiddenShaderNames.Count == 0)
            {
                // The placeholder item has no image or tooltip, unlike the real names.
                listViewShaderLibrary.Items.Add("No shaders so far");
            }
            else
            {
                foreach (string shaderName in _ForbiddenShaderNames)
                {
                    // Image index 0 is the "vse" image from shaderLibImageList, and the ".vsx"
                    // suffix is added only for display.
                    ListViewItem item = listViewShaderLibrary.Items.Add(shaderName + ".vsx", 0);
                    item.ToolTipText = DESCRIPTION_VSX_IN_SAME_SHADERLIB;
                }
            }

            // The directory scan below needs a directory, so without one only the library list is
            // filled.
            if (_ShaderLibAbsDir == null)
                return;

            // show used names that are NOT forbidden...

            listViewUsedShaderNames.Clear();
            DirectoryInfo dir = new DirectoryInfo(_ShaderLibAbsDir);
            FileInfo[] fi = dir.GetFiles("*.vsx");
            // The last four characters (".vsx") are cut before the comparison, e.g. "Water.vsx"
            // becomes "Water". Because the comparison is case-sensitive, "water.vsx" still appears
            // here beside a library effect named "Water".
            foreach (FileInfo fiInstance in fi)
            {
                // don't add it if it's in the forbidden-list anyway
                if (!_ForbiddenShaderNames.Contains(fiInstance.Name.Substring(0, fiInstance.Name.Length - 4)))
                {
                    ListViewItem item = listViewUsedShaderNames.Items.Add(fiInstance.Name, 0);
                    item.ToolTipText = DESCRIPTION_VSX_IN_SAME_DIRECTORY;
                }
            }
            // no vsx-names in this dir
            if (listViewUsedShaderNames.Items.Count == 0)
            {
                // Shown whenever the folder has no .vsx files or all of them are already library
                // effects.
                listViewUsedShaderNames.Items.Add("No vsx files found");
            }
        }

        /// <summary>
        /// Prepare the template image list:
        /// </summary>
        private void prepareTemplateList()
        {

            // Without a template folder the list stays empty, but nothing else in the dialog
            // depends on templates.
            if (_AbsTemplateDir == null)
                return;

            DirectoryInfo dirTemplates = new DirectoryInfo(_AbsTemplateDir);
            if (dirTemplates.Exists)
            {
                FileInfo[] templates = dirTemplates.GetFiles("*.vsx");
                FileInfo[] images = dirTemplates.GetFiles("*.png");
                foreach (FileInfo template in templates)
                {
                    string templateName = FileHelper.RemoveExtension(template.Name, "vsx");
                    // The last dot-separated part names the group, e.g. "Water.deferred.vsx" goes
                    // to "deferred"; a name without a dot goes to "default".
                    string[] templateNameParts = templateName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    // Tag carries the full path that SelectedTemplate returns, while the display
                    // text drops only the .vsx extension.
                    ListViewItem item = new ListViewItem(templateName);
                    item.ToolTipText = template.Name;
                    item.Tag = template.FullName;
                    string templateTypeTag = templateNameParts.Length > 1 ? templateNameParts[templateNameParts.Length - 1].ToLower() : "default";
                    // Matching uses the group Name, and the designer names are lowercase, so a
                    // lowercased tag such as "forward" finds its group; a template named
                    // "X.default.vsx" also lands in the Default group.
                    for (int i = 0; i < listViewTemplates.Groups.Count; ++i)
                    {
                        if (listViewTemplates.Groups[i].Name == templateTypeTag)
                        {
                            item.Group = listViewTemplates.Groups[i];
                            break;
                        }
                    }
                    // An unknown tag gets a new group headed by the capitalised tag; its Tag stays lower
                    // case like the designer groups', so suggestNameForSelectedTemplate matches it.
                    if (item.Group == null)
                    {
                        string displayTag = StringHelper.StartWithCapitalLetter(templateTypeTag);
                        item.Group = listViewTemplates.Groups.Add(templateTypeTag, displayTag);
                        item.Group.Tag = templateTypeTag;
                    }
                    // "custom" is the fallback image from the designer stream; a .png beside the
                    // template with the same base name replaces it.
                    item.ImageKey = "custom";
                    //load image
                    if (templateImageList.Images.ContainsKey(templateName))
                    {
                        // Images are keyed by template name and persist across ShowDialog calls,
                        // so a thumbnail loaded once is reused rather than read again.
                        item.ImageKey = templateName;
                    }
                    else
                    {
                        string searchedImgName = Path.ChangeExtension(template.FullName, ".png");
                        if (File.Exists(searchedImgName))
                        {
                            // Image.FromFile keeps the .png open while the Image exists, and the
                            // image stays in templateImageList for the dialog's lifetime.
                            Image i = Image.FromFile(searchedImgName);
                            templateImageList.Images.Add(templateName, i);
                            item.ImageKey = templateName;
                        }
                    }
                    listViewTemplates.Items.Add(item);
                }
            }
            // Sorting is Ascending, so items are ordered by text. ShowGroups is false in the
            // designer, so groups are never drawn; they serve only as the tag lookup that
            // suggestNameForSelectedTemplate reads.
            listViewTemplates.Sort();
        }

        /// <summary>
        /// Checks run in a fixed order and each failure returns with the dialog still open: empty
        /// or prompt text, invalid characters, an exact library name, and then the overwrite
        /// question. For example, "Water.forward.vsx" is checked as "Water.forward".
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Accepts input with or without the .vsx extension.
            string shaderName = FileHelper.RemoveExtension(textBoxShaderName.Text, "vsx");
            textBoxShaderName.ForeColor = System.Drawing.SystemColors.WindowText;
            // The prompt text counts as no name even though it is not empty.
            if (shaderName.Length == 0 || textBoxShaderName.Text == USER_PROMP_FOR_SHADER_NAME)
            {
                MessageBox.Show("Please specify a name for the new shader!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Path separators are among these characters, so an accepted name cannot point into
            // another folder.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidChars)
            {
                // it's on the invalid character list!
                if (shaderName.IndexOf(invalidChar) != -1)
                {
                    MessageBox.Show("Please specify a name without invalid file name characters!\n(Offending character: " + invalidChar + ")", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Feature 611: Allow saving shaders that differ on case sensitivity:
            if (_ForbiddenShaderNames.Contains(shaderName))
            {
                MessageBox.Show("A shader with that name does already exist in the shader library!\nPlease select another one.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // Only here may the user go on; answering No keeps the dialog open.
            if (File.Exists(Path.Combine(OverwriteCheckDirectory, shaderName) + ".vsx"))
            {
                // Any answer other than No proceeds, so closing the message box continues as Yes
                // would.
                if (EditorManager.ShowMessageBox("A shader with that name does already exist in the shader library directory!\nDo you really want to overwrite it?", "Shader Overwrite Check", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                    return;
            }

            // The bare name is written back so ShaderName returns it without extension.
            textBoxShaderName.Text = shaderName;

            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void listViewTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselecting raises this event too; with no selection, SelectedItems[0] in
            // suggestNameForSelectedTemplate would throw, so the handler returns first.
            if (listViewTemplates.SelectedItems.Count == 0)
                return;

            // Errors while building the suggestion are ignored, leaving the typed name as it was.
            try
            {
                // If _ShaderLibAbsDir is null, the Path.Combine in the next check throws and the
                // catch below leaves the text unchanged.
                string suggestedName = suggestNameForSelectedTemplate(textBoxShaderName.Text);

                // suggest a new file name
                if (File.Exists(Path.Combine(_ShaderLibAbsDir, suggestedName)))
                {
                    // Splits at the first dot into base and extension for CreateUniqueFilename,
                    // e.g. "Water.forward.vsx" gives "Water" and "forward.vsx".
                    int idx = suggestedName.IndexOf('.');
                    // An index of 0 happens only when the base name is empty (suggestion ".vsx"),
                    // which then falls to the plain "vsx" case; "Water.vsx" gives idx 5, base
                    // "Water" and extension "vsx".
                    if (idx > 0)
                        textBoxShaderName.Text = FileHelper.CreateUniqueFilename(_ShaderLibAbsDir, suggestedName.Substring(0, idx), suggestedName.Substring(idx + 1), 2);
                    else
                        textBoxShaderName.Text = FileHelper.CreateUniqueFilename(_ShaderLibAbsDir, suggestedName, "vsx", 2);
                }
                else
                {
                    // The suggestion includes ".vsx", which buttonOk_Click removes again.
                    textBoxShaderName.Text = suggestedName;
                }
            }
            catch { };
        }

        /// <summary>
        /// Swaps a trailing renderer tag for the selected template's tag, e.g. "Water.deferred"
        /// with a forward template gives "Water.forward.vsx"; with no known tag the new one is
        /// appended.
        /// </summary>
        private string suggestNameForSelectedTemplate(string currentName)
        {
            // Reads the text box directly; currentName is not used.
            string basename = FileHelper.RemoveExtension(textBoxShaderName.Text, "vsx");
            // The result stays empty unless the last name part matches a group tag, in which case
            // it is built below.
            string resultName = "";
            // RemoveEmptyEntries drops empty segments, e.g. "Water..forward" splits into "Water"
            // and "forward", and the rebuilt name loses the double dot.
            string[] nameParts = basename.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // Only a name with at least one dot can end in a tag that is swapped out.
            if (nameParts.Length > 1)
            {

                // Lowercased because group Tags are lowercase, so "Water.Deferred" is also
                // recognised.
                string nameEnd = nameParts[nameParts.Length - 1].ToLower();
                for (int i = 0; i < listViewTemplates.Groups.Count; ++i)
                {
                    // The comparison uses group Tags, so the "default" group, whose Tag is "",
                    // never matches a name part and adds no suffix.
                    string templateTag = (listViewTemplates.Groups[i].Tag as string);
                    if (templateTag == nameEnd)
                    {
                        // Rebuilds every part except the last, e.g. "Lava.Hot.deferred" gives
                        // "Lava.Hot" before the new tag is added.
                        resultName = nameParts[0];
                        for (int j = 1; j < nameParts.Length - 1; ++j)
                        {
                            resultName += "." + nameParts[j];
                        }
                        // A template in the Default group has an empty Tag, so the old tag is
                        // simply dropped: "Water.deferred" becomes "Water.vsx".
                        if (listViewTemplates.SelectedItems[0].Group != null && listViewTemplates.SelectedItems[0].Group.Tag != null && !((string)listViewTemplates.SelectedItems[0].Group.Tag).Equals(""))
                            resultName += "." + ((string)listViewTemplates.SelectedItems[0].Group.Tag);
                        return resultName + ".vsx";
                    }
                }

            }
            // When no known tag ends the name, the new tag is appended: "Water" with a particle
            // template gives "Water.particle.vsx", and "Water.old" gives "Water.old.particle.vsx".
            if (nameParts.Length > 0 && listViewTemplates.SelectedItems[0].Group != null && listViewTemplates.SelectedItems[0].Group.Tag != null && !((string)listViewTemplates.SelectedItems[0].Group.Tag).Equals(""))
            {
                return basename + "." + ((string)listViewTemplates.SelectedItems[0].Group.Tag) + ".vsx";
            }
            // Reached for an empty name (giving ".vsx") or for a template with no tag.
            return basename + ".vsx";
        }

        /// <summary>
        /// Leaves the prompt grey so it still reads as a hint.
        /// </summary>
        private void textBoxShaderName_LostFocus(object sender, EventArgs e)
        {
            if (textBoxShaderName.Text != USER_PROMP_FOR_SHADER_NAME)
                textBoxShaderName.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        private void textBoxShaderName_Clicked(object sender, EventArgs e)
        {
            // Any colour other than WindowText means a suggestion or prompt is shown, so it is
            // cleared on first use.
            if (textBoxShaderName.ForeColor != System.Drawing.SystemColors.WindowText)
            {
                // The whole text is cleared, including a suggestion the user might have wanted to
                // keep.
                textBoxShaderName.Text = "";
                textBoxShaderName.ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }

        private void textBoxShaderName_Keypressed(object sender, KeyEventArgs e)
        {
            // KeyDown fires before the character is inserted, so the grey text is cleared first
            // and the typed key starts the new name.
            textBoxShaderName_Clicked(sender, e);
        }

        private void toolStripMenuItemShaderDirectory_Click(object sender, EventArgs e)
        {
            // No folder is known when GetDirectoryName returned null in the constructor.
            if (_ShaderLibAbsDir == null)
                return;
            // UseShellExecute with the "open" verb opens the folder in the system file browser.
            Process.Start(new ProcessStartInfo() { FileName = _ShaderLibAbsDir, UseShellExecute = true, Verb = "open" });
        }

        private void toolStripMenuItemTemplateDirectory_Click(object sender, EventArgs e)
        {
            if (_AbsTemplateDir == null)
                return;
            Process.Start(new ProcessStartInfo() { FileName = _AbsTemplateDir, UseShellExecute = true, Verb = "open" });
        }

        /// <summary>
        /// components owns the two image lists and the context menu, so disposing it releases their
        /// images, including any loaded template thumbnails.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;


        #region Designer generated Code

        /// <summary>
        /// The group Names and Tags set here are the values read by prepareTemplateList and
        /// suggestNameForSelectedTemplate; the Default group's Tag is "", which keeps its templates
        /// from adding a suffix.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Forward Renderer", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Deferred Renderer", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Particle Shader", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Default", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("10", 0);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("11", 0);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("2", 0);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("3", 0);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("4", 0);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("5", 0);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("6", 0);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("7", 0);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("8", 0);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("9", 0);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShaderCreation));
            this.buttonOk = new System.Windows.Forms.Button();
            this.textBoxShaderName = new System.Windows.Forms.TextBox();
            this.listViewTemplates = new System.Windows.Forms.ListView();
            this.templateImageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemShaderDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTemplateDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageTemplates = new System.Windows.Forms.TabPage();
            this.tabPageShaderLib = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.listViewUsedShaderNames = new System.Windows.Forms.ListView();
            this.shaderLibImageList = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.listViewShaderLibrary = new System.Windows.Forms.ListView();
            this.dialogCaptionBar = new CSharpFramework.Controls.DialogCaptionBar();
            this.tabControl.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.tabPageTemplates.SuspendLayout();
            this.tabPageShaderLib.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(391, 348);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(87, 26);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // textBoxShaderName
            // 
            this.textBoxShaderName.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.textBoxShaderName.Location = new System.Drawing.Point(11, 350);
            this.textBoxShaderName.Name = "textBoxShaderName";
            this.textBoxShaderName.Size = new System.Drawing.Size(371, 21);
            this.textBoxShaderName.TabIndex = 0;
            this.textBoxShaderName.Text = "Give your new shader a name...";
            this.textBoxShaderName.Click += new System.EventHandler(this.textBoxShaderName_Clicked);
            this.textBoxShaderName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxShaderName_Keypressed);
            this.textBoxShaderName.LostFocus += new System.EventHandler(this.textBoxShaderName_LostFocus);
            // 
            // listViewTemplates
            // 
            this.listViewTemplates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTemplates.Font = new System.Drawing.Font("Gulim", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            listViewGroup1.Header = "Forward Renderer";
            listViewGroup1.Name = "forward";
            listViewGroup1.Tag = "forward";
            listViewGroup2.Header = "Deferred Renderer";
            listViewGroup2.Name = "deferred";
            listViewGroup2.Tag = "deferred";
            listViewGroup3.Header = "Particle Shader";
            listViewGroup3.Name = "particle";
            listViewGroup3.Tag = "particle";
            listViewGroup4.Header = "Default";
            listViewGroup4.Name = "default";
            listViewGroup4.Tag = "";
            this.listViewTemplates.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3,
            listViewGroup4});
            this.listViewTemplates.HideSelection = false;
            this.listViewTemplates.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11});
            this.listViewTemplates.LargeImageList = this.templateImageList;
            this.listViewTemplates.Location = new System.Drawing.Point(3, 3);
            this.listViewTemplates.MultiSelect = false;
            this.listViewTemplates.Name = "listViewTemplates";
            this.listViewTemplates.ShowGroups = false;
            this.listViewTemplates.Size = new System.Drawing.Size(476, 261);
            this.listViewTemplates.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewTemplates.TabIndex = 4;
            this.listViewTemplates.TileSize = new System.Drawing.Size(128, 128);
            this.listViewTemplates.UseCompatibleStateImageBehavior = false;
            this.listViewTemplates.SelectedIndexChanged += new System.EventHandler(this.listViewTemplates_SelectedIndexChanged);
            // 
            // templateImageList
            // 
            this.templateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("templateImageList.ImageStream")));
            this.templateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.templateImageList.Images.SetKeyName(0, "custom");
            // 
            // tabControl
            // 
            this.tabControl.ContextMenuStrip = this.contextMenuStrip;
            this.tabControl.Controls.Add(this.tabPageTemplates);
            this.tabControl.Controls.Add(this.tabPageShaderLib);
            this.tabControl.Location = new System.Drawing.Point(0, 49);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(490, 293);
            this.tabControl.TabIndex = 9;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemShaderDirectory,
            this.toolStripMenuItemTemplateDirectory});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(214, 48);
            // 
            // toolStripMenuItemShaderDirectory
            // 
            this.toolStripMenuItemShaderDirectory.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemShaderDirectory.Image")));
            this.toolStripMenuItemShaderDirectory.Name = "toolStripMenuItemShaderDirectory";
            this.toolStripMenuItemShaderDirectory.Size = new System.Drawing.Size(213, 22);
            this.toolStripMenuItemShaderDirectory.Text = "Open ShaderLib Directory";
            this.toolStripMenuItemShaderDirectory.Click += new System.EventHandler(this.toolStripMenuItemShaderDirectory_Click);
            // 
            // toolStripMenuItemTemplateDirectory
            // 
            this.toolStripMenuItemTemplateDirectory.Name = "toolStripMenuItemTemplateDirectory";
            this.toolStripMenuItemTemplateDirectory.Size = new System.Drawing.Size(213, 22);
            this.toolStripMenuItemTemplateDirectory.Text = "Open Template Directory";
            this.toolStripMenuItemTemplateDirectory.Click += new System.EventHandler(this.toolStripMenuItemTemplateDirectory_Click);
            // 
            // tabPageTemplates
            // 
            this.tabPageTemplates.Controls.Add(this.listViewTemplates);
            this.tabPageTemplates.Location = new System.Drawing.Point(4, 22);
            this.tabPageTemplates.Name = "tabPageTemplates";
            this.tabPageTemplates.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTemplates.Size = new System.Drawing.Size(482, 267);
            this.tabPageTemplates.TabIndex = 0;
            this.tabPageTemplates.Text = "Available Templates";
            this.tabPageTemplates.ToolTipText = "Available shader templates";
            this.tabPageTemplates.UseVisualStyleBackColor = true;
            // 
            // tabPageShaderLib
            // 
            this.tabPageShaderLib.BackColor = System.Drawing.Color.Transparent;
            this.tabPageShaderLib.Controls.Add(this.label2);
            this.tabPageShaderLib.Controls.Add(this.listViewUsedShaderNames);
            this.tabPageShaderLib.Controls.Add(this.label1);
            this.tabPageShaderLib.Controls.Add(this.listViewShaderLibrary);
            this.tabPageShaderLib.Location = new System.Drawing.Point(4, 22);
            this.tabPageShaderLib.Name = "tabPageShaderLib";
            this.tabPageShaderLib.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageShaderLib.Size = new System.Drawing.Size(482, 267);
            this.tabPageShaderLib.TabIndex = 1;
            this.tabPageShaderLib.Text = "Shader Lib Info";
            this.tabPageShaderLib.ToolTipText = "Shaders already in the selected shader library";
            this.tabPageShaderLib.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.label2.Location = new System.Drawing.Point(5, 138);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(180, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Shaders in the same directory:";
            // 
            // listViewUsedShaderNames
            // 
            this.listViewUsedShaderNames.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewUsedShaderNames.Font = new System.Drawing.Font("Gulim", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listViewUsedShaderNames.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.listViewUsedShaderNames.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewUsedShaderNames.Location = new System.Drawing.Point(16, 156);
            this.listViewUsedShaderNames.MultiSelect = false;
            this.listViewUsedShaderNames.Name = "listViewUsedShaderNames";
            this.listViewUsedShaderNames.Size = new System.Drawing.Size(448, 110);
            this.listViewUsedShaderNames.SmallImageList = this.shaderLibImageList;
            this.listViewUsedShaderNames.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewUsedShaderNames.TabIndex = 2;
            this.listViewUsedShaderNames.UseCompatibleStateImageBehavior = false;
            this.listViewUsedShaderNames.View = System.Windows.Forms.View.List;
            // 
            // shaderLibImageList
            // 
            this.shaderLibImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("shaderLibImageList.ImageStream")));
            this.shaderLibImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.shaderLibImageList.Images.SetKeyName(0, "vse");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "Contained shaders:";
            // 
            // listViewShaderLibrary
            // 
            this.listViewShaderLibrary.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewShaderLibrary.Font = new System.Drawing.Font("Gulim", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listViewShaderLibrary.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.listViewShaderLibrary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewShaderLibrary.Location = new System.Drawing.Point(16, 22);
            this.listViewShaderLibrary.MultiSelect = false;
            this.listViewShaderLibrary.Name = "listViewShaderLibrary";
            this.listViewShaderLibrary.Size = new System.Drawing.Size(448, 110);
            this.listViewShaderLibrary.SmallImageList = this.shaderLibImageList;
            this.listViewShaderLibrary.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewShaderLibrary.TabIndex = 0;
            this.listViewShaderLibrary.UseCompatibleStateImageBehavior = false;
            this.listViewShaderLibrary.View = System.Windows.Forms.View.List;
            // 
            // dialogCaptionBar
            // 
            this.dialogCaptionBar.BackColor = System.Drawing.SystemColors.Window;
            this.dialogCaptionBar.Caption = "Create a shader";
            this.dialogCaptionBar.CompactView = false;
            this.dialogCaptionBar.Description = "Please specify the name of your shader and optionally choose a template.";
            this.dialogCaptionBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.dialogCaptionBar.HelpContext = "dialogs";
            this.dialogCaptionBar.HelpKey = "Create a Shader";
            this.dialogCaptionBar.HelpManual = "";
            this.dialogCaptionBar.Image = ((System.Drawing.Image)(resources.GetObject("dialogCaptionBar.Image")));
            this.dialogCaptionBar.Location = new System.Drawing.Point(0, 0);
            this.dialogCaptionBar.Name = "dialogCaptionBar";
            this.dialogCaptionBar.SetFontColor = System.Drawing.SystemColors.ControlText;
            this.dialogCaptionBar.ShowBorder = false;
            this.dialogCaptionBar.ShowBottomLine = true;
            this.dialogCaptionBar.ShowCaptionText = true;
            this.dialogCaptionBar.ShowImage = true;
            this.dialogCaptionBar.Size = new System.Drawing.Size(490, 50);
            this.dialogCaptionBar.TabIndex = 0;
            // 
            // ShaderCreation
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 380);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.textBoxShaderName);
            this.Controls.Add(this.dialogCaptionBar);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShaderCreation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create a shader";
            this.tabControl.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.tabPageTemplates.ResumeLayout(false);
            this.tabPageShaderLib.ResumeLayout(false);
            this.tabPageShaderLib.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
