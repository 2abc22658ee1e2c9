// Stand-in for the editor framework: tagging links of a collection so that the stale ones can be removed after a refresh.
using System;

namespace CSharpFramework.Shapes
{
  public abstract partial class ShapeLink
  {
    /// <summary>A mark set and read by the code that refreshes a link collection.</summary>
    [NonSerialized]
    public bool CustomTag;
  }

  public partial class LinkCollection
  {
    /// <summary>Sets the tag of every link in the collection.</summary>
    public bool CustomTag
    {
      set
      {
        foreach (ShapeLink link in this)
          link.CustomTag = value;
      }
    }

    /// <summary>Sets the tag of the links of the given type (or of a type derived from it, if bIncludeDerived).</summary>
    public void TagLinksOfType(Type linkType, bool bTag, bool bIncludeDerived)
    {
      foreach (ShapeLink link in this)
        if (link.GetType() == linkType || (bIncludeDerived && linkType.IsInstanceOfType(link)))
          link.CustomTag = bTag;
    }

    /// <summary>Unlinks the tagged links from the links on their other side.</summary>
    public void BreakOtherLinksForTagged()
    {
      foreach (ShapeLink link in this)
      {
        if (!link.CustomTag)
          continue;
        foreach (ShapeLink other in link.Links)
          other.Links.Remove(link);
        link.Links.Clear();
      }
    }

    public void RemoveTagged()
    {
      RemoveAll(link => link.CustomTag);
    }
  }
}
