/*
 * Holds the list of connection targets and the default one, persisting them as XML in Targets.xml
 * under the user's application-data "Havok" folder. The constructor loads that file, and Add,
 * Remove and SetDefault each rewrite it immediately after changing memory. LoadTargetList and
 * SaveTargetList also accept any path for import and export; loading replaces the in-memory list
 * but does not write the default file. The default target is a reference to one list entry,
 * written as a per-target "default" attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RCHostManaged
{
  public class TargetManager
  {
    #region Constructor

    public TargetManager()
    {
      _TargetListSavePath = System.IO.Path.Combine(System.IO.Path.Combine
                                                   (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                                                   "Havok"), TARGET_LIST_FILENAME);

      // If no list exists in the "Havok" folder, one from the "Pririvia" folder is read instead;
      // later saves still go to the "Havok" path.
      if (!LoadTargetList(_TargetListSavePath) )
      {
        LoadTargetList(System.IO.Path.Combine(System.IO.Path.Combine
                                              (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                                              "Pririvia"), TARGET_LIST_FILENAME));
      }
    }

    #endregion

    #region Public Operations

    public void Add(Target Target)
    {
      _Targets.Add(Target);

      // Count is checked after adding, so 1 means the list was empty before.
      if (_Targets.Count == 1)
      {
        // If this is the first target we add, make it default
        _DefaultTarget = Target;
      }

      SaveTargetList(_TargetListSavePath);
    }

    public void Remove(Target Target)
    {
      // With the default cleared, the DefaultTarget getter falls back to the first remaining
      // target.
      if (_DefaultTarget == Target)
      {
        _DefaultTarget = null;
      }

      _Targets.Remove(Target);

      SaveTargetList(_TargetListSavePath);
    }

    public void SetDefault(Target Target)
    {
      _DefaultTarget = Target;
      SaveTargetList(_TargetListSavePath);
    }

    public bool SaveTargetList(string Path)
    {
      System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
      // The inserted newline nodes put each target element on its own line in the written file.
      xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
      xmlDoc.AppendChild(xmlDoc.CreateWhitespace("\n"));
      System.Xml.XmlNode targetListNode = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "targets", "");
      targetListNode.AppendChild(xmlDoc.CreateWhitespace("\n"));
      xmlDoc.AppendChild(targetListNode);

      foreach (Target Target in _Targets)
      {
        System.Xml.XmlNode targetNode = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "target", "");

        System.Xml.XmlAttribute targetAttributeHostname = xmlDoc.CreateAttribute("hostname");
        targetAttributeHostname.Value = Target.Hostname;

        System.Xml.XmlAttribute targetAttributePort = xmlDoc.CreateAttribute("port");
        targetAttributePort.Value = Target.Port.ToString();

        System.Xml.XmlAttribute targetAttributeDescription = xmlDoc.CreateAttribute("description");
        targetAttributeDescription.Value = Target.Description;

        System.Xml.XmlAttribute targetDefault = xmlDoc.CreateAttribute("default");
        // bool.ToString writes "True" or "False", which bool.Parse in LoadTargetList reads back.
        targetDefault.Value = (Target == _DefaultTarget).ToString();

        targetNode.Attributes.Append(targetAttributeHostname);
        targetNode.Attributes.Append(targetAttributePort);
        targetNode.Attributes.Append(targetAttributeDescription);
        targetNode.Attributes.Append(targetDefault);

        targetListNode.AppendChild(targetNode);
        targetListNode.AppendChild(xmlDoc.CreateWhitespace("\n"));
      }

      try
      {
        string directory = System.IO.Path.GetDirectoryName(Path);
        // A bare file name has no directory part, so nothing is created and the file lands in the
        // current directory.
        if (!string.IsNullOrEmpty(directory))
        {
          System.IO.Directory.CreateDirectory(directory);
        }
        System.IO.File.WriteAllText(Path, xmlDoc.InnerXml);

        return true;
      }
      catch (System.IO.IOException)
      {
        return false;
      }
    }

    public bool LoadTargetList(string Path)
    {
      if (!System.IO.File.Exists(Path))
      {
        return false;
      }

      try
      {
        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        // With no resolver, references in the document to external resources are not fetched while
        // parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.InnerXml = System.IO.File.ReadAllText(Path);

        System.Xml.XmlNode targetList = xmlDoc.SelectSingleNode("//targets");
        // Clearing happens only after the file has parsed, so unreadable XML leaves the current
        // list untouched.
        _Targets.Clear();
        _DefaultTarget = null;

        foreach (System.Xml.XmlNode item in targetList.ChildNodes)
        {
          try
          {
            // Any child lacking one of the four attributes, or with a port outside 0–65535 or a
            // non-boolean default, throws here and is skipped alone.
            string hostname = item.Attributes.GetNamedItem("hostname").Value;
            string description = item.Attributes.GetNamedItem("description").Value;
            ushort port = System.UInt16.Parse(item.Attributes.GetNamedItem("port").Value);
            bool bDefault = bool.Parse(item.Attributes.GetNamedItem("default").Value);

            Target newTarget = new Target(description, hostname, port);
            _Targets.Add(newTarget);

            if (bDefault)
            {
              // If several entries are marked default, the last one wins.
              _DefaultTarget = newTarget;
            }
          }
          catch (Exception)
          {
            continue;
          }
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the live list; changing it directly skips the automatic save.
    /// </summary>
    public List<Target> Targets
    {
      get { return _Targets; }
    }

    public int TargetCount
    {
      get { return _Targets.Count; }
    }

    public Target DefaultTarget
    {
      get
      {
        if (_Targets.Count == 0)
        {
          return null;
        }

        // Picks the first target lazily and stores it, but does not save the file.
        if (_DefaultTarget == null && _Targets.Count > 0)
        {
          _DefaultTarget = _Targets[0];
        }

        return _DefaultTarget;
      }
      // Unlike SetDefault, assigning here does not save the list.
      set
      {
        _DefaultTarget = value;
      }
    }

    #endregion

    #region Member Variables

    private const string TARGET_LIST_FILENAME = "Targets.xml";

    private List<Target> _Targets = new List<Target>();
    private Target _DefaultTarget = null;

    private string _TargetListSavePath = String.Empty;

    #endregion
  }
}
