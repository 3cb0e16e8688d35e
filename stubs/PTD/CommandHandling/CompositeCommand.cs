// Stand-in for the outside Siemens.PTD library: a command made of queued sub-commands.
using System;
using System.Collections;

namespace Siemens.PTD.CommandHandling
{
  [Serializable]
  public class CompositeCommand : Command
  {
    // m_commands: the queued sub-commands; m_commandStack: the executed ones, undone top first (after a failure the
    // failed one on top).
    protected ArrayList m_commands = new ArrayList();
    protected Stack m_commandStack = new Stack();
    private bool m_ExecutionPermission = true;

    // False keeps a parent composite from running this (already run) command again.
    public bool ExecutionPermission
    {
      get { return m_ExecutionPermission; }
      set { m_ExecutionPermission = value; }
    }

    protected void EnqueueCommand(Command command)
    {
      m_commands.Add(command);
    }

    public override bool Execute()
    {
      m_commandStack.Clear();
      foreach (Command command in m_commands)
      {
        CompositeCommand composite = command as CompositeCommand;
        if (composite != null && !composite.ExecutionPermission)
          continue;
        m_commandStack.Push(command);
        if (!command.Execute())
          return false;
      }
      m_IsExecuted = true;
      return true;
    }

    public override bool Undo()
    {
      foreach (Command command in m_commandStack)
        if (!command.Undo())
          return false;
      m_IsExecuted = false;
      return true;
    }
  }
}
