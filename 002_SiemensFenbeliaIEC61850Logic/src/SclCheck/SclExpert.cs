using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Threading;

using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

using Siemens.Fenbelia.IEC61850Progress;

using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;

using Siemens.PTD.CommandHandling;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
   /// <summary>
   /// This class takes as input a <see cref="SclFileOpenResult"/>,
   /// and attempts to rectify known problems with the file.
   /// The secondary functionality of this class is an SCD->CID converter for the IEC61850 "edition1" file format.
   /// </summary>
   /// <remarks>
   /// In the meantime I seem to have reached boyond the original scope of the class.
   /// It now does all kind of station level manipulations that have little to do with SCL checking.
   /// </remarks>
   public class SclExpert : IRunThread
   {
      /// <summary>
      /// To memorize what problems we have repaired so we can present the list to the guy.
      /// This list is a list of ArrayLists of MessageIconCombos.
      /// </summary>
      private ArrayList m_repairedProblems = new ArrayList();

      /// <summary>
      /// To memorize problems that we couldn't repair to present the guy with a list of problems at the end.
      /// This list is a list of ArrayLists, so that each elment of the top-level ArrayList
      /// represents a single problem, each having potentially more than one MesageIconCombos
      /// in it.
      /// </summary>
      private ArrayList m_notRepairedProblems = new ArrayList();

      /// <summary>
      /// To comminicate that an exception happened in the thread.
      /// </summary>
      private Exception m_exceptionInThread = null;

      /// <summary>
      /// Stores the error message if we need to display it later...
      /// </summary>
      private string m_errormessage = string.Empty;

      #region Construction
      /// <summary>
      /// Constructor.
      /// </summary>
      public SclExpert()
      {
      }

      /// <summary>
      /// This method is carrying out all minor corrections facilitated by this class
      /// and returns the result.
      /// </summary>
      /// <param name="reporterOutput"> If true what has been done will be documented in the reporter window.</param>
      /// <returns></returns>
      public bool CheckStation(bool reporterOutput)
      {
         // Both lists are cleared so that each check reports only what it found itself.
         this.m_repairedProblems.Clear();
         this.m_notRepairedProblems.Clear();

         bool success = true;

         string progressBarText =
            MessageTable.GetText("SclExpert.CheckFile");

         // Check Ip address and mask.
         // Do this right away because we will clear empy ones before we check for allocation problems,
         // because allocation problems have impacts on ip address problems.
         if (m_progressBar != null) InvokeIfWProgessBar(new Delegate_NextStep(m_progressBar.NextStep), new object[] { progressBarText, true });
         // Runs before the allocation check so empty addresses are already removed when
         // allocations are examined. Only empty addresses are removed here; ambiguous ones are
         // reported and left as they are.
         success &= this.AreIpAddressesCorrect();

         // Test for Allocationproblems.
         if (m_progressBar != null) InvokeIfWProgessBar(new Delegate_NextStep(m_progressBar.NextStep), new object[] { progressBarText, true });
         success &= this.AreAllAllocationsComplete();

         // Cleanup Scl-file.
         // We need to be careful that there are no complete allocation problems part of this file at this point,
         // because the cleanup of the subnetwork section may lead to complete sections missing.
         // The unlikely but nevertheless possible situation is that all allocations for one sender don't have
         // a receiver.
         // With todays SIPROTEC 4 products, this leads to a situation with non-zero IP addresses for receiving devices
         // thet are part of allocations for one or more GOOSE as sender.
         // After executing the command it is save to move on.
         if (m_progressBar != null) InvokeIfWProgessBar(new Delegate_NextStep(m_progressBar.NextStep), new object[] { progressBarText, true });
         // Allocation problems have to be collected before this point. Removing subnetworks with
         // no connected access points can make whole sections disappear, for example when no
         // allocation of a sender has a receiver.
         this.CleanupEmptySubnetworks();
         // Must follow CleanupEmptySubnetworks. The communication section is removed only when no
         // subnetworks are left after that removal.
         this.CleanupCommunicationSection();
         this.CleanupDataTypeTemplates();
         // The return values of these cleanup steps are ignored. A failed cleanup does not change
         // the result of CheckStation.
         RemoveEmptyGatewayPs();

         // Update entire station.
         this.UpdateStation();

         // Get everything out with respect to ConfRevs.
         if (m_progressBar != null) InvokeIfWProgessBar(new Delegate_NextStep(m_progressBar.NextStep), new object[] { progressBarText, true });
         // With a new, revised dataset structure, we need different updates on the datasets.
         this.IncrementConfigRevs();

         if (reporterOutput)
         {
            // Runs on the worker thread when called from Run. Each list is written as its own
            // reporter section, and nothing is written when both lists are empty.
            this.PurgeReporterMessages();
         }

         return success;
      }
      #endregion


      #region IRunThread
      /// <summary>
      /// Used (in conjunction with the command framework) to call the checking outside
      /// of the main user interface thread so we can use a fancy progress bar.
      /// </summary>
      /// <param name="parentForm"></param>
      /// <returns></returns>
      public bool Execute(Form parentForm)
      {
         this.m_parentForm = parentForm;

         // Title of the progress window.
         string title = MessageTable.GetTitle("SclExpert.ProgressBar");

         // With a progress window.
         Progress_Bar progressForm = new Progress_Bar(title, new object[] { this });
         // Subscribed before ShowDialog, so an exception on the worker thread is stored before the
         // dialog closes with Abort.
         progressForm.OnExceptionInThread += new ExceptionEventHandler(this.OnExceptionInThread);
         DialogResult result = progressForm.ShowDialog(m_parentForm);

         // Take care of exceptions in threads.
         if (result == DialogResult.Abort)
         {
            if(m_exceptionInThread != null)
               throw new Exception("Exception In Worker Thread while updating", m_exceptionInThread);

            throw new Exception("Exception in Worker Thread wihlie updating, reason unknown");
         }

         // Holds the result of the last CheckStation run made through Run.
         return m_success;
      }        

      /// <summary>
      /// Invokes the method on the progress bar, does nothing if there is no progress bar.
      /// </summary>
      /// <param name="method"></param>
      /// <param name="args"></param>
      private void InvokeIfWProgessBar(Delegate method, object[] args)
      {
         // CheckStation can also run without a progress window. In that case every progress call
         // does nothing.
         if(m_progressBar == null)
            return;
         
         // Invoke marshals the call to the progress window's UI thread, because this code runs on
         // the worker thread.
         m_progressBar.Invoke(method, args);         
      }
		
      /// <summary>
      /// This method is doing the reporter output regarding what has been done
      /// in the thread to ensure the station is consistent and correct.
      /// </summary>
      private void PurgeReporterMessages()
      {
         // Document what has been done in the reporter.
         if (this.m_repairedProblems.Count < 1 && this.m_notRepairedProblems.Count < 1)
            return;

         // Document what has been fixed.
         if (this.m_repairedProblems.Count > 0)
         {
            SharedReporterPage.BeginSection(MessageTable.GetTitle("SclExpert.Reporter"));

            SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);

            SharedReporterPage.AddMessage(MessageTable.GetText("SclExpert.ReporterInitAuto"), 0, FenbeliaMessageType.None);
            foreach (ArrayList messages in this.m_repairedProblems)
            {
               SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);
               foreach (MessageIconCombo mic in messages)
               {
                  if (!mic.WordWrap)
                     SharedReporterPage.AddMessageNoWordWrap(mic.Message, 0, mic.MessageType);
                  else
                     SharedReporterPage.AddMessage(mic.Message, 0, mic.MessageType);
               }
            }

            // Give the added message a nice hard boundary.
            SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);
            SharedReporterPage.EndSection(string.Empty, FenbeliaMessageType.Information);
         }

         // Document what remains and should be fixed.
         if (this.m_notRepairedProblems.Count > 0)
         {
            SharedReporterPage.BeginSection(MessageTable.GetTitle("SclExpert.Reporter"));

            SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);

            SharedReporterPage.AddMessage(MessageTable.GetText("SclExpert.ReporterInitNonAuto"), 0, FenbeliaMessageType.None);
            foreach (ArrayList messages in this.m_notRepairedProblems)
            {
               SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);
               foreach (MessageIconCombo mic in messages)
               {
                  if (!mic.WordWrap)
                     SharedReporterPage.AddMessageNoWordWrap(mic.Message, 0, mic.MessageType);
                  else
                     SharedReporterPage.AddMessage(mic.Message, 0, mic.MessageType);
               }
            }

            // Give the added message a nice hard boundary.
            SharedReporterPage.AddMessage("-----------------------", 0, FenbeliaMessageType.Information);
            SharedReporterPage.EndSection("", FenbeliaMessageType.Information);
         }
      }

      private Form m_parentForm = null;

      private Progress_Bar m_progressBar = null;

      public bool Success
      {
         get { return m_success;}
         set {m_success = value;}
      }

      private bool m_success = true;

      public void Run(Progress_Bar pb, ManualResetEvent stop)
      {
         m_progressBar = pb;
         // Cancel is disabled for the whole check because the steps change the file in place and
         // cannot stop partway.
         m_progressBar.Invoke(new Delegate_DisableCancel(pb.DisableCancel), new object[]{true});

         m_success = CheckStation(true);

         // Reset so that any later direct call to CheckStation skips the progress bar through
         // InvokeIfWProgessBar.
         m_progressBar = null;
      }

      /// <summary>
      /// Must match the number of NextStep calls in CheckStation, which is four, so the progress
      /// bar fills to exactly its end.
      /// </summary>
      public int GetSteps()
      {
         return(4);
      }
      #endregion

      #region Private methods
      /// <summary>
      /// Stores the exception that happened in the worker thread.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnExceptionInThread(object sender, Exception e)
      {
         m_exceptionInThread = e;
      }

      /// <summary>
      /// The method checks if there are empty or ambiguous (same) IP addresses.
      /// In case there are empty IP addresses they will be removed.
      /// In case there are ambiguous IP addresses they are documented in the Reporter,
      /// the check will fail and the user will need to deal with this situation himself.
      /// </summary>
      private bool AreIpAddressesCorrect()
      {
         // Will be filled with a list of all ambiguous addresses.
         ArrayList ambiguousAddresses;
         bool hasEmptyAddresses;


         // All was good, there are no empty IP addresses and all
         // the addresses are unique. success.
         if (!SubnetworkTools.FindAmbiguousAndEmptyIPAddresses(out ambiguousAddresses, out hasEmptyAddresses))
            return true;

         // If applicable insert infotext about empty IP addresses and their resolution.
         if (hasEmptyAddresses)
         {
            ArrayList emptyIpAddress = new ArrayList();
            emptyIpAddress.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.EmptyIPs"), FenbeliaMessageType.Warning, true));
            emptyIpAddress.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.EmptyIPsHelp"), FenbeliaMessageType.Information, true));

            // Empty addresses go into the not-repaired list even though they are removed. The
            // check still returns false so the user is told.
            this.m_notRepairedProblems.Add(emptyIpAddress);

            SubnetworkTools.RemoveEmptyIPAddresses();
         }

         // If applicable insert infotext about ambiguous addresses.
         bool hasAmbiguousAddresses = (null != ambiguousAddresses && ambiguousAddresses.Count > 0);
         if (hasAmbiguousAddresses)
         {
            ArrayList ambiguousIpAddress = new ArrayList();
            ambiguousIpAddress.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.AmbiguousIPs"), FenbeliaMessageType.Warning, true));

            foreach (string ip in ambiguousAddresses)
               ambiguousIpAddress.Add(new MessageIconCombo(" - " + ip, FenbeliaMessageType.Information, false));

            ambiguousIpAddress.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.EmptyIPsHelp"), FenbeliaMessageType.Information, true));

            this.m_notRepairedProblems.Add(ambiguousIpAddress);
         }

         // True means success to the overlying method.
         return (!hasEmptyAddresses && !hasAmbiguousAddresses);
      }

      /// <summary>
      /// This method checks the allocations of the applications for incompleteness
      /// and documents incomplete allocations for the reporter.
      /// </summary>
      private bool AreAllAllocationsComplete()
      {
         ArrayList reporterInformation = new ArrayList();
         // The heading is always added first, but the list is stored only if at least one
         // incomplete allocation is found, which sets ret.
         reporterInformation.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.IncompleteSiprotecDestinations"),
            FenbeliaMessageType.Warning, true));

         bool ret = false;
         foreach (ApplicationBase appbase in ApplicationBase.GetApplications())
            if (appbase.AppType != ApplicationType.SiemensDataSetApplication && appbase.AppType != ApplicationType.GooseSiemensApplication)
            {
               // Only SIPROTEC and Siemens GOOSE applications are checked.
               continue;
            }
            else
            {
               // For more detailed text in the reporter.
               string previousName = string.Empty;
               string previousType = string.Empty;
               SclContainer previousSubnetwork = null;

               // For removing overall empty fields.
               StringCollection deadAllocations = new StringCollection();
               
               // Need to work on a copy of the list...
               // Sometimes, when the removal here triggers the removal of a reference in the SclDoc
               // to the collection, and the iteration continues, it goes bang.
               ArrayList appBaseAllocations = new ArrayList(appbase.Allocations);

               foreach (Allocation alloc in appBaseAllocations)
               {
                  // Also clear SIPROTEC 4 Int address if data destination is missing.
                  if (alloc.CheckSiprotec4IntAddrAndClearIfInvalid())
                  { 
                     bool newHeadLine = false;

                     // A new heading line is written each time the application type, the name or
                     // the subnetwork changes from the previous incomplete allocation.
                     if (previousType != appbase.AppType.ToString())
                     {
                        newHeadLine = true;
                        previousType = appbase.AppType.ToString();
                     }

                     if (previousName != appbase.Name)
                     {
                        newHeadLine = true;
                        previousName = appbase.Name;
                     }

                     if (previousSubnetwork != appbase.Subnetwork)
                     {
                        newHeadLine = true;
                        previousSubnetwork = appbase.Subnetwork;                        
                     }
                     
                     if (newHeadLine)
                     {
                        // This writes to the reporter immediately, while the collected messages
                        // are only written later in PurgeReporterMessages.
                        SharedReporterPage.AddLine();

                        string applicationName = MessageTable.GetText(appbase.AppType.ToString());
                        // Only these two types reach this point, so bNoSubnet is always true and
                        // the text that includes the subnetwork name is always the one used.
                        // appbase.Subnetwork must not be null here.
                        bool bNoSubnet = appbase.AppType == ApplicationType.SiemensDataSetApplication || ApplicationType.GooseSiemensApplication == appbase.AppType;
                        string txt = string.Empty;
                        if (!bNoSubnet)
                        {
                           txt = MessageTable.GetText("UpdateReporterController.AppText", applicationName, appbase.Name);
                        }
                        else
                        {
                           txt = MessageTable.GetText("UpdateReporterController.AppTextWSubnet", applicationName, appbase.Name, appbase.Subnetwork.name);
                        }
                        reporterInformation.Add(new MessageIconCombo(txt, 
                           FenbeliaMessageType.Information, true));
                     }

                     reporterInformation.Add(new MessageIconCombo(" - " + BuildAllocText(alloc),
                        FenbeliaMessageType.Information, false));

                     ret = true;
                  }
               }
            }

         reporterInformation.Add(new MessageIconCombo(MessageTable.GetText("SclExpert.IncompleteSiprotecDestinationsHelp"),
            FenbeliaMessageType.Information, true));

         if (ret)
            this.m_notRepairedProblems.Add(reporterInformation);

         // Returns true when no incomplete allocation was found.
         return (!ret);
      }

      /// <summary>
      /// Attempts to build a combined source/destination text for use in the
      /// incomplete allocation warning.
      /// </summary>
      /// <param name="alloc"></param>
      /// <returns></returns>
      private string BuildAllocText(Allocation alloc)
      {
         // Example: a source "A" with text "x" and a destination "B" give "A ( x )  => B". When
         // there is no source, no arrow is added.
         string ret = string.Empty;

         // A null allocation gives an empty string.
         if (alloc == null)
            return ret;

         // Add source name if needed.
         if (alloc.HasSource)
            ret += alloc.SourceName;

         // Add source text if needed.
         if (alloc.SourceText != string.Empty)
            ret = ret + " ( " + alloc.SourceText + " ) ";

         // Add some prose if needed.
         if (alloc.HasDestination && alloc.HasSource)
            ret += " => ";

         // Add destination name if needed.
         if (alloc.HasDestination)
            ret += alloc.DestinationName;

         // Add destination text if needed.
         if (alloc.DestinationText != string.Empty)
            ret =  ret + " ( " + alloc.DestinationText + " ) ";

         return ret;
      }

      /// <summary>
      /// Removes all subnetworks that have no connected access points.
      /// </summary>
      /// <returns>true if all went well.</returns>
      private bool CleanupEmptySubnetworks()
      {
         if (null == SclObjectFinder.ScdScl)
            return true;

         if (null == SclObjectFinder.ScdScl.Communication)
            return true;

         ArrayList reporterInformation = new ArrayList();
         ArrayList subNetworksToRemove = new ArrayList();

         // Find disconnected and empty subnetworks.
         foreach (SclSubNetwork subnetwork in SclObjectFinder.ScdScl.Communication.SubNetworks)
         {
            // Only subnetworks with no connected access points are removed.
            if (0 != subnetwork.ConnectedAPCount)
               continue;

            reporterInformation.Add(new MessageIconCombo(MessageTable.GetText("SclCleanup.RemoveSubnetwork", subnetwork.name),
               FenbeliaMessageType.None, true));

            subNetworksToRemove.Add(subnetwork);
         }

         // Remove collected subnetworks using our command.
         DeleteSubnets ds = new DeleteSubnets();
         // DeleteSubnets is initialised and executed even when the array is empty.
         if (!ds.Initialize((SclSubNetwork[]) subNetworksToRemove.ToArray(typeof(SclSubNetwork))))
            return false;

         if (!ds.Execute())
         {
            return false;
         }
         else
         {
            // Messages about removal are recorded only when the delete command succeeds.
            if (reporterInformation.Count > 0)
               this.m_repairedProblems.Add(reporterInformation);
         }

         return true;
      }

      /// <summary>
      /// Removes communication section if no subnetworks are present anymore.
      /// </summary>
      /// <returns></returns>
      private bool CleanupCommunicationSection()
      {
         if (null == SclObjectFinder.ScdScl)
            return true;

         if (null == SclObjectFinder.ScdScl.Communication)
            return true;

         // SubNetworkCount is checked after CleanupEmptySubnetworks, so the count already reflects
         // the subnetworks removed there.
         if (0 == SclObjectFinder.ScdScl.Communication.SubNetworkCount)
         {
            RecursiveRemoveSclItem rrsi = new RecursiveRemoveSclItem();
            if (!rrsi.Initialize(SclObjectFinder.ScdScl.Communication))
               return false;

            if (!rrsi.Execute())
               return false;
         }

         return true;
      }

      /// <summary>
      /// Removes whole dataTypeTemplates section if it is empty.
      /// </summary>
      /// <returns></returns>
      private bool CleanupDataTypeTemplates()
      {
         if (null == SclObjectFinder.ScdScl)
            return true;

         if (null == SclObjectFinder.ScdScl.DataTypeTemplates)
            return true;
      
         // Check if all subcounts are all 0.
         int count = 0;
         count += SclObjectFinder.ScdScl.DataTypeTemplates.LNodeTypeCount;
         count += SclObjectFinder.ScdScl.DataTypeTemplates.DOTypeCount;
         count += SclObjectFinder.ScdScl.DataTypeTemplates.DATypeCount;
         count += SclObjectFinder.ScdScl.DataTypeTemplates.EnumTypeCount;

         // Remove DataTypeTemplates section if empty.
         if (count < 1)
         {
            RecursiveRemoveSclItem rrsi = new RecursiveRemoveSclItem();
            if (!rrsi.Initialize(SclObjectFinder.ScdScl.DataTypeTemplates))
               return false;

            if (!rrsi.Execute())
               return false;
         }

         return true;
      }

      #region ConfigRevision

      /// <summary>
      /// This method runs over the application list and one-by-one increments the configuration
      /// revision for application data sets that have changed but for which no newe configuration
      /// revison has been issued yet.
      /// </summary>
      private bool IncrementConfigRevs()
      {
         foreach (ApplicationBase appbase in ApplicationBase.GetApplications())
         {
            foreach (SclDataSet ds in appbase.DataSets)
               if(DataSetTools.HasModifiedFlag(ds))
               {
                  DataSetTools.IncreaseConfigRevision(ds);
                  DataSetTools.UnsetModifiedFlag(ds);
                  // For all destinatino SIPROTEC 4, sent the update flag.
                  SetDestinationIEDModifiedFlags(ds, appbase);
               }
         }

         return true;
      }

      #endregion
      #region Update station

      /// The methods in here take care of the other (non-application-bunded) objects on station level
      /// that need to be update, such as ReportControlBlocks that haven't been assigned yet
      /// but still ConfRev attributes.
      private bool UpdateStation()
      {
         AddConfigRevAtCtrlBlocks();

         return true;
      }


      /// <summary>
      /// Sets the conf rev attributes of GoCb and RpCb to zero
      /// where they are empty.
      /// </summary>
      /// <returns></returns>
      private bool AddConfigRevAtCtrlBlocks()
      {
         // Unlike the cleanup methods, this does not check ScdScl for null.
         foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
         {
            foreach (SclAccessPoint accessPoint in ied.AccessPoints)
            {
               // Get all LN, we will need to check all of them for their ctrl blocks.
               ArrayList logicalNodes = SclObjectFinder.GetAllLNs(accessPoint);

               foreach (SclLNBase lnb in logicalNodes)
               {
                  // Check GOOSE control blocks.
                  SclLN0 ln0 = lnb as SclLN0;
                  // GOOSE control blocks only exist on LN0, while report control blocks are
                  // checked on every logical node.
                  if(null != ln0)
                     foreach(SclGSEControl gse in ln0.GSEControls)
                        if (gse.confRev == string.Empty)
                           gse.confRev = "0";

                  // Check report control blocks.
                  foreach (SclReportControl rpc in lnb.ReportControls)
                     if (rpc.confRev == string.Empty)
                        rpc.confRev = "0";
               }
            }
         }

         return true;
      }

      /// <summary>
      /// This method iles through the subnetwork section and removes empty gateway addresses.
      /// </summary>
      /// <returns></returns>
      private bool RemoveEmptyGatewayPs()
      {
         // Can't check for empty subnetwork section, it may be deliberately unpresent.
         if (null == SclObjectFinder.ScdScl || null == SclObjectFinder.ScdScl.Communication)
            return true;

         ArrayList nullPsList = new ArrayList();

         foreach (SclSubNetwork sn in SclObjectFinder.ScdScl.Communication.SubNetworks)
         {
            foreach (SclConnectedAP capb in sn.ConnectedAPs)
            {
               // A connected access point without an Address has no gateway entries to check.
               if (null == capb.Address)
                  continue;

               foreach (SclP p in capb.Address.Ps)
                  if (p.type == "IP-GATEWAY" && p.Content == string.Empty)
                     nullPsList.Add(p);
            }
         }
         // All entries are collected first and removed afterwards, so the collections being looped
         // over are not changed during the loop.
         return SclDump.EliminateSclElements(nullPsList);
      }
      #endregion

      #endregion

      #region ModifyNotificationForwarding

      public static void SetDestinationIEDModifiedFlags(SclDataSet dataSet, ApplicationBase application)
      {
         // Preconditions.
         if (null == dataSet)
            return;

         // Build a unified list of every IED refereenced by FCDAs inside the dataset and then the targets of connected subscriptions.
         StringCollection issProgressed = new StringCollection();

         // Without an application, empty name and subnetwork strings are passed on to the
         // subscription search.
         string sourceAppBaseName = (null != application) ? application.Name : string.Empty;
         string sourceAppSubname = (null != application) ? application.SubnetworkName : string.Empty;
         foreach(SclFCDA fcda in dataSet.FCDAs)
         {
            // Get the source IED and add it to the sourceIED list.
            SclIED iedSrc = ((Scl) fcda).get_Parent(SclClassIdNet.IED) as SclIED;
            // IED names are collected only once, so each IED gets exactly one update flag.
            if (null != iedSrc && (!issProgressed.Contains(iedSrc.name)))
               issProgressed.Add(iedSrc.name);

            // Find ExtRef children that are referencing this FCDA.
            ArrayList iedfeList = SclObjectFinder.GetSubscribedExtRefs(fcda, sourceAppBaseName, sourceAppSubname, false, string.Empty);
            foreach (SclExtRef extRef in iedfeList)
            {
               // Get the target IED and add it to the sourceIED list.
               SclIED iedDst = ((Scl) extRef).get_Parent(SclClassIdNet.IED) as SclIED;
               if (null == iedDst)
                  continue;

               else if (issProgressed.Contains(iedDst.name))
                  continue;

               else
                  issProgressed.Add(iedDst.name);
            }
         }
         // Set the update flag for all collected IEDs.

         foreach (string name in issProgressed)
            ProjectFileManager.Instance.SetIedNeedUpdateFlag(name, true);
      }
      #endregion

      #region Static methods

      /// <summary>
      /// Checks if any of the SIPROTEC 4 IEDs in the file needs to be updated.
      /// </summary>
      /// <returns></returns>
      public static bool DoesAnySip4DeviceNeedUpdate()
      {
         bool ret = false;

         // Without a loaded station, the result is false.
         if (null == SclObjectFinder.ScdScl)
            return ret;

         foreach (SclIED ied in SclObjectFinder.ScdScl.IEDs)
         {
            // Get modified flag.
            bool iedModified = SclFileManager.Instance.ProjectFile.GetIedNeedUpdateFlag(ied.name);
            // Only SIPROTEC 4 devices count toward the result. The loop keeps going after the
            // first match, but the result does not change once it is true.
            ret |= iedModified && IEDTools.IsSip4Device(ied);
         }

         return ret;
      }

      #endregion
   }
}
