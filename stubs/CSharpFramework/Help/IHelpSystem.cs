// Stand-in for the editor framework: the help system (help contexts read from CSV files that map keys to pages of the manual).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CSharpFramework.Help
{
  public class IHelpSystem
  {
    readonly Dictionary<string, Dictionary<string, string>> _contexts = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>The folder of the help files.</summary>
    public static string HelpDataDir
    {
      get { return Path.Combine(EditorManager.AppDataDir, "Help"); }
    }

    /// <summary>The page last shown, relative to the manual.</summary>
    public string CurrentPage { get; private set; }

    /// <summary>Reads the "key,page" lines of the CSV file as the context of that name.</summary>
    public void AddHelpContext(string context, string csvFile)
    {
      Dictionary<string, string> pages = new Dictionary<string, string>();
      if (File.Exists(csvFile))
        foreach (string line in File.ReadAllLines(csvFile))
        {
          int comma = line.LastIndexOf(',');
          if (comma > 0)
            pages[line.Substring(0, comma).Trim()] = line.Substring(comma + 1).Trim();
        }
      _contexts[context] = pages;
    }

    public void RemoveHelpContext(string context)
    {
      _contexts.Remove(context);
    }

    /// <summary>The page of the key in the context, or null.</summary>
    public string GetHelpPage(string key, string context)
    {
      Dictionary<string, string> pages;
      string page;
      return _contexts.TryGetValue(context, out pages) && pages.TryGetValue(key, out page) ? page : null;
    }

    /// <summary>Shows a page of the manual, e.g. "Page.htm#anchor".</summary>
    public void ShowVisionManualHelpPage(Control owner, string page)
    {
      CurrentPage = page;
    }

    /// <summary>Shows the page of the key in the context; true if the context has a page for it.</summary>
    public bool ShowHelpPage(Control owner, string key, string context, string manual)
    {
      CurrentPage = GetHelpPage(key, context) ?? key;
      return HasHelpPage(key, context);
    }

    public bool HasHelpPage(string key, string context)
    {
      return GetHelpPage(key, context) != null;
    }
  }
}
