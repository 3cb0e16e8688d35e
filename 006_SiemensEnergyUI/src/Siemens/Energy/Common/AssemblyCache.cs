using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Siemens.Energy.Common
{
	/// <summary>
	/// This class is used to enhance performance for assembly loading time
	/// <br /><br />
	/// 1. CachedAssemblies ---> hashtable to store 'loaded' class libraries
	/// <br />
	/// 2. ObjectAssemblyCache ---> hashtable to cache the 'loaded' class library method
	/// <br /><br />
	/// New Enhancements : load the 'extension.dll' from BIN folder and add it to the CachedAssemblies hashtable
	/// </summary>
	public class AssemblyCache
	{
		/// <summary>
		/// Keyed by library path or namespace; the value is the loaded Assembly.
		/// </summary>
		private static Hashtable m_htAssemblyCache = null;
		private static Hashtable CachedAssemblies
		{
			get
			{
				// On first access the extension library is loaded and added next to the calling
				// assembly; if that fails the cache is left empty and no error is raised.
				if (m_htAssemblyCache == null)
				{
					m_htAssemblyCache = new Hashtable ();
					try
					{
						string path = string.Format ("{0}.Extension.dll", typeof (AssemblyCache).Namespace);
						Assembly ExtensionAssembly = Assembly.LoadFrom (path);
						CachedAssemblies.Add (path, ExtensionAssembly);
						CachedAssemblies.Add (Assembly.GetCallingAssembly ().GetType ().Namespace, Assembly.GetCallingAssembly ());
					}
					catch
					{}
				}
				return m_htAssemblyCache;
			}
		}

		private static Hashtable m_htObjectAssemblyCache = null;
		private static Hashtable ObjectAssemblyCache
		{
			get
			{
				if (m_htObjectAssemblyCache == null)
				{
					m_htObjectAssemblyCache = new Hashtable ();
				}
				return m_htObjectAssemblyCache;
			}
		}

		private AssemblyCache () {}

		/// <summary>
		/// AssemblyCache.CreateInstance is used to dyanmically invoke a
        /// method call from an assembly instead of explicitly refering
        /// to the method during a build.  This allows for extensileble
        /// control of method calls that are determined 
        /// during runtime, ie. a stub to handle writing to support two different
        /// protocols
		/// </summary>
		/// <param name="classType">"execute point"</param>
		/// <returns>object</returns>
		public static object CreateInstance (string classType)
		{
			// An empty or null type string yields null rather than an exception.
			if (classType == null || classType == string.Empty)
			{
				return null;
			}

			// The forms accepted are "class", "class@@namespace" (the library is then taken as
			// namespace + ".dll") and "class@@namespace@@library". Any other number of parts
			// returns null. For example, "Foo@@My.Ns" loads My.Ns.Foo from "My.Ns.dll".
			string[] parameters = Regex.Split (classType, "@@");
			if (parameters.Length == 1)
			{
				return CreateInstance (parameters[0], string.Empty, string.Empty);
			}

			if (parameters.Length == 2)
			{
				return CreateInstance (parameters[0], parameters[1], string.Format ("{0}.dll", parameters[1]));
			}

			if(parameters.Length == 3)
			{
				return CreateInstance (parameters[0], parameters[1], parameters[2]);
			}

			return null;
		}

		/// <summary>
		/// The main end point to load class library.
		/// </summary>
		/// <param name="className">class name</param>
		/// <param name="classNamespace">the namespace used to load the class library</param>
		/// <param name="classLibrary">class library</param>
		/// <returns>new instance has been loaded</returns>
		private static object CreateInstance (string className, string classNamespace, string classLibrary)
		{
			// With only a class name, both namespace and library are empty, so the key is
			// "@@.Foo".
			string key = string.Format ("{0}@@{1}.{2}", classLibrary, classNamespace, className);
			if (ObjectAssemblyCache.ContainsKey (key))
			{
				ObjectInfo oi = ObjectAssemblyCache [key] as ObjectInfo;
				// A cache hit still builds a new instance on every call; only the assembly lookup
				// is reused.
				return oi.ClassAssembly.CreateInstance (string.Format ("{0}.{1}", oi.ClassNamespace, oi.ClassName));
			}

			object instance = null;
			Assembly assemblyInstance = null;
			// With no library given, every cached assembly is tried under each namespace it
			// contains until one of them yields an instance.
			if (classLibrary == string.Empty)
			{			
				// search the loaded assemblies if classLibrary not found (because class type only)
				IDictionaryEnumerator ide = CachedAssemblies.GetEnumerator ();
				ide.Reset ();
				while (ide.MoveNext ())
				{
					Assembly a = ide.Value as Assembly;
					Type[] types = a.GetTypes ();
					ArrayList lstNamespaces = new ArrayList ();
					for (int i = 0; i < types.Length; i++)
					{
						Type type = types [i];
						// Each namespace is tried only once per assembly, whatever number of types
						// it holds.
						if (!lstNamespaces.Contains (type.Namespace))
						{
							lstNamespaces.Add (type.Namespace);
							try
							{
								instance = a.CreateInstance (string.Format ("{0}.{1}", type.Namespace, className));
								if (instance != null)
								{
									assemblyInstance = a;
									classNamespace = type.Namespace;
									break;
								}
							}
							catch
							{}
						}
					}
					if (assemblyInstance != null)
					{
						break;
					}
				}

				// if not loaded, try to load under this Siemens.Energy.Common namesapce
				if (instance == null)
				{
					try
					{
						Assembly ass = Assembly.GetCallingAssembly ();
						instance = ass.CreateInstance (String.Format ("{0}.{1}", typeof (AssemblyCache).Namespace, className));
						if (instance != null)
						{
							assemblyInstance = ass;
							classNamespace = typeof (AssemblyCache).Namespace;
						}
					}
					catch
					{
						return null;
					}
				}
			}
			// Get the class library out of the internal cache assembly list first
			else if (CachedAssemblies.ContainsKey (classLibrary))
			{
				try
				{
					assemblyInstance = CachedAssemblies [classLibrary] as Assembly;
					instance = assemblyInstance.CreateInstance (string.Format ("{0}.{1}", classNamespace, className));
				}
				catch
				{
					return null;
				}
			}
			// if hasn't been loaded, store it into cache
			else
			{
				try
				{
					assemblyInstance = Assembly.LoadFrom (classLibrary);
					// A newly loaded library is cached by its path, so the next request for it
					// skips LoadFrom.
					CachedAssemblies [classLibrary] = assemblyInstance;
					instance = assemblyInstance.CreateInstance (string.Format ("{0}.{1}", classNamespace, className));
				}
				catch
				{
					return null;
				}
			}

			if (instance == null)
			{
				return null;
			}

			// The instance built during the lookup is thrown away; the one returned is created
			// again from the cached entry.
			ObjectAssemblyCache [key] = new ObjectInfo (className, classNamespace, assemblyInstance);
			ObjectInfo cached = ObjectAssemblyCache [key] as ObjectInfo;
			return cached.ClassAssembly.CreateInstance (string.Format ("{0}.{1}", cached.ClassNamespace, cached.ClassName));
		}

		#region Private class

		/// <summary>
		/// Class Information class.  Internal class.
		/// </summary>
		private class ObjectInfo
		{
			/// <summary>
			/// The class name
			/// </summary>
			public string ClassName;
			/// <summary>
			/// The class namespace
			/// </summary>
			public string ClassNamespace;
			/// <summary>
			/// The assembly of the class
			/// </summary>
			public Assembly ClassAssembly;

			/// <summary>
			/// Construction
			/// </summary>
			/// <param name="classname">class name</param>
			/// <param name="classnamespace">class namespace</param>
			/// <param name="assembly">assembly</param>
			public ObjectInfo(string classname, string classnamespace, Assembly assembly)
			{
				ClassName = classname;
				ClassNamespace = classnamespace;
				ClassAssembly = assembly;
			}
		}
		#endregion
	}
}
