/*
 * Adds a new subnetwork to the Communication section of the current SCD file as an undoable
 * command, and creates that section first when the file has none. Execute names the subnetwork
 * uniquely among its siblings when the naming rules require it, and adds the mandatory
 * sub-elements. It then saves the subnetwork's id path and raises a child-count event on the
 * Communication section. Undo resolves the saved path, deletes the subnetwork from the current
 * Communication section and raises the event with no child.
 */
using System;
using Siemens.PTD.CommandHandling;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
  /// <summary>
  /// Erzeugt bei Bedarf eine Communication Section und fügt ein Subnetwork hinzu.
  /// </summary>
  [Serializable]  
  public class AddSubNetwork : Command
  {
    /// <summary>
    /// Field name shares the switch naming pattern of the other commands; enable
    /// FENBELIA_IEC61850Logic_AddSubNetwork to trace this command.
    /// </summary>
    TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_AddSubNetwork", "Alle Traces im Zusammenhang mit dem Befehl AddSubNetwork");

    /// <summary>
    /// Id path of the created subnetwork. It is the state Undo needs, and it is kept through
    /// serialization.
    /// </summary>
    private SclIdStructNet[] m_newSubnetPath = null;
    /// <summary>
    /// Live reference for callers of NewSubnet, excluded from serialization. It is null before
    /// Execute succeeds and after Undo.
    /// </summary>
    [NonSerialized]
    private SclSubNetwork m_newSubnet = null;
    

    public AddSubNetwork()
    {
      m_IsUndoable = true;
    }


    public SclSubNetwork NewSubnet
    {
      get { return m_newSubnet; }
    }


    /// <summary>
    /// Takes no arguments because the target is always the SCD file's Communication section. It
    /// only sets the display name id and cannot fail.
    /// </summary>
    public override bool Initialize()
    {
      NameStringId = "Commands.AddSclItem";
      return true;
    }


    public override bool Execute()
    {
      // Without a loaded SCD file there is nothing to attach to, so Execute fails before creating
      // anything.
      if (SclObjectFinder.ScdScl == null) return false;
   
      // Wenn notwendig dann legen wir noch die Communication Section an 
      SclCommunication com = SclObjectFinder.ScdScl.Communication;
      // The Communication section is created on demand, so a file without one still receives the
      // subnetwork.
      if (com == null) com = SclObjectFinder.ScdScl.CreateCommunication(-1);
      if (com == null) 
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Erzeugung der Communication Section fehlgeschlagen", "AddSubNetwork");
        return false;
      }                  

      // Das Subnetz erstellen...
      SclSubNetwork subnetwork = com.CreateSubNetwork(-1);
     
      if (subnetwork == null) 
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Erzeugung eines Kinds fehlgeschlagen. Typ: Subnetz unterhalb von Communication", "AddSubnetwork");
        return false;
      }

      // Setzen von Text bzw Namensid			
      string name = "";
      // The check uses the fixed subnetwork class, so the result is the same on every call. A
      // generated name is unique among the Communication section's children.
      if (SclNaming.IsTypeUniqueNamed(SclClassIdNet.SclSubNetwork))
      {
        name = SclNaming.CreateUniqueChildName(com, SclClassIdNet.SclSubNetwork);
      }
      if (name != "")
        subnetwork.SetValue(SCLCommonAttribsNet.reftext, name);
   
      // Falls es weitere Kinder gibt die auch zwingend in diesem Moment erstellt werden müssen...
      if (!BasicTools.AddSubElementsAtCreationTime(subnetwork)) return false;
      
      // Taken after the mandatory sub-elements are added. A null path makes Execute fail with
      // m_IsExecuted still false.
      m_newSubnetPath = subnetwork.IdStructArray;          

      if (m_newSubnetPath == null) return false;
      m_newSubnet = subnetwork;
      BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(com, subnetwork.ClassId, subnetwork));

      m_IsExecuted = true;        
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Erzeugung eines Subnetzes erfolgreich", "AddSubnetwork");			
      return true;

    }


    public override bool Undo()
    {
      // Referenz auf Element ergattern
      SclContainer child = SclObjectFinder.ResolveIdStructArray(m_newSubnetPath);
      // The parent is not stored. Undo uses whatever Communication section the SCD file has at
      // that moment.
      SclContainer parentRef = SclObjectFinder.ScdScl.Communication;
      if ((child == null) || (parentRef == null))
      {
        Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "AddSubnetwork");
        return false;
      }

      // The class is captured before deletion so the child-count event can still report it.
      SclClassIdNet type = child.ClassId;

      SclErrorNet result = parentRef.DeleteChild(child);
      if (result != SclErrorNet.NoError)
      {
        Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Subnetz konnte beim Undo nicht entfernt werden", "AddSubnetwork");
        return false;
      }
      m_newSubnet = null;

      BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(parentRef, type, null));
      
      m_IsExecuted = false;
      Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Subnetz wurde beim Undo korrekt entfernt", "AddSubnetwork");
      return true;
    }
  }
}
