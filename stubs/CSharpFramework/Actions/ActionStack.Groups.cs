// Stand-in for the editor framework: the action stack's groups (the actions added between StartGroup and EndGroup are undone as one).
namespace CSharpFramework.Actions
{
  public partial class ActionStack
  {
    GroupAction _group;

    /// <summary>Until EndGroup, added actions run and are kept in one group.</summary>
    public void StartGroup(string name)
    {
      _group = new GroupAction(name);
    }

    /// <summary>Keeps the group for Undo (an empty group is dropped).</summary>
    public void EndGroup()
    {
      GroupAction group = _group;
      _group = null;
      if (group.Count > 0)
      {
        _undo.Push(group);
        Drop(_redo);
        Changed?.Invoke(this, System.EventArgs.Empty);
      }
    }
  }
}
