using System;
using System.Reflection;
using System.Resources;

namespace Siemens.Energy.Printing.StringTable
{
    /// <summary>
    /// ResourceProvider uses ResourceManager 
    /// </summary>
    internal class ResourceProvider
    {
        /// <summary>
        /// Defaults to the thread's UI culture until CurrentUICultureName is set.
        /// </summary>
        protected System.Globalization.CultureInfo m_CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

        internal ResourceProvider(string useUICultureName)
        {
            this.CurrentUICultureName = useUICultureName;
        }

        protected MyResourceManager m_ResourceManager;

        /// <summary>
        /// Creates the manager first if no string has been requested since the culture was set,
        /// because the manager is created lazily.
        /// </summary>
        internal bool IsLocaleSupported()
        {
            if (m_ResourceManager == null)
                GetResourceString(string.Empty);
            if (m_ResourceManager == null)
                return false;
            return m_ResourceManager.IsLocaleSupported(m_CurrentUICulture);
        }

        /// <summary>
        /// Resolves the manager lazily from the first manifest resource whose name contains
        /// "StringTable", cutting the trailing ".resources" part off to get the base name. It must
        /// be called directly from the assembly that owns the resources, because GetCallingAssembly
        /// is used.
        /// </summary>
        internal string GetResourceString(string id)
        {
            if (m_ResourceManager == null)
            {
                Assembly assembly = Assembly.GetCallingAssembly();
                {
                    string[] resourcesNames = assembly.GetManifestResourceNames();
                    foreach (string manifestResourceName in resourcesNames)
                    {
                        if (manifestResourceName.IndexOf("StringTable") >= 0)
                        {
                            string baseName = manifestResourceName.Substring(0, manifestResourceName.LastIndexOf("."));
                            m_ResourceManager = new MyResourceManager(baseName, assembly);
                            break;
                        }
                    }
                }
            }
            if (m_ResourceManager != null)
            {
                return m_ResourceManager.GetString(id, m_CurrentUICulture);
            }
            else
                return "Error resource not found 'StringTable'";
        }


        public string CurrentUICultureName
        {
            set
            {
                m_CurrentUICulture = new System.Globalization.CultureInfo(value);
                // Dropping the manager forces a rebuild on the next lookup for the new culture.
                m_ResourceManager = null;
            }
            get { return m_CurrentUICulture.Name; }
        }
    }

    class MyResourceManager : ResourceManager
    {
        internal MyResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }

        /// <summary>
        /// Asks the base manager for the resource set of exactly this culture, without trying
        /// parents. A set found means a dedicated satellite exists rather than a fallback.
        /// </summary>
        internal bool IsLocaleSupported(System.Globalization.CultureInfo useUICulture)
        {
            ResourceSet resourceSet = GetResourceSet(useUICulture, true, false);
            if (resourceSet != null)
            {
                return true;
            }
            return false;
        }
    }
}
