// Stand-in for the editor framework: undoable actions and the editor's undo/redo stack.
using System;
using System.Collections.Generic;

namespace CSharpFramework.Actions
{
  public abstract class IAction
  {
    public abstract void Do();

    public abstract void Undo();

    /// <summary>The name shown in the Edit menu.</summary>
    public abstract string ShortName { get; }

    public virtual string LongName
    {
      get { return ShortName; }
    }

    /// <summary>Frees what the action holds once it leaves the undo/redo stack.</summary>
    public virtual void OnDispose()
    {
    }
  }

  public partial class ActionStack
  {
    readonly Stack<IAction> _undo = new Stack<IAction>();
    readonly Stack<IAction> _redo = new Stack<IAction>();

    /// <summary>After every Add, Undo, Redo and Clear.</summary>
    public event EventHandler Changed;

    /// <summary>Runs the action and keeps it for Undo; the redo list is dropped.</summary>
    public void Add(IAction action)
    {
      if (_group != null)
      {
        action.Do();
        _group.Add(action);
        return;
      }
      action.Do();
      _undo.Push(action);
      Drop(_redo);
      Changed?.Invoke(this, EventArgs.Empty);
    }

    static void Drop(Stack<IAction> actions)
    {
      foreach (IAction action in actions)
        action.OnDispose();
      actions.Clear();
    }

    public bool CanUndo
    {
      get { return _undo.Count > 0; }
    }

    public bool CanRedo
    {
      get { return _redo.Count > 0; }
    }

    public IAction UndoAction
    {
      get { return CanUndo ? _undo.Peek() : null; }
    }

    public IAction RedoAction
    {
      get { return CanRedo ? _redo.Peek() : null; }
    }

    public void Undo()
    {
      if (!CanUndo)
        return;
      IAction action = _undo.Pop();
      action.Undo();
      _redo.Push(action);
      Changed?.Invoke(this, EventArgs.Empty);
    }

    public void Redo()
    {
      if (!CanRedo)
        return;
      IAction action = _redo.Pop();
      action.Do();
      _undo.Push(action);
      Changed?.Invoke(this, EventArgs.Empty);
    }

    public void Clear()
    {
      Drop(_undo);
      Drop(_redo);
      Changed?.Invoke(this, EventArgs.Empty);
    }
  }
}
