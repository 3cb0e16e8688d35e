using System;
using System.Collections.Specialized;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Diese Klasse ist für das Managen der Namespace Definitionen, beispielsweise beim Export auf eine bestehende .icd Datei zuständig.
	/// </summary>
	public class NamespaceHelper
	{
		#region Trace
		/// <summary>
		/// Alle Traces den Namespace Helper betreffend.
		/// </summary>
		private static PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_NamespaceHelper", "Alle Traces den Namespace Helper betreffend.");
		#endregion

		/// <summary>
		/// Verhindert die Erstellung einer ungültigen Instanz. 
		/// </summary>
		private NamespaceHelper()
		{
		}

		/// <summary>
		/// Liefert alle Namespace Definitionen aus der Übergabedatei.
		/// </summary>
		/// <param name="fileRoot">Die SCL-Datei.</param>
		/// <returns>Alle Namespace Definitionen in der angegebenen Datei sind als Key-Value Pairs im zurückgegebenen Objekt enthalten.</returns>
		public static StringDictionary GetAllNamespaceDefinitions(SclSCL fileRoot)
		{
			// A null root yields an empty dictionary rather than null, so callers can enumerate
			// and test keys without a null check.
			StringDictionary retList = new StringDictionary();
			if (null == fileRoot)
				return retList;

			// Only direct children whose name starts with "xmlns:" count; for a duplicate prefix
			// the first value wins and later ones are only traced.
			foreach (Scl container in fileRoot.Children)
				if(container.SclName.StartsWith("xmlns:"))
					if(!retList.ContainsKey(container.SclName))
						retList.Add(container.SclName, container.Value);
					else
						PTD.Trace.WriteLineIf(s_traceSwitch.TraceWarning, "Import ICD" , "Namespace Definition \"" + container.SclName + " is not unique in ICD-File, importing only the first one!!"); 
			
			return retList;
		}

		/// <summary>
		/// Diese Enumeration gibt das Result zurück, welches die für ImportNamespaceDefinitions verwendete Funktion liefert.
		/// </summary>
		public enum ImportNamespaceDefinitionsResult
		{
			/// <summary>
			/// Kennzeichnet eine erfolgreiche Ausführung der Funktion.
			/// </summary>
			Success,
			/// <summary>
			/// Diese Enumeration Value ist gesetzt, falls ein unbekannter Fehler aufgetreten ist.
			/// </summary>
			UnknownError,
			/// <summary>
			/// Diese Enumeration Value ist gesetzt, falls Prefixes mehrmals in verschiedenen Namespaces vorkommen.
			/// </summary>
			NamespacePrefixNotUnique,
		};

		/// <summary>
		/// Importiert alle Definitions von Namespaces von Datei source auf Datei target.
		/// </summary>
		/// <param name="source">Das SclSCL-Objekt in dem Datei, aus welcher der Import erfolgt.</param>
		/// <param name="target">Das SclSCL-Objekt in der Datei, in welche der Import erfolgt.</param>
		/// <returns>Success beim Erfolg.</returns>
		public static ImportNamespaceDefinitionsResult ImportNamespaceDefinitions(SclSCL source, SclSCL target)
		{
			// Null on either side reports UnknownError rather than throwing, so a missing file is
			// not told apart from a failed insert.
			if (null == source || null == target)
				return ImportNamespaceDefinitionsResult.UnknownError;

			// Both lists are read once before the loop, so entries added here are not seen again
			// within the same call.
			StringDictionary targetDefinitions = GetAllNamespaceDefinitions(target);
			StringDictionary sourceDefinitions = GetAllNamespaceDefinitions(source);

			foreach (string key in sourceDefinitions.Keys)
				if (!targetDefinitions.ContainsKey(key))
				{
					// A prefix missing in the target is copied with the source URI; a failed
					// insert stops the import at that point and keeps the entries already added.
					if (!AddNamespaceDefinition(target, GetOriginalSclName(source, key), sourceDefinitions[key]))
						return ImportNamespaceDefinitionsResult.UnknownError;
				}
				else
				{
					// The same prefix with the same URI is a harmless repeat and only traced; the
					// same prefix with another URI stops the import.
					if (targetDefinitions[key] == sourceDefinitions[key])
						PTD.Trace.WriteLineIf(s_traceSwitch.TraceInfo, "ImportIcd.ImportNamespace","Namespace: \"" + targetDefinitions[key] + "\" is already in SCL-File with prefix-Definition \"" + key + "\"");
					else
					{
						PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "ImportIcd.ImportNamespace","ERROR: Namespace: \"" + sourceDefinitions[key] + "\" is already in SCL-File with prefix-Definition \"" + key + "\", stopping Import");
						// Definitions copied before this conflict stay in the target, so a failed
						// import can leave it partly updated.
						return ImportNamespaceDefinitionsResult.NamespacePrefixNotUnique;
					}
				}

		    return ImportNamespaceDefinitionsResult.Success;
		}

		/// <summary>
		/// Liefert den Namen des ersten Eintrags in root, der ohne Beachtung der Groß-/Kleinschreibung key entspricht.
		/// </summary>
		private static string GetOriginalSclName(SclSCL root, string key)
		{
			foreach (Scl container in root.Children)
				if (string.Compare(container.SclName, key, true) == 0)
					return container.SclName;
			return key;
		}

		/// <summary>
		/// Diese Funktion fügt eine neue Definition von Namespaces zum angegebenen Ziel hinzu. 
		/// </summary>
		/// <param name="root">Die SCL-Datei, zu der die Definition hinzugefügt werden soll.</param>
		/// <param name="sclName">Der Namensparameter der Namespace-Definition, wie er in XML sichtbar wird. 
		/// Dieser besteht aus einem XML-Namespace -Prefix: "xmlns:"  mit einem  vorangestellten Präfix-Bezeichner.
		/// Der schemefreie XML-Namespace hat den Prefix-Bezeichner: "xml".
		/// </param>
		/// <param name="uri">Der Uri, zu welcher der Namespace Parameter gehören soll.</param>
		/// <returns>True wenn der Namespace erfolgreich hinzugefügt wurde, false andernfalls.</returns>
		private static bool AddNamespaceDefinition(SclSCL root, string sclName, string uri)
		{
			// Empty prefix or URI is refused before the target is touched, so no value node
			// without content is created.
			if (TextHelper.IsNullOrEmpty(sclName) || TextHelper.IsNullOrEmpty(uri))
				return false;
			
			if (null == root)
				return false;

			// The index -1 is passed as the position of the new value; a null result is reported
			// as failure.
			SclValue newContainer = root.CreateSclValue(sclName, -1);

			if (null == newContainer)
				return false;

			newContainer.Value = uri;
			return true;
		}

		/// <summary>
		/// Fügt in ein gegebenes SclScl-Objekt alle jenen Namespace-Definitions-Einträge ein, 
		/// welche aus ConfPresetManager's Schemaprofil gelesen werden.
		/// </summary>
		/// <param name="scl">Das SclScl-Objekt, in das die Einträge eingefügt werden.</param>
		public static void AddSCLNamespaceDefinition(SclSCL scl)
		{
			// The preset values overwrite the default and xsi namespace entries, so calling this
			// twice does not duplicate them.
			scl.set_Value(SclNameIdNet.XMLNameSpaceDefScd,
				ConfPresetManager.Instance.Preset.ValidationPreset.ScdXmlnsEntry);
			
			scl.set_Value(SclNameIdNet.XMLINameSpaceInstanceScd,
				ConfPresetManager.Instance.Preset.ValidationPreset.ScdXmlnsXsiEntry);
			
			// Each schema location becomes its own new value node, so unlike the two entries
			// above, repeated calls add duplicates. A node that cannot be created is skipped
			// without notice.
			foreach(string schemaEntry in ConfPresetManager.Instance.Preset.ValidationPreset.ScdXsiSchemaLocationEntries)
			{
				SclValue schemaLocEntry = scl.CreateSclValue(SclNameIdNet.XMLINameSpaceInstanceLocationScd, -1);
				if(schemaLocEntry != null)
					schemaLocEntry.Value = schemaEntry;
			}
		}
	}
}
