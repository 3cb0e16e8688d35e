using System;
using System.Collections;

using System.IO;
using System.Drawing.Printing;
using System.Reflection;

using Siemens.Energy.Printing;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Provides an API for selecting print formatters, and other related operations.
	/// </summary>
	public class FormatterFactory
	{
		private System.Collections.Hashtable m_Formatters = new System.Collections.Hashtable();

		/// <summary>
		/// Create a FormatterFactory.
		/// </summary>
		public FormatterFactory()
		{
			// Built-in formatters are registered after the scanned ones, so under the same Name a
			// built-in one replaces a plug-in.
			Formatters.Clear();
            ReadFormatterFiles();
        }

        /// <summary>
        /// Returns an instance of a formatter which can be used for formatting print documents.
        /// </summary>
        /// <param name="name">The name of the print formatter.</param>
        /// <returns>An instance of a formatter.</returns>
        /// <example>
        /// <code>
        /// factory.SelectFormatter("PDF");
        /// </code>
        /// </example>
        public IFormatter SelectFormatter(string name)
        {
            // Keys are case sensitive; an unknown name returns null.
            return Formatters[name] as IFormatter;
        }

        /// <summary>
        /// Returns an HTML print formatter set up for debug output.
        /// </summary>
        /// <value>An HTML print formatter set up for debug output.</value>
        public static IFormatterToDebugOutput DebugFormatter
        {
            get
            {
                IFormatterToDebugOutput formatter = new FormatterHTM();
                formatter.InitDebugOutputStyle(true, true, true, true, true);
                formatter.TableRowNumberHeading = "No.";
                formatter.CurrentUICultureName = "en-US";
                return formatter;
            }
        }

        /// <summary>
        /// The collection of Siemens Energy Printing formatters.
        /// </summary>
        /// <value>The collection of formatters.</value>
        /// <remarks>
        /// When FormatterFactory is initialized, the matching assemblies in the
        /// directory of this assembly are scanned for objects which implement the
        /// <see cref="IFormatter">IFormatter</see> interface. The built-in
        /// formatters are added afterwards.
        /// 
        /// Note that the IFormatter list is case sensitive.
        /// </remarks>
        public Hashtable Formatters
        {
            get
            {
                return m_Formatters;
            }
        }

        private void ReadFormatterFiles()
        {
            FileInfo myself = new FileInfo(this.GetType().Assembly.Location);
            // Each ? in the pattern matches exactly one character, so only names with a
            // three-character suffix are scanned.
            string[] files = Directory.GetFiles(myself.Directory.FullName, "Siemens.Energy.Printing???.dll");
            foreach (string file in files)
            {
                IFormatter fumble = null;
                try
                {
                    fumble = FindFormatterObject(file);
                }
                catch (Exception)
                {
                    // an assembly that cannot be loaded or inspected is skipped
                }
                if (fumble != null)
                {
                    Formatters[fumble.Name] = fumble; 
                }
            }

            IFormatter formatter;

            formatter = new FormatterHTM();
            if (formatter != null)
                Formatters[formatter.Name] = formatter;
            formatter = new FormatterTXT();
            if (formatter != null)
                Formatters[formatter.Name] = formatter;
            formatter = new FormatterXML();
            if (formatter != null)
                Formatters[formatter.Name] = formatter;
            formatter = new FormatterPRN();
            if (formatter != null)
            {
                try
                {
                    // Reading IsPlotter throws InvalidPrinterException when no usable printer is
                    // installed; the printer formatter's name is then mapped to an HTML formatter
                    // instead.
                    PrinterSettings printerSettings = new PrinterSettings();
                    bool plotter = printerSettings.IsPlotter;
                    // Under Mono IsPlotter does not throw without a printer; reading the paper size does.
                    PaperSize paperSize = printerSettings.DefaultPageSettings.PaperSize;
                    Formatters[formatter.Name] = formatter;
                }
                catch (InvalidPrinterException)
                {
                    Formatters[formatter.Name] = new FormatterHTM();
                }
            }
            formatter = new FormatterRTF();
            if (formatter != null)
                Formatters[formatter.Name] = formatter;
            formatter = new FormatterPDF();
            if (formatter != null)
                Formatters[formatter.Name] = formatter;
        }

        /// <summary>
        /// Check the named assembly for implementations of IFormatter, create an instance of the
        /// first implementation of IFormatter found.
        /// </summary>
        /// <param name="assemblyName">The assembly to search</param>
        /// <returns>An object which implements the IFormatter interface, or null if no such object implementation was found.</returns>
        private static IFormatter FindFormatterObject(string assemblyName)
        {
            Assembly extDll = null;

            if (!System.IO.File.Exists(assemblyName))
                return null;
            else
                extDll = Assembly.LoadFrom(assemblyName); // loading a dll

            if (null != extDll)
            {
                Type[] extTypes = extDll.GetExportedTypes();
                foreach (Type extType in extTypes)
                {
                    Type[] interfaces = extType.GetInterfaces();
                    foreach (Type interfac in interfaces)
                    {
                        if (interfac == typeof(Siemens.Energy.Printing.IFormatter))
                        {
                            ConstructorInfo ci = extType.GetConstructor(new Type[] { });
                            if (null != ci)
                            {
                                object obj = ci.Invoke(new object[] { });

                                IFormatter extObj = obj as IFormatter;
                                if (null != extObj)
                                {
                                    // instantiating its interface
                                    return extObj;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
