// Stand-in for the editor framework: the actions that link a shape's link source to another shape's link target, and unlink them.
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class LinkAction : IAction
  {
    protected readonly LinkSource _src;
    protected readonly LinkTarget _target;

    public LinkAction(LinkSource src, LinkTarget target)
    {
      _src = src;
      _target = target;
    }

    public override string ShortName
    {
      get { return "Link " + _src.OwnerShape + " to " + _target.OwnerShape; }
    }

    public override void Do()
    {
      _src.Links.Add(_target);
      _target.Links.Add(_src);
      ShapeLink.NotifyLink(_src, _target, true);
    }

    public override void Undo()
    {
      _src.Links.Remove(_target);
      _target.Links.Remove(_src);
      ShapeLink.NotifyLink(_src, _target, false);
    }


  }

  /// <summary>Removes a link; Undo makes it again.</summary>
  public class UnlinkAction : LinkAction
  {
    public UnlinkAction(LinkSource src, LinkTarget target) : base(src, target)
    {
    }

    public override string ShortName
    {
      get { return "Unlink " + _src.OwnerShape + " from " + _target.OwnerShape; }
    }

    public override void Do()
    {
      base.Undo();
    }

    public override void Undo()
    {
      base.Do();
    }
  }
}
