/*
 * Adds one child of a chosen SCL class under an existing container as an undoable, serializable
 * command. Initialize stores the parent as an id path together with the class. Execute resolves
 * that path, creates the child and names it, then lets BasicTools add the mandatory sub-elements.
 * It also records the child's own path and raises a child-count event. Undo resolves both stored
 * paths again, deletes the child from the parent and raises the event with no child. Initialize
 * must succeed before Execute, and Execute must succeed before Undo, because Undo relies on the
 * child path that Execute saved.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
  /// <summary>
  /// Erzeugt ein Kindelement des angegebenen Typs unterhalb eines Scl-Containers und
  /// legt dabei zwingend benötigte Unterelemente gleich mit an.
  /// </summary>
  [Serializable]
  public class AddSclItem : Command
  {

    /// <summary>
    /// The switch name follows the FENBELIA_IEC61850Logic_&lt;command name&gt; pattern, so trace
    /// output for this command can be enabled on its own.
    /// </summary>
    private TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_AddSclItem", "Alle Traces im Zusammenhang mit dem Befehl AddSclItem");

    // Eigene Felder

    private SclIdStructNet[] m_parentPath = null;
    /// <summary>
    /// Class of the child to create. Initialize sets it, and every Execute call reuses it.
    /// </summary>
    private SclClassIdNet m_type = (SclClassIdNet)0;
    /// <summary>
    /// Id path of the created child. Execute fills it and Undo reads it to find the element again;
    /// it stays null until Execute gets that far.
    /// </summary>
    private SclIdStructNet[] m_newChildPath = null;

    /// <summary>
    /// Only the id paths take part in serialization. The live element reference is excluded and has
    /// to be recovered through the paths.
    /// </summary>
    [NonSerialized]
    private Scl m_newElement = null;


    /// <summary>
    /// Marks the command as undoable for the command handling base class.
    /// </summary>
    public AddSclItem()
    {
      m_IsUndoable = true;
    }


    /// <summary>
    /// The created element. It is null before a successful Execute and after Undo.
    /// </summary>
    public Scl NewSclElement
    {
      get { return m_newElement; }
    }


    /// <param name="parent">ParentElement</param>
    /// <param name="type">SclClassIdNet-Enumeration</param>
    public bool Initialize(SclContainer parent, SclClassIdNet type)
    {
      if (parent == null) return false;
      m_type = type;
      // The parent is stored as its id path rather than as a reference, so Execute can find it
      // again by resolving the path.
      m_parentPath = parent.IdStructArray;
      // A parent without an id path cannot be resolved later, so Initialize fails and NameStringId
      // stays unset.
      if (m_parentPath == null) return false;
      NameStringId = "Commands.AddSclItem";
      return true;
    }


    public override bool Execute()
    {
      // Zuerst die Vaterelemente identifizieren und die Referenz bekommen
      SclContainer parent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
      if (parent == null)
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Erzeugung eines Kinds fehlgeschlagen.", "AddSclItem");
        return false;
      }

      // The new child is created from the parent that was just resolved, so a stale path fails
      // above before anything is created.
      SclContainer addIt = parent.CreateSclContainer(m_type, -1);

      if (addIt == null)
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Erzeugung eines Kinds fehlgeschlagen. Typ:" + m_type.ToString() + " unterhalb von " + parent.NameId, "AddSclItem");
        return false;
      }

      // Setzen von Text bzw Namensid
      string name = "";

      // Naming rules: a substation takes the station name from the project file, and a type that
      // needs unique names gets a generated name that is unique among the parent's children. Any
      // other type gets no reftext here.
      if (addIt.IsClass(SclClassIdNet.SclSubstation))
      {
        name = ProjectFile.ProjectFileManager.Instance.IEC61850StationInfo.Name;
      }
      else if (SclNaming.IsTypeUniqueNamed(addIt.ClassId))
      {
        name = SclNaming.CreateUniqueChildName(parent, m_type);
      }

      if (name != "")
        addIt.SetValue(SCLCommonAttribsNet.reftext, name);

      // Falls es weitere Kinder gibt die auch zwingend in diesem Moment erstellt werden müssen...
      if (!BasicTools.AddSubElementsAtCreationTime(addIt)) return false;

      // The path is taken after the mandatory sub-elements exist. Undo depends on it, and without
      // it Execute reports failure with m_IsExecuted still false.
      m_newChildPath = addIt.IdStructArray;
      if (m_newChildPath == null) return false;
      m_newElement = addIt;

      BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parent, addIt.ClassId, addIt));

      m_IsExecuted = true;
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Erzeugung eines Kindelements erfolgreich: Typ:" + m_type.ToString() + " unterhalb von " + parent.NameId, "AddSclItem");

      return true;
    }


    public override bool Undo()
    {
      // Referenz auf Element ergattern
      SclContainer newChild = SclObjectFinder.ResolveIdStructArray(m_newChildPath);
      SclContainer parentRef = SclObjectFinder.ResolveIdStructArray(m_parentPath);
      if ((newChild == null) || (parentRef == null))
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "AddSclItem");
        return false;
      }

      // The class is read before deletion because the child is gone afterwards, and the
      // child-count event still needs it.
      SclClassIdNet type = newChild.ClassId;

      // Deletion goes through the resolved parent. Any result other than NoError leaves
      // m_newElement and m_IsExecuted unchanged.
      SclErrorNet result = parentRef.DeleteChild(newChild);
      if (result != SclErrorNet.NoError)
      {
        Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Rückgängig erfolgreich von -> Elements: Typ:" + m_type.ToString() + " unterhalb von " + parentRef.NameId + "Konte nicht wieder entfernt werden: " + result.ToString(), "AddSclItem");
        return false;
      }

      // Clearing the reference means NewSclElement no longer returns the deleted element.
      m_newElement = null;

      BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parentRef, type, null));

      m_IsExecuted = false;
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Rückgängig erfolgreich von -> Erzeugung eines Kindelements: Typ:" + m_type.ToString() + " unterhalb von " + parentRef.NameId, "AddSclItem");

      return true;
    }
  }
}
