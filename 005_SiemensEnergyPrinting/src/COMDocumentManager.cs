/*
 * Keeps one shared IDocument per name in a static Hashtable: SelectDocument returns the stored
 * document or builds and stores one through DocumentFactory, FindDocument only looks up, and
 * ReleaseDocument drops the entry holding a given document.
 */
namespace Siemens.Energy.Printing {
	using System.Collections;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public sealed class COMDocumentManager {

		/// <summary>
		/// The private constructor leaves only the static members usable.
		/// </summary>
		COMDocumentManager() {
		}


		public static IDocument FindDocument(string documentName) {

			// Hashtable yields null for an absent key, so the pattern test fails and null is
			// returned.
			if (NameToDocument[documentName] is IDocument document)
				return document;

			return null;
			}


		public static IDocument SelectDocument(string documentName) {

			if (NameToDocument[documentName] is IDocument document)
				return document;

			DocumentFactory importer = new DocumentFactory ();
			document = importer.CreateDocument (documentName);

			NameToDocument[documentName] = document;
			return document;
			}

		public static void ReleaseDocument (IDocument document) {
			// because we don't save the inverse, we have to iterate over all entries...
			foreach (string name in NameToDocument.Keys)
				if (NameToDocument[name] == document) {
					NameToDocument.Remove (name);
					// Returning right after Remove stops the loop before the Keys enumerator moves
					// on over a changed table, so only the first matching entry goes.
					return;
					}
			}

		static Hashtable NameToDocument = new Hashtable ();
		}
	}
