// Stand-in for the editor framework: the property grid's file name editor (a file dialog) and the attributes that configure it.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace CSharpFramework.PropertyEditors
{
  /// <summary>The file extensions (".srt") the file dialog of a file name property offers.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class FileDialogFilterAttribute : Attribute
  {
    public FileDialogFilterAttribute(string[] extensions)
    {
      Extensions = extensions;
    }

    public string[] Extensions { get; private set; }
  }

  /// <summary>Where the thumbnail of a file lies ("{0}_data\Thumbnail.bmp", {0} is the file name).</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class ThumbnailFormatAttribute : Attribute
  {
    public ThumbnailFormatAttribute(string[] formats)
    {
      Formats = formats;
    }

    public string[] Formats { get; private set; }
  }

  /// <summary>Picks a file for a string property; the value is made relative to the project.</summary>
  public class FilenameEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        dlg.InitialDirectory = EditorManager.Project.ProjectDir;
        string[] extensions = GetExtensions(context);
        if (extensions != null)
          dlg.Filter = string.Join("|", extensions.Select(ext => ext + "|*" + ext)) + "|All files|*.*";
        if (dlg.ShowDialog() != DialogResult.OK)
          return value;
        return EditorManager.Project.MakeRelative(dlg.FileName);
      }
    }

    protected virtual string[] GetExtensions(ITypeDescriptorContext context)
    {
      FileDialogFilterAttribute filter = context?.PropertyDescriptor?.Attributes[typeof(FileDialogFilterAttribute)] as FileDialogFilterAttribute;
      return filter?.Extensions;
    }
  }
}
