// Stand-in for the editor framework: the application layout (the docking area and the named panel layouts).
using System.Collections.Generic;
using CSharpFramework.Docking;

namespace CSharpFramework.Layout
{
  /// <summary>A named arrangement of the panels.</summary>
  public class Layout
  {
    public Layout(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
  }

  public class ApplicationLayout
  {
    public DockingContainer DockingArea { get; } = new DockingContainer();

    public List<Layout> Layouts { get; } = new List<Layout>();

    public Layout ActiveLayout { get; set; }

    /// <summary>The layout of that name, or null.</summary>
    public Layout FindLayout(string name)
    {
      return Layouts.Find(l => l.Name == name);
    }
  }
}
