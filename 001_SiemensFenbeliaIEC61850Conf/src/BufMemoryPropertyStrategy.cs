/*
 * Exposes the memory mode of the IED that owns an access point as localized text, so that it can
 * be edited as a property. Reading asks MemoryModeTools for the current mode and caches it.
 * Writing maps the text back to a MemoryMode and runs a SetMemoryMode command through
 * CommandManager. The m_BlockMemoryModeUpdate flag links the two: while a write is in progress, or
 * after one has failed, reads return the cached mode instead of querying the IED.
 */
#region Using

using System;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;

using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

#endregion

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class BufMemoryPropertyStrategy
    {

        private readonly SclAccessPoint m_AccessPoint;
        /// <summary>
        /// Holds the last mode read from the IED; the getter shows it while updates are blocked.
        /// </summary>
        private MemoryMode m_PreviousMemoryMode = MemoryMode.Unknown;
        /// <summary>
        /// Set at the start of every write and cleared only when the command succeeds, so after any
        /// failure the getter keeps returning m_PreviousMemoryMode.
        /// </summary>
        private bool m_BlockMemoryModeUpdate;
        private readonly GlobalizedObject m_PropertyOwner;

        public BufMemoryPropertyStrategy(SclAccessPoint accessPoint,
                                         GlobalizedObject propertyOwner)
        {
            m_AccessPoint = accessPoint;
            m_PropertyOwner = propertyOwner;
        }

        public string Value
        {
            get
            {
                if (m_BlockMemoryModeUpdate)
                {
                    return ConvertToString(m_PreviousMemoryMode);
                }
                MemoryMode curMemMode = MemoryModeTools.GetMemoryMode(IEDTools.GetParentIed(m_AccessPoint));

                m_PreviousMemoryMode = curMemMode;
                return ConvertToString(curMemMode);
            }

            set
            {
                m_BlockMemoryModeUpdate = true;

                MemoryMode newMode = MemoryMode.Unknown;

                // Only the StaticDynamic and StaticOnly texts map to a mode. The UserDefined text
                // shown for Unknown, or any other string, leaves newMode Unknown and shows an
                // error box.
                if (value.Equals(MessageTable.GetText("MemoryMode.StaticDynamic")))
                {
                    newMode = MemoryMode.StaticDynamic;
                }
                else if (value.Equals(MessageTable.GetText("MemoryMode.StaticOnly")))
                {
                    newMode = MemoryMode.StaticOnly;
                }

                if (newMode == MemoryMode.Unknown)
                {
                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

                    return;
                }

                // Initialize must succeed before Execute runs. Each failure shows the same error
                // and leaves the block flag set.
                var setMemModeCommand = new SetMemoryMode();
                if (!setMemModeCommand.Initialize(IEDTools.GetParentIed(m_AccessPoint), newMode))
                {

                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

                    return;
                }
                if (!CommandManager.Instance.Execute(setMemModeCommand))
                {

                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);


                    return;
                }

                m_BlockMemoryModeUpdate = false;
            }
        }

        private static string ConvertToString( MemoryMode mode )
        {
            string result = string.Empty;

            switch( mode )
            {
                case MemoryMode.StaticDynamic:
                    result = MessageTable.GetText( "MemoryMode.StaticDynamic" );
                    break;

                case MemoryMode.StaticOnly:
                    result = MessageTable.GetText( "MemoryMode.StaticOnly" );
                    break;

                // Unknown is shown as the user-defined text; any other enum value yields an empty
                // string.
                case MemoryMode.Unknown:
                    result = MessageTable.GetText( "MemoryMode.UserDefined" );
                    break;
            }

            return result;
        }
    }

}
