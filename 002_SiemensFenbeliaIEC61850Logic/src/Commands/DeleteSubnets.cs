/*
 * Deletes one or more subnetworks as a single undoable composite command. Initialize stores each
 * subnet's id path. Execute first resolves every path and returns false before removing anything
 * if one fails to resolve. It then removes each subnet recursively with RemoveSclItem events
 * switched off and raises one child-count event for the communication section. Undo follows the
 * same pattern: switch events off, delegate to the base, switch them on, raise one event.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	[Serializable]
	public class DeleteSubnets : CompositeCommand
	{
		private ArrayList m_SubnetsIdStructs;

		public DeleteSubnets()
		{
			m_SubnetsIdStructs = new ArrayList();
			NameStringId="Commands.DeleteSubnets";
			m_IsUndoable = true;
		}

		public bool Initialize(SclSubNetwork[] subnets)
		{
			if(null==subnets)
				return false;
			if(0 >= subnets.Length)
				return false;
			// With exactly one subnet the singular display name key is used.
			if(1 == subnets.Length)
				NameStringId = "Commands.DeleteSubnet";
	
			foreach(SclSubNetwork oSubNet in subnets)
				m_SubnetsIdStructs.Add(oSubNet.IdStructArray);

			return true;
		}

		public override bool Execute()
		{				
			m_commandStack.Clear();

			if(0 >= m_SubnetsIdStructs.Count)
				return false;

			// Netze auflösen
			ArrayList subnets = new ArrayList();
			foreach(SclIdStructNet[] oData in m_SubnetsIdStructs)
			{
				SclSubNetwork subnet = SclObjectFinder.ResolveIdStructArray(oData) as SclSubNetwork;
				if (null == subnet)
					return false;
				subnets.Add(subnet);
			}

			// Ausführung
			bool bCommandSucceeded = true;
			// The flag is static and shared by every RemoveSclItem; the loop ends with a break
			// rather than a return, so it is set back to true even after a failure.
			RemoveSclItem.RaiseEventAllowed = false;
			foreach(SclSubNetwork subnet in subnets)
			{
				RecursiveRemoveSclItem cmd = new RecursiveRemoveSclItem();
				if(false == cmd.Initialize(subnet))
				{
					bCommandSucceeded = false;
					break;
				}

				if(false == cmd.Execute())
				{
					bCommandSucceeded = false;
					break;
				}
				// Only removals that succeeded are pushed. After a failure, subnets removed
				// earlier stay removed and stay on the stack for Undo, while Execute returns
				// false.
				m_commandStack.Push(cmd);
			}
			
			RemoveSclItem.RaiseEventAllowed = true;

			#region ChangedEvent
			SclCommunication comm = SclObjectFinder.GetCommunicationSection();
			// The event is raised whether or not every removal succeeded.
			ChildCountChangedEventArgs args = new ChildCountChangedEventArgs(comm, SclClassIdNet.SUBNETWORK, null);
			BasicTools.RaiseChildCountChangedEvent(args);
			#endregion

			m_IsExecuted = bCommandSucceeded;
			return bCommandSucceeded;
		}
		public override bool Redo()
		{
			// Redo runs Execute again, which clears the stack and resolves the stored paths
			// afresh.
			return this.Execute();
		}
		public override bool Undo()
		{
			RemoveSclItem.RaiseEventAllowed = false;
			bool retVal = base.Undo();
			RemoveSclItem.RaiseEventAllowed = true;
			#region ChangedEvent
			SclCommunication comm = SclObjectFinder.GetCommunicationSection();
			ChildCountChangedEventArgs args = new ChildCountChangedEventArgs(comm, SclClassIdNet.SUBNETWORK, null);
			BasicTools.RaiseChildCountChangedEvent(args);
			#endregion
			return retVal;
		}
	}
}
