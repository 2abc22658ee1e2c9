// Stand-in for the editor framework: an action made of other actions, done in order and undone in reverse order.
using System.Collections.Generic;

namespace CSharpFramework.Actions
{
  public class GroupAction : IAction
  {
    readonly string _name;
    readonly List<IAction> _actions = new List<IAction>();

    public GroupAction(string name)
    {
      _name = name;
    }

    public void Add(IAction action)
    {
      _actions.Add(action);
    }

    /// <summary>Number of actions in the group.</summary>
    public int Count
    {
      get { return _actions.Count; }
    }

    public override string ShortName
    {
      get { return _name; }
    }

    public override void Do()
    {
      foreach (IAction action in _actions)
        action.Do();
    }

    public override void Undo()
    {
      for (int i = _actions.Count - 1; i >= 0; i--)
        _actions[i].Undo();
    }
  }
}
