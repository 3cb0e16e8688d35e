// Stand-in for the outside Siemens.PTD library: the base of all undoable commands.
using System;

namespace Siemens.PTD.CommandHandling
{
  [Serializable]
  public class Command
  {
    protected internal bool m_IsExecuted;
    protected internal bool m_IsUndoable;
    protected string m_NameStringId;
    private string m_ErrorMessage;
    private bool m_IsLeaf;

    public string NameStringId
    {
      get { return m_NameStringId; }
      set { m_NameStringId = value; }
    }

    public string ErrorMessage
    {
      get { return m_ErrorMessage; }
      set { m_ErrorMessage = value; }
    }

    public bool IsLeaf
    {
      get { return m_IsLeaf; }
      set { m_IsLeaf = value; }
    }

    public virtual bool Initialize() { return true; }
    public virtual bool Execute() { return false; }
    public virtual bool Undo() { return false; }
    public virtual bool Redo() { return Execute(); }

    protected void ExecuteDone()
    {
      Trace.WriteLine("Executed: " + m_NameStringId, "Command");
    }
  }
}
