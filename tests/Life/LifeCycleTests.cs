/*
 * Drives the running program through a shared fixture, covering the station's backup and journal
 * on start, saving, undo and redo, and session memory. Each action runs on the UI thread through
 * m_Fixture.Invoke, and private fields and handlers of the main frame are reached by name with
 * ProgramFixture.Field and ProgramFixture.Call. The station is shared by every test in the
 * "Program" collection, so tests that add a subnetwork undo it before they end. Session-memory
 * tests go through SaveAndLoadSessionMemory, so the check only sees what was written to the
 * session file and read back.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Tests.Program;
using Xunit;

namespace Tests.Life
{
  /// <summary>The station's life cycle in the running program: start, save, session memory, undo and redo.</summary>
  [Collection("Program")]
  public class LifeCycleTests
  {
    /// <summary>
    /// Shared across the collection; it holds the frame, the station folder and the UI thread that
    /// Invoke marshals to.
    /// </summary>
    readonly ProgramFixture m_Fixture;

    public LifeCycleTests(ProgramFixture fixture)
    {
      m_Fixture = fixture;
    }

    /// <summary>
    /// Reads a private menu item field of the frame by name; the cast throws if that field is not a
    /// BarItem.
    /// </summary>
    BarItem Item(string name)
    {
      return (BarItem)ProgramFixture.Field(m_Fixture.Frame, name);
    }

    /// <summary>
    /// Runs the command through the command manager so it lands on the undo stack, and returns the
    /// count afterwards; callers take count - 1 as the index of the new, last subnetwork.
    /// </summary>
    int AddSubnetwork()
    {
      return m_Fixture.Invoke(() =>
      {
        AddSubNetwork add = new AddSubNetwork();
        Assert.True(add.Initialize());
        Assert.True(CommandManager.Instance.Execute(add));
        return SubnetworkTools.GetAllSubnetworks().Length;
      });
    }

    /// <summary>
    /// The backup of the project file and the journal of the SCD are expected next to the station
    /// as soon as the program has started on it.
    /// </summary>
    [Fact]
    public void StartOnTheProjectFileOpensTheStationAndWritesItsBackupAndJournal()
    {
      string station = Path.Combine(m_Fixture.Folder, "SampleStation");
      Assert.True(File.Exists(station + ".kpf.kpb"));
      Assert.True(File.Exists(station + ".scd.kpc.kpd"));
      m_Fixture.Invoke(() =>
      {
        Assert.True(SclFileManager.Instance.ScdRoot.IEDCount >= 3);
        Assert.NotNull(IEDTools.GetIEDByName("Q01"));
        Assert.EndsWith("SampleStation", m_Fixture.Frame.Text);
      });
    }

    [Fact]
    public void StationSaveWritesTheScd()
    {
      int count = AddSubnetwork();
      string name = m_Fixture.Invoke(() => SubnetworkTools.GetAllSubnetworks()[count - 1].name);
      // The save handler is called directly with a null sender, and the SCD is then read from disk
      // rather than from memory.
      m_Fixture.Invoke(() => ProgramFixture.Call(m_Fixture.Frame, "On_barItem_Station_Save_Click", null, EventArgs.Empty));
      Assert.Contains("<SubNetwork name=\"" + name + "\"", File.ReadAllText(Path.Combine(m_Fixture.Folder, "SampleStation.scd")));
      // the saved history item and the subnetwork
      m_Fixture.Invoke(() => { CommandManager.Instance.Undo(); CommandManager.Instance.Undo(); });
    }

    [Fact]
    public void UndoAndRedoFromTheEditMenuFollowTheStacks()
    {
      int count = AddSubnetwork();
      BarItem undo = Item("m_barItem_Edit_Undo"), redo = Item("m_barItem_Edit_Redo");
      m_Fixture.Invoke(() =>
      {
        // Right after the add, the undo stack holds the new command and the redo stack is empty.
        Assert.True(undo.Enabled);
        Assert.False(redo.Enabled);
        ProgramFixture.Call(m_Fixture.Frame, "On_barItem_Edit_Undo", undo, EventArgs.Empty);
        Assert.Equal(count - 1, SubnetworkTools.GetAllSubnetworks().Length);
        Assert.True(redo.Enabled);
        // The redo item's text is expected to carry a label, then ": " and the undone command.
        Assert.Contains(": ", redo.Text);
        ProgramFixture.Call(m_Fixture.Frame, "On_barItem_Edit_Redo", redo, EventArgs.Empty);
        Assert.Equal(count, SubnetworkTools.GetAllSubnetworks().Length);
        Assert.False(redo.Enabled);
        // This last undo removes the added subnetwork, so the shared station ends with the count
        // it had before the test.
        ProgramFixture.Call(m_Fixture.Frame, "On_barItem_Edit_Undo", undo, EventArgs.Empty);
      });
    }

    [Fact]
    public void SessionMemoryKeepsTheMessageBoxChoicesAcrossStarts()
    {
      const string key = "SclExpert.MulticastAddrNotUnique";
      SaveAndLoadSessionMemory(() =>
      {
        // The choice is stored as silent with answer No, so the message box would not be shown
        // again.
        MessageMemory.Instance.SetMessageSilent(key, DialogResult.No);
        SessionManager.Instance.SaveSessionMemory();
      }, () =>
      {
        Assert.True(MessageMemory.Instance.IsSilent(key));
        Assert.Equal(DialogResult.No, MessageMemory.Instance.GetMessageAnswer(key));
      });
    }

    [Fact]
    public void SessionMemorySavedTwiceKeepsTheLatestChoices()
    {
      const string key = "SclExpert.MulticastAddrNotUnique";
      SaveAndLoadSessionMemory(() =>
      {
        MessageMemory.Instance.SetMessageSilent(key, DialogResult.No);
        SessionManager.Instance.SaveSessionMemory();
        // The second save overwrites the first, so after the reload only Yes is expected.
        MessageMemory.Instance.SetMessageSilent(key, DialogResult.Yes);
        SessionManager.Instance.SaveSessionMemory();
      }, () => Assert.Equal(DialogResult.Yes, MessageMemory.Instance.GetMessageAnswer(key)));
    }

    [Fact]
    public void SessionFileHoldingAValueOfAnotherTypeIsNotRestored()
    {
      const string key = "SclExpert.MulticastAddrNotUnique";
      SaveAndLoadSessionMemory(() =>
      {
        // The session is saved first, then its message-box part is overwritten with a hand-built
        // file.
        SessionManager.Instance.SaveSessionMemory();
        Hashtable choices = new Hashtable();
        // The "Version" entry holds a System.Version, and the test expects the choice next to it
        // not to be restored.
        choices.Add(key, new MessageVisibility(key, DialogResult.No, false));
        choices.Add("Version", new Version(1, 0));
        SessionMemento memento = new SessionMemento();
        memento.Id = SessionMemoryId.MessageBox;
        memento.SerializableTag = choices;
        Stack mementos = new Stack();
        mementos.Push(memento);
        // The file is named after the current user inside the session manager's private user
        // folder, so it replaces the one just saved.
        string file = Path.Combine((string)ProgramFixture.Field(SessionManager.Instance, "m_usrDir"), Environment.UserName + ".kpm");
        using (FileStream stream = File.Create(file))
          new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, mementos);
      }, () => Assert.False(MessageMemory.Instance.IsSilent(key)));
    }

    // Runs save on the UI thread from an empty message memory, loads the session memory into an
    // empty one, runs check, and puts the memory and the views back.
    private void SaveAndLoadSessionMemory(Action save, Action check)
    {
      // Visibility is read on the UI thread before anything is saved, because saving the session
      // hides these views.
      Form[] views = { (Form)ProgramFixture.Field(m_Fixture.Frame, "m_Netzwerk"), (Form)ProgramFixture.Field(m_Fixture.Frame, "m_Rangierung") };
      bool[] visible = m_Fixture.Invoke(() => new bool[] { views[0].Visible, views[1].Visible });
      // Kept so the finally block can restore the original choices even when save or check throws.
      object memory = MessageMemory.Instance.GetMementoObject();
      try
      {
        m_Fixture.Invoke(() =>
        {
          // An empty memory before save keeps choices left by other tests out of the saved file.
          MessageMemory.Instance.SetMementoObject(new Hashtable());
          save();
          // Emptying it again makes the check see only what the load reads back from disk.
          MessageMemory.Instance.SetMementoObject(new Hashtable());
          SessionManager.Instance.LoadUserAndProjectSessionMemory();
        });
        // The check runs after Invoke has returned, outside the UI thread.
        check();
      }
      finally
      {
        MessageMemory.Instance.SetMementoObject(memory);
        // Saving the frame's session hides its views: show them as they were.
        m_Fixture.Invoke(() => { for (int i = 0; i < views.Length; i++) views[i].Visible = visible[i]; });
      }
    }
  }
}
