using System;
using System.Collections;
using Siemens.PTD.CommandHandling;
using SiproScl;
using Siemens.Siprotec.SclNET;

using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// This command is a compound-command which deletes all the privates in the ied which 
	/// store the memory allocation values of the buffered report controls and then creates
	/// a new private for each buffered report control which stores the percentage of displayed space for this brcb.
	/// Each value is given in the ArrayList reportCtrlNames2MemoryValues.
	/// </summary>
	[Serializable()]
	public class ChangeBufferedReportMemoryAllocation : CompositeCommand
	{
		#region construction

		/// <summary>
		/// default constructor for the persistent use
		/// </summary>
		public ChangeBufferedReportMemoryAllocation()
			:base()
		{
			// On by default; a caller that handles the IED flag itself can turn this off before
			// Execute.
			m_NeedUpdatedFlagChange = true;

			m_IsUndoable = true;
			NameStringId = "Commands.ChangeBufferedReportMemoryAllocation";
		}
		#endregion

		#region tracing
		private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_ChangeBufferedReportMemoryAllocation" ,
			"Alle Traces das Kommando ChangeBufferedReportMemoryAllocation betreffend.");
		#endregion

		#region member variables

		private string m_iedName;
		private bool m_previousUpdateFlag;

		private bool m_NeedUpdatedFlagChange;
		public bool NeedUpdatedFlagChange
		{
			get {return m_NeedUpdatedFlagChange;}
			set {m_NeedUpdatedFlagChange = value;}
		}

		#endregion

		#region initialization

		/// <summary>
		/// Initialisation routine that performs the following:
		/// - All Privates with the type string "Siemens-BRCB-StoragePercentageMemoryForBuffer" are deleted.
		/// - One new private is added for each buffered report control. (corresponds one-to-one to entries in the parameter "reportCtrlNames2MemoryValues")
		/// </summary>
		/// <param name="reportCtrlNames2MemoryValues">DictionaryEntry pairs: &lt; string reportCtrlName, int oldReportCtrlMemoryValue ></param>
		/// <param name="objIED">the ied</param>
		/// <returns>true = is successful initialized</returns>
		public bool Initialize(ArrayList reportCtrlNames2MemoryValues, SclIED objIED)
		{
			// first: delete old privates
			foreach (SclPrivate sclPrivate in objIED.Privates)
			{
				// Every existing allocation private is removed first, so the IED ends up holding
				// only the entries passed in.
				if (String.Equals("Siemens-BRCB-StoragePercentageMemoryForBuffer", sclPrivate.type))
				{
					DeleteSpecificPrivateRetarded cmdDeletePrivate = new DeleteSpecificPrivateRetarded();
					// DeletePrivateRetarded: to avoid a flag change problem at Execute() and Undo()
					if (!cmdDeletePrivate.Initialize(sclPrivate))
					{
						Trace.WriteLineIf (s_TraceSwitch.TraceError,
							"DeleteSpecificPrivateRetarded(): Kommando-Initialize ist fehlgeschlagen...");
						return false;
					}

					base.EnqueueCommand(cmdDeletePrivate);
				}
			}

			// then: add new privates
			foreach (DictionaryEntry de in reportCtrlNames2MemoryValues)
			{
				// Each private holds two fields, the report control name and its memory value, for
				// example "BRCB01" and 40.
				string[] content = new string[2];
				content[0] = de.Key.ToString();
				content[1] = de.Value.ToString();

				string privateContent = PrivateTools.ComposeContent(content);

				AddFilledPrivate cmdAddPrivate = new AddFilledPrivate();
				if (!cmdAddPrivate.Initialize(objIED, "Siemens-BRCB-StoragePercentageMemoryForBuffer", privateContent, false))
				{
					Trace.WriteLineIf (s_TraceSwitch.TraceError,
						"AddFilledPrivate(): Kommando-Initialize ist fehlgeschlagen...");
					return false;
				}

				base.EnqueueCommand(cmdAddPrivate);
			}

			// Only the name is kept, so Execute and Undo look the IED up by name rather than
			// holding the object.
			m_iedName = objIED.name;

			return true;
		}

		#endregion

		#region Command methods

		/// <summary>
		/// Execute the command.
		/// </summary>
		/// <returns>true if command is executed.</returns>
		public override bool Execute()
		{
			// Change update flag here!, because when a new report control fcda's are modified, the ied will be set to need to be updated in scaxxholdmanager.
			// If this is done in Execute() at the single commands of the composite command in another order,
			// we have a race-condition!
			bool execOk = base.Execute();

			// The flag is only read and raised after all nested commands succeed, so a failed run
			// leaves it unchanged.
			if (execOk)
			{
				if (NeedUpdatedFlagChange)
				{
					// store old setting for undo
					m_previousUpdateFlag = ProjectFileManager.Instance.GetIedNeedUpdateFlag(m_iedName);

					// change the update flags to "needs to be updated" for the ieds
					ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_iedName, true);
				}
			}

			// return the result of the execution.
			return execOk;
		}

		/// <summary>
		/// Undo the command.
		/// </summary>
		/// <returns>true if command is undone.</returns>
		public override bool Undo()
		{
			bool undoOk = base.Undo();
			// Restores only this IED's flag, and only when NeedUpdatedFlagChange is on, so the
			// flag is left untouched otherwise.
			if (undoOk && NeedUpdatedFlagChange)
			{
				// restore the update flags of the ieds
				ProjectFileManager.Instance.SetIedNeedUpdateFlag(m_iedName, m_previousUpdateFlag);
			}

			return undoOk;
		}

		#endregion
	}
}
