using System;
using System.Collections;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
  /// <summary>
  /// Application of type report.
  /// Does not wrap anything by CL but represents a <see cref="Siemens.Siprotec.SclNET.SclPrivate">SclPrivate</see> element in CN section.
  /// </summary>
  public class ReportSiemensApplication : ReportApplicationBase
  {
    /// <summary>
    /// Default constructor of type ReportSiemensApplication.
    /// </summary>
    protected ReportSiemensApplication()
    {}

    /// <summary>
    /// Standard constructor of type ReportSiemensApplication
    /// </summary>
    /// <param name="priv">the private where this application is represented by</param>
    public ReportSiemensApplication(SclPrivate priv) : base(priv) {}


    #region public property set and get methods
    /// <summary>
    /// Name has to be like last 3 chars OK!
    /// If not we get serious troubles in navigation - because IdNamePaths getting nasty!
    /// </summary>
    public override string Name
    {
      get
      {
        if (((Scl)this.m_Priv).IsDeleted ) return String.Empty;
        // Private content fields: 0 name, 1 description, 2 text, 3 profile name. Field 4 is the
        // buffered default and field 5 the client-binding default. A deleted private gives an
        // empty name.
        return PrivateTools.Parse(m_Priv, 4)[0];
      }
      set
      {
        // The old name must be read before anything is written. The report-control link privates
        // are found by matching it.
        string oldName = this.Name;

        RenameDestinationPrivatesContent(value, 0);
        RenameExtRefPrivatesContent(value, 1);
            
        RenamePrivateControlBlockLinkContent(oldName, value);

        // The application's own private is written last, so Name still returns the old value while
        // the renames above run.
        SetPrivateStringValueByPosition(value, 0);
      }
    }
    public override string Description
    {
      get
      {
        return PrivateTools.Parse(m_Priv, 4)[1];
      }
      set
      {
        SetPrivateStringValueByPosition(value, 1);
      }
    }
    public override string Text
    {
      get
      {
        return PrivateTools.Parse(m_Priv, 4)[2];
      }
      set
      {
        SetPrivateStringValueByPosition(value, 2);
      }
    }
    public override string ProfileName
    {
      get
      {
        return PrivateTools.Parse(m_Priv, 4)[3];
      }
      set
      {
        SetPrivateStringValueByPosition(value, 3);
      }
    }
    public override string ProfileUIText
    {
      get
      {
        return "<no Profile defined!>";
      }
    }

    
    #endregion
    public override ApplicationType AppType { get { return ApplicationType.ReportSiemensApplication; } }

    public override bool IsSiemensApplication { get { return true; } }
    /// <summary>
    /// One entry per linked report control that has a dataset. A dataset shared by two controls
    /// appears twice.
    /// </summary>
    public override SclDataSet[] DataSets { get { return (SclDataSet[])GetDataSets().ToArray(typeof(SclDataSet)); } }
    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    internal override ArrayList ReportControls { get { return GetSiemensReportControls(this.Name); } }


    public override PublishResultCode IsControlBlockCreationAllowed(SclLNBase sourceLn)
    {
			// Checks run in this order: null LN, report capability, control block limit. The first
			// failing one decides the result.
			if (sourceLn==null) return PublishResultCode.InvalidArguments;

      SclIED ied = ((Scl)sourceLn).get_Parent(SclClassIdNet.SclIED) as SclIED;

      // check(IEDAttributes) if ied is not reportCapable then return PublishResultCode.ReportConfigurationNotAllowed;
      if (!IEDTools.IsReportCapable(ied, true)) return PublishResultCode.ReportConfigurationNotAllowed;
       
      // check(IEDAttributes) if maxReportControlBlockCount reached then return PublishResultCode.ReportMaxNumberReached;
      int maxReportControlBlocks = IEDTools.GetMaxReportControlBlockCount(ied);
      // A limit of 0 means no report control block may be added.
      if (maxReportControlBlocks == 0) return PublishResultCode.ReportMaxNumberReached; // Read-only attribute 
      // Counts every report control on all access points of the IED, including third-party ones.
      // Example: a limit of 10 with 10 existing gives ReportMaxNumberReached.
      if (GetReportControlCount(ied) >= maxReportControlBlocks) return PublishResultCode.ReportMaxNumberReached;

      return PublishResultCode.CreationAllowed;
    }


    /// <summary>
    /// Rename the content of all Private 
    ///  Siemens-Application-ReportControl
    /// </summary>
    /// <param name="oldValue">name to be changed</param>
    /// <param name="newValue">changed name</param>
    private void RenamePrivateControlBlockLinkContent(string oldValue, string newValue)
    {
      foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks()) //UUTS58365 - GetAllSubNetworks() might not work on big CIDs.
      {
        foreach (SclConnectedAP sclConApp in subnet.ConnectedAPs)
        {
          if (sclConApp == null)  continue;
          foreach (SclPrivate priv in sclConApp.Privates)
          {
            if ( priv == null 
              || priv.type != "Siemens-Application-ReportControl")
              continue;

            // Only field 0, the application name, is compared, as an exact case-sensitive match.
            // Other fields are kept.
            string[] parts = PrivateTools.Split(priv.Content);
            if ( parts[0] == oldValue )
            {
              parts[0] = newValue;
              priv.Content = PrivateTools.ComposeContent(parts);
            }
          }
        }
      }
    }

    #region Helpers

    private ArrayList GetDataSets()
    {
      ArrayList dataSetList = new ArrayList();
      foreach (SclReportControl rpt in GetSiemensReportControls(this.Name)) 
      {
		    if (rpt.RefDataSet != null) dataSetList.Add(rpt.RefDataSet);
      }
      return dataSetList;
    }

    /// <summary>
    /// Get all ReportControl nodes within IED with the given name.
    /// Thes are used within Siemens Applications only
    /// </summary>
    /// <param name="appName">Name of the Application to be search for the report controls</param>
    /// <returns>Arraylist of SclReportControls, wich belong to an application</returns>
    static public ArrayList GetSiemensReportControls(string appName)
    {
      // Link fields: 0 application name, 1 LDevice inst, 2 LN name, 3 report control name. A null
      // appName returns links of every application. Links that do not resolve are skipped
      // silently.
      ArrayList lstRepCtrl = new ArrayList();
      foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks()) //UUTS58365 - GetAllSubNetworks() might not work on big CIDs.
      {
        foreach (SclConnectedAP sclConApp in subnet.ConnectedAPs)
        {
          foreach (SclPrivate priv in sclConApp.Privates)
          {
            if (priv.type != "Siemens-Application-ReportControl")
              continue;

            string[] parts = PrivateTools.Parse(priv, 4);

            // the app names given in private and SclReportControl must be the same
            if (appName != null && parts[0] != appName) 
              continue;

            SclLNBase ln = null;
            // An empty LDevice inst means the LN is looked up directly on the access point, not in
            // a logical device.
            if (parts[1] == string.Empty)
              ln = sclConApp.RefAccessPoint.get_LN(parts[2]);
            else
            {
              SclLDevice ldevice = sclConApp.RefAccessPoint.Server.get_LDevice(parts[1]);
              if (ldevice == null) 
                continue;

              // LLN0 is not found through get_LN and must be taken from LN0.
              if (parts[2] == "LLN0")
                ln = ldevice.LN0;
              else
                ln = ldevice.get_LN(parts[2]);
            }
            if (ln == null) 
              continue;

            // now with lnClass and inst the Prefix is known
            // every other type violates Scl schema, wouldn't be clever!!!

            SclReportControl rce = ln.get_ReportControl(parts[3]);
            if (rce == null) 
              continue;

            lstRepCtrl.Add(rce);
          }
        }
      }
      return lstRepCtrl;
    }

    private int GetReportControlCount(SclIED ied)
    {
      int count = 0;
      foreach (SclAccessPoint ap in ied.AccessPoints)
      {
        foreach (SclLNBase ln in SclObjectFinder.GetAllLNs(ap))
          count += ln.ReportControlCount;
      }
      return count;
    }

    #endregion


    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override ReportApplicationBase.BufferedState GetBufferedState()
    {
      // With no linked report controls, the stored default in field 4 applies. Only the exact text
      // of bool.TrueString gives True.
      if (ReportControls.Count == 0)
      {
        string att = PrivateTools.Parse(this.m_Priv, 5)[4];
        if (att == bool.TrueString) return ReportApplicationBase.BufferedState.True;
        else return ReportApplicationBase.BufferedState.False;
      }
      int numReportControls = ReportControls.Count;
      int numBufferedReportControls = 0;
      foreach (SclReportControl ctrl in ReportControls)
      {
        if (ctrl.buffered == "true") numBufferedReportControls += 1;
      }
      // Example: with 3 controls, 1 buffered gives Mixed, 0 gives False and 3 gives True.
      if (numBufferedReportControls == 0) return ReportApplicationBase.BufferedState.False;
      else if (numBufferedReportControls == numReportControls) return ReportApplicationBase.BufferedState.True;
      else return ReportApplicationBase.BufferedState.Mixed;
    }
    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override ReportApplicationBase.ClientBindingState GetClientBindingState()
    {
      if (ReportControls.Count == 0)
      {
        string att = PrivateTools.Parse(this.m_Priv, 6)[5];
        if (att == bool.TrueString) return ReportApplicationBase.ClientBindingState.True;
        else return ReportApplicationBase.ClientBindingState.False;
      }
      int numReportControls = ReportControls.Count;
      int numClientBindingReportControls = 0;
      foreach (SclReportControl ctrl in ReportControls)
      {
        if (ctrl.RptEnabled != null && ctrl.RptEnabled.ClientLNs != null && ctrl.RptEnabled.ClientLNCount > 0)
          numClientBindingReportControls += 1;
      }
      // When no control has client LNs, the stored default in field 5 applies. So True can be
      // reported although no control binds a client.
      if (numClientBindingReportControls == 0) 
      {
        string att = PrivateTools.Parse(this.m_Priv, 6)[5];
        if (att == bool.TrueString) return ReportApplicationBase.ClientBindingState.True;
        else return ReportApplicationBase.ClientBindingState.False;
      }
      else if (numClientBindingReportControls == numReportControls) return ReportApplicationBase.ClientBindingState.True;
      else return ReportApplicationBase.ClientBindingState.Mixed;
    }

    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public override bool ClientBindingSettingDisabled // CLOG9FR-373 - prototype
    {
      // no general restrictions for Siemens Applications
      get{return false;} 
    }
  }
}
