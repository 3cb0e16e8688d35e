using System;
using System.Collections;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{

  /// <summary>
  /// Application of type report.
  /// Does not wrap anything by CL but represents a <see cref="Siemens.Siprotec.SclNET.SclPrivate">SclPrivate</see> element in CN section.
  /// </summary>
  public abstract class ReportApplicationBase : ApplicationBase
  {
    #region member variables
    /// <summary>
    /// The cache flag and the cached list are static, so every caller shares one list. Flag on with
    /// a null list means the next GetApplications call rebuilds it.
    /// </summary>
    private static bool s_ApplicationsCached			= false;
    private static ArrayList s_ApplicationCache		= null;
    #endregion

    #region constructors
    /// <summary>
    /// Constructor of abstract base class.
    /// </summary>
    protected ReportApplicationBase() {}

    /// <summary>
    /// Standard constructor of type ReportApplicationBase
    /// </summary>
    /// <param name="priv">the private where this application is represented by</param>
    public ReportApplicationBase(SclPrivate priv) : base(priv) {}
    #endregion

    #region ApplicationCacheMode property, GetApplications() methods
    /// <summary>
    /// Sets up cache mode e.g. ignore new introduced dataset elements after initial first call
    /// setting it to false resets cache immediately
    /// </summary>
    public static bool ApplicationCacheMode
    {
      get
      {
        return ReportApplicationBase.s_ApplicationsCached;
      }
      set
      {
        ReportApplicationBase.s_ApplicationsCached = value;
        // Switching the mode off drops the cached list. Switching it on again therefore always
        // starts from a fresh build, never from an old one.
        if (ReportApplicationBase.s_ApplicationsCached == false) ReportApplicationBase.s_ApplicationCache = null;
      }
    }

    /// <summary>
    /// Gets all report application instances
    /// </summary>
    /// <returns>an ArrayList of all report applications</returns>
    public static ArrayList GetApplications()
    {
      // The cache is used only when the preset has a cache section, its report-application switch
      // is on and cache mode is on. In every other case the list is rebuilt from the SCL on each
      // call.
      if (ConfPresetManager.Instance.Preset.CachePreset == null) return GetApplicationsInternal();
      if (ConfPresetManager.Instance.Preset.CachePreset.CacheReportApplicationBaseApplications == false) return GetApplicationsInternal();

      // This returns the cached ArrayList itself, so a caller that adds or removes entries changes
      // what later callers get.
      if (ReportApplicationBase.s_ApplicationsCached && ReportApplicationBase.s_ApplicationCache != null)
      {//scl structure has not changed since last calling
        return ReportApplicationBase.s_ApplicationCache;
      }
      else if (ReportApplicationBase.s_ApplicationsCached)
      {//scl structure has changed, update cache
        ReportApplicationBase.s_ApplicationCache = GetApplicationsInternal();
        return ReportApplicationBase.s_ApplicationCache;
      }

      return GetApplicationsInternal();
    }

    /// <summary>
    /// Builds the list in two passes. First, one vendor application per application private in the
    /// communication section. Then one third-party application for each report control not linked
    /// to any vendor application.
    /// </summary>
    private static ArrayList GetApplicationsInternal()
    {
      SclCommunication comm = SclObjectFinder.GetCommunicationSection();
      ArrayList apps = new ArrayList();
      if (comm != null && comm.PrivateCount != 0)
      {
        foreach (SclPrivate priv in comm.Privates)
        {
          if (priv.type != "Siemens-Application") continue;
          ReportSiemensApplication app = new ReportSiemensApplication(priv);
          apps.Add(app);
        }
      }
      // Passing null collects the linked report controls of all vendor applications, whatever
      // their name. These are left out of the third-party pass.
      ArrayList presentReportControls = ReportSiemensApplication.GetSiemensReportControls(null);
      // Performance improvement: We only want to resolve and go through reportControls, which are not yet in reportApplications, 
      // because reportApplications can hold more than one reportControls.
      foreach (SclSubNetwork sn in SubnetworkTools.GetAllSubnetworks()) //UUTS58365 - GetAllSubNetworks() might not work on big CIDs.
      {
        foreach (SclConnectedAP sclConApp in sn.ConnectedAPs)
        {
          foreach (SclLNBase ln in SclObjectFinder.GetAllLNs(sclConApp.RefAccessPoint))
          {
            foreach (SclReportControl rptControl in ln.ReportControls)
              if (!presentReportControls.Contains(rptControl))
                apps.Add(new Report3rdPartyApplication(rptControl));
          }
        }
      }

      return apps;
    }
    #endregion

    #region GetPatternType method
    /// <summary>
    /// Get the ReportControl Pattern.
    /// </summary>
    /// <param name="oldType">if true then old type where all dataset elements in one reportcontrol</param>
    /// <returns>false in case of error</returns>
    /// <since>V4.70</since>
    public static bool GetPatternType(out bool oldType)
    {
      // Returns false only when an IED name from the grouping cannot be resolved. oldType is false
      // unless some device has at least two datasets and the second smallest of them is below its
      // FCDA limit.
      oldType = true;
      bool error = false;
      // First check all Applications for datasets with more than one dataset
      foreach (ApplicationBase app in GetApplications())
      {
        // One application with more than one dataset is enough to need the per-device scan below.
        int dsCount = app.DataSets.Length;
        if (dsCount > 1)
        {
          Console.WriteLine("GetPatternType() *** dsCount > 1 in der {0}", app.Name);
          error = true;
          break;
        }
      }
      // Is there an error?
      if (error)
      {
        // Ok, look into every device for datasets in one report control or for datasets per report control
        foreach (ApplicationBase app in GetApplications())
        {
          Hashtable dataSetsProDevice = new Hashtable();
          if (dataSetsProDevice == null)
          {
            Console.WriteLine("GetPatternType() ***  dataSetsProDevice == null ");
            return false;
          }
          SortDataSetsProDevice(app, ref dataSetsProDevice);
          foreach (String iedName in dataSetsProDevice.Keys)
          {
            SclIED ied = IEDTools.GetIEDByName(iedName);
            if (ied == null)
            {
              Console.WriteLine("GetPatternType() ***  ied == null ");
              return false;
            }
            
            // maximum number of FCDAs in one dataset in the server
            int maxFCDAs = IEDTools.GetMaxFCDACount(ied,true);      
            ArrayList dataSets = dataSetsProDevice[iedName] as ArrayList;
            ArrayList fcdasCount = new ArrayList();
            if (fcdasCount == null)
            {
              Console.WriteLine("GetPatternType() ***  fcdasCount == null ");
              return false;
            }
            foreach (SclDataSet dataSet in dataSets)
              fcdasCount.Add(dataSet.FCDACount);
            fcdasCount.Sort();
            if (fcdasCount.Count > 1) // then there are more than one DFCDA
            {
              // Counts are sorted ascending, so index 1 is the second smallest. Example: counts 5,
              // 20, 40 with a limit of 40 give 20 < 40, so oldType is true. Counts 40, 40 with a
              // limit of 40 do not.
              if ((int)fcdasCount[1] < maxFCDAs) // Old or new type?   
              {  // New Datasets - because DS are smaller than maxFCDA
                oldType = true;
                return true;
              }
            }
          }
        }
        oldType = false;
        return true;
      }
      else
      {
        oldType = false;
        return true;  // No error
      }
    }
    #endregion GetPatternType

    #region Properties
    /// <summary>
    /// Report applications belong to no single subnetwork.
    /// </summary>
    public override SclSubNetwork Subnetwork { get { return null; } }
    #endregion

    #region Methods
    public override CreateDataSetControlBlock GetCreateControlBlockAndDataSetCommand()
    {
      return new CreateDataSetReportControl();
    }


    /// <summary>
    /// Each read scans every subnetwork and builds a new list.
    /// </summary>
    public override ArrayList PrivateLConnections
    {
      get
      {
        ArrayList pLCons = new ArrayList();

        foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks()) //UUTS58365 - GetAllSubNetworks() might not work on big CIDs.
        {
          pLCons.AddRange(GetPrivateLConnections(SclObjectFinder.GetAllLNs(subnet)));
        }
        return pLCons;
      }
    }

    /// <summary>
    /// Return the parent element
    /// </summary>
    /// <returns>the parent element</returns>
    /// <since>V3.80</since>
    public override SclContainer GetCorrespondingParentElement() => SclObjectFinder.GetSubstation();

    /// <summary>
    /// Positions 0 to 3 map to name, description, text and profile name. Any other position changes
    /// nothing and returns an empty string.
    /// </summary>
    public override string ChangeProperty(string newValue, int pos)
    {
      string oldValue = string.Empty;
      switch (pos)
      {
          case 0:
              oldValue = Name;
              Name = newValue;
              break;
          case 1:
              oldValue = Description;
              Description = newValue;
              break;
          case 2:
              oldValue = Text;
              Text = newValue;
              break;
          case 3:
              oldValue = ProfileName;
              ProfileName = newValue;
              break;
      }
      return oldValue;
    }
    #endregion

    #region Client Binding and Buffered setting related methods
    /// <summary>
    /// Collect and return all available application that report the given LN.
    /// Attention: this method will not return applications that are not SIEMENS application.
    /// </summary>
    /// <param name="lnBase">the scl lnbase representant to select suitable applications</param>
    /// <param name="buffered">determines the information model wanted
    /// true -> BRCB, false -> URCB
    /// </param> 
    /// <returns>an array of suitable applications, empty in case lnBase was null or no suitable application was found</returns>
    public ReportSiemensApplication[] GetAlternativeReportApplications(SclLNBase lnBase, bool buffered)
    {
      ArrayList collector = new ArrayList();
      if (lnBase != null)
      {
        // Report controls are matched to the LN by IdNamePath, not by reference.
        string lnId = ((Scl)lnBase).IdNamePath;
        foreach (ReportApplicationBase repApp in GetApplications())
        {
          // Only vendor applications may be collected. The typed ToArray below needs every element
          // to be of the vendor type.
          if (!repApp.IsSiemensApplication)
            continue;  // skip applications created by any other vendor 

          // buffered is compared as the exact text "true" or "false", so a missing attribute
          // matches neither. An application is added once per matching control, so it can appear
          // more than once.
          foreach (SclReportControl sclRepControl in repApp.ReportControls)
            if (((Scl)(SclLNBase)((Scl)sclRepControl).Parent).IdNamePath == lnId) // shall be only one attention change from replace if this occurs!!!
              if (sclRepControl.buffered == ((buffered == true) ? "true" : "false")) collector.Add(repApp);
        }
      }
      return collector.ToArray(typeof(ReportSiemensApplication)) as ReportSiemensApplication[];
    }
    #endregion

    #region helper methods
    private static void SortDataSetsProDevice(ApplicationBase app, ref Hashtable dataSetsProDevice)
    {
      // Does nothing for a null application. Nothing is added when the application has no
      // datasets.
      if (app == null || dataSetsProDevice == null) return;
      foreach (SclDataSet dataSet in app.DataSets)
      {
        // Datasets with no IED parent are left out. Keys are IED names, so IEDs sharing a name
        // share one list.
        SclIED ied = ((Scl)dataSet).get_Parent(SclClassIdNet.SclIED) as SclIED;
        if (ied == null) 
        {
          continue;
        }
        if (!dataSetsProDevice.ContainsKey(ied.name)) dataSetsProDevice.Add(ied.name, new ArrayList());
        (dataSetsProDevice[ied.name] as ArrayList).Add(dataSet);
      }
    }
    #endregion


    /// <summary>
    /// Do we have any suitable dataset candidate for this report application?
    /// </summary>
    /// <param name="dataSet">the dataset to check</param>
    /// <param name="sourceObjectLnBase">the LN of this dataset</param>
    /// <returns>true only if dataset and LN belong to the same IED, false when args were null or they belong to different IEDs</returns>
    public override bool IsDataSetPositionValid(SclDataSet dataSet, SclLNBase sourceObjectLnBase)
    {
      if (dataSet == null || sourceObjectLnBase == null) return false;

      SclIED ied = SclObjectFinder.GetParent(sourceObjectLnBase, SclClassIdNet.SclIED) as SclIED;
      SclIED iedOfDataSet = SclObjectFinder.GetParent(dataSet, SclClassIdNet.SclIED) as SclIED;
      return object.ReferenceEquals(ied, iedOfDataSet);
    }
    /// <summary>
    /// Mixed gives false, the same as False.
    /// </summary>
    public bool DefaultBufferedSetting 
    {
        get
        {
            if (GetBufferedState() == BufferedState.True) return true;
            else return false;
        }
    }
    public bool DefaultClientBindingSetting 
    {
        get
        {
            if (GetClientBindingState() == ClientBindingState.True) return true;
            else return false;
        }
    }
    /// <summary>
    /// Mixed means some of the application's report controls have the setting and others do not.
    /// </summary>
    public enum BufferedState : int { True, False, Mixed } 
    public enum ClientBindingState : int { True, False, Mixed }
    // Method has to be final for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    public abstract BufferedState GetBufferedState();
    public abstract ClientBindingState GetClientBindingState();

    // Method has to be overriden for derived classes
    // see Report3rdPartyApplicaation and ReportSiemensApplication
    //*********************************************************************************
    internal abstract ArrayList ReportControls { get; }
    public abstract bool ClientBindingSettingDisabled { get; } // CLOG9FR-373 - prototype

    }
}
