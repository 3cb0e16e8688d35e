/*
 * Sets the text content of a typed P child under an SCL container as an undoable command, and adds
 * the child when none of that type exists. Initialize must run first so that the parent path and P
 * type are set. Execute resolves the parent from the stored id path, rewrites or adds the P
 * element and may raise an item-changed event. It then snapshots the project's IED update flags
 * and marks IEDs for update according to the P type. Undo restores the old content, deletes any P
 * element that Execute created, writes the flag snapshot back and runs the base undo.
 */
using System;
using System.Collections;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	[Serializable]
	public class ChangeNetworkPs : CompositeCommand
	{
		private TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_ChangeNetworkPrivates", "Alle Traces im Zusammenhang mit dem Befehl ChangeNetworkPs");
		/// <summary>
		/// Only the parent's id path is kept, and Execute, Undo and Parent resolve it again on each
		/// call.
		/// </summary>
		private SclIdStructNet[] m_parentPath = null;
		private string m_newValue = string.Empty;
		/// <summary>
		/// Content of the matched P element before Execute; if several children match, the last
		/// one's content ends up here.
		/// </summary>
		private string m_oldValue = string.Empty;
		private string m_PType = string.Empty;
		/// <summary>
		/// Snapshot of all IED update flags, taken in Execute before any flag is changed and
		/// written back by Undo.
		/// </summary>
		private Hashtable m_previousUpdateFlags;
		/// <summary>
		/// Set only when Execute had to create the P element; Undo deletes the element it points
		/// to.
		/// </summary>
		private SclIdStructNet[] m_newPElementPath;

		public ChangeNetworkPs()
		{
			m_IsUndoable = true;
		}

		/// <summary>
		/// Gets or sets a value that indicates wether the RaiseItemChanged event is raised.
		/// In the Executable and Undos part if set to true.
		/// </summary>
		public static bool RaiseEventAllowed
		{
			get { return m_raiseEventAllowed; }
			set { m_raiseEventAllowed = value; }
		}

		/// <summary>
		/// Gets the parent <see cref="SclContainer"/>
		/// </summary>
		public SclContainer Parent
		{
			// Resolves the stored path on every access, so it returns whatever the path resolves
			// to at that moment, including null.
			get { return SclObjectFinder.ResolveIdStructArray(m_parentPath); }
		}

		public bool Initialize(SclContainer parent, string newValue, string PType)
		{
			if (parent == null)
			{
				return false;
			}
			m_parentPath = ((Scl)parent).IdStructArray;
			if (m_parentPath == null)
			{
				return false;
			}
			m_newValue = newValue;
			m_PType = PType;
			NameStringId = "Commands.ChangeNetworkPrivates";
			return true;
		}

		public override bool Execute()
		{
			SclContainer parent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
			if (parent == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Ausführen fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "ChangeNetworkPrivates");
				return false;
			}

			bool isChanged = false;
			bool isMFound = false;
			SclP element = null;

			// check if changeable element exists
			foreach (Scl child in parent.Children)
			{
				if (child.IsClass(SclClassIdNet.eType_P))
				{
					element = child as SclP;
					if (element == null)
						return false;

					// The type is matched case-insensitively, so a stored "mac-address" matches a
					// requested "MAC-Address". The loop does not stop at the first match, so every
					// child of that type gets the new content.
					if (element.type.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == m_PType.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
					{
						m_oldValue = element.Content;
						element.Content = m_newValue;
						// The xsi type attribute is written only for P types that have an entry in
						// the XsiTypes table.
						if (XmlConstants.XsiTypes.ContainsKey(m_PType))
							element.set_Value(SclNameIdNet.eNameId_Xsitype, XmlConstants.XsiTypes[m_PType] as string);
						isMFound = true;
						isChanged = true;
					}
				}
			}

			// if not found then create new changeable element
			if (!isMFound)
			{
				// A new P child is added only when the loop found none of the type; its id path is
				// stored so that Undo can remove it.
				element = parent.CreateSclContainer(SclClassIdNet.eType_P, -1) as SclP;
				if (element == null)
					return false;

				element.type = m_PType;
				if (XmlConstants.XsiTypes.ContainsKey(m_PType))
					element.set_Value(SclNameIdNet.eNameId_Xsitype, XmlConstants.XsiTypes[m_PType] as string);
				element.Content = m_newValue;
				isChanged = true;

				m_newPElementPath = element.IdStructArray;
				if (m_newPElementPath == null)
					return false;
			}

			// raiseEvent event after add changeable element
			if (RaiseEventAllowed)
				BasicTools.RaiseItemChangedEvent(parent);

			HandleUpdateFlagsExecute(parent);
			m_IsExecuted = true;

			// Both branches above set isChanged, so this is true whenever the method gets this
			// far.
			return isChanged;
		}

		public override bool Undo()
		{
			SclContainer parent = SclObjectFinder.ResolveIdStructArray(m_parentPath);
			if (parent == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen von: Erzeugung eines Kinds. Referenz auf Vater nicht wiedergefunden", "ChangeNetworkPrivates");
				return false;
			}

			foreach (Scl child in parent.Children)
			{
				if (child.IsClass(SclClassIdNet.eType_P))
				{
					SclP element = child as SclP;
					if (element == null)
						return false;
					// Every P child of the stored type gets the saved old content back, including
					// one created by Execute, which is then deleted below.
					if (element.type == m_PType)
						element.Content = m_oldValue;
				}
			}

			// delete added changeable element
			if (m_newPElementPath != null)
			{
				SclContainer newPElement = SclObjectFinder.ResolveIdStructArray(m_newPElementPath);
				if (newPElement == null)
					return false;

				SclErrorNet err = parent.DeleteChild(newPElement);
				if (err != SclErrorNet.OK)
				{
					Trace.WriteLineIf(s_traceSwitch.TraceError, "Rückgängig fehlgeschlagen. Das Kind konnte nicht gelöscht werden", "ChangeNetworkPrivates");
					return false;
				}
			}

			if (RaiseEventAllowed)
				BasicTools.RaiseItemChangedEvent(parent);

			HandleUpdateFlagsUndo();

			base.Undo();

			m_IsExecuted = false;

			return true;
		}

		public override bool Redo()
		{
			return Execute();
		}

		private void HandleUpdateFlagsUndo()
		{
			// The GOOSE and SNTP type lists are both contained in the publisher list, so the
			// snapshot is restored for exactly the types for which Execute changed flags.
			if (IsPublisherParameter(m_PType) || IsGOOSEPublisherAndSubscriberParameter(m_PType) || IsSNTPPublisherAndSubscriberParameter(m_PType))
			{
				ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_previousUpdateFlags);
			}
		}

		private void HandleUpdateFlagsExecute(SclContainer parent)
		{
			m_previousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();

			// The checks are independent, so one type can trigger several handlers. "APPID" runs
			// the publisher and GOOSE handlers, "IP" runs the publisher and SNTP handlers, and
			// "VLAN-ID" runs only the publisher handler.
			if (IsPublisherParameter(m_PType))
				HandlePublisherUpdate(parent);
			if (IsSNTPPublisherAndSubscriberParameter(m_PType))
				HandleSNTPPublisherUpdate(parent);
			if (IsGOOSEPublisherAndSubscriberParameter(m_PType))
				HandleGOOSEPublisherUpdate(parent);
		}

		private bool IsPublisherParameter(string pType)
		{
			return (pType == "MAC-Address" || pType == "APPID" ||
					pType == "IP-GATEWAY" || pType == "IP" ||
					pType == "IP-SUBNET" || pType == "VLAN-ID" ||
					pType == "VLAN-PRIORITY");
		}

		private bool IsGOOSEPublisherAndSubscriberParameter(string pType)
		{
			return (pType == "MAC-Address" || pType == "APPID");
		}

		private bool IsSNTPPublisherAndSubscriberParameter(string pType)
		{
			return (pType == "IP" || pType == "IP-SUBNET");
		}

		private void HandlePublisherUpdate(SclContainer parent)
		{
			// Walks up to the enclosing ConnectedAP and flags the IED that owns its referenced
			// access point. Nothing happens without a ConnectedAP or an access point reference.
			SclConnectedAP conAp = parent.get_Parent(SclClassIdNet.eType_ConnectedAP) as SclConnectedAP;
			if (conAp != null && conAp.RefAccessPoint != null)
			{
				SclIED ied = IEDTools.GetParentIed(conAp.RefAccessPoint);
				ProjectFileManager.Instance.SetIedNeedUpdateFlag(ied.name, true);
			}
		}

		private void HandleGOOSEPublisherUpdate(SclContainer parent)
		{
			// Returns without changes unless the parent lies under a GSE whose GSEControl
			// references a data set, and also under a SubNetwork.
			SclGSE gse = parent.get_Parent(SclClassIdNet.eType_GSE) as SclGSE;
			if (gse == null || gse.RefGSEControl == null ||
				gse.RefGSEControl.RefDataSet == null)
				return;

			SclSubNetwork subnet = parent.get_Parent(SclClassIdNet.eType_SubNetwork) as SclSubNetwork;
			if (subnet == null)
				return;

			SclExpert.SetDestinationIEDModifiedFlags(gse.RefGSEControl.RefDataSet, null);
		}

		private void HandleSNTPPublisherUpdate(SclContainer parent)
		{
			SclConnectedAP conAp = parent.get_Parent(SclClassIdNet.eType_ConnectedAP) as SclConnectedAP;
			if (conAp == null)
				return;

			// Only a parent under a ConnectedAP leads to flag changes here; that ConnectedAP is
			// handed to ClockmasterTools.
			ClockmasterTools.SetUpdateFlagsInclClockmasterParaChanged(conAp);
		}

		/// <summary>
		/// Static, so one switch is shared by every ChangeNetworkPs instance.
		/// ChangePForAllAccessPointsInSubnet turns it off around its batch and then raises one
		/// event for the first command's parent.
		/// </summary>
		static private bool m_raiseEventAllowed = true;
	}
}
