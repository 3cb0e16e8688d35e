namespace Siemens.Fenbelia.IEC61850Conf
{
    using System.Windows.Forms;

    /// <summary>
    /// Statischer Zugriff auf das Propertygrid der Netzwerkansicht...
    /// </summary>
    public class NetzwerkFasPropertyGrid
    {
        /// <summary>
        /// Delegate for the InvokeMethod.
        /// </summary>
        /// <param name="obj">selected object</param>
        private delegate void InvokeSelect(object obj);

        /// <summary>
        /// Defines the HelpProviderNamespace.
        /// </summary>
        private static string m_HelpProviderNamespace;

        /// <summary>
        /// Defines the PropertyGrid.
        /// </summary>
        private static PropertyGrid m_PropertyGrid;

        /// <summary>
        /// Defines the ExpertMode
        /// </summary>
        private static bool s_IsExpertMode = false;

        /// <summary>
        /// the last selected object.
        /// </summary>
        private static object s_LastSelectedObject = null;

        /// <summary>
        /// Prevents a default instance of the NetzwerkFasPropertyGrid class from being created.
        /// </summary>
        private NetzwerkFasPropertyGrid()
        {
        }

        /// <summary>
        /// Sets the PropertyGrid.
        /// </summary>
        /// <value >Sets the PropertyGrid.</value>
        public static PropertyGrid PropertyGrid
        {
            set
            {
                m_PropertyGrid = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsExpertMode.
        /// </summary>
        /// <value > The IsExpertMode.</value>
        public static bool IsExpertMode
        {
            get
            {
                return s_IsExpertMode;
            }

            set
            {
                // The facade is rebuilt only on a real mode change, reusing the last raw selection
                // so the new mode takes effect at once.
                if (value != s_IsExpertMode)
                {
                    s_IsExpertMode = value;
                    SelectedObject = s_LastSelectedObject;
                }
            }
        }

        /// <summary>
        /// Sets the SelectedObject.
        /// </summary>
        /// <value > The SelectedObject.</value>
        public static object SelectedObject
        {
            set
            {
                // store the original value - the ct (s_IsExpertMode) will be valid when changed...
                s_LastSelectedObject = value;

                object obj = null;

                if (value != null)
                {
                    // A null selection clears the grid, since obj stays null.
                    obj = NetzwerkFactory.CreateFassade(value, m_HelpProviderNamespace, s_IsExpertMode);
                }

                // Thread-kontrolle
                if (m_PropertyGrid.InvokeRequired)
                {
                    m_PropertyGrid.Invoke(new InvokeSelect(SelectObject), new object[] { obj });
                }
                else
                {
                    SelectObject(obj);
                }
            }
        }

        /// <summary>
        /// select the object...
        /// </summary>
        /// <param name="obj">selected object</param>
        private static void SelectObject(object obj)
        {
            m_PropertyGrid.SelectedObject = obj;
        }

        /// <summary>
        /// store the Namespace of the HelpProvider...
        /// </summary>
        /// <param name="helpProviderNamespaceMain">the namespace...</param>
        public static void HelpProviderNamespace(string helpProviderNamespaceMain)
        {
            m_HelpProviderNamespace = helpProviderNamespaceMain;
        }
    }
}
