/*
 * Wraps one SCL subnetwork so a property grid can show and edit its name, description, text, start
 * address, subnet mask, gateway, bit rate and type. Getters read straight from the subnetwork or
 * through SubnetworkTools, and fall back to an empty string or message-table text when no single
 * value applies. Setters first check the input and show a keyed error box on bad values. They then
 * pass the change to ExecuteCommand, for SCL attributes and elements, or to ExecuteCommandPrivate,
 * for private values and IP settings of the access points. Both helpers build a command object and
 * run it through CommandManager.Instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;
using Helpers = Siemens.Fenbelia.IEC61850Logic.Helpers;
using SclCheck = Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Logic = Siemens.Fenbelia.IEC61850Logic;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Class to display S.C.L. network values inside the property grid
    /// </summary>
    [DefaultProperty( "Name" )]
    public class NetzwerkFasSclSubNetwork : GlobalizedObject
    {
        /// <summary>
        /// contains the m_Subnet to be displayed
        /// </summary>
        private SclSubNetwork m_Subnet;

        /// <summary>
        /// the m_Subnet to display in the property grid
        /// </summary>
        [
            Browsable( false ),
            ReadOnly( true )
        ]
        public SclSubNetwork Subnet { get { return m_Subnet; } }

        /// <summary>
        /// dummy
        /// </summary>
        private NetzwerkFasSclSubNetwork( ) { }
        /// <summary>
        /// this class displays ONE m_Subnet to display in the property grid
        /// </summary>
        public NetzwerkFasSclSubNetwork( SclContainer obj )
        {
            // The "as" cast leaves m_Subnet null when obj is not a SclSubNetwork; most getters
            // then return an empty string, and ExecuteCommand returns false without changing
            // anything.
            m_Subnet = obj as SclSubNetwork;
        }

        /// <summary>
        /// general values
        /// </summary>
        [Category( "General" )]
        public string A_Name
        {
            get
            {
                if( m_Subnet == null )
                {
                    return string.Empty;
                }
                return m_Subnet.name;
            }
            set
            {
                // Because of Trim, a name made only of blanks is refused just like an empty one,
                // and the stored name stays as it was.
                if( value.Trim( ) == string.Empty )
                {
                    MessageBox.Show( "Network.EmptySubnetNameVerbidden",
                                     MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }
                // Goes through the ValueName branch of ExecuteCommand, which also refuses a name
                // that SubnetworkTools reports as not unique.
                ExecuteCommand( m_Subnet, value, SclNameIdNet.ValueName );
            }
        }

        /// <summary>
        /// gets the description of the Subnetwork
        /// </summary>
        [Category( "General" )]
        public string B_Description
        {
            get
            {
                if( m_Subnet == null )
                {
                    return string.Empty;
                }
                // The description is not an SCL attribute; it is read through SubnetworkTools and
                // written back as the private value "Siemens-Subnetwork-Description" in the
                // setter.
                return SubnetworkTools.GetDescription( m_Subnet );
            }
            set
            {
                // No check on the value here; any string, including an empty one, is passed on
                // after CheckString.
                ExecuteCommandPrivate( m_Subnet, value, "Siemens-Subnetwork-Description" );
            }
        }

        /// <summary>
        /// gets the optional text from S.C.L. structure
        /// </summary>
        [ Category( "General" ),
         Editor( typeof( TextBoxEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
        public string C_Text
        {
            get
            {
                // The Text element is optional, so a missing element is shown as an empty string
                // rather than dereferenced.
                if( ( m_Subnet == null ) || ( m_Subnet.Text == null ) )
                {
                    return string.Empty;
                }
                return m_Subnet.Text.Content;
            }
            set
            {
                ExecuteCommand( m_Subnet, value, SclNameIdNet.ValueText );
            }
        }

        /// <summary>
        /// inidicates cleartext tag
        /// </summary>
        [Category( "General" )]
        public string D_Bezeichner
        {
            get
            {
                // A non-empty localized title for "Subnetwork" always wins; the SCL element name
                // is used only when the message table returns an empty string.
                string designation = MessageTable.GetTitle( "Subnetwork" );
                if( designation != string.Empty )
                {
                    return designation;
                }
                if( m_Subnet == null )
                {
                    return string.Empty;
                }
                // The property has no setter, so the grid shows it as read-only.
                return ( m_Subnet as Scl ).SclName;
            }
        }

        /// <summary>
        /// gets the addresses to be displayed
        /// </summary>
        [Category( "Parameter" )]
        public string A_StartAddress
        {
            get
            {
                if( m_Subnet == null )
                {
                    return string.Empty;
                }
                // The start address is kept as a private value, not as an SCL attribute, so it is
                // read and written through SubnetworkTools and ChangeNetworkPrivates.
                return SubnetworkTools.GetStartAddressForAutoAddressing( m_Subnet );
            }
            set
            {
                string result;
                // The subnetwork's default mask is the context for checking the address; with no
                // subnetwork, an empty mask is passed.
                string subnetmask = (m_Subnet == null) ? string.Empty :
                    SubnetworkTools.GetDefaultSubnetMask(m_Subnet);
                // ValidateIP hands back the checked address in result, and only that result, not
                // the raw input, is stored.
                Helpers.IPErrorCode error = Helpers.IPControlling.ValidateIP( value, subnetmask, out result );
                if( error == Helpers.IPErrorCode.None )
                {
                    ExecuteCommandPrivate( m_Subnet, result, "Siemens-Start-Address" );
                }
                else
                {
                    // The message key is built from the enum name, for example "IPErrorCode."
                    // followed by the code's name, and the rejected input is passed as an argument
                    // for the text.
                    string errormsg = "IPErrorCode." + error.ToString();
                    MessageBox.Show( errormsg, MessageBoxButtons.OK
                        , MessageBoxIcon.Error, value );
                }
            }
        }

        /// <summary>
        /// gets the common subnet mask of connected IED
        /// </summary>
        [Browsable( true ), ReadOnly( false )]
        [Category( "Parameter" )]
        public string B_SubnetMask
        {
            get
            {
                string mask = string.Empty;
                // With no connected access points, there is nothing to compare, so the
                // subnetwork's default mask is shown.
                if( m_Subnet.ConnectedAPCount == 0 )
                {
                    return SubnetworkTools.GetDefaultSubnetMask( m_Subnet );
                }
                // A mask is taken only when all access points agree; if they differ, or the first
                // mask is empty, mask stays empty and the "depends on IED" text is shown.
                if( SubnetworkTools.IsSubnetmaskEqualInAllAccessPoints( m_Subnet ) )
                {
                    mask = SubnetworkTools.GetFirstSubnetmask( m_Subnet );
                }
                if( mask != string.Empty )
                {
                    return mask;
                }
                return MessageTable.GetText
                    ( "NetzwerkFasSclSubnetwork.DependsOnIED" );
            }
            set
            {
                string subnetmaskresult;
                Helpers.IPErrorCode error = 
                    Helpers.IPControlling.ValidateSubnetmask( value, out subnetmaskresult );
                // Any code other than None stops the change before the user is asked anything.
                if( error != Helpers.IPErrorCode.None )
                {
                    string errormsg = "IPErrorCode." + error.ToString();
                    MessageBox.Show( errormsg, MessageBoxButtons.OK,
                        MessageBoxIcon.Error, value );
                    return;
                }
                // Starts at Yes so that, when all access points already share one mask, the change
                // goes ahead without a prompt.
                DialogResult result = DialogResult.Yes;
                if( !SubnetworkTools.IsSubnetmaskEqualInAllAccessPoints( m_Subnet ) )
                {
                    // Asked only when the access points differ, since the new mask will overwrite
                    // all of them; Button2 makes "No" the default answer.
                    result = MessageBox.Show( "SubnetmaskTest", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, DefaultButton.Button2,
                        subnetmaskresult );
                }
                if( result != DialogResult.Yes )
                {
                    return;
                }
                // "IP-SUBNET" sends ExecuteCommandPrivate into the branch that changes every
                // access point in the subnetwork.
                ExecuteCommandPrivate( m_Subnet, subnetmaskresult, "IP-SUBNET" );
            }
        }

        /// <summary>
        /// gets the common standardgateway of connected IED
        /// </summary>
        [Category( "Parameter" )]
        [TypeConverter( typeof( StandardGatewayConverter ) )]
        public string C_StandardGateway
        {
            get
            {
                string gateway = string.Empty;
                // Three outcomes: all equal and non-empty shows that gateway; all equal but empty
                // shows the "without gateway" text; not all equal shows the "depends on IED" text.
                if( SubnetworkTools.IsStandardGatewayEqualInAllAccessPoints( m_Subnet ) )
                {
                    gateway = SubnetworkTools.GetFirstStandardGateway( m_Subnet );
                    if( gateway == string.Empty )
                    {
                        gateway = MessageTable.GetText( "ConnectedAP.WithoutGateway" );
                    }
                }
                if( gateway != string.Empty )
                {
                    return gateway;
                }
                return MessageTable.GetText
                    ( "NetzwerkFasSclSubnetwork.DependsOnIED" );
            }
            set
            {
                string gatewayresult = string.Empty;
                // An empty input skips validation, so gatewayresult stays empty and an empty
                // gateway is written to the access points.
                if( value != string.Empty )
                {
                    string subnetmask = (m_Subnet == null) ? string.Empty :
                        SubnetworkTools.GetDefaultSubnetMask(m_Subnet);
                    Helpers.IPErrorCode error =
                        Helpers.IPControlling.ValidateIP( value, subnetmask, out gatewayresult );
                    // As for the start address, any code other than None is treated as an error.
                    if( error != Helpers.IPErrorCode.None )
                    {
                        string errormsg = "IPErrorCode." + error.ToString();
                        MessageBox.Show( errormsg, MessageBoxButtons.OK
                            , MessageBoxIcon.Error, value );
                        return;
                    }
                }
                // As for the mask, the warning prompt only appears when the access points have
                // different gateways.
                DialogResult result = DialogResult.Yes;
                if( !SubnetworkTools.IsStandardGatewayEqualInAllAccessPoints( m_Subnet ) )
                {
                    result = MessageBox.Show( "GatewayTest"
                        , MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, DefaultButton.Button2,
                        gatewayresult );
                }
                if( result != DialogResult.Yes )
                {
                    return;
                }
                ExecuteCommandPrivate( m_Subnet, gatewayresult, "IP-GATEWAY" );
            }
        }

        /// <summary>
        /// gets the m_Subnet bitrate
        /// </summary>
        [Category( "Parameter" )]
        public string D_Bitrate
        {
            get
            {
                if(
                    ( m_Subnet == null ) ||
                    ( m_Subnet.BitRate == null ) )
                {
                    return string.Empty;
                }
                return m_Subnet.BitRate.Content;
            }
            set
            {
                // Blank input is refused before parsing, with the same message used for
                // non-numeric input.
                if( value.Trim( ) == string.Empty )
                {
                    MessageBox.Show( "Network.ChangeBitrateErr",
                                     MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }
                bool worked = true;
                int bitrate = -1;
                try
                {
                    // int.Parse allows surrounding blanks and a sign, so " +100 " parses to 100
                    // and is stored as "100".
                    bitrate = int.Parse( value );
                }
                catch( System.OverflowException )
                {
                    // A number too large for int, such as "3000000000", gets its own message, with
                    // 0 and int.MaxValue passed as the allowed bounds.
                    MessageBox.Show( "Network.ChangeBitrateErrOvfl",
                                     MessageBoxButtons.OK, MessageBoxIcon.Error,
                                     "0", int.MaxValue.ToString( ) );
                    return;
                }
                catch( Exception )
                {
                    // Any other parse failure, such as "abc" raising a FormatException, is only
                    // flagged here and reported by the check below.
                    worked = false;
                }
                // Zero and negative values, such as "0" or "-5", parse without error but are
                // refused here along with unparsable input.
                if( ( !worked ) || ( bitrate <= 0 ))
                {
                    MessageBox.Show( "Network.ChangeBitrateErr",
                                     MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }
                // The parsed number is written back as text, so the stored bit rate is always in
                // plain decimal form.
                ExecuteCommand
                    ( m_Subnet, bitrate.ToString( ), SclNameIdNet.ElementBitRate );
            }
        }

        /// <summary>
        /// gets the m_Subnet type (compare with S.C.L. DTD)
        /// </summary>
        [Category( "Parameter" )]
        public string E_Type
        {
            get
            {
                if( m_Subnet == null )
                {
                    return string.Empty;
                }
                return m_Subnet.type;
            }
            set
            {
                // The type is passed on without any check beyond CheckString.
                ExecuteCommand( m_Subnet, value, SclNameIdNet.AttributeType );
            }
        }

        /// <summary>
        /// executes a real undoable command and registers it in command manager,
        /// so you can Undo/Redo it with IEC 61850 configurator
        /// </summary>
        private bool ExecuteCommand
            ( SclContainer sclitem, string newvalue, SclNameIdNet nameid )
        {
            // Both the target item and the wrapped subnetwork must exist, because the name branch
            // below works on m_Subnet and not on sclitem.
            if( ( sclitem == null ) || ( m_Subnet == null ) )
            {
                return false;
            }
            // The checked string replaces the input before the uniqueness test, so the test and
            // the command both use the same value.
            newvalue = SclCheck.PropertyValidator.CheckString( newvalue );

            if( nameid == SclNameIdNet.ValueName )
            {
                // The uniqueness test is done before a command is built, so a duplicate name never
                // reaches the command manager.
                if( !SubnetworkTools.CheckUniqueSubnetName
                    ( m_Subnet, newvalue ) )
                {
                    MessageBox.Show( "Network.SubnetNameNotUnique",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error );
                    return false;
                }

                Logic.Commands.ChangeSubnetName cmd =
                    new Logic.Commands.ChangeSubnetName( );
                // Execute runs only if Initialize succeeded; a failure in either step shows the
                // same error and returns false.
                if( ( !cmd.Initialize( m_Subnet, newvalue ) ) ||
                    ( !CommandManager.Instance.Execute( cmd ) ) )
                {
                    MessageBox.Show( "Network.ChangeValueErr",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error );
                    return false;
                }
                return true;
            }
            else
            {
                // Every id other than ValueName, such as ValueText, ElementBitRate and
                // AttributeType, uses the generic property command on sclitem.
                Logic.Commands.ChangeSclItemProperty cmd =
                    new Logic.Commands.ChangeSclItemProperty( );
                if( ( !cmd.Initialize( sclitem, newvalue, nameid ) ) ||
                    ( !CommandManager.Instance.Execute( cmd ) ) )
                {
                    MessageBox.Show( "Network.ChangeValueErr",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error );
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// executes a real undoable command and registers it in command manager,
        /// so you can Undo/Redo it with IEC 61850 configurator
        /// </summary>
        private static void ExecuteCommandPrivate
            ( SclContainer sclitem, string newvalue, string cmdname )
        {
            // The method is static and cannot see m_Subnet, so only the passed item is checked for
            // null.
            if( sclitem == null )
            {
                return;
            }
            newvalue = SclCheck.PropertyValidator.CheckString( newvalue );

            // The two IP names go to the command that changes every access point; every other
            // name, such as "Siemens-Start-Address" or "Siemens-Subnetwork-Description", is stored
            // as a network private.
            if( ( cmdname == "IP-GATEWAY" ) || ( cmdname == "IP-SUBNET" ) )
            {
                Logic.Commands.ChangePForAllAccessPointsInSubnet cmd =
                        new Logic.Commands.ChangePForAllAccessPointsInSubnet
                        ( );
                // The item is cast to SclSubNetwork here, since this command works on the
                // subnetwork's access points.
                if( ( !cmd.Initialize
                    ( sclitem as SclSubNetwork, newvalue, cmdname ) ) ||
                    ( !CommandManager.Instance.Execute( cmd ) ) )
                {
                    MessageBox.Show( "Network.ChangeValueErr",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error );
                    return;
                }
            }
            else
            {
                Logic.Commands.ChangeNetworkPrivates cmd =
                    new Logic.Commands.ChangeNetworkPrivates( );
                // As in ExecuteCommand, the command runs only after a successful Initialize, and
                // either failure shows "Network.ChangeValueErr".
                if( ( !cmd.Initialize( sclitem, newvalue, cmdname ) ) ||
                    ( !CommandManager.Instance.Execute( cmd ) ) )
                {
                    MessageBox.Show( "Network.ChangeValueErr",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error );
                }
            }
        }
    }
}
