/*
 * Writes a report section listing data attributes removed during merging, plus an error line when
 * the time server was removed, to the shared reporter page. Purge is the entry point; PrintLines
 * reads the shared MergeTools state and sorts RemovedDAs in place. It then groups the entries
 * under headers by application type, name and, for some types, subnet. Within a group, a Sources
 * or Destinations subheading appears whenever IsSource changes. Nothing is written when the list
 * is empty and no time server was removed.
 */
using System;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// Summary description for UpdateReporterController.
	/// </summary>
	internal class UpdateReporterController
	{
		#region Singleton

		/// <summary>
		/// Protected so outside code uses Instance instead of creating its own controller.
		/// </summary>
		protected UpdateReporterController()
		{
		}

		public static readonly UpdateReporterController Instance = new UpdateReporterController();
		#endregion

		#region Trace
		private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_UpdateReporterControler", "All traces concerning the Merging");
		#endregion Trace


		/// <summary>
		/// Nothing here clears RemovedDAs or TimeserverRemoved, so two calls with unchanged state
		/// print the section twice.
		/// </summary>
		public void Purge()
		{
			PrintLines();
		}

		private void PrintLines()
		{
            // only if lines available then PrintLines
            if (MergeTools.RemovedDAs.Count <= 0 && !MergeTools.TimeserverRemoved)
                return;

			string head = MessageTable.GetText("UpdateReporterController.Title");
			string intro = MessageTable.GetText("UpdateReporterController.Intro");
			SharedReporterPage.BeginSection(head);
			SharedReporterPage.AddMessage("------------------------------", 0, FenbeliaMessageType.Unknown);

            // There is a clockmaster which leads to an error when importing projects
            if (MergeTools.TimeserverRemoved)
                SharedReporterPage.AddMessage(MessageTable.GetText("RemoveIED.ClockmasterRemoved"), 0, FenbeliaMessageType.Error);

            // section: not removed properly
            if (MergeTools.RemovedDAs.Count <= 0)
            {
                // Reached when only the time server was removed: the section closes after the
                // error line, without the intro or any list.
                SharedReporterPage.AddMessage("------------------------------", 0, FenbeliaMessageType.Unknown);
                SharedReporterPage.EndSection(string.Empty);
                return;
            }

            // Error etc
			SharedReporterPage.AddMessage("------------------------------", 0, FenbeliaMessageType.Unknown);			
			SharedReporterPage.AddMessage(intro, 0);
			SharedReporterPage.AddMessage("------------------------------", 0, FenbeliaMessageType.Unknown);			

			// Headers are emitted only when a key changes from the previous entry, so each group's
			// entries must be adjacent after sorting, or its header would repeat.
			MergeTools.RemovedDAs.Sort();
			string lastName = string.Empty;
			string lastType = string.Empty;
			string lastSubnet = string.Empty;

            bool headerWithSourceDestPrinted = false;

			int count = 0;

			foreach (AllocDAEntry entry in MergeTools.RemovedDAs)
			{
				bool newHeader = false;

				if (lastType != entry.ApplicationType.ToString())
				{
					newHeader = true;
					lastType = entry.ApplicationType.ToString();
				}

				if (lastName != entry.ApplicationName)
				{
					newHeader = true;
					lastName = entry.ApplicationName;
                }

				// Example: (Report, "X", "S1") followed by (Report, "X", "S2") starts a new header
				// only because the subnet differs. lastSubnet is not reset for types that skip
				// this check.
				if (entry.ApplicationType == ApplicationType.ReportSiemensApplication || ApplicationType.GooseSiemensApplication == entry.ApplicationType || ApplicationType.SampledValue3rdPartyApplication == entry.ApplicationType)
					if (lastSubnet != entry.Subnet)
				    {
					    newHeader = true;
					    lastSubnet = entry.Subnet;
				    }

                if (newHeader)
				{	
					SharedReporterPage.AddLine();
					
					string appType = MessageTable.GetText(entry.ApplicationType.ToString());
                    // Narrower than the subnet check above: a SampledValue3rdPartyApplication
                    // entry still gets a new header when its subnet changes, but the header uses
                    // AppText without the subnet.
                    bool hasSubnet = entry.ApplicationType == ApplicationType.ReportSiemensApplication || ApplicationType.GooseSiemensApplication == entry.ApplicationType;
					string message = string.Empty;

					if (!hasSubnet)
						message = MessageTable.GetText("UpdateReporterController.AppText", appType, entry.ApplicationName);
					else
						message = MessageTable.GetText("UpdateReporterController.AppTextWSubnet", appType, entry.ApplicationName, entry.Subnet);
					
					SharedReporterPage.AddMessage(message, 0);
					SharedReporterPage.AddLine();

					if (entry.IsSource)
						SharedReporterPage.AddMessage(MessageTable.GetText("UpdateReporterController.Sources"), 2, FenbeliaMessageType.Unknown);
					else
						SharedReporterPage.AddMessage(MessageTable.GetText("UpdateReporterController.Destinations"), 2, FenbeliaMessageType.Unknown);

                    // Records which subheading the header printed, so the check below does not
                    // print it again for the same entry.
                    headerWithSourceDestPrinted = entry.IsSource;
				}

                // Example: within one header, entries with IsSource true, true, false print
                // Sources under the header and Destinations before the third entry.
                if (headerWithSourceDestPrinted != entry.IsSource)
				{
					SharedReporterPage.AddLine();
					
					if (entry.IsSource)
                        SharedReporterPage.AddMessage(MessageTable.GetText("UpdateReporterController.Sources"), 2, FenbeliaMessageType.Unknown);
					else
                        SharedReporterPage.AddMessage(MessageTable.GetText("UpdateReporterController.Destinations"), 2, FenbeliaMessageType.Unknown);

                    headerWithSourceDestPrinted = entry.IsSource;
				}

				SharedReporterPage.AddMessageNoWordWrap(" - " + entry.ReporterEntry, 4, FenbeliaMessageType.Unknown);

				// The list is non-empty here, so the closing separator is printed exactly once,
				// after the last entry.
				if (++count == MergeTools.RemovedDAs.Count)
					SharedReporterPage.AddMessage("------------------------------", 0, FenbeliaMessageType.Unknown);
			}

			SharedReporterPage.EndSection(string.Empty);
		}
	}
}
