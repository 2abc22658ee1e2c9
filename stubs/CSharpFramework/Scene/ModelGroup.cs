// Stand-in for the editor framework: a model group file (.modelgroup): the models a group of objects picks from by a random seed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace CSharpFramework.Scene
{
  /// <summary>
  /// The models of a .modelgroup file, an XML file of the form
  /// &lt;ModelGroup&gt;&lt;Entry Filename="trees\oak.srt" ScaleVariation="0.1"/&gt;...&lt;/ModelGroup&gt;.
  /// File names are relative to the project.
  /// </summary>
  public class ModelGroup
  {
    public class GroupEntry
    {
      /// <param name="owner">The group of the entry; null for an entry of no group.</param>
      public GroupEntry(ModelGroup owner)
      {
        Owner = owner;
      }

      public ModelGroup Owner { get; private set; }

      /// <summary>The model file, relative to the project.</summary>
      public string Filename { get; set; }

      /// <summary>How much the scaling of the instances of this model may vary (0.1: +/-10%).</summary>
      public float ScaleVariation { get; set; }

      /// <summary>The position of the entry in its group; 0 for an entry of no group.</summary>
      public int Index
      {
        get { return Owner != null ? Array.IndexOf(Owner.Entries, this) : 0; }
      }
    }

    /// <summary>Raised with the group as sender after a model group file was saved.</summary>
    public static event EventHandler OnModelGroupFileSaved;

    public ModelGroup(string filename)
    {
      Filename = filename;
      Entries = new GroupEntry[0];
    }

    /// <summary>The file, relative to the project.</summary>
    public string Filename { get; private set; }

    public GroupEntry[] Entries { get; set; }

    /// <summary>The entry a seed in 0..1 picks: the seeds are spread evenly over the entries.</summary>
    public GroupEntry GetRandomEntry(float fSeed)
    {
      if (Entries.Length == 0)
        return null;
      int index = (int)(fSeed * Entries.Length);
      return Entries[System.Math.Max(0, System.Math.Min(index, Entries.Length - 1))];
    }

    /// <summary>Loads the group from the file; null if no file is given or it does not exist.</summary>
    public static ModelGroup CreateFromFile(string filename)
    {
      if (string.IsNullOrEmpty(filename))
        return null;
      string absFilename = EditorManager.Project.MakeAbsolute(filename);
      if (!File.Exists(absFilename))
        return null;
      ModelGroup group = new ModelGroup(filename);
      List<GroupEntry> entries = new List<GroupEntry>();
      foreach (XElement element in XDocument.Load(absFilename).Root.Elements("Entry"))
      {
        GroupEntry entry = new GroupEntry(group);
        entry.Filename = (string)element.Attribute("Filename");
        entry.ScaleVariation = (float?)element.Attribute("ScaleVariation") ?? 0f;
        entries.Add(entry);
      }
      group.Entries = entries.ToArray();
      return group;
    }

    /// <summary>Writes the group to its file and tells the shapes that use it.</summary>
    public void SaveToFile()
    {
      XElement root = new XElement("ModelGroup");
      foreach (GroupEntry entry in Entries)
        root.Add(new XElement("Entry",
          new XAttribute("Filename", entry.Filename ?? ""),
          new XAttribute("ScaleVariation", entry.ScaleVariation.ToString(CultureInfo.InvariantCulture))));
      new XDocument(root).Save(EditorManager.Project.MakeAbsolute(Filename));
      OnModelGroupFileSaved?.Invoke(this, EventArgs.Empty);
    }
  }
}
