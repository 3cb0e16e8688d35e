/*
 * Creates a GOOSE data set in the LN0 of a logical node's device, a GSE control block that refers
 * to it, the GSE entry on the subnetwork and a Private on the connected access point that records
 * application, ldInst and control block name. Initialize stores only the application name and the
 * LN0 id path. Execute resolves them, builds the four objects in dependency order and stores their
 * id paths so that Undo can resolve and delete them. Both Execute and Undo raise a
 * child-count-changed event for the goose application. The data set name and the app ID are the
 * lowest unused numbers in the IED's data sets and across every subnetwork's GSE controls.
 */
using System;
using System.Globalization;
using System.Collections;
using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Creates a data set with a GSE control block, the GSE and its private entry.
    /// </summary>
    [Serializable]
	public class CreateDataSetGseControl : CreateDataSetControlBlock
	{
        /// <summary>
        /// Filled from the out parameter of SubnetworkTools.CreateGSE during Execute.
        /// </summary>
        private bool m_noUniqueMulticastAddrForAppId;
        private SclIdStructNet[] m_Ln0Path = null;
        private string m_ApplicationName = string.Empty;
        /// <summary>
        /// These paths are assigned only after all four objects were created, so they stay null if
        /// Execute has never fully succeeded.
        /// </summary>
        private SclIdStructNet[] m_DataSetPath = null;
        private SclIdStructNet[] m_GsePath = null;
        private SclIdStructNet[] m_GseControlPath = null;
        private SclIdStructNet[] m_PrivGSEPath = null;

        #region Properties
        public bool NoUniqueMulticastAddrForAppId
        {
            get
            { 
                return this.m_noUniqueMulticastAddrForAppId; 
            }
        }
        #endregion Properties
		
		#region Method

        /// <summary>
        /// Shared by all instances; CreateDataSet and CreatePrivateGSE write info messages through
        /// it.
        /// </summary>
        private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850TraceSwitch", "CreateDataSetGSEControl");
       
        /// <summary>
        /// Constructor
        /// </summary>
        public CreateDataSetGseControl()
        {
            m_IsUndoable = true;
        }

        /// <summary>
        /// Returns false for a null argument or when no LN0 is found. A non-LN0 node is mapped to
        /// the LN0 of its parent logical device. The application name is stored before the LN0
        /// check.
        /// </summary>
        public override bool Initialize(ApplicationBase application, SclLNBase lnBase)
        {
            if (application == null || lnBase == null)
                return false;

            m_ApplicationName = application.Name;	
            SclLN0 ln0 = GetLn0InLDevice(lnBase) as SclLN0;
            if (ln0 == null)
                return false; //error

            m_Ln0Path = ln0.IdStructArray;
            this.NameStringId = "Commands.CreateDataSet";
            
            return true;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            // Resolved again from the path, so Execute works on the current model and fails if the
            // LN0 no longer exists.
            SclLN0 ln0 = SclObjectFinder.ResolveIdStructArray(m_Ln0Path) as SclLN0;

            if (ln0 == null)
                return false;

            // Steps run in order because each needs the previous object; a failed later step
            // returns false and removes the objects created before it.
            SclDataSet dataSet = CreateDataSet(ln0);
            if (dataSet == null)
                return false;

            SclGSEControl gseCtrl = CreateGSEControl(ln0, m_ApplicationName, dataSet);
            if (gseCtrl == null)
            {
                dataSet.Parent.DeleteChild(dataSet);
                return false;
            }

            // The out flag records whether a unique multicast address could be found for the app
            // ID.
            SclGSE gse = SubnetworkTools.CreateGSE(ln0, m_ApplicationName, gseCtrl, false, out m_noUniqueMulticastAddrForAppId);
            if (gse == null)
            {
                gseCtrl.Parent.DeleteChild(gseCtrl);
                dataSet.Parent.DeleteChild(dataSet);
                return false;
            }

            // Uses ldInst and cbName taken from the newly created GSE, so the Private matches it.
            SclPrivate priv = CreatePrivateGSE(ln0, m_ApplicationName, gse.ldInst, gse.cbName);
            if (priv == null)
            {
                gse.Parent.DeleteChild(gse);
                gseCtrl.Parent.DeleteChild(gseCtrl);
                dataSet.Parent.DeleteChild(dataSet);
                return false;
            }
            
            // keep idstructs for undo
            m_DataSetPath = dataSet.IdStructArray;
            m_GsePath = gse.IdStructArray;
            m_GseControlPath = gseCtrl.IdStructArray;
            m_PrivGSEPath = priv.IdStructArray;
         
            //Application erzeugt GSE-Events
            SclSubNetwork subNet = gse.get_Parent(SclClassIdNet.sclSubNetwork) as SclSubNetwork; 
            // The application is found through the GSE's subnetwork and may be null if the lookup
            // or the cast fails.
            GooseApplicationBase  app = ApplicationBase.GetApplicationByName(subNet, m_ApplicationName) as GooseApplicationBase;

            //Events verschicken....
            BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(app, ApplicationType.SiemensDataSetApplication, false));            
	            
            m_IsExecuted = true;
            return true;
        }

        /// <summary>
        /// Undoes the command
        /// </summary>
        /// <returns></returns>
        public override bool Undo()
        {
            // If any of the four objects cannot be resolved, Undo returns false before deleting
            // anything.
            SclDataSet dataSet = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;
            SclGSE gse = SclObjectFinder.ResolveIdStructArray(m_GsePath) as SclGSE;
            SclGSEControl gseCtrl = SclObjectFinder.ResolveIdStructArray(m_GseControlPath) as SclGSEControl;
            SclPrivate priv = SclObjectFinder.ResolveIdStructArray(m_PrivGSEPath) as SclPrivate;

            if ((dataSet == null) || (gse == null) || (gseCtrl == null) || (priv == null))
                return false;
            else
            {
                SclSubNetwork subNet = gse.get_Parent(SclClassIdNet.sclSubNetwork) as SclSubNetwork; 
                // Looked up before the deletions, while the GSE is still attached to its
                // subnetwork.
                GooseApplicationBase app = ApplicationBase.GetApplicationByName(subNet, m_ApplicationName) as GooseApplicationBase;

                //everything exists? remove single objects....
                if ((dataSet.Parent.DeleteChild(dataSet) != SclErrorNet.sclOk) ||
                    (gse.Parent.DeleteChild(gse) != SclErrorNet.sclOk) ||
                    (gseCtrl.Parent.DeleteChild(gseCtrl) != SclErrorNet.sclOk) ||
                    (priv.Parent.DeleteChild(priv) != SclErrorNet.sclOk))
                    return false;
                        
                //Events verschicken....
                BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(app, ApplicationType.SiemensDataSetApplication, true)); 
            }
 
            m_IsExecuted = false;
            return true;
        }
 
        /// <summary>
        /// Creates a dataSet in an IED
        /// </summary>
        /// <returns></returns>
        public SclDataSet CreateDataSet(SclLNBase lnBase)
        {
            if (lnBase == null)  
                return null;
            
            // The data set is created first and named afterwards at 602.
            SclDataSet dataSet = lnBase.CreateDataSet(-1);     
            if (dataSet == null) 
                return null;

            SclAccessPoint accessPoint = lnBase.get_Parent(SclClassIdNet.sclAccessPoint) as SclAccessPoint;
            if (accessPoint == null) 
                return null;
            
            // Collects the suffixes of every data set name in the IED that starts with "DataSet"
            // (case ignored) and picks the lowest positive number not among them. Example: if
            // DataSet1 and DataSet2 exist, this returns DataSet3.
            dataSet.name =  CreateUniqueDataSetName(lnBase);

            // The message is written only when the trace switch's info level is enabled, and it
            // names the type of the parent IED object.
            Trace.WriteLineIf(s_traceSwitch.TraceInfo, "DataSet '" + dataSet.name + "' im IED '" +  accessPoint.get_Parent(SclClassIdNet.sclIED).GetType().Name + "' erfolgreich erzeugt");

            return dataSet;
        }

        /// <summary>
        /// Creates a GSE control block in an IED
        /// </summary>
        /// <returns></returns>
        public SclGSEControl CreateGSEControl(SclLN0 ln0, string ApplicationName, SclDataSet dataSet)
        {

            if (ln0 == null) return null;
            
            string goID = CreateUniqueGoID();
            
            SclGSEControl gseCtrl = ln0.CreateGSEControl(-1); 
            if (gseCtrl == null) return null;
            
            const string gseCtrlNamePrefix = "Control_";
            // For data set DataSet3 this gives Control_DataSet3, which is then made unique among
            // the children of the data set's parent.
            string gseCtrlName = gseCtrlNamePrefix + dataSet.name;
                
    
            string newGseControlName =  SclNaming.CreateUniqueChildName(dataSet.Parent, gseCtrlName, false); //_DIN EN 61850 Teil 7-3 Abschnitr 18.2 - 
            gseCtrl.name = newGseControlName;
            // A new control block starts with confRev "0", and its appID is the decimal ID
            // computed at 618.
            gseCtrl.confRev = "0";
            gseCtrl.RefDataSet = dataSet;
            gseCtrl.appID = goID;

            return gseCtrl;
        }

        public SclPrivate CreatePrivateGSE(SclLN0 ln0, string applicationName, string ldInst, string CBName)
        {
            
            SclConnectedAP connectedAP = SclObjectFinder.GetConnectedApForLn(ln0);
            if (connectedAP == null) return null;
            
            // Passing Privates.Length as the index appends the Private after the existing ones.
            SclPrivate privGSEControl = connectedAP.CreatePrivate(connectedAP.Privates.Length);
            if (privGSEControl == null) return null;
            
            string[] parameters = new string[]{applicationName, ldInst, CBName};
            // Content is composed from application name, ldInst and control block name, in that
            // order.
            string content = PrivateTools.ComposeContent(parameters);

            privGSEControl.type = "Siemens-Application-GSEControl";
            privGSEControl.set_Value(SclNameIdNet.sclNIDPrivateContent, content);
            
            Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Private des GSE im ConnAP erfolgreich erzeugt und initialisisert");

            return privGSEControl;
        }

        /// <summary>
        /// Creates an application id not yet used by any GSE control block
        /// </summary>
        /// <returns></returns>
        private string CreateUniqueGoID()
        {
            // Collects every appID in all subnetworks that parses as a decimal integer. Null or
            // non-numeric values raise an exception that is caught, leaving goAppId at -1, so they
            // are skipped.
            ArrayList existingAppIds = new ArrayList();
            foreach (SclSubNetwork subNetwork in SubnetworkTools.GetAllSubnetworks())
            {                    
                foreach (SclLNBase logicalNodeBase in SclObjectFinder.GetAllLNs(subNetwork))
                {
                    SclLN0 ln0 = logicalNodeBase as SclLN0;
                    if (ln0 == null) continue;

                    foreach (SclGSEControl gseControl in ln0.GSEControls)
                    {
                        int goAppId = -1;
                        try
                        {
                            goAppId = int.Parse(gseControl.appID, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        }
                        catch (ArgumentNullException)
                        {
                            Console.WriteLine("CreateUniqueGoID() - exception...\n");
                        }
                        catch 
                        {
                            Console.WriteLine("CreateUniqueGoID()...\n");
                        }

                        if (goAppId != -1) existingAppIds.Add(goAppId);
                    }
                }
            }

            // Takes the lowest non-negative integer not already in use. Example: with existing IDs
            // 0, 1 and 3, the result is "2".
            int appId = 0;
            while (existingAppIds.Contains(appId) && appId < Int32.MaxValue) appId++;
           
            return appId.ToString(CultureInfo.InvariantCulture);
        }

        #endregion //Method
	}
}
