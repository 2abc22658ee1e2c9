// Stand-in for the editor framework: helpers for file names.
using System;
using System.IO;

namespace CSharpFramework.Helper
{
  public static class FileHelper
  {
    /// <summary>The name without the given extension ("a.vsx", "vsx" gives "a"); other names stay as they are.</summary>
    public static string RemoveExtension(string filename, string ext)
    {
      string suffix = "." + ext.TrimStart('.');
      return filename.EndsWith(suffix, StringComparison.OrdinalIgnoreCase) ? filename.Substring(0, filename.Length - suffix.Length) : filename;
    }

    /// <summary>The first name "base_01.ext", "base_02.ext", … (numbered with the given digits) that does not exist in the folder.</summary>
    public static string CreateUniqueFilename(string dir, string baseName, string ext, int digits)
    {
      ext = ext.TrimStart('.');
      for (int i = 1; ; i++)
      {
        string name = baseName + "_" + i.ToString().PadLeft(digits, '0') + "." + ext;
        if (!File.Exists(Path.Combine(dir, name)))
          return name;
      }
    }
  }

  public static class StringHelper
  {
    /// <summary>The text with its first letter upper case ("forward" gives "Forward").</summary>
    public static string StartWithCapitalLetter(string text)
    {
      return string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
    }
  }
}
