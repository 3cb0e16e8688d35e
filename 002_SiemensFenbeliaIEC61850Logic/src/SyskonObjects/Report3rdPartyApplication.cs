using System;
using System.Collections;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
  /// <summary>
  /// Application of type report.
  /// </summary>
  public class Report3rdPartyApplication : ReportApplicationBase
  {
    /// <summary>
    /// Wraps exactly one report control. The constructor rejects null, so this field is set for the
    /// object's whole life.
    /// </summary>
    private SclReportControl m_ReportControl = null;
    private string m_Name = string.Empty;

    public Report3rdPartyApplication(SclReportControl reportControl)
    {
      if (reportControl == null) throw new ArgumentNullException("reportControl", "Nullreferenz weist auf schweren Schmu hin!"); 
      m_ReportControl = reportControl;
      // The name is fixed at construction. Later edits to the report control do not change it, and
      // the Name setter discards assignments.
      m_Name = ApplicationBase.Create3rdPartyApplicationName(m_ReportControl);
    }

    public override string Name
    {
      get
      {
        return m_Name;
      }
      // Name, Description, Text and ProfileName setters discard values. ChangeProperty still
      // returns the old value, but nothing is stored.
      set
      {
      }
    }
    public override string Description
    {
      get
      {
        return string.Empty;
      }
      set
      {
      }
    }
    public override string Text
    {
      get
      {
        return string.Empty;
      }
      set
      {
      }
    }
    public override string ProfileUIText
    {
      get
      {
        return "<no Profile defined!>";
      }
    }
    
    public override string ProfileName //CLOG9FR-368
    {
      get { return "<no Profile defined!>"; }
      set {}
    }

    public override SclDataSet[] DataSets
    {
      get
      {
        ArrayList dataSetList = new ArrayList();
		    // The result holds zero or one dataset.
		    if (m_ReportControl != null && m_ReportControl.RefDataSet != null) dataSetList.Add(m_ReportControl.RefDataSet);
        return (SclDataSet[])dataSetList.ToArray(typeof(SclDataSet));
      }
    }

    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    internal override ArrayList ReportControls
    {
      get
      {
        ArrayList arrayList = new ArrayList();
        if (m_ReportControl != null) arrayList.Add(m_ReportControl);
        return arrayList;
      }
    }

    public override PublishResultCode IsControlBlockCreationAllowed(SclLNBase sourceLn)
    {
      // Always denied, whatever the source LN.
      return PublishResultCode.CreationDeniedAlienApp;
    }

    public override bool IsSiemensApplication { get { return false; } }
    public override ApplicationType AppType { get { return ApplicationType.Report3rdPartyApplication;} }

    // Method has to be final for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override ReportApplicationBase.BufferedState GetBufferedState()
    {
      // Only the exact text "true" counts as buffered. A missing or any other value gives False,
      // and this type never reports Mixed.
      if (m_ReportControl.buffered != null && m_ReportControl.buffered == "true") 
        return ReportApplicationBase.BufferedState.True;
      else
        return ReportApplicationBase.BufferedState.False;
    }
    // Method has to be final for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override ReportApplicationBase.ClientBindingState GetClientBindingState()
    {
      // True needs at least one client LN under RptEnabled. A missing RptEnabled or an empty
      // client list gives False.
      if ( m_ReportControl.RptEnabled != null 
        && m_ReportControl.RptEnabled.ClientLNs != null
        && m_ReportControl.RptEnabled.ClientLNCount > 0 )
      {
        return ReportApplicationBase.ClientBindingState.True;
      }
      else
        return ReportApplicationBase.ClientBindingState.False;
    }

    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override bool ClientBindingSettingDisabled // CLOG9FR-373 - prototype
    {
         get 
         { 
           // only attr mandatory = false (case N) inputs permitted                    
           // for 'report 3rd party' we do not permit to change anything
           // solution plugins can process 3rd party reportcontrols
           if (m_ReportControl == null) return true;
           // The setting is editable only when at least one connection has a destination. With no
           // connections it stays disabled.
           foreach (LConnection lcon in this.LConnections) //UUTS58365 - ReportApplicationBase.LConnections might not work on big CIDs.
           {
             if (lcon.Destination != null) return false;
           }
           return true;
         }
    } 

  }
}
