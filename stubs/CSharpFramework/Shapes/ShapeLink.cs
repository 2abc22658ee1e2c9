// Stand-in for the editor framework: links between shapes (a source of one shape to targets of others).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CSharpFramework.Shapes
{
  [Serializable]
  public partial class LinkCollection : List<ShapeLink>
  {
  }

  [Serializable]
  public abstract partial class ShapeLink : ISerializable
  {
    Shape3D _ownerShape;
    string _linkName;
    string _primaryStringId;
    LinkCollection _links = new LinkCollection();

    protected ShapeLink(Shape3D ownerShape, string linkName, string primaryStringId)
    {
      _ownerShape = ownerShape;
      _linkName = linkName;
      _primaryStringId = primaryStringId;
    }

    public Shape3D OwnerShape
    {
      get { return _ownerShape; }
    }

    public string LinkName
    {
      get { return _linkName; }
    }

    public string PrimaryStringId
    {
      get { return _primaryStringId; }
    }

    /// <summary>The links on the other side.</summary>
    public LinkCollection Links
    {
      get { return _links; }
    }

    public bool HasLinkTo(ShapeLink other)
    {
      return _links.Contains(other);
    }

    /// <summary>
    /// By default a source links to a target of another shape.
    /// </summary>
    public virtual bool CanLink(ShapeLink other)
    {
      return other != null && (this is LinkSource) != (other is LinkSource) && other.OwnerShape != OwnerShape;
    }

    /// <summary>
    /// Tells the owners of both sides that the link was made (or removed): the source's owner
    /// first, then the target's if it is another shape.
    /// </summary>
    public static void NotifyLink(LinkSource src, LinkTarget target, bool bLinked)
    {
      foreach (Shape3D owner in new Shape3D[] { src.OwnerShape, target.OwnerShape != src.OwnerShape ? target.OwnerShape : null })
      {
        if (owner == null)
          continue;
        if (bLinked)
          owner.OnLink(src, target);
        else
          owner.OnUnlink(src, target);
      }
    }

    protected ShapeLink(SerializationInfo info, StreamingContext context)
    {
      _ownerShape = (Shape3D)info.GetValue("_ownerShape", typeof(Shape3D));
      _linkName = info.GetString("_linkName");
      _primaryStringId = info.GetString("_primaryStringId");
      _links = (LinkCollection)info.GetValue("_links", typeof(LinkCollection));
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("_ownerShape", _ownerShape);
      info.AddValue("_linkName", _linkName);
      info.AddValue("_primaryStringId", _primaryStringId);
      info.AddValue("_links", _links);
    }

    public override string ToString()
    {
      return _ownerShape + ": " + _linkName;
    }
  }

  [Serializable]
  public class LinkSource : ShapeLink
  {
    public LinkSource(Shape3D ownerShape, string linkName, string primaryStringId) : base(ownerShape, linkName, primaryStringId)
    {
    }

    protected LinkSource(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }

  [Serializable]
  public class LinkTarget : ShapeLink
  {
    public LinkTarget(Shape3D ownerShape, string linkName, string primaryStringId) : base(ownerShape, linkName, primaryStringId)
    {
    }

    protected LinkTarget(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
