/*
 * Presents the SCL substation in the property grid: its read-only name, description, text and
 * identifier, the MAC auto-addressing start address and the primary and secondary clock master,
 * which are read from helper classes rather than from the substation element, and a read-only
 * imported object name. Every edit becomes a command run through CommandManager; none of the
 * setters write to SCL objects directly. The expert-mode flag given to the constructor decides
 * only whether the MAC start address is offered, and the clock master getters change the read-only
 * state of their own property each time they are read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;
using Trace = Siemens.PTD.Trace;

namespace Siemens.Fenbelia.IEC61850Conf
{
    [DefaultProperty("Name")]
    public class TopFasSclSubStation : GlobalizedObject
    {
        #region membervariables

        /// <summary>
        /// Null when the constructor got something other than an SclSubstation; getters then fall
        /// back to empty strings.
        /// </summary>
        private SclSubstation m_Station;
        /// <summary>
        /// Set once by the constructor; in this class it only drives the MAC start address
        /// visibility there.
        /// </summary>
        private bool m_IsExpertMode;

        #endregion membervariables

        #region constructors

        private TopFasSclSubStation() : base()
        {
        }

        /// <summary>
        /// SclSubStation-Constructor
        /// </summary>
        /// <param name="station">An SclSubstation object</param>
        public TopFasSclSubStation(SclContainer station, bool isExpertMode)
            : base()
        {
            this.m_Station = station as SclSubstation;
            this.m_IsExpertMode = isExpertMode;

            // MAC Auto Adressing property shpuld be visible only in Experet Mode
            if (this.m_IsExpertMode)
            {
                // Both branches register the same property and differ only in the flag, so the
                // outcome equals passing the expert-mode value itself.
                AddDynamicPropertyInList(true, "A_MACStartAddress");
            }
            else
            {
                AddDynamicPropertyInList(false, "A_MACStartAddress");
            }
        }

        #endregion constructors

        #region publicProperty

        /// <summary>
        /// No setter and ReadOnly(true): the substation name cannot be changed here, unlike A_Name
        /// in the other TopFas wrappers.
        /// </summary>
        [Browsable(true), ReadOnly(true), CategoryAttribute("General")]
        public string A_Name
        {
            get
            {
                if (this.m_Station == null)
                {
                    return string.Empty;
                }
                return this.m_Station.name;
            }
        }

        [CategoryAttribute("General")]
        public string B_Description
        {
            get
            {
                if (this.m_Station == null)
                {
                    return string.Empty;
                }
                return this.m_Station.desc;
            }
            set
            {
                // A null station makes ExecuteCommand skip the command, so the edit is ignored.
                ExecuteCommand(this.m_Station, value, SclNameIdNet.Desc);
            }
        }

        [CategoryAttribute("General"), EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string C_Text
        {
            get
            {
                if (this.m_Station != null && this.m_Station.Text != null)
                {
                    return this.m_Station.Text.Content;
                }
                return string.Empty;
            }
            set
            {
                ExecuteCommand(this.m_Station, value, SclNameIdNet.TEXT);
            }
        }

        [CategoryAttribute("General")]
        public string D_Bezeichner //Identifier
        {
            get
            {
                // Uses the Title for the Station, falls back to the Name-Attribute stored in SCL
                string identifier = MessageTable.GetTitle("Substation");

                // A null title is returned unchanged; only an empty title falls back to the
                // station's SclName.
                if (identifier != null && identifier.Length == 0)
                {
                    if (this.m_Station != null)
                    {
                        identifier = this.m_Station.SclName;
                    }
                }

                return identifier;
            }
        }

        /// <summary>
        /// Property visible only in Expert mode to enable Auto Addressing to change start MAC address
        /// </summary>
        [CategoryAttribute("Parameters")]
        public string A_MACStartAddress
        {
            get
            {
                // The value comes from MulticastAddrTools, not from m_Station, so it does not
                // depend on which substation is shown.
                return MulticastAddrTools.GetMACStartAddress();
            }
            set
            {
                // The check result decides everything: a bad format or bad leading octets only
                // show a message and change nothing, a valid or merely non-unique address is
                // written, and any other result is ignored.
                MacAddressCheckResult checkResult = PropertyValidator.CheckMacAddress(value);
                switch (checkResult)
                {
                    case MacAddressCheckResult.InvalidFormat:
                        MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidMACAddress.InvalidFormat");
                        break;

                    case MacAddressCheckResult.InvalidStartOctets:
                        MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidMACAddress.InvalidStartOctets");
                        break;

                    case MacAddressCheckResult.Valid:
                    // NotUnique falls through to Valid, so an address that clashes is still
                    // accepted as the new start value.
                    case MacAddressCheckResult.NotUnique:
                        // Without a loaded SCD file or its Communication section the change
                        // returns silently, with no message.
                        if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.Communication == null)
                        {//no scl available - Command not executable
                            return;
                        }
                        ChangeNetworkPrivates command = new ChangeNetworkPrivates();
                        // The address is stored as a private entry on the Communication section
                        // under a fixed key, not on the substation element.
                        bool initOk = command.Initialize(SclObjectFinder.ScdScl.Communication,
                                                         value,
                                                         "Siemens-MACAutoAddressing-StartAddress");
                        if (!initOk)
                        {
                            Trace.WriteLine("Error initializing the command for changing the start value for MAC Auto Addressing");
                            // After a failed initialization the command is never executed; the
                            // failure shows up only in the trace.
                            break;
                        }
                        bool cmdOk = CommandManager.Instance.Execute(command);
                        if (!cmdOk)
                        {
                            Trace.WriteLine("Error executing the command for changing the start value for MAC Auto Addressing");
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Property to enable Clockmaster selection
        /// </summary>
        [CategoryAttribute("C_SIEMENS-Parameter"), TypeConverter(typeof(ClockmasterConverter)), Browsable(true), ReadOnly(false)]
        public string A_ClockmasterPrimary
        {
            get
            {
                // intitialize list of available connected APs
                ArrayList clockAPs = ClockmasterTools.GetAllClockConnectedAccessPoints();
                // disable dropdown if only one AP available
                SetIsReadOnly(clockAPs.Count < 2, "A_ClockmasterPrimary");

                // The SetIsReadOnly call above runs on every read, so the dropdown locks or
                // unlocks as the number of clock-connected access points changes; with none, a
                // not-available text is shown instead of a name.
                if (clockAPs.Count < 1)
                {
                    return MessageTable.GetText("ConnectedAP.PrimaryClockmasterNotAvailable");
                }

                // initialize the return value as the one that is marked by tool as primary
                // for the clock master function
                SclAccessPoint primaryAP = ClockmasterTools.GetPrimarySIPROTECClockmaster();
                // With at least one access point, the shown value is the norm text of the access
                // point currently marked primary; an empty text is replaced by the not-available
                // text, while null is passed through.
                string currenAPSelected = AccessPointTools.GetNormText(primaryAP);

                if (currenAPSelected != null && currenAPSelected.Length == 0)
                {
                    currenAPSelected = MessageTable.GetText("ConnectedAP.PrimaryClockmasterNotAvailable");
                }
                return currenAPSelected;
            }
            set
            {
                // Get connectedAP for coming accessPoint value
                SclConnectedAP clockAP = ClockmasterTools.GetConnectedAPByAccessPointNormName(value);
                // The value is looked up as an access point norm name; text that matches no
                // connected access point leaves the clock master unchanged.
                if (clockAP == null)
                {
                    return;
                }

                // Set AP as primary clock - enters primary clock also in location section
                ChangeClockmaster cmd = new ChangeClockmaster();
                // If Initialize fails, nothing is shown and nothing runs.
                if (!cmd.Initialize(clockAP, ChangeClockmaster.ServiceId.SetPrimary))
                {
                    return;
                }
                // A non-empty ReplacementClockIED means the choice displaces another device; the
                // user is told which one is replaced by which, but with only an OK button the
                // command is executed regardless.
                if (cmd.ReplacementClockIED != null && cmd.ReplacementClockIED.Length != 0)
                {
                    MessageBox.Show("ConnectedAP.SelectedClockmasterIsFirst", MessageBoxButtons.OK,
                                    cmd.ReplacedClockIED, cmd.ReplacementClockIED);
                }

                CommandManager.Instance.Execute((Command)cmd);
            }
        }

        /// <summary>
        /// Property to enable Clockmaster selection
        /// </summary>
        [CategoryAttribute("C_SIEMENS-Parameter"), TypeConverter(typeof(ClockmasterConverter)), Browsable(true), ReadOnly(false)]
        public string B_ClockmasterSecondary
        {
            get
            {
                // intitialize list of available connected APs
                ArrayList clockAPs = ClockmasterTools.GetAllClockConnectedAccessPoints();
                // disable dropdown if only one or no AP available
                SetIsReadOnly(clockAPs.Count < 2, "B_ClockmasterSecondary");

                // The count tests run in order: with no access point the primary not-available
                // text is shown here too, and with exactly one the secondary not-available text.
                // Example: one access point gives a read-only field showing the secondary text.
                if (clockAPs.Count < 1)
                {
                    return MessageTable.GetText("ConnectedAP.PrimaryClockmasterNotAvailable");
                }
                if (clockAPs.Count < 2)
                {
                    return MessageTable.GetText("ConnectedAP.SecondaryClockmasterNotAvailable");
                }

                // initialize the return value as the one that is marked by tool as secondary
                // for the clock master function
                SclAccessPoint secondaryAP = ClockmasterTools.GetSecondarySIPROTECClockmaster();
                // From two access points on, the value is the norm text of the access point marked
                // secondary, with the same empty-to-not-available replacement as the primary
                // property.
                string currenAPSelected = AccessPointTools.GetNormText(secondaryAP);

                if (currenAPSelected != null && currenAPSelected.Length == 0)
                {
                    currenAPSelected = MessageTable.GetText("ConnectedAP.SecondaryClockmasterNotAvailable");
                }
                return currenAPSelected;
            }
            set
            {
                // Get connectedAP for coming accessPoint value
                SclConnectedAP clockAP = ClockmasterTools.GetConnectedAPByAccessPointNormName(value);
                // Same lookup as the primary setter; unmatched text is ignored.
                if (clockAP == null)
                {
                    return;
                }

                // Set AP as secondary clock
                ChangeClockmaster cmd = new ChangeClockmaster();
                // Only the service id differs from the primary setter, so the replacement notice
                // and the execution follow the same rules.
                if (!cmd.Initialize(clockAP, ChangeClockmaster.ServiceId.SetSecondary))
                {
                    return;
                }
                if (cmd.ReplacementClockIED != null && cmd.ReplacementClockIED.Length != 0)
                {
                    MessageBox.Show("ConnectedAP.SelectedClockmasterIsSecond", MessageBoxButtons.OK,
                                    cmd.ReplacedClockIED, cmd.ReplacementClockIED);
                }

                CommandManager.Instance.Execute((Command)cmd);
            }
        }

        /// <summary>
        /// Read only property to get the check name for all private application type text imported from S7 project.
        /// Is empty when S7 imported section check name did not find the corresponding section.
        /// </summary>
        [CategoryAttribute("C_SIEMENS-Parameter"), Browsable(true), ReadOnly(true)]
        public string C_S7ObjectName
        {
            get
            {
                // With no station the property is empty; otherwise the name found by
                // SubstationSectionImportTools is used.
                if (this.m_Station != null)
                {
                    string s7ObjectName = SubstationSectionImportTools.FindMatchingPrivateApplicationText(this.m_Station);
                    // A null lookup result is returned as null; only an empty result triggers the
                    // project-name fallback. Example: a station named S1 in a project whose
                    // station info name is S1 yields S1, while any other station name keeps the
                    // empty string.
                    if (s7ObjectName != null && s7ObjectName.Length == 0)
                    {
                        //if subSection name is the same as  Station name, return project name (needed for optional Station subsections)
                        if (this.m_Station.name == SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name)
                        {
                            s7ObjectName = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name;
                        }
                    }
                    return s7ObjectName;
                }
                return string.Empty;
            }
        }

        #endregion publicProperty

        #region privateFunctions

        /// <summary>
        /// Sets a property value with a Command
        /// </summary>
        private static void ExecuteCommand(SclContainer container, string newString, SclNameIdNet NameId)
        {
            // Runs CheckString even when container is null; the checked string is what
            // ChangeSclItemProperty writes.
            newString = PropertyValidator.CheckString(newString);

            if (container != null)
            {
                ChangeSclItemProperty cmd = new ChangeSclItemProperty();
                cmd.Initialize(container, newString, NameId);
                CommandManager.Instance.Execute(cmd);
            }
        }

        #endregion privateFunctions

    }
}
