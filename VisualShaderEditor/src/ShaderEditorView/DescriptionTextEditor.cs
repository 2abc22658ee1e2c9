/*
 * Edits a string in the property grid through a modal multi-line text box; the Modal edit style
 * makes the grid show a button that calls EditValue.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace VisualShaderEditor.ShaderEditorView
{
    /// <summary>
    /// Edits a text property of the property grid, such as a node's comment, in a multi-line text box.
    /// </summary>
    public class DescriptionTextEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (Form form = new Form())
            {
                // A null or non-string value starts as empty text; AcceptsReturn lets Enter insert
                // a line break rather than trigger a button.
                TextBox textBox = new TextBox() { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true, Text = value as string ?? "" };
                Button buttonOk = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Text = "Comment";
                form.StartPosition = FormStartPosition.CenterParent;
                form.Controls.Add(textBox);
                form.Controls.Add(buttonOk);
                // Only OK returns the edited text; closing the form any other way returns the
                // unchanged value, so the grid keeps the old one.
                return form.ShowDialog() == DialogResult.OK ? textBox.Text : value;
            }
        }
    }
}
