namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	using System;
    using System.Collections.Specialized;

	using Siemens.PTD;
	using Siemens.PTD.CommandHandling;
	using Siemens.Siprotec.SclNET;

    using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

    #region MoveConnectedAP
	/// <summary>
    /// Verschiebt einen ConnectedAP in ein anderes Subnetzwerk.
	/// </summary>
	[Serializable]
	public class MoveConnectedAP : CompositeCommand
	{
		#region section construction
		/// <summary>
		/// Konstruiert einen MoveConnectedAP.
		/// </summary>
		public MoveConnectedAP()
		{
			// Ids are stored as paths instead of object references, so Execute, Redo and Undo can
			// re-resolve the elements after the model has been changed or rebuilt.
			m_ConnectedAP = null;
            m_DestSubnetwork = null;
            NameStringId = "Commands.MoveConnectedAP";			//Name des Kommandos in der Sprachdatei
			m_IsUndoable = true;								//Kann rückgängig gemacht werden

			Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
				"Das Kommando 'MoveConnectedAP' wurde erstellt.",
				"MoveConnectedAP.MoveConnectedAP()");
		}
		#endregion

		#region section variables
        private SclIdStructNet[]    m_ConnectedAP;
        private SclIdStructNet[]    m_DestSubnetwork;
		/// <summary>
        /// Traceschnittstelle
		/// </summary>
        private static readonly TraceSwitch s_traceSwitch =
            new TraceSwitch("FENBELIA_IEC61850Logic_MoveConnectedAP", 
                            "Traces vom Kommando MoveConnectedAP");
		#endregion

		#region public section

        /// <summary>
        /// Initialisiert das Kommando.
        /// </summary>
        /// <param name="connAp">Der zu verschiebende ConnectedAP</param>
        /// <param name="subnet">Das neue Subnetzwerk</param>
        /// <returns>true, falls die Initialisierung erfolgreich war.</returns>
        public bool Initialize(SclConnectedAP connAp, SclSubNetwork subnet)
        {
            // Returning false here leaves both paths null; Execute then fails at the resolve step
            // rather than moving anything.
            if (connAp == null || subnet == null)
                return false;

            m_ConnectedAP = connAp.IdStructArray;
            m_DestSubnetwork = subnet.IdStructArray;
            return true;
        }

		/// <summary>
		/// Die eigentliche Operation.
		/// </summary>
		/// <returns>true zeigt an, dass es geklappt hat.</returns>
		/// <remarks>
		/// Die Attribute müssen schon mit '<see cref="MoveConnectedAP.Initialize"/>' gesetzt worden sein,
		/// ansonsten wird die Operation nicht wirklich ausgeführt.
		/// </remarks>
		public override bool Execute()
		{
            // The stack is cleared so that a Redo, which simply runs Execute again, does not stack
            // sub-commands on top of those from the earlier run.
            m_commandStack.Clear();

            SclConnectedAP  connAP = (SclObjectFinder.ResolveIdStructArray(m_ConnectedAP) as SclConnectedAP);
            SclSubNetwork   destSN = (SclObjectFinder.ResolveIdStructArray(m_DestSubnetwork) as SclSubNetwork);
            if (connAP == null || destSN == null)
                return false;

            // A ConnectedAP whose parent is not a subnetwork has no source applications or names
            // to carry along, so the move is refused.
            SclSubNetwork sourceSubnet = (connAP.Parent as SclSubNetwork);
            if (sourceSubnet == null)
                return false;

            // The application names must be collected before the move, while the ConnectedAP still
            // sits in the source subnetwork.
            StringCollection necessaryApplicationNames = GetNecessaryApplicationNamesBySubnet(sourceSubnet, connAP);

            // Applications are created first, then the privates are renamed, then the move
            // happens. A false result part way through leaves the sub-commands already pushed on
            // the stack, which is the state the composite undo sees.
            if (! CreateApplicationsInDestinationSubnet(necessaryApplicationNames, sourceSubnet, destSN))
                return false;

            if (!RenameSubnetStringInDestinationPrivates(necessaryApplicationNames, sourceSubnet, destSN))
                return false;

            // The ExtRef privates under the access point still carry the old subnet name and are
            // rewritten to the new one, so that the inputs point at the subnet the AP now belongs
            // to.
            if (!RenameExtRefPrivatesSubnetString(connAP, sourceSubnet.name, destSN.name))
                return false;

            // The move itself is pushed last, so it is undone first and the AP is back in its
            // source subnet before the renamed privates are restored.
            MoveSclItem cmdMoveSclItem = new MoveSclItem();
			cmdMoveSclItem.IsLeaf = true;
			if(! cmdMoveSclItem.Initialize(connAP, destSN) || ! cmdMoveSclItem.Execute())
                return false;

            m_commandStack.Push(cmdMoveSclItem);
            
            m_IsExecuted = true;
			return true;
		}


        /// <summary>
        /// Redo re-resolves the stored paths and rebuilds all sub-commands instead of replaying the
        /// old stack.
        /// </summary>
        public override bool Redo()
        {
            return Execute();
        }

        /// <summary>
        /// Create GOOSE/SV-Applications in the DestinationSubnet if necessary.
        /// In the Destination Subnet could already exist 
        /// an Application with the same name but different content.
        /// </summary>
        /// <param name="necessaryApplicationNames">List of necessary Applications</param>
        /// <param name="destSubnet">Destination Subnet</param>
        /// <returns>True, if applications created.</returns>
        private bool CreateApplicationsInDestinationSubnet(StringCollection necessaryApplicationNames,
                                                           SclSubNetwork sourceSubnet,
                                                           SclSubNetwork destSubnet)
        {
            if (sourceSubnet == null || destSubnet == null)
                return false;

            if (necessaryApplicationNames.Count == 0)
                return true;

            // Each Siemens-Application private holds one application. Field 0 is the name; fields
            // 1, 3 and 4 are passed on to the new application, and field 2 is not used here.
            foreach (SclPrivate sclPrivate in sourceSubnet.Privates)
            {
                if (sclPrivate.type != "Siemens-Application")
                    continue;

                string[] privContents = PrivateTools.Parse(sclPrivate, PrivateTools.PrivateSubApplicationPropCount);

                // An application that already exists under the same name in the target is kept as
                // it is, even if its content differs, and is never overwritten.
                if (ApplicationBase.GetApplicationByName(destSubnet, privContents[0]) != null)
                    continue;   // Only if not already exist.

                if (!necessaryApplicationNames.Contains(privContents[0]))
                    continue;

                CreateGooseApplication cmdCreateGooseApp = new CreateGooseApplication();
                cmdCreateGooseApp.IsLeaf = true;
                // If creating one application fails, it is skipped without failing the whole
                // command, so the method returns true even then.
                if (cmdCreateGooseApp.Initialize(destSubnet,
                                                  privContents[0], privContents[1], privContents[3], privContents[4]) &&
                    cmdCreateGooseApp.Execute())
                {
                    m_commandStack.Push(cmdCreateGooseApp);
                }
            }

            return true;
        }

        /// <summary>
        /// Findet alle Applications im Quell-Subnetzwerk, deren Connections der Quell-ConnecetdAP angehören.
        /// </summary>
        /// <param name="subnet">Quell-Subnetzwerk</param>
        /// <param name="connAp">Quell-ConnectedAP</param>
        /// <returns>Liste von notwendigen Namen für Applications im Ziel-Subnetzwerk.</returns>
        private StringCollection GetNecessaryApplicationNamesBySubnet(SclSubNetwork subnet,
                                                                      SclConnectedAP connAp)
        {
            StringCollection necessaryApplicationNames = new StringCollection();
            if (subnet == null || connAp == null)
                return necessaryApplicationNames;

            // An application is needed when any of its connections has the moved IED as source or
            // destination. The break ensures each application name is added only once.
            foreach (ApplicationBase app in ApplicationBase.GetApplications(subnet))
            {
                foreach (LConnection conn in app.LConnections)
                {
                    if (conn.SourceIEDName == connAp.iedName ||
                        conn.DestinationIEDName == connAp.iedName)
                    {
                        necessaryApplicationNames.Add(app.Name);
                        break;
                    }
                }
            }

            return necessaryApplicationNames;
        }

        /// <summary>
        /// Renames all needed Subnet-Strings in the Destination-Fields of the Privates depending of all
        /// Necessary Applications at the source subnetwork.
        /// </summary>
        /// <param name="appNames">List of applications</param>
        /// <param name="sourceSubnet">Source subnetwork</param>
        /// <param name="destSubnet">Destination subnetwork</param>
        /// <returns>true, if destination subnetwork correctly specified on Destination-Fields</returns>
        private bool RenameSubnetStringInDestinationPrivates(StringCollection appNames,
                                                             SclSubNetwork sourceSubnet,
                                                             SclSubNetwork destSubnet)
        {
            foreach (string appName in appNames)
            {
                GooseApplicationBase gooseApp = (ApplicationBase.GetApplicationByName(sourceSubnet, appName) as GooseApplicationBase);
                if (gooseApp == null)
                    continue;

                // Only connections whose destination is a private are rewritten. Field index 3 of
                // that private receives the destination subnet name.
                foreach (LConnection conn in gooseApp.LConnections)
                {
                    if (conn.Destination == null ||
                        conn.Destination.ClassId != SclClassIdNet.Private)
                    {
                        continue;
                    }

                    ChangePrivateContent cmdChangePrivateContent = new ChangePrivateContent();
                    if (! cmdChangePrivateContent.Initialize(conn.Destination as SclPrivate, destSubnet.name, 3) ||
                        ! cmdChangePrivateContent.Execute())
                    {
                        return false;
                    }

                    m_commandStack.Push(cmdChangePrivateContent);
                }
            }

            // This flag is set before the move has happened; a later failure in Execute returns
            // false while it is still true.
            m_IsExecuted = true;
            return true;
        }

        /// <summary>
        /// Renamed in allen Privates bei jedem DA/BDA innerhalb eines ConnectedAP den alten Subnetzwerknamen auf den neuen
        /// (Aufgrund des MoveConnectedAPs wird der Datenfluss "external" -> local (AP))
        /// </summary>
        /// <param name="connAP">Der zu verschiebende ConnectedAP</param>
        /// <param name="sourceSubnetName">Name des Quellsubnetzwerks</param>
        /// <param name="destSubnetName">Name des Zielsubnetzwerks</param>
        /// <returns>true - wenn es geklappt hat</returns>
        private bool RenameExtRefPrivatesSubnetString(SclConnectedAP connAP, string sourceSubnetName, string destSubnetName)
        {
            // An empty target name is refused so that the subnet field is never blanked.
            if (connAP == null || connAP.RefAccessPoint == null || destSubnetName == string.Empty)
                return false;

            foreach (SclLNBase LN in SclObjectFinder.GetAllLNs(connAP.RefAccessPoint))
            {
                if (LN.Inputs == null || LN.Inputs.PrivateCount == 0)
                    continue;

                foreach (SclPrivate  privNode in LN.Inputs.Privates)
                {
                    if (privNode.type != "Siemens-ExtRef-Application")
                        continue;

                    // Field 2 of an ExtRef private is the subnet name. Only entries that name the
                    // source subnet are changed, and ones that name other subnets are kept.
                    string subNetName = PrivateTools.Parse(privNode, 3)[2];
                    if (subNetName != sourceSubnetName)
                        continue;

                    ChangePrivateContent cmdChangePrivateContent = new ChangePrivateContent();
                    if (!cmdChangePrivateContent.Initialize(privNode, destSubnetName, 2) ||
                        !cmdChangePrivateContent.Execute())
                    {
                        return false;
                    }

                    m_commandStack.Push(cmdChangePrivateContent);
                }
            }
            return true;
        }

		#endregion
	}
	#endregion
}
