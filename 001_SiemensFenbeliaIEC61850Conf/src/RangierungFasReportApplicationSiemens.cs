/*
 * Exposes a ReportApplicationBase to a property grid, with name, description and text under
 * General and two flag settings under Parameters. Getters read straight from the application. Each
 * setter wraps the new value in a command and runs it through CommandManager, showing the
 * Network.ChangeValueErr message when initialisation or execution fails. The client binding
 * setting is made read-only at construction when the application disables it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Property-grid view of a report application: name, description and text, and the buffered
    /// and client binding settings of its report control blocks.
    /// </summary>
    [DefaultProperty("A_Name")]
    public class RangierungFasReportApplicationSiemens : GlobalizedObject
    {
        private readonly ReportApplicationBase m_app;

        public RangierungFasReportApplicationSiemens(ReportApplicationBase app)
        {
            m_app = app;
            // This runs before any grid asks for properties, so the flag is stored and applied
            // when GlobalizedObject first builds its descriptors; it is not re-evaluated later.
            SetIsReadOnly(app.ClientBindingSettingDisabled, "E_ClientBinding");
        }

        [Category("General")]
        public string A_Name
        {
            get { return m_app.Name; }
            set { ChangeProperty(value, (int)ApplicationProperty.Name); }
        }

        [Category("General")]
        public string B_Description
        {
            get { return m_app.Description; }
            set { ChangeProperty(value, (int)ApplicationProperty.Description); }
        }

        [Category("General")]
        public string C_Text
        {
            get { return m_app.Text; }
            set { ChangeProperty(value, (int)ApplicationProperty.Text); }
        }

        [Category("Parameters"), TypeConverter(typeof(BufferedFlagConverter))]
        public string D_Buffered
        {
            get { return FlagText((int)m_app.GetBufferedState()); }
            set
            {
                ChangeBufferedFlag command = new ChangeBufferedFlag();
                // Only the localized true text yields true; the false or mixed text, or any other
                // string, is passed as false.
                if (!command.Initialize(m_app, value == MessageTable.GetText(BufferedFlagConverter.FlagStateTrue)) || !CommandManager.Instance.Execute(command))
                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [Category("Parameters"), TypeConverter(typeof(BufferedFlagConverter))]
        public string E_ClientBinding
        {
            // The read-only state is fixed in the constructor, while the value is read from the
            // application on every get.
            get { return FlagText((int)m_app.GetClientBindingState()); }
            set
            {
                ChangeClientBinding command = new ChangeClientBinding();
                if (!command.Initialize(m_app, value == MessageTable.GetText(BufferedFlagConverter.FlagStateTrue)) || !CommandManager.Instance.Execute(command))
                    MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // BufferedState and ClientBindingState both count True, False, Mixed.
        private static string FlagText(int state)
        {
            // The state's integer value indexes this array: a Mixed state (2) shows the localized
            // mixed text, and a value outside 0 to 2 would throw IndexOutOfRangeException.
            string[] keys = { BufferedFlagConverter.FlagStateTrue, BufferedFlagConverter.FlagStateFalse, BufferedFlagConverter.FlagStateMixed };
            return MessageTable.GetText(keys[state]);
        }

        private void ChangeProperty(string value, int position)
        {
            ChangeGooseApplicationProperty command = new ChangeGooseApplicationProperty();
            // The string is first passed through PropertyValidator.CheckString; a false Initialize
            // skips execution because || short-circuits.
            if (!command.Initialize(m_app, PropertyValidator.CheckString(value), position) || !CommandManager.Instance.Execute(command))
                MessageBox.Show("Network.ChangeValueErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Property-grid view of a third-party report application; it shows the same properties.
    /// </summary>
    public class RangierungFasReportApplicationOthers : RangierungFasReportApplicationSiemens
    {
        /// <summary>
        /// All setup, including the client binding read-only state, comes from the base
        /// constructor.
        /// </summary>
        public RangierungFasReportApplicationOthers(ReportApplicationBase app) : base(app)
        {
        }
    }
}
