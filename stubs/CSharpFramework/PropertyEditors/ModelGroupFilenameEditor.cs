// Stand-in for the editor framework: the property grid's editor of a model group file name and the attribute that names the models' type.
using System;
using System.ComponentModel;

namespace CSharpFramework.PropertyEditors
{
  /// <summary>The model file type (".srt") a model group property holds, and where the models' thumbnails lie.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class ModelGroupFileTypeAttribute : Attribute
  {
    public ModelGroupFileTypeAttribute(string modelExtension, string[] thumbnailFormats)
    {
      ModelExtension = modelExtension;
      ThumbnailFormats = thumbnailFormats;
    }

    public string ModelExtension { get; private set; }

    public string[] ThumbnailFormats { get; private set; }
  }

  /// <summary>Picks a .modelgroup file.</summary>
  public class ModelGroupFilenameEditor : FilenameEditor
  {
    protected override string[] GetExtensions(ITypeDescriptorContext context)
    {
      return new string[] { ".modelgroup" };
    }
  }
}
