namespace Siemens.Fenbelia.IEC61850Conf
{
    using System.ComponentModel;
    using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

    /// <summary>
    /// wrapper class for DefaultSubnet in Network_XSMTM9_First_Edition_Overview_and_use_cases.pptx
    /// </summary>
    [DefaultProperty("Name")]
    public class NetzwerkFasDefaultSubNetwork : GlobalizedObject
    {
        /// <summary>
        /// reference to the Object for DefaultSubnet...
        /// </summary>
        private DisconnectedAccessPoints m_DefaultSubnet = null;

        /// <summary>
        /// Prevents a default instance of the NetzwerkFasDefaultSubNetwork class from being created.
        /// ctor...
        /// </summary>
        private NetzwerkFasDefaultSubNetwork()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetzwerkFasDefaultSubNetwork"/> class.
        /// </summary>
        /// <param name="obj">DefaultSubnet</param>
        public NetzwerkFasDefaultSubNetwork(object obj)
        {
            m_DefaultSubnet = obj as DisconnectedAccessPoints;
        }

        //////// Name ////////

        /// <summary>
        /// Gets the Name of Network subnet FAS in Element view.
        /// </summary>
        /// <value> The PropertyName.</value>
        [Browsable(true)]
        [ReadOnly(true)]
        [Category("General")]
        public string Name
        {
            get
            {
                if (m_DefaultSubnet == null)
                {
                    // A placeholder name is shown when the object passed in is not a
                    // DisconnectedAccessPoints.
                    return "Default Subnet";
                }

                return m_DefaultSubnet.Name;
            }
        }
    }
}
