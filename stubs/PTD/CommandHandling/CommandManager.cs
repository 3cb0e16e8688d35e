// Stand-in for the outside Siemens.PTD library: runs commands, keeps the undo/redo stacks with the
// view contexts they were done in, and writes the command journal that a later start replays.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Siemens.PTD.CommandHandling
{
  public interface IProvideContext
  {
    string ProviderId { get; }
    Context GetContext();
    bool RestoreContext(Context con);
  }

  // The data a journal starts from: saved next to the journal as <journal>.kpd.
  public interface IProvideDataState
  {
    bool SaveDataState(string path);
    bool LoadDataState(string path);
  }

  public class Context
  {
    private string m_ProviderId;
    private object m_Tag;

    public Context(string providerId, object tag)
    {
      m_ProviderId = providerId;
      m_Tag = tag;
    }

    public string ProviderId { get { return m_ProviderId; } }
    public object Tag { get { return m_Tag; } }
  }

  public class StackEventArgs : EventArgs
  {
  }

  public class SerializationStateChangedArgs : EventArgs
  {
    private bool m_Serializing;
    public SerializationStateChangedArgs(bool serializing) { m_Serializing = serializing; }
    public bool Serializing { get { return m_Serializing; } }
  }

  public delegate void StackContentChangedEventHandler(object sender, StackEventArgs e);

  public class CommandManager
  {
    private class Entry
    {
      public Command Command;
      public ArrayList Contexts;
    }

    private static CommandManager s_Instance = new CommandManager();
    private Stack m_undoStack = new Stack();
    private Stack m_redoStack = new Stack();
    private ArrayList m_providers = new ArrayList();
    private string m_journalPath;

    public event StackContentChangedEventHandler StackContentChanged;
    public event EventHandler<SerializationStateChangedArgs> SerializationStateChanged;

    public static CommandManager Instance { get { return s_Instance; } }

    public void RegisterContextProvider(IProvideContext provider)
    {
      if (!m_providers.Contains(provider))
        m_providers.Add(provider);
    }

    public bool Execute(Command command)
    {
      byte[] record = Record("Execute", command);
      Entry entry = new Entry();
      entry.Command = command;
      entry.Contexts = new ArrayList();
      foreach (IProvideContext provider in m_providers)
        entry.Contexts.Add(provider.GetContext());
      if (!command.Execute())
        return false;
      if (command.m_IsUndoable)
        m_undoStack.Push(entry);
      else
        m_undoStack.Clear();
      m_redoStack.Clear();
      Append(record);
      OnStackContentChanged();
      return true;
    }

    public bool Undo()
    {
      return Move(m_undoStack, m_redoStack, "Undo");
    }

    public bool Redo()
    {
      return Move(m_redoStack, m_undoStack, "Redo");
    }

    private bool Move(Stack from, Stack to, string op)
    {
      if (from.Count == 0)
        return false;
      Entry entry = (Entry)from.Peek();
      byte[] record = Record(op, entry.Command);
      foreach (Context con in entry.Contexts)
        foreach (IProvideContext provider in m_providers)
          if (con != null && provider.ProviderId == con.ProviderId)
            provider.RestoreContext(con);
      if (!(op == "Undo" ? entry.Command.Undo() : entry.Command.Redo()))
        return false;
      to.Push(from.Pop());
      Append(record);
      OnStackContentChanged();
      return true;
    }

    // The name id of the command that Undo (Redo) would take back (do again); null when there is none.
    public string PeekUndoStack()
    {
      return m_undoStack.Count == 0 ? null : ((Entry)m_undoStack.Peek()).Command.NameStringId;
    }

    public string PeekRedoStack()
    {
      return m_redoStack.Count == 0 ? null : ((Entry)m_redoStack.Peek()).Command.NameStringId;
    }

    public void ClearCurrentStacks()
    {
      m_undoStack.Clear();
      m_redoStack.Clear();
      OnStackContentChanged();
    }

    private void OnStackContentChanged()
    {
      if (StackContentChanged != null)
        StackContentChanged(this, new StackEventArgs());
    }

    #region Journal

    // The journal holds, per executed, undone or redone command, the operation name and the command
    // as it was before the operation (BinaryFormatter); <path>.kpd holds the data state it starts from.
    public void StartSerializing(IProvideDataState dataState, string path)
    {
      m_journalPath = null;
      if (!dataState.SaveDataState(path + ".kpd"))
      {
        Trace.WriteLine("Saving the data state for " + path + " failed", "CommandManager");
        return;
      }
      File.Create(path).Close();
      m_journalPath = path;
      OnSerializationStateChanged(true);
    }

    public void StopSerializing()
    {
      m_journalPath = null;
      OnSerializationStateChanged(false);
    }

    public bool SerializationFileExists(string path)
    {
      return File.Exists(path);
    }

    public void DeleteSerializationFile()
    {
      string path = m_journalPath;
      if (path == null)
        return;
      StopSerializing();
      File.Delete(path);
      File.Delete(path + ".kpd");
    }

    // Loads the data state the journal starts from and does its operations again in order.
    public bool DeserializeAndExecuteCommandQueue(IProvideDataState dataState, string path)
    {
      if (!File.Exists(path))
        return false;
      byte[] journal = File.ReadAllBytes(path);
      if (!dataState.LoadDataState(path + ".kpd"))
        return false;
      // A journal being written starts again from the loaded state and records the replay.
      if (m_journalPath != null)
        StartSerializing(dataState, m_journalPath);
      ClearCurrentStacks();
      bool ok = true;
      BinaryFormatter formatter = new BinaryFormatter();
      using (MemoryStream stream = new MemoryStream(journal))
      {
        while (stream.Position < stream.Length)
        {
          string op;
          Command command;
          try
          {
            op = (string)formatter.Deserialize(stream);
            command = (Command)formatter.Deserialize(stream);
          }
          catch (Exception ex)
          {
            Trace.WriteLine("Reading the journal " + path + " failed: " + ex.Message, "CommandManager");
            return false;
          }
          if (op == "Execute")
            ok &= Execute(command);
          else if (op == "Undo")
            ok &= m_undoStack.Count > 0 ? Undo() : Replay(command, command.Undo(), m_redoStack);
          else
            ok &= m_redoStack.Count > 0 ? Redo() : Replay(command, command.Redo(), m_undoStack);
        }
      }
      return ok;
    }

    // An undo or redo of a command done before the journal started: the journal's copy does it.
    private bool Replay(Command command, bool done, Stack to)
    {
      if (!done)
        return false;
      Entry entry = new Entry();
      entry.Command = command;
      entry.Contexts = new ArrayList();
      to.Push(entry);
      OnStackContentChanged();
      return true;
    }

    private byte[] Record(string op, Command command)
    {
      if (m_journalPath == null)
        return null;
      try
      {
        MemoryStream stream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, op);
        formatter.Serialize(stream, command);
        return stream.ToArray();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Journaling " + command.GetType().Name + " failed: " + ex.Message, "CommandManager");
        return null;
      }
    }

    private void Append(byte[] record)
    {
      if (record == null || m_journalPath == null)
        return;
      using (FileStream stream = new FileStream(m_journalPath, FileMode.Append, FileAccess.Write))
        stream.Write(record, 0, record.Length);
    }

    private void OnSerializationStateChanged(bool serializing)
    {
      if (SerializationStateChanged != null)
        SerializationStateChanged(this, new SerializationStateChangedArgs(serializing));
    }

    #endregion
  }
}
