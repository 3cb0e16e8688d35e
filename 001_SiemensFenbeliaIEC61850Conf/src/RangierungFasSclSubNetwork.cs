/*
 * Shows an SCL subnetwork as four read-only, browsable text properties in the "General" category
 * of a property grid, each read on demand from the wrapped subnetwork. When no subnetwork is held,
 * the getters return an empty string, except the label property, which tries the message table
 * first.
 */
using System.ComponentModel;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// <seealso cref = "Scl"/> note: Unter PropertyGrid nur einen public Konstruktor anbieten!
    /// </summary>
    [DefaultProperty("Name")]
    public class RangierungFasSclSubNetwork : GlobalizedObject
    {
        private SclSubNetwork m_Subnet = null;
        private RangierungFasSclSubNetwork()
        {
        }
        public RangierungFasSclSubNetwork(SclContainer subnet)
        {
            // The as cast turns any container that is not an SclSubNetwork into null, so such a
            // wrapper shows empty values instead of throwing.
            m_Subnet = subnet as SclSubNetwork;
        }
        
        [Category("General")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string A_Name
        {
            get
            {
                if (m_Subnet == null)
                {
                    return string.Empty;
                }
                return m_Subnet.name;
            }
        }

        [Category("General")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string B_Description
        {
            get
            {
                if (m_Subnet == null)
                {
                    return string.Empty;
                }
                return SubnetworkTools.GetDescription(m_Subnet);
            }
        }
        
        [Category("General")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string C_Text
        {
            get
            {
                // Text and its Content can each be null, so both are checked and the grid shows an
                // empty string instead of failing.
                if (m_Subnet == null || m_Subnet.Text == null || m_Subnet.Text.Content == null)
                {
                    return string.Empty;
                }
                return m_Subnet.Text.Content;
            }
        }
        [Category("General")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string D_Bezeichner
        {
            get
            {
                string retVal = MessageTable.GetTitle("Subnetwork");
                // SclName is used only when the message table has no title, and a non-empty title
                // wins even when no subnetwork is held.
                if (retVal == string.Empty && m_Subnet != null)
                {
                    retVal = m_Subnet.SclName;
                }
                return retVal;
            }
        }
    }
}
