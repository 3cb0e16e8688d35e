/*
 * Creates a Substation section in the current SCD file as a composite command. It either copies
 * the content of a given template substation or builds a default Equipment element containing a
 * PowerTransformer. The default items and the private element holding the substation's Fenbelia
 * name are pushed onto m_commandStack as sub-commands. Execute clears that stack first, so Redo,
 * which simply calls Execute again, starts from an empty stack. Undo deletes the new substation
 * through its saved id path. Both directions raise the SCD root-changed event only while the
 * static RaiseEventAllowed flag is set.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

// Konvention:
// DiagTool FENBELIA_IEC61850Logic_<Befehlsname>

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Erzeugt eine Substation Section im SCD. Ist eine Vorlage angegeben, wird deren Inhalt
	/// übernommen, sonst wird eine Standardstruktur angelegt.
	/// </summary>
  [Serializable]  
  public class AddSubstation : CompositeCommand  
	{
    /// <summary>
    /// Static switch shared by all instances. While it is false, Execute and Undo of every
    /// AddSubstation skip RaiseScdRootChanged.
    /// </summary>
    public static bool RaiseEventAllowed
    {
      get { return m_raiseEventAllowed; }
      set { m_raiseEventAllowed = value; }
    }

    private TraceSwitch s_traceSwitch;

    private SclIdStructNet[] m_newSubstationPath;
      private string m_FenbeliaNameOfSubstation;
    /// <summary>
    /// Defaults to true, so the events are raised unless a caller switches them off.
    /// </summary>
    private static bool m_raiseEventAllowed = true;

	  public AddSubstation()
	  {
        s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_AddSubstation", "Alle Traces im Zusammenhang mit dem Befehl AddSubstation");

        m_newSubstationPath = null;
        m_Subst = null;
        NameStringId = "Commands.AddSubstation";
        m_IsUndoable = true;
	  }

    /// <summary>
    /// Template substation, excluded from serialization. A null value makes Execute build the
    /// default structure.
    /// </summary>
    [NonSerialized]
    private SclSubstation m_Subst;

    /// <summary>
    /// Always returns true. A null subst is accepted and leads to the default structure, and
    /// nameOfStation becomes the value of the private element that Execute adds.
    /// </summary>
    public bool Initialize(SclSubstation subst, string nameOfStation)
        {
            m_Subst = subst;
            m_FenbeliaNameOfSubstation = nameOfStation;
            return true;
        }
        

    /// <summary>
    /// Clearing the stack first keeps a repeated Execute, such as Redo, from piling up the
    /// sub-commands of an earlier run.
    /// </summary>
    public override bool Execute()
    {
      // Hiermit wird der Stack der Unterbefehle geleert.
      m_commandStack.Clear();

      if (SclObjectFinder.ScdScl == null) return false;

      // Das Teil mit der übergebenen Enumeration erstellen...
      SclSubstation addIt = SclObjectFinder.ScdScl.CreateSclContainer(SclClassIdNet.SclSubstation, -1) as SclSubstation;
      
      if (addIt == null) 
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Erzeugung der Substation Section fehlgeschlagen", "AddSubstation");
        return false;
      }

      // content dem übergebenen element zuweisen
      CopyContentInSection(addIt, m_Subst);
      // With a template, the new substation takes the template's name; without one, it takes the
      // station name from the project file.
      if (m_Subst != null)
        addIt.name = m_Subst.name;
      else
        addIt.name = Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name;

      // The saved path is Undo's only link to the new substation. A null path makes Execute fail
      // without raising events or adding the private element.
      m_newSubstationPath = ((Scl)addIt).IdStructArray;

      if (m_newSubstationPath == null) return false; 
			
      if (m_raiseEventAllowed)
        Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.RaiseScdRootChanged();
      // The private element is added after the root-changed event, so listeners see the substation
      // before it carries the Fenbelia name.
      AddPrivateWithFenbeliaName(addIt);
        
      m_IsExecuted = true;        
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Erzeugung eines Substation erfolgreich", "AddSubstation");			
      return true;
    }


    /// <summary>
    /// Resolves the saved path and deletes the substation from the SCD root. A missing SCD file or
    /// an unresolved path fails without changes.
    /// </summary>
    public override bool Undo()
    {
      // Referenz auf Element ergattern
      SclContainer child = SclObjectFinder.ResolveIdStructArray(m_newSubstationPath);
      SclSCL parentRef = SclObjectFinder.ScdScl;
      if ((child == null) || (parentRef == null))
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "AddSubstation");
        return false;
      }

      SclErrorNet result = parentRef.DeleteChild(child);
      if (result != SclErrorNet.NoError)
      {
        Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Substation konnte beim Undo nicht entfernt werden", "AddSubstation");
        return false;
      }

      if (m_raiseEventAllowed)
        Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.RaiseScdRootChanged();

      m_IsExecuted = false;
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Substation wurde beim Undo korrekt entfernt", "AddSubstation");
      return true;

    }

    /// <summary>
    /// Redo rebuilds the substation from scratch through Execute, which includes a fresh name
    /// lookup and a new sub-command stack.
    /// </summary>
    public override bool Redo()
    {
      return Execute();
    }     

        /// <summary>
        /// Erstellt ein Private-Element mit dem Namen "Siemens-s7ManagerName" und dem
        /// Fenbelia-Namen der Substation als Wert.
        /// </summary>
        /// <param name="newSubst"></param>
        private void AddPrivateWithFenbeliaName(SclSubstation newSubst)
        {
            AddFilledPrivate privateCommand = new AddFilledPrivate();

            // A failed Initialize is only written to the console. Only a successful Execute puts
            // the command on the stack.
            if (!privateCommand.Initialize(newSubst, "Siemens-s7ManagerName", m_FenbeliaNameOfSubstation, false))
                Console.WriteLine("AddPrivateWithFenbeliaName() *** AddFilledPrivate-Initialize ist fehlgeschlagen...\n");
            else
                if (privateCommand.Execute())
                    m_commandStack.Push(privateCommand);
        }

    /// <summary>
    /// Chooses between copying the template and building default content. containerBase is the
    /// template and containerParentBase is the new section.
    /// </summary>
    private void CopyContentInSection(SclContainer containerParentBase, SclContainer containerBase)
    {
      if (containerBase == null)
        CreateDummySubstationSection(containerParentBase);
      else
        AddAllChildrenInSection(containerParentBase, containerBase);

      return;
    }


    private void AddAllChildrenInSection(SclContainer containerParentBase, SclContainer containerBase)
    {
      SclContainer containerParentSub;
      SclContainer containerSub;

      // Walks the template depth first: each container child is copied under the current parent,
      // and its own children are then copied under that copy. Children that are not containers are
      // not copied.
      foreach (Scl sclObject in containerBase.Children)
      {
        containerParentSub = containerParentBase;
        containerSub = sclObject as SclContainer;
        if (containerSub != null)
        {
          AddFilledSclItem addFilled = new AddFilledSclItem();
          // If the copy cannot be made, containerParentSub stays at the current parent, so the
          // template child's children are attached one level higher.
          if (addFilled.Initialize(containerParentSub, containerSub) &&
            addFilled.Execute())
          {
            containerParentSub = addFilled.NewElement;
          }
          AddAllChildrenInSection(containerParentSub, containerSub);
        }
      }
    }

    
    private void CreateDummySubstationSection(SclContainer containerParentBase)
    {
        if (containerParentBase != null)
        {
                AddSclItem addEquipmentComand = new AddSclItem();
                // Example: without a template, the result is Substation, then Equipment, then
                // PowerTransformer. The transformer ends up under the Equipment only because
                // containerParentBase is switched to it below.
                if (addEquipmentComand != null && addEquipmentComand.Initialize(containerParentBase, SclClassIdNet.SclEquipment))
                {
                    if (!addEquipmentComand.Execute()) return;
                    m_commandStack.Push(addEquipmentComand);
                    // From here on the parent is the new Equipment element, so the transformer is
                    // created beneath it.
                    containerParentBase =addEquipmentComand.NewSclElement as SclContainer;
                }

                // If the Equipment step was skipped because Initialize failed, the transformer is
                // created directly under the substation. A failed Execute in either step returns
                // early and leaves the items already created in place.
                AddSclItem addPowerTransformerCommand = new AddSclItem();
                if (addPowerTransformerCommand != null && addPowerTransformerCommand.Initialize(containerParentBase, SclClassIdNet.SclPowerTransformer))
                {
                    if (!addPowerTransformerCommand.Execute()) return;
                    m_commandStack.Push(addPowerTransformerCommand);
                }
        }
    }
	}
}
