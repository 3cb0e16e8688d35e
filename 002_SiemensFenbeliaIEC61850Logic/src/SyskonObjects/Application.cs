#region Using directives

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

#endregion

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects

{
    /// <summary>
    /// Applicaion is the base class for ReportApplication and GooseApplication. 
    /// It contains all properties and methods that are the same on 
    /// ReportApplications and GoosApplications.
    /// </summary>
    public abstract class ApplicationBase
    {
        public const string OtherApplicationNameSeparator = ".";

        #region abstract methods

        public abstract Siemens.Fenbelia.IEC61850Logic.Commands.CreateDataSetControlBlock GetCreateControlBlockAndDataSetCommand();

        /// <summary>
        /// Each type (Report3rdParty, ReportSiemens, GooseSiemens) delivers the dataset or 
        /// subnetwork in which the dataset or subnetwork is included.
        /// </summary>
        /// <returns></returns>
        public abstract SclContainer GetCorrespondingParentElement();

        public abstract bool IsDataSetPositionValid(Siemens.Siprotec.SclNET.SclDataSet dataSet, SclLNBase sourceObjectLnBase);
        public abstract string ChangeProperty(string newValue, int pos);

        public abstract PublishResultCode IsControlBlockCreationAllowed(SclLNBase sourceLn);

        #endregion

        #region declaration

        /// <summary>
        /// Contains an app-cyclen privat element. Works like a pin-board to mark the app.
        /// The private will be written inside the scl-data.
        /// </summary>
        protected SclPrivate m_Priv = null;
        /// <summary>
        /// Contains the type of the parent of the LN that is a match for an ExtRef.
        /// </summary>
        private ApplicationType m_ParentType = ApplicationType.UnknownApplication;

        #endregion

        protected ApplicationBase() { }
        protected ApplicationBase(SclPrivate priv) { m_Priv = priv; }

        #region abstract properties

        public abstract string Name { get; set; }
        public abstract string Description { get; set; }
        public abstract string Text { get; set; }
        public abstract string ProfileName { get; set; }
        public abstract string ProfileUIText { get; }
        public abstract SclDataSet[] DataSets { get; }
        public abstract SclSubNetwork Subnetwork { get; }
        public abstract bool IsSiemensApplication { get; }
        /// <summary>
        /// AppType defines the specific type of the application.
        /// </summary>
        public abstract ApplicationType AppType { get; }

        public abstract ArrayList PrivateLConnections { get; }

        #endregion

        #region Equals overwritten

        /// <summary>
        /// The hash stays the object hash although Equals compares by name. Two equal applications
        /// can therefore land in different hash buckets, so hashed lookups cannot rely on Equals.
        /// </summary>
        public override int GetHashCode() { return base.GetHashCode(); }

        public override bool Equals(object obj)
        {
            ApplicationBase app = obj as ApplicationBase;
            if (app == null) return false;
            if (this.IsGOOSE && app.IsGOOSE)
            {
                // Two GOOSE applications are equal only when they share both the subnetwork and
                // the name, so equal names on different subnetworks stay distinct. The subnetworks
                // are compared by reference.
                if (((GooseApplicationBase)this).Subnetwork != ((GooseApplicationBase)app).Subnetwork)
                    return false;
                return this.Name == app.Name;
            }
            else if (this.IsReport && app.IsReport)
            {
                // Report applications are compared by name alone, because the subnetwork plays no
                // part for them. A GOOSE application is never equal to a report application.
                return this.Name == app.Name;
            }
            else
                return false;
        }

        #endregion

        #region properties

        public string SubnetworkName
        {
            get { return this.Subnetwork != null ? this.Subnetwork.name : string.Empty; }
        }

        public bool IsGOOSE
        {
            get
            {
                // A data set application counts as GOOSE only through its ParentType. It is
                // neither GOOSE nor report until ParentType has been set.
                return (AppType == ApplicationType.Goose3rdPartyApplication || AppType == ApplicationType.GooseSiemensApplication
                    || (AppType == ApplicationType.SiemensDataSetApplication && (ParentType == ApplicationType.Goose3rdPartyApplication
                    || ParentType == ApplicationType.GooseSiemensApplication)));
            }
        }

        public bool IsReport
        {
            get
            {
                // The same ParentType rule as IsGOOSE applies here. An UnknownApplication parent
                // gives false for both properties.
                return (AppType == ApplicationType.Report3rdPartyApplication || AppType == ApplicationType.ReportSiemensApplication
                    || (AppType == ApplicationType.SiemensDataSetApplication && (ParentType == ApplicationType.Report3rdPartyApplication
                    || ParentType == ApplicationType.ReportSiemensApplication)));
            }
        }

        public ArrayList NonDeletableAllocs
        {
            get
            {
                ArrayList ret = new ArrayList();
                // Only allocations that have a source and whose source cannot be deleted are kept.
                // An empty allocation list gives an empty list, never null.
                foreach (Allocation alloc in Allocations)
                    if (alloc.SourceDeletable == false && alloc.HasSource == true)
                        ret.Add(alloc);
                return ret;
            }
        }
        /// <summary>
        /// Returns all LConnections from the normal parameters, that one that are contained inside the S>GL variables of the normal datasets.
        /// This property must be overwritten if the normal datasets are inside a subnetwork (GooseApplication). Some times a new objekt is created by 
        /// the getter method
        /// </summary>
        internal LConnection[] NormLConnections
        {
            get
            {
                ArrayList lC = new ArrayList();
                string appName = Name;
                // Applications without a subnetwork, which are report applications, match with an
                // empty subnetwork name rather than null. NormLConnectionsSubnetIndependent is the
                // only place where null is passed.
                string subNetName = Subnetwork != null ? Subnetwork.name : string.Empty;
                // alle references aus allen DataSets holen
                foreach (SclDataSet dataSet in this.DataSets)
                {
                    lC.AddRange(DataSetTools.GetLConnections(dataSet, appName, subNetName));
                }
                return (LConnection[])lC.ToArray(typeof(LConnection));
            }
        }
        /// <summary>
        /// Just like NormLConnections, but the LConnections returned will have the subnetwork name set to null. This
        /// is so because they cannot be fully evaluated in the current context. The Capture Reference dialog will compensate
        /// for that problem.
        /// </summary>
        internal LConnection[] NormLConnectionsSubnetIndependent
        {
            get
            {
                ArrayList lC = new ArrayList();
                // alle references aus allen DataSets holen
                foreach (SclDataSet dataSet in this.DataSets)
                {
                    lC.AddRange(DataSetTools.GetLConnections(dataSet, Name, null));
                }
                return (LConnection[])lC.ToArray(typeof(LConnection));
            }
        }

        /// <summary>
        /// Returns all LConnections from NormLConnections and PrivateLConnections as one joined Array.
        /// </summary>
        internal LConnection[] LConnections
        {
            get
            {
                ArrayList lC = new ArrayList();
                // Connections from the data sets come first and the private connections follow.
                // Callers that index into the result depend on this order.
                lC.AddRange(NormLConnections);
                lC.AddRange(PrivateLConnections);
                return (LConnection[])lC.ToArray(typeof(LConnection));
            }
        }
        /// <summary>
        /// Just like LConnections, but the LConnections returned will have the subnetwork name set to null. This
        /// is so because they cannot be fully evaluated in the current context. The Capture Reference dialog will compensate
        /// for that problem.
        /// </summary>
        internal LConnection[] LConnectionsSubnetworkIndependent
        {
            get
            {
                ArrayList lC = new ArrayList();
                lC.AddRange(NormLConnectionsSubnetIndependent);
                lC.AddRange(PrivateLConnections);
                return (LConnection[])lC.ToArray(typeof(LConnection));
            }
        }

        public Allocation[] Allocations
        {
            get { return AllocTools.GetAllocations(this); }
        }
        /// <summary>
        /// This property holds the type of the parent of the to an ExtRef matching LN.
        /// In case of Goose-Apps it must be InstantiatedInstance, else it will be an IED
        /// </summary>
        public ApplicationType ParentType
        {
            get { return m_ParentType; }
            set { m_ParentType = value; }
        }

        #endregion

        #region methods

        public SclContainer GetRepresentationElement()
        {
            return m_Priv;
        }

        /// <summary>
        /// Will only rename something if the index is any of 0,3 (sending side destination names)
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <seealso cref="RenameExtRefPrivatesContent"/>
        public bool RenameDestinationPrivatesContent(string newName, int index)
        {
            // Positions 0 and 3 of the private content belong to the sending side. Any other index
            // leaves the privates untouched and returns false.
            switch (index)
            {
                case 0:
                case 3:
                    SclPrivate priv;
                    foreach (LConnection con in PrivateLConnections)
                    {
                        // typcasting does not make sense, everything should be a private here, just to be save
                        priv = con.Destination as SclPrivate;
                        // Destinations that are not privates are skipped without a message and do
                        // not change the return value.
                        if (priv == null) continue;
                        // perform the rename
                        WriteOneElementInPrivate(ref priv, newName, index);
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Will only rename something if the index is any of 1,2 (reception side destination names)
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <seealso cref="RenameDestinationPrivatesContent"/>
        public bool RenameExtRefPrivatesContent(string newName, int index)
        {
            // Positions 1 and 2 belong to the receiving side and are written into the private of
            // each ExtRef. Other indexes return false without changes.
            switch (index)
            {
                case 1:
                case 2:
                    SclPrivate priv;
                    foreach (LConnection con in NormLConnections)
                    {
                        if (con.Destination == null || con.Destination.ClassId != SclClassIdNet.SclExtRef)
                            continue;
                        // get the corresponding private for the ExtRef
                        priv = SclObjectFinder.GetCorrespondingPrivateForExtRef((SclExtRef)con.Destination, null, null);
                        if (priv == null) continue;
                        // perform the rename
                        String[] args = PrivateTools.Split(priv.Content);
                        // This assumes the split content has at least index+1 fields. Unlike
                        // WriteOneElementInPrivate, the array is not enlarged here.
                        args[index] = newName;
                        priv.Content = PrivateTools.ComposeContent(args);
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the application is the right one to store a given allocation by
        /// means of Drag&Drop.
        /// </summary>
        /// <param name="alloc"></param>
        /// <returns></returns>
        public bool IsDropAllowed(Allocation alloc)
        {
            // An allocation without a source, or a Siemens application, always accepts the drop.
            // For other applications, only the data set of the first connection is compared with
            // the application's first data set.
            if (!alloc.HasSource) return true;
            if (this.IsSiemensApplication) return true;
            // result taken from first LConnection in allocation
            SclDataSet srcDataSet = null;
            if (alloc.LConnections.Length > 0 && alloc.LConnections[0].FCDA != null)
                srcDataSet = ((Scl)alloc.LConnections[0].FCDA).Parent as SclDataSet;
            // or generated dataSet (when no LConnections are pres.)
            SclDataSet dstDataSet = null;
            if (this.DataSets.Length > 0)
                dstDataSet = this.DataSets[0];
            // When the allocation has no usable FCDA and the application has no data sets, both
            // values are null and the drop is allowed.
            return srcDataSet == dstDataSet;
        }

        public ArrayList SiemensSendingAccessPointsNames
        {
            get
            {
                ArrayList retList = new ArrayList();
                foreach (SclDataSet dataSet in DataSets)
                {
                    SclAccessPoint ap = AccessPointTools.GetParentAccessPoint(dataSet);
                    string apName = AccessPointTools.GetNormText(ap);
                    // Each access point name is listed once, even when several data sets live
                    // under the same access point.
                    if (!retList.Contains(apName))
                        retList.Add(apName);
                }
                return retList;
            }
        }

        /// <summary>
        /// Returns all connections that are stored in the LNs that are passed,
        /// as Lconnections
        /// </summary>
        /// <param name="lnList"></param>
        /// <returns></returns>
        protected ArrayList GetPrivateLConnections(ArrayList lnList)
        {
            ArrayList retList = new ArrayList();
            if (lnList == null) return retList;
            string appName = this.Name;
            string subNetName = this.Subnetwork != null ? this.Subnetwork.name : string.Empty;
            foreach (SclLNBase ln in lnList)
            {
                foreach (SclPrivate priv in ln.Privates)
                    if (PrivateMatchesApplicationSubnetName(priv, appName, subNetName))
                        retList.Add(new LConnection(null, priv));
            }
            return retList;
        }

        private bool PrivateMatchesApplicationSubnetName(SclPrivate priv, string appName, String subnetName)
        {
            // Only the private type Siemens-Application-IntAdr carries a connection. Field 0 holds
            // the application name and field 3 the subnetwork name.
            if (priv.type != "Siemens-Application-IntAdr")
                return false;
            string[] tokens = PrivateTools.Parse(priv, 4);
            return (tokens[0] == appName &&
                tokens[3] == subnetName);
        }

        /// <summary>
        /// Looks for a private containing an application. Luckily, there are no ReportApplications
        /// defined with privates of this type, so we can be save here.
        /// </summary>
        /// <param name="cont"></param>
        /// <returns></returns>
        protected static ApplicationBase[] CollectSiemensApplications(SclContainer cont)
        {
            ArrayList retList = new ArrayList();
            // A null container returns null, not an empty array, so callers must check for null.
            if (cont == null) return null;

            foreach (Scl scl in cont.Children)
            {
                // Only direct children of type Siemens-Application are looked at. Every hit
                // becomes a GooseSiemensApplication, which relies on no report application using
                // this private type.
                if (scl.ClassId != SclClassIdNet.SclPrivate
                    || ((SclPrivate)scl).type != "Siemens-Application")
                    continue;
                SclPrivate appPriv = scl as SclPrivate;
                String[] parts = PrivateTools.Parse(appPriv, PrivateTools.PrivateSubApplicationPropCount);
                if (parts.Length <= 11)
                    retList.Add(new GooseSiemensApplication(appPriv));
            }
            return (ApplicationBase[])retList.ToArray(typeof(ApplicationBase));
        }

        /// <summary>
        /// Sets a string with given index in the corr. private of the application
        /// Responds silenty in the case the index value is out of the index range 
        /// depending on the value of the private (it comes from an old project)
        /// </summary>
        /// <param name="newString"></param>
        /// <param name="index"></param>
        protected void SetPrivateStringValueByPosition(String newString, int index)
        {
            // A negative index is ignored. An index past the end enlarges the content in
            // WriteOneElementInPrivate.
            if (index < 0) return;
            WriteOneElementInPrivate(ref m_Priv, newString, index);
        }

        /// <summary>
        /// Returns true if a goose or a report application exists for the given subnet
        /// </summary>
        /// <param name="subnet"></param>
        /// <returns></returns>
        public static bool HasApplications(SclSubNetwork subnet)
        {
            if (subnet == null)
                return false;
            bool hasApp = false;
            // check normal parameters
            foreach (SclPrivate subPriv in subnet.Privates)
                if (subPriv.type == "Siemens-Application")
                {
                    hasApp = true;
                    break;
                }
            // check connected parameters
            if (!hasApp)
            {
                foreach (SclConnectedAP cap in subnet.ConnectedAPs)
                    if (cap.GSECount > 0)
                    {
                        hasApp = true;
                        break;
                    }
            }
            return hasApp;
        }

        /// <summary>
        /// Will return true if the application is unique inside the given subnetwork
        /// </summary>
        /// <param name="subnet"></param>
        /// <param name="currentApplication"></param>
        /// <param name="newApplicationName"></param>
        /// <returns></returns>
        public static bool IsApplicationNameUnique(SclSubNetwork subnet, ApplicationBase currentApplication, string newApplicationName)
        {
            // no name provided
            if (newApplicationName != null && newApplicationName.Length == 0)
                return false;
            ArrayList appNames = new ArrayList();
            foreach (ApplicationBase app in GetApplications(subnet))
            {
                // The current application is left out by its name, so keeping the unchanged name
                // counts as unique. currentApplication must not be null.
                if (app.Name == currentApplication.Name)
                    continue;
                appNames.Add(app.Name);
            }
            return (!appNames.Contains(newApplicationName));
        }

        /// <summary>
        /// Calls GetApplications to get the application in the set of
        /// both report and goose applications. Note that this method will return
        /// all applications available in the set. This is bad in case of special
        /// applications (e.g. protection functions).
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetApplications()
        {
            ArrayList retList = new ArrayList();
            // retrieve all report applications
            retList.AddRange(ReportApplicationBase.GetApplications());
            // retrieve all goose applications
            foreach (SclSubNetwork subnet in SubnetworkTools.GetAllSubnetworks())
                retList.AddRange(GooseApplicationBase.GetApplications(subnet));
            return retList;
        }

        public static ArrayList GetApplications(SclSubNetwork subnet)
        {
            // A null subnetwork means report applications, because GOOSE applications always
            // belong to a subnetwork.
            if (subnet == null)    // search for report applications
                return ReportApplicationBase.GetApplications();
            // else search for goose applications in subnetwork
            return GooseApplicationBase.GetApplications(subnet);
        }

        /// <summary>
        /// Find application with name
        /// Will return null if the application cannot be found.
        /// </summary>
        /// <param name="demandedAppName"></param>
        /// <param name="subnet"></param>
        /// <returns></returns>
        public static ApplicationBase GetApplicationByName(SclSubNetwork subnet, string demandedAppName)
        {
            foreach (ApplicationBase app in GetApplications(subnet))
                if (app.Name == demandedAppName)
                    return app;
            return null;
        }

        /// <summary>
        /// Determine the unique application id, taken from the names involved in GOOSE setting (IED, LDevice,
        /// LN, GSE name, Data set name).
        /// </summary>
        /// <param name="gseControl"></param>
        /// <returns></returns>
        public static string Create3rdPartyApplicationName(SclGSEControl gseControl)
        {
            // A missing control block or data set gives an empty name instead of an exception.
            if (gseControl == null || gseControl.RefDataSet == null) return string.Empty;
            return Create3rdPartyApplicationName(gseControl.RefDataSet, gseControl.name);
        }

        /// <summary>
        /// Determine the unique application id, taken from the names involved in Report setting (IED, LDevice,
        /// LN, Report name, Data set name).
        /// </summary>
        /// <param name="reportControl"></param>
        /// <returns></returns>
        public static string Create3rdPartyApplicationName(SclReportControl reportControl)
        {
            if (reportControl == null || reportControl.RefDataSet == null) return string.Empty;
            return Create3rdPartyApplicationName(reportControl.RefDataSet, reportControl.name);
        }

        public static string Create3rdPartyApplicationName(SclDataSet dataSet, string cbName)
        {
            // The null check also covers dataSet, although the exception always names cbName.
            if (dataSet == null || cbName == null)
                throw new ArgumentNullException("cbName", "All parameters must be non-null!");
            SclLNBase ln = dataSet.get_Parent(SclClassIdNet.SclLNBase) as SclLNBase;
            if (ln == null)
            {
                string msg = "LNBase not found!";
                throw new InvalidOperationException(msg);
            }
            SclLDevice lDevice = dataSet.get_Parent(SclClassIdNet.SclLDevice) as SclLDevice;
            if (lDevice == null)
            {
                string msg = "LDevice not found!";
                throw new InvalidOperationException(msg);
            }
            SclAccessPoint ap = lDevice.get_Parent(SclClassIdNet.SclAccessPoint) as SclAccessPoint;
            if (ap == null)
            {
                string msg = "AccessPoint not found!";
                throw new InvalidOperationException(msg);
            }
            // The parent of the access point is taken to be the IED without a check. A wrong
            // parent type throws InvalidCastException.
            SclIED ied = (SclIED)ap.Parent;
            string apName = ied.name;
            // The access point name is added only when the IED has more than one access point. For
            // example, IED1 with a single access point, LDevice inst LD0, LN id LLN0, control
            // block gcb1 and data set DS1 gives IED1.LD0.LLN0.gcb1.DS1. With two access points and
            // access point S1, it gives IED1.S1.LD0.LLN0.gcb1.DS1.
            if (ied.AccessPointCount > 1) apName += "." + ap.name;

            string appName = apName + "." + lDevice.inst + "." + ln.Id;
            // An empty control block name is left out, so the name above becomes
            // IED1.LD0.LLN0.DS1.
            if (cbName != null && cbName.Length > 0)
                appName += ("." + cbName);
            appName += "." + dataSet.name;
            return appName;
        }

        /// <summary>
        /// GetApplicationNamesFromVirtualElement retrieves all applications that are
        /// defined by private tags inside a given container.
        /// </summary>
        /// <param name="virtContainer"></param>
        /// <returns></returns>
        public static ArrayList GetApplicationInfos(SclContainer virtContainer)
        {
            if (virtContainer == null) return new ArrayList();
            if (virtContainer.IsClass(SclClassIdNet.SclExtRef))
                return GetApplicationInfos(virtContainer as SclExtRef);
            if (virtContainer.IsClass(SclClassIdNet.SclFCDA))
                return GetApplicationInfos(virtContainer as SclFCDA);
            // Only privates of type Siemens-Application-IntAdr are evaluated. Any other container
            // gives an empty list.
            if (virtContainer.IsClass(SclClassIdNet.SclPrivate)
                && ((SclPrivate)virtContainer).type == "Siemens-Application-IntAdr")
                return GetApplicationInfos(virtContainer as SclPrivate);
            return new ArrayList();
        }

        private static ArrayList GetApplicationInfos(SclExtRef extRef)
        {
            ArrayList ret = new ArrayList();
            if (extRef == null) return ret;
            SclLNBase refLN = extRef.RefLNBase;

            if (refLN == null) return ret;

            StringCollection appName = SclObjectFinder.GetApplicationNameForExtRef(extRef);
            // The name collection must have exactly three entries: application name, subnetwork
            // and type name. Any other count falls back to searching for an FCDA with the same DO
            // and DA names.
            if ((appName != null && appName.Count == 3))
            {
                ApplicationType appType = ApplicationType.UnknownApplication;
                try
                {
                    // The type name is parsed without regard to case. When it cannot be parsed,
                    // the type stays UnknownApplication and the info is still added.
                    appType = (ApplicationType)Enum.Parse(typeof(ApplicationType), appName[2], true);
                }
                catch (TypeInitializationException)
                {
                    Console.WriteLine("GetApplicationInfos - Exception...\n");
                }
                catch
                {
                    Console.WriteLine("GetApplicationInfos...\n");
                }

                ApplicationInfo appInfo = new ApplicationInfo(appName[0], appType, appName[1]);
                ret.Add(appInfo);
            }
            else    // don't find the private, we try to find the same signal reference somewhere else in SCL
            {
                ArrayList fcdas = SclObjectFinder.GetReferencingContainersByType(refLN, SclClassIdNet.SclFCDA);
                foreach (SclFCDA fcda in fcdas)
                    if (fcda.doName == extRef.doName && fcda.daName == extRef.daName)
                    {
                        ArrayList appNames = GetApplicationInfos(fcda);
                        ret.AddRange(appNames);
                    }
            }
            return ret;
        }

        private static ArrayList GetApplicationInfos(SclPrivate priv)
        {
            ArrayList ret = new ArrayList();
            if (priv == null) return ret;
            // Tokens are read as 0 for the application name and 2 for the type. The subnetwork
            // comes from the parent LN, not from the private itself.
            String[] tokens = PrivateTools.Parse(priv, 3);

            string subnetName = string.Empty;
            SclLNBase ln = priv.get_Parent(SclClassIdNet.SclLNBase) as SclLNBase;
            if (ln != null)
            {
                SclSubNetwork subnet = SubnetworkTools.GetSubnetworkOfLN(ln);
                if (subnet != null)
                    subnetName = subnet.name;
            }

            ApplicationType appType = ApplicationType.UnknownApplication;
            try
            {
                appType = (ApplicationType)Enum.Parse(typeof(ApplicationType), tokens[2], true);
            }
            catch (TypeInitializationException)
            {
                Console.WriteLine("GetApplicationInfos - Exception...\n");
            }
            catch
            {
                Console.WriteLine("GetApplicationInfos...\n");
            }

            ApplicationInfo appInfo = new ApplicationInfo(tokens[0], appType, subnetName);
            ret.Add(appInfo);
            return ret;
        }

        private static ArrayList GetApplicationInfos(SclFCDA fcda)
        {
            ArrayList ret = new ArrayList();
            if (fcda == null) return ret;
            SclDataSet dataSet = fcda.Parent as SclDataSet;
            if (dataSet == null) return ret;
            // search for Goose Ctrl
            ArrayList gseCtrls = SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.SclGSEControl);
            ArrayList privGSEs = DataSetTools.FindMatchingPrivateGSEs(dataSet); // search GSE with matching dataset

            StringCollection gseNames = new StringCollection();
            StringCollection appNames = new StringCollection();
            foreach (SclPrivate priv in privGSEs)
            {
                String[] privParams = PrivateTools.Parse(priv, 2);
                gseNames.Add(privParams[1]);
                appNames.Add(privParams[0]);
            }
            foreach (SclGSEControl gse in gseCtrls)
            {
                string subnetName = string.Empty;
                SclLNBase ln = gse.get_Parent(SclClassIdNet.SclLNBase) as SclLNBase;
                if (ln != null)
                {
                    SclSubNetwork subnet = SubnetworkTools.GetSubnetworkOfLN(ln);
                    if (subnet != null) subnetName = subnet.name;
                }

                // A GSE control whose name matches a GSE private gets the application name stored
                // there and is recorded as GooseSiemensApplication. Any other GSE control gets a
                // generated name and is recorded as Goose3rdPartyApplication.
                if (gseNames.Contains(gse.name))
                {
                    int pos = gseNames.IndexOf(gse.name);
                    string appName = string.Empty;
                    // The bounds check guards against a name list that is shorter than the
                    // application list. In that case the application name stays empty.
                    if (appNames.Count > pos) appName = appNames[pos];

                    ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.GooseSiemensApplication, subnetName);
                    ret.Add(appInfo);
                }
                else
                {
                    string appName = Create3rdPartyApplicationName(dataSet, gse.name);
                    ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.Goose3rdPartyApplication, subnetName);
                    ret.Add(appInfo);
                }
            }

            // search for Report Ctrl
            ArrayList repCtrls = SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.SclReportControl);
            ArrayList privRepCtrls = DataSetTools.FindMatchingPrivateReportCtrls(dataSet); // search report controls with matching dataset

            StringCollection repCtrlNames = new StringCollection();
            StringCollection repAppNames = new StringCollection();
            foreach (SclPrivate priv in privRepCtrls)
            {
                // For report control privates, field 3 holds the control name and field 0 the
                // application name.
                String[] privParams = PrivateTools.Parse(priv, 4);
                repCtrlNames.Add(privParams[3]);
                repAppNames.Add(privParams[0]);
            }
            foreach (SclReportControl repCtrl in repCtrls)
                if (repCtrlNames.Contains(repCtrl.name))
                {
                    string appName = string.Empty;
                    int pos = repCtrlNames.IndexOf(repCtrl.name);
                    if (repAppNames.Count > pos) appName = repAppNames[pos];

                    // Report infos always carry an empty subnetwork name, to match the null
                    // subnetwork used for report applications in GetApplications.
                    ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.ReportSiemensApplication, string.Empty);
                    ret.Add(appInfo);
                }
                else
                {
                    string appName = Create3rdPartyApplicationName(dataSet, repCtrl.name);
                    ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.Report3rdPartyApplication, string.Empty);
                    ret.Add(appInfo);
                }

            // search for SampledValueCtrl
            ArrayList svCtrls = SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.SclSampledValueControl);
            foreach (SclSampledValueControl svCtrl in svCtrls)
            {
                string appName = Create3rdPartyApplicationName(dataSet, svCtrl.name);
                ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.SampledValue3rdPartyApplication, string.Empty);
                ret.Add(appInfo);
            }

            // search for LogCtrl
            ArrayList logCtrls = SclObjectFinder.GetReferencingContainersByType(dataSet, SclClassIdNet.SclLogControl);
            foreach (SclLogControl logCtrl in logCtrls)
            {
                string appName = Create3rdPartyApplicationName(dataSet, logCtrl.name);
                ApplicationInfo appInfo = new ApplicationInfo(appName, ApplicationType.Log3rdPartyApplication, string.Empty);
                ret.Add(appInfo);
            }

            return ret;
        }

        public override string ToString()
        {
            return Name + " - " + Description + " - " + Text;
        }

        #endregion

        #region private methods

        private void WriteOneElementInPrivate(
            ref SclPrivate priv, string newValue, int index)
        {
            string[] args = PrivateTools.Split(priv.Content);
            int newLength = args.Length;
            // The content grows so that index fits, and the new gaps stay null. For example, 2
            // existing fields with index 4 give 5 fields, where fields 2 and 3 are null.
            if (args != null && args.Length <= index)
                newLength = index+1;

            String[] tmpArgs = new String[newLength];

            for (int i = 0; i < args.Length; i++)
                tmpArgs[i] = args[i];
            tmpArgs[index] = newValue;

            priv.Content = PrivateTools.ComposeContent(tmpArgs);
        }
        #endregion
    }

    /// <summary>
    /// The class ApplicationInfo collects all information needed to create an Ied3rdPartyApplication.
    /// </summary>
    public class ApplicationInfo
    {
        private string m_applicationName = string.Empty;
        private ApplicationType m_applicationType = ApplicationType.UnknownApplication;
        private string m_applicationSubnet = string.Empty;

        public ApplicationInfo(string appName, ApplicationType appType, string appSubnet)
        {
            m_applicationName = appName;
            m_applicationType = appType;
            m_applicationSubnet = appSubnet;
        }
        public string ApplicationName
        {
            get { return m_applicationName; }
            set { m_applicationName = value; }
        }
        public ApplicationType ApplicationType
        {
            get { return m_applicationType; }
            set { m_applicationType = value; }
        }
        public string ApplicationSubnet
        {
            get { return m_applicationSubnet; }
            set { m_applicationSubnet = value; }
        }
    }

    #region Eventargs for AppHandling

    /// <summary>
    /// ApplicationCountChangedEventArgs is used to communicate any changes in the number of application of a device
    /// or subnetwork to other entities.
    /// </summary>
    public class ApplicationCountChangedEventArgs : System.EventArgs
    {
        public bool Deleted
        {
            get { return m_deleted; }
        }
        public ApplicationBase ApplicationBase
        {
            get { return m_application; }
        }

        public SclSubNetwork Subnetwork
        {
            get { return m_subnetwork; }
        }

        private bool m_deleted = false;
        private ApplicationBase m_application = null;
        private SclSubNetwork m_subnetwork = null;

        public ApplicationCountChangedEventArgs() { }
        public ApplicationCountChangedEventArgs(SclSubNetwork subnetwork,
            bool deleted, ApplicationBase application)
        {
            m_subnetwork = subnetwork;
            m_deleted = deleted;
            m_application = application;
        }
    }
    #endregion
}
