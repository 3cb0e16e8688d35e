namespace Siemens.Fenbelia.IEC61850Conf
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Siemens.Fenbelia.IEC61850Logic;
    using Siemens.Fenbelia.IEC61850Logic.Commands;
    using Siemens.Fenbelia.IEC61850Logic.Helpers;
    using Siemens.Fenbelia.IEC61850Logic.SclCheck;
    using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
    using Siemens.Fenbelia.IEC61850Msg;
    using Siemens.PTD;
    using Siemens.PTD.CommandHandling;
    using Siemens.Siprotec.SclNET;
    using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

    /// <summary>
    /// wrapper class for Networking and Communication with Network_XSMTM9_First_Edition_Overview_and_use_cases.pptx
    /// </summary>
    [DefaultProperty("Name")]
    public class NetzwerkFasSclConnectedAP : GlobalizedObject
    {
        #region declarations
        /// <summary>
        /// the wrapped ConnectedAP...
        /// </summary>
        private SclConnectedAP m_ConnectedAP;

        /// <summary>
        /// Pointer auf die aufgerufene Hilfe
        /// </summary>
        private string m_HelpProviderNamespace;

        /// <summary>
        /// BUF memory strategy object
        /// </summary>
        private BufMemoryPropertyStrategy m_StrategyForBufMemoryOption;

        #endregion declarations
        //////////////////////////////////////////////////////////////////////

        #region IECObj abfragen wg. Hilfe...

        /// <summary>
        /// Gets the Subnet.
        /// </summary>
        /// <value> The Subnet.</value>
        [Browsable(false)]
        [ReadOnly(true)]
        public SclSubNetwork Subnet
        {
            get
            {
                if (m_ConnectedAP == null)
                {
                    return null;
                }

                return m_ConnectedAP.Parent as SclSubNetwork;
            }
        }

        /// <summary>
        /// Gets the ConnectedAP.
        /// </summary>
        /// <value> The ConnectedAP.</value>
        [Browsable(false)]
        [ReadOnly(true)]
        public SclConnectedAP ConnectedAP
        {
            get
            {
                return m_ConnectedAP;
            }
        }

        /// <summary>
        /// Returns the HelpProviderNamespace.
        /// </summary>
        /// <returns>fileName</returns>
        public string GetHelpProviderNamespace()
        {
            return m_HelpProviderNamespace;
        }

        #endregion IECObj abfragen wg. Hilfe...

        #region ctor...

        /// <summary>
        /// Prevents a default instance of the NetzwerkFasSclConnectedAP class from being created.
        /// ctor
        /// </summary>
        private NetzwerkFasSclConnectedAP()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetzwerkFasSclConnectedAP"/> class.
        /// </summary>
        /// <param name="obj">SclConnectedAP</param>
        /// <param name="helpProviderNamespace">Alias in Helpfile</param>
        public NetzwerkFasSclConnectedAP(SclContainer obj, string helpProviderNamespace)
        {
            // A null or non-ConnectedAP argument leaves the wrapper empty, and every getter below
            // then falls back to an empty or placeholder text.
            m_ConnectedAP = obj as SclConnectedAP;

            // The buffered-report row is only set up when the access point is linked; without one,
            // no dynamic entry is added for it.
            SclAccessPoint accPoint = (m_ConnectedAP != null) ? m_ConnectedAP.RefAccessPoint : null;
            if (accPoint != null)
            {
                SclIED connectedAPIED = accPoint.get_Parent(SclClassIdNet.IED) as SclIED;

                bool isSip4Device = IEDTools.IsSip4Device(connectedAPIED);
                // For a Sip4 device the buffered report memory row is registered as a dynamic
                // property, so it can be hidden or shown by the device family.
                AddDynamicPropertyInList(isSip4Device, true, "B_SIPROTECBufReportMemUsage");
            }

            m_HelpProviderNamespace = helpProviderNamespace;
            // The strategy gets the linked access point, or null when there is none.
            m_StrategyForBufMemoryOption = new BufMemoryPropertyStrategy(accPoint, this);
        }

        #endregion ctor...

        #region A_General...

        /// <summary>
        /// Gets the AccPointName.
        /// </summary>
        /// <value> The AccPointName.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string A_AccPointName
        {
            get
            {
                if (m_ConnectedAP != null && m_ConnectedAP.RefAccessPoint != null)
                {
                    return AccessPointTools.GetNormText(m_ConnectedAP.RefAccessPoint);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the AA_S7ObjectName.
        /// </summary>
        /// <value> The AA_S7ObjectName.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string AA_S7ObjectName
        {
            get
            {
                if (m_ConnectedAP != null && m_ConnectedAP.RefAccessPoint != null)
                {
                    return AccessPointTools.GetFENBELIAName(m_ConnectedAP.RefAccessPoint);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets/Sets the AccPointText under [General].
        /// </summary>
        /// <value> The AccPointText.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Editor(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("A_General")]
        public string B_AccPointText
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    m_ConnectedAP.RefAccessPoint.Text == null)
                {
                    return string.Empty;
                }

                return m_ConnectedAP.RefAccessPoint.Text.Content;
            }

            set
            {
                SclAccessPoint item = (m_ConnectedAP != null) ? m_ConnectedAP.RefAccessPoint : null;
                if (item != null)
                {
                    // The text change runs as a command through the CommandManager, so it goes
                    // through the same execution path as other edits instead of being written
                    // straight into the model.
                    ExecuteCommand(item, value, SclNameIdNet.ACCESSPOINT);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the Type under [General] of Network SLD in Element view.
        /// </summary>
        /// <value> The Type.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string C_Type
        {
            get
            {
                string type = string.Empty;
                if (m_ConnectedAP == null)
                {
                    return type;
                }

                // The label only distinguishes single and multiple access points; a null
                // RefAccessPoint is handed to IsSingle as is.
                string key = (AccessPointTools.IsSingle(m_ConnectedAP.RefAccessPoint)) ? "SingleAccessPointIED" : "MultipleAccessPointsIED";
                type = MessageTable.GetText(key);

                return type;
            }
        }

        /// <summary>
        /// Gets the IEDType under [General] of NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The IEDType.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string E_IEDType
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    !(m_ConnectedAP.RefAccessPoint.Parent is SclIED))
                {
                    return string.Empty;
                }

                return (m_ConnectedAP.RefAccessPoint.Parent as SclIED).type;
            }
        }

        /// <summary>
        /// Gets the ConfigVersion of NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The IEDConfigVersiontion.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string F_IEDConfigVersion
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    !(m_ConnectedAP.RefAccessPoint.Parent is SclIED))
                {
                    return string.Empty;
                }

                return (m_ConnectedAP.RefAccessPoint.Parent as SclIED).configVersion;
            }
        }

        /// <summary>
        /// Gets the Manufacturer under [General] of Network SLD in Element view.
        /// </summary>
        /// <value> The Manufacturer.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("A_General")]
        public string G_IEDManufacturer
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    !(m_ConnectedAP.RefAccessPoint.Parent is SclIED))
                {
                    return string.Empty;
                }

                return (m_ConnectedAP.RefAccessPoint.Parent as SclIED).manufacturer;
            }
        }

        #endregion A_General...

        #region B_Parameter...

        /// <summary>
        /// Gets/Sets the IPAddress of (m_ConnectedAP.Address.IP.Text.Content) in NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The IPAddress.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("B_Parameter")]
        public string A_IPAddress
        {
            get
            {
                if (m_ConnectedAP == null)
                {
                    return string.Empty;
                }

                return AccessPointTools.GetIPAddress(m_ConnectedAP);
            }

            set
            {
                if (m_ConnectedAP == null)
                {
                    return;
                }
                
                // Only an access point that sits under a subnetwork can be edited; otherwise the
                // new value is ignored without a message.
                SclSubNetwork subMon = m_ConnectedAP.Parent as SclSubNetwork;
                if (subMon == null)
                {
                    return;
                }
                
                string newValue;
                // The IP is checked against the access point's current subnet mask, so changing
                // the mask first can make a stored address fail later checks.
                IPErrorCode ret = IPControlling.ValidateIP(value, AccessPointTools.GetSubnetmask(m_ConnectedAP), out newValue);

                // assignment on new value to attribute has to happen within function..!!!
                if (ret == IPErrorCode.None)
                {
                    ChangeConnectedAPAddress cmd = new ChangeConnectedAPAddress();

                    // Initialize and Execute both have to succeed; if either fails, one error box
                    // is shown and the model is left for the command layer to handle.
                    if (!cmd.Initialize(m_ConnectedAP.Address, newValue, "IP") ||
                        !CommandManager.Instance.Execute(cmd))
                    {
                        MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    // The error key is built from the enum name, for example IPErrorCode.None
                    // would give "IPErrorCode.None", so every IPErrorCode member needs a matching
                    // message table entry.
                    string msgcode = @"IPErrorCode." + ret;
                    // The rejected input is passed on so the message can show what the user typed.
                    MessageBox.Show(msgcode, MessageBoxButtons.OK, MessageBoxIcon.Error, value);
                }
            }
        }

        /// <summary>
        /// Sets the SubnetMask of (m_ConnectedAP.Address.P[Pid-IP-SUBNET].Text.Content) in NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The SubnetMask.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("B_Parameter")]
        public string B_Subnetmask
        {
            set
            {
                if (m_ConnectedAP == null)
                {
                    return;
                }

                SclSubNetwork subMon = m_ConnectedAP.Parent as SclSubNetwork;
                if (subMon == null)
                {
                    return;
                }
                
                string newValue;
                // The mask is checked on its own, without re-checking the stored IP against it.
                IPErrorCode ret = IPControlling.ValidateSubnetmask(value, out newValue);

                // assignment on new value to attribute has to happen within function..!!!
                if (ret == IPErrorCode.None)
                {
                    ChangeNetworkPs cmd = new ChangeNetworkPs();

                    if (!cmd.Initialize(m_ConnectedAP.Address, newValue, "IP-SUBNET")
                        || !CommandManager.Instance.Execute(cmd))
                    {
                        MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    string msgcode = @"IPErrorCode." + ret;
                    MessageBox.Show(msgcode, MessageBoxButtons.OK, MessageBoxIcon.Error, value);
                }
            }

            // This getter has no null guard of its own and relies on GetSubnetmask to cope with a
            // missing access point.
            get { return AccessPointTools.GetSubnetmask(m_ConnectedAP); }
        }

        /// <summary>
        /// Gets/Sets the StandardGateway (m_ConnectedAP.Address.P[Pid-IP-GATEWAY].Text.Content) under [General] in NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The StandardGateway.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("B_Parameter")]
        [TypeConverter(typeof(StandardGatewayConverter))]
        public string C_StandardGateway
        {
            set
            {
                string newValue = string.Empty;
                string msgcode = string.Empty;

                // An empty entry skips validation, and newValue stays empty, so the command below
                // clears the gateway.
                if (value != string.Empty)
                {
                    IPErrorCode retValidateIP = IPControlling.ValidateIP(value, AccessPointTools.GetSubnetmask(m_ConnectedAP), out newValue);

                    // assignment on new value to attribute has to happen within function..!!!
                    if (retValidateIP != IPErrorCode.None)
                    {
                        msgcode = @"IPErrorCode." + retValidateIP;
                        MessageBox.Show(msgcode, MessageBoxButtons.OK, MessageBoxIcon.Error, value);
                        return;
                    }
                }

                ChangeNetworkPs cmd = new ChangeNetworkPs();

                // The gateway is written even when m_ConnectedAP has no subnetwork parent, unlike
                // the IP and mask setters.
                if (!cmd.Initialize(m_ConnectedAP.Address, newValue, "IP-GATEWAY") || !CommandManager.Instance.Execute(cmd))
                {
                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            get
            {
                string sg = AccessPointTools.GetStandardGateway(m_ConnectedAP);
                // A missing or empty gateway is shown as the localized "without gateway" text,
                // which StandardGatewayConverter has to map back when the value is edited.
                if (sg == null || (sg != null && sg.Length == 0))
                {
                    sg = MessageTable.GetText("ConnectedAP.WithoutGateway");
                }

                return sg;
            }
        }

        /////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the FlagGOOSE of Network subnet FAS in Element view.
        /// </summary>
        /// <value> The FlagGOOSE.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("B_Parameter")]
        public string D_GOOSE
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    !(m_ConnectedAP.RefAccessPoint.Parent is SclIED))
                {
                    return string.Empty;
                }

                SclIED refIED = m_ConnectedAP.RefAccessPoint.Parent as SclIED;
                // Server capability is checked first, so an IED that is both server and client is
                // shown as server.
                bool hasServer = IEDTools.IsGooseCapable(refIED, true);
                if (hasServer)
                {
                    return MessageTable.GetText("Services.GOOSE.Server");
                }

                bool hasClient = IEDTools.IsGooseCapable(refIED, false);
                if (hasClient)
                {
                    return MessageTable.GetText("Services.GOOSE.ClientOnly");
                }

                return MessageTable.GetText("Services.GOOSE.NotAvail");
            }
        }

        /// <summary>
        /// Gets the PropertyReportClientServer of Network subnet FAS in Element view.
        /// </summary>
        /// <value> The PropertyReportClientServer.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("B_Parameter")]
        public string DA_Report
        {
            get
            {
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                    !(m_ConnectedAP.RefAccessPoint.Parent is SclIED))
                {
                    return string.Empty;
                }

                SclIED refIED = m_ConnectedAP.RefAccessPoint.Parent as SclIED;
                bool hasServer = IEDTools.IsReportCapable(refIED, true);
                bool hasClient = IEDTools.IsReportCapable(refIED, false);

                // The report text reuses the GOOSE message keys; server plus client shows the
                // plain server text and server alone shows "ServerOnly".
                if (hasServer && hasClient)
                {
                    return MessageTable.GetText("Services.GOOSE.Server");
                }

                if (hasServer && !hasClient)
                {
                    return MessageTable.GetText("Services.GOOSE.ServerOnly");
                }

                if (!hasServer && hasClient)
                {
                    return MessageTable.GetText("Services.GOOSE.ClientOnly");
                }

                return MessageTable.GetText("Services.GOOSE.NotAvail");
            }
        }

        /// <summary>
        /// Gets the RouterFlag of Network subnet FAS in Element view.
        /// </summary>
        /// <value> The PropertyRouterFlag.</value>
        [Category("B_Parameter")]
        public string E_RouterFlag
        {
            get
            {
                bool isRouter = false;
                if (m_ConnectedAP != null && m_ConnectedAP.RefAccessPoint != null)
                {
                    isRouter = AccessPointTools.IsRouter(m_ConnectedAP.RefAccessPoint);
                }

                return (isRouter) ? MessageTable.GetTitle("FlagStateTrue") : MessageTable.GetTitle("FlagStateFalse");
            }
        }

        /// <summary>
        /// Gets the ClockFlag of Network subnet FAS in Element view.
        /// </summary>
        /// <value> The PropertyClockFlag.</value>
        [Category("B_Parameter")]
        public string F_ClockFlag
        {
            get
            {
                bool isClock = false;
                if (m_ConnectedAP != null && m_ConnectedAP.RefAccessPoint != null)
                {
                    isClock = AccessPointTools.IsClock(m_ConnectedAP.RefAccessPoint);
                }

                return (isClock) ? MessageTable.GetTitle("FlagStateTrue") : MessageTable.GetTitle("FlagStateFalse");
            }
        }

        #endregion B_Parameter...

        #region C_SIEMENS-Parameter...

        /// <summary>
        /// Gets/Sets the SIPROTECClockmaster in NetworkFAS SLD in Element view.
        /// </summary>
        /// <value> The SIPROTECClockmaster.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("C_SIEMENS-Parameter")]
        [TypeConverter(typeof(ClockmasterConverter))]
        public string A_SIPROTECClockmaster
        {
            get
            {
                // ReadOnly if the IED is no ClockMaster candidate
                bool isReadOnlyTest = false;
                if (m_ConnectedAP == null ||
                    m_ConnectedAP.RefAccessPoint == null ||
                   !AccessPointTools.IsClock(m_ConnectedAP.RefAccessPoint))
                {
                    isReadOnlyTest = true;
                }

                // ReadOnly if less than 2 UAP in Subnet
                ArrayList connAPclocks = ClockmasterTools.GetAllClockConnectedAccessPoints();
                // Fewer than two clock-capable access points leaves nothing to choose between, so
                // the row is locked even for a clock candidate.
                isReadOnlyTest |= connAPclocks.Count < 2;

                // The read-only state is recalculated on each read, because the grid reads the
                // value before it draws the row.
                SetIsReadOnly(isReadOnlyTest, "A_SIPROTECClockmaster");

                // Show report to the user
                if (m_ConnectedAP == null || m_ConnectedAP.RefAccessPoint == null)
                {
                    return MessageTable.GetText("ConnectedAP.NoTimeServerAvail");
                }

                if (!AccessPointTools.IsClock(m_ConnectedAP.RefAccessPoint))
                {
                    return MessageTable.GetText("ConnectedAP.NoTimeServerAvail");
                }

                // The primary master is checked before the secondary; if there is no primary, the
                // secondary is not looked at.
                SclAccessPoint scl1 = ClockmasterTools.GetPrimarySIPROTECClockmaster();
                if (scl1 == null)
                {
                    return MessageTable.GetText("ConnectedAP.NoTimeServer");
                }

                if (m_ConnectedAP.RefAccessPoint == scl1)
                {
                    return MessageTable.GetText("ConnectedAP.PrimaryClockMaster");
                }

                SclAccessPoint scl2 = ClockmasterTools.GetSecondarySIPROTECClockmaster();
                if (scl2 == null)
                {
                    return MessageTable.GetText("ConnectedAP.NoTimeServer");
                }

                if (m_ConnectedAP.RefAccessPoint == scl2)
                {
                    return MessageTable.GetText("ConnectedAP.SecondaryClockMaster");
                }

                return MessageTable.GetText("ConnectedAP.NoTimeServer");
            }

            set
            {
                // Only texts that match the three clock master labels become a command; any other
                // text changes nothing.
                ChangeClockmaster.ServiceId serviceId = ConvertUITextToServiceId(value);
                if (serviceId == ChangeClockmaster.ServiceId.Invalid)
                {
                    //So kann ein sinnvoll belegter Wert nicht mehr manuell verändert werden!
                    return;
                }

                ChangeClockmaster command = new ChangeClockmaster();
                if (!command.Initialize(m_ConnectedAP, serviceId))
                {
                    Trace.WriteLineIf(true, "Could not initialize Command ChangeClockmaster");
                    return;
                }

                // Allgemeine Meldung...
                if (command.ReplacementClockIED != null && command.ReplacementClockIED.Length > 0)
                {
                    #region MessageBox if IED will be deactivated...
                    SclConnectedAP connAP1 = ClockmasterTools.GetPrimarySIPROTECClockmasterConnAP();
                    SclConnectedAP connAP2 = ClockmasterTools.GetSecondarySIPROTECClockmasterConnAP();

                    string tmpMessage = string.Empty;
                    // Choosing primary for the current secondary, or secondary for the current
                    // primary, swaps the two roles.
                    if (serviceId == ChangeClockmaster.ServiceId.SetPrimary &&
                        (m_ConnectedAP) == connAP2)
                    {
                        tmpMessage = "ConnectedAP.SelectedClockmasterIsFirst";
                    }
                    if (serviceId == ChangeClockmaster.ServiceId.SetSecondary &&
                        (m_ConnectedAP) == connAP1)
                    {
                        tmpMessage = "ConnectedAP.SelectedClockmasterIsSecond";
                    }

                    if (serviceId == ChangeClockmaster.ServiceId.Delete)
                    {
                        if (m_ConnectedAP == connAP1)
                        {
                            tmpMessage = "ConnectedAP.ClockmasterDeletedFirst";
                        }
                        else if (m_ConnectedAP == connAP2)
                        {
                            tmpMessage = "ConnectedAP.ClockmasterDeletedSecond";
                        }
                    }

                    if (tmpMessage != string.Empty)
                    {
                        MessageBox.Show(tmpMessage, MessageBoxButtons.OK, command.ReplacedClockIED, command.ReplacementClockIED);
                    }

                    #endregion
                }

                // The command runs whether or not a message box was shown; the box only informs
                // and cannot cancel.
                CommandManager.Instance.Execute(command);
            }
        }

        /////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets/Sets the Buffered Report Memory Usage.
        /// </summary>
        /// <value> The Memory Usage.</value>
        [Browsable(true)]
        [ReadOnly(false)]
        [Category("C_SIEMENS-Parameter")]
        [TypeConverter(typeof(MemoryModeConverter))]
        public string B_SIPROTECBufReportMemUsage
        {
            get
            {
                return m_StrategyForBufMemoryOption.Value;
            }

            set
            {
                m_StrategyForBufMemoryOption.Value = value;
            }
        }
        #endregion C_SIEMENS-Parameter...

        #region I/O...

        /// <summary>
        /// Ermoeglicht die Änderung ohne Modal Dialog, im Service
        /// </summary>
        /// <param name="sclitem"> Scl Item</param>
        /// <param name="newvalue"> Neuer Wert</param>
        /// <param name="nameid"> Nameid zur Bestimmung welche Property getauscht werden soll.</param>
        private static void ExecuteCommand(SclContainer sclitem, string newvalue, SclNameIdNet nameid)
        {
            if (sclitem == null)
            {
                return;
            }

            // The text is normalized before it goes into the command, so the stored value can
            // differ from what was typed.
            newvalue = PropertyValidator.CheckString(newvalue);

            ChangeSclItemProperty cmd = new ChangeSclItemProperty();

            if (!cmd.Initialize(sclitem, newvalue, nameid)
                || !CommandManager.Instance.Execute(cmd))
            {
                MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// converts the (UI) text into the replacement service.
        /// <para />
        /// returns the UI-ServiceID for the given (UI) text.
        /// </summary>
        /// <param name="uitext">The UI-Text</param>
        /// <returns>UI-ServiceID</returns>
        private static ChangeClockmaster.ServiceId ConvertUITextToServiceId(string uitext)
        {
            // Invalid is returned for any text that matches no label, and the setter treats it as
            // "leave unchanged".
            ChangeClockmaster.ServiceId id = ChangeClockmaster.ServiceId.Invalid;

            // Die MessageBox-Texte werden in userdata/langage/MessageTables/IECMessages.txt hinterlegt
            string secondaryClockmasterString = MessageTable.GetText("ConnectedAP.SecondaryClockMaster");
            string primaryClockmasterString = MessageTable.GetText("ConnectedAP.PrimaryClockMaster");
            string noTimeServerString = MessageTable.GetText("ConnectedAP.NoTimeServer");

            if (secondaryClockmasterString == uitext)
            {
                id = ChangeClockmaster.ServiceId.SetSecondary;
            }
            else if (primaryClockmasterString == uitext)
            {
                id = ChangeClockmaster.ServiceId.SetPrimary;
            }
            else if (noTimeServerString == uitext)
            {
                id = ChangeClockmaster.ServiceId.Delete;
            }

            return id;
        }

        #endregion I/O...
    }
}
