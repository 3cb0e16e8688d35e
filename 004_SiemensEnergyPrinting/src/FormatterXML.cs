/*
 * Converts an in-memory Document to indented UTF-8 XML and parses that XML back into a Document.
 * To write, PrintToFile or PrintToString calls Reset, stores the document and calls PrintToStream.
 * PrintToStream emits an optional stylesheet instruction, a Header, every content item through
 * RenderArray and the Append overloads, and then an ImageList in which each distinct image appears
 * once under the numeric id that GetImageReference handed out. To read, CreatePrintDocument or
 * CreatePrintDocumentFromString decodes the ImageList into a dictionary first, then passes each
 * child of the root to ReadNode, which maps element names to Document builder calls and recurses
 * for boxes and tree nodes. Preview writes a fixed temporary file and shows it in a browser,
 * either in a modal dialog or in an embedded control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Diagnostics;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Xsl;
using System.Globalization;
using System.Drawing.Imaging;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Formatter that writes documents as XML and reads them back.
	/// </summary>
	internal class FormatterXML : IFormatterToPreviewControl, IFormatterToPreview, IFormatterToString, IFormatterToXmlOutput, IFormatterToFile, IFormatter
	{
		#region 

		/// <summary>
		/// Zerlegt den Dateiinhalt in seine einzelnen XML-Knoten, die auf 
		/// den zu druckenden Inhalt zurückgeführt werden.
		/// </summary>
		/// <param name="XMLFileName">Filename of XML-file with Siemens.PTD.PrintManager-Document</param>
		/// <returns>the content of XML-file in an PrintManager-Document.</returns>
		public static Document CreatePrintDocument(string XMLFileName)
		{
			// Every header string starts as "" and is overwritten only if the file has a Header
			// element, so a file without one yields empty titles rather than null.
			Document newDocument = new Document();
			newDocument.ChapterHeading = "";
			newDocument.Title = "";
			newDocument.ListOfImagesTitle = "";
			newDocument.ListOfTablesTitle = "";
			newDocument.PageOfPagesFormat = "";
			newDocument.TableOfContentsTitle = "";
			XmlDocument myXMLData = new XmlDocument();
			// With no resolver, external resources such as DTDs or entities referenced by the file
			// are not fetched while loading.
			myXMLData.XmlResolver = null;
			try 
			{
				// Load errors such as a missing file or malformed XML reach the catch below, which
				// traces them and rethrows them unchanged.
				myXMLData.Load(XMLFileName);
				// The root is looked up under the first name and then the second; if neither
				// exists, the document is returned with only the empty strings set above.
				XmlNode oXMLNode = myXMLData.SelectSingleNode("Siemens.PTD.PrintManager"); // for compatibility
				if (oXMLNode == null)
					oXMLNode = myXMLData.SelectSingleNode("Siemens.PTD.Print");
				if (oXMLNode != null)
				{
					// Maps image ids to decoded images. It is filled before the content pass so
					// that ImageRef attributes resolve; PrintToStream writes ImageList after all
					// the content that refers to it.
					Dictionary<string, Image> imageDictionary = new Dictionary<string, Image>();

					XmlNode imageListNode = oXMLNode.SelectSingleNode("ImageList");

					if (imageListNode != null)
					{
						foreach (XmlNode imageNode in imageListNode.ChildNodes)
						{
							if (imageNode.Name == "Image")
							{
								if (imageNode.Attributes["Id"] != null)
								{
									if (imageNode.Attributes["Value"] != null)
									{
										// A duplicate Id makes Add throw, which aborts the load
										// through the catch. Image elements without Id or Value
										// are skipped. A Value that cannot be decoded does not
										// throw, because DecodeImage substitutes its fallback
										// image.
										imageDictionary.Add(imageNode.Attributes["Id"].Value,
											DecodeImage(imageNode.Attributes["Value"].Value));
									}
								}
							}
						}
					}

					// Every root child is handed over in document order, including Header and
					// ImageList (which ReadNode ignores); top-level items are added with no tree
					// parent.
					foreach (XmlNode node in oXMLNode.ChildNodes)
					{
						ReadNode(node, newDocument, null, imageDictionary);
					}
					// Clear drops only the dictionary entries; the images themselves were already
					// passed to the document.
					imageDictionary.Clear();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.ToString());
				throw;
			}
			return newDocument;
		}

		/// <summary>
		/// Zerlegt die Zeichenkette in ihre einzelnen XML-Knoten, die auf 
		/// den zu druckenden Inhalt zurückgeführt werden.
		/// </summary>
		/// <param name="XMLString">String with Siemens.PTD.PrintManager-Document</param>
		/// <returns>the string in an PrintManager-Document.</returns>
		public static Document CreatePrintDocumentFromString(string XMLString)
		{
			// Unlike the file variant, Load runs outside the try, so malformed XML throws without
			// being traced.
			StringReader stringReader = new StringReader(XMLString);
			Document newDocument = new Document();
			//set all document configuration on empty
			newDocument.ListOfTablesTitle = null;
			newDocument.PageOfPagesFormat = null;
			newDocument.ListOfImagesTitle = null;
			newDocument.Title = null;
			newDocument.ChapterHeading = null;
			XmlDocument myXMLData = new XmlDocument();
			myXMLData.XmlResolver = null;
			myXMLData.Load(stringReader);
			try 
			{
				XmlNode oXMLNode = myXMLData.SelectSingleNode("Siemens.PTD.PrintManager"); // for compatibility
				if (oXMLNode == null)
					oXMLNode = myXMLData.SelectSingleNode("Siemens.PTD.Print");
				if (oXMLNode != null)
				{
					// Same two-pass image handling as CreatePrintDocument: all ImageList entries
					// are decoded before any content element is read.
					Dictionary<string, Image> imageDictionary = new Dictionary<string, Image>();

					XmlNode imageListNode = oXMLNode.SelectSingleNode("ImageList");

					if (imageListNode != null)
					{
						foreach (XmlNode imageNode in imageListNode.ChildNodes)
						{
							if (imageNode.Name == "Image")
							{
								if (imageNode.Attributes["Id"] != null)
								{
									if (imageNode.Attributes["Value"] != null)
									{
										imageDictionary.Add(imageNode.Attributes["Id"].Value,
											DecodeImage(imageNode.Attributes["Value"].Value));
									}
								}
							}
						}
					}

					foreach (XmlNode node in oXMLNode.ChildNodes)
					{
						ReadNode(node, newDocument, null, imageDictionary);
					}
					imageDictionary.Clear();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.ToString());
				throw;
			}
			return newDocument;
		}

		#endregion

		#region private and internal Members

		/// <summary>
		/// Captured when the formatter is created, replaced through CurrentUICultureName, used for
		/// resource lookups and put back onto the thread by Reset.
		/// </summary>
		private CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
		/// <summary>
		/// Created on the first embedded preview and reused by later previews.
		/// </summary>
		private FormatterXMLPreviewControl m_PreviewControl;
		private System.Windows.Forms.Control m_parentControl;
		/// <summary>
		/// Located on the first call to GetResourceString and cached; it stays null while no
		/// matching resource is found.
		/// </summary>
		private ResourceManager resources;
		/// <summary>
		/// contains all images with their reference ids.
		/// </summary>
		protected Hashtable    ImageHashTable = new Hashtable();

		/// <summary>
		/// Breite der Bilder in der XML-Datei
		/// </summary>
		protected int          m_ImageWidthInFile = 1000;

		/// <summary>
		/// Name des XSLT-Transformation.
		/// </summary>
		protected string         XSLTransformationFileName;

		/// <summary>
		/// Kopie der daten für die Ausgabe
		/// </summary>
		protected Document      DocumentData;

		/// <summary>
		/// pfad in dem die Ausgabedateien temporär gespeichert werden sollen.
		/// </summary>
		protected string m_FilePath;

		/// <summary>
		/// Anzahl vewendete Bilder
		/// </summary>
		protected int m_NumberOfImages;

		#region

		/// <summary>
		/// Hauptausgabemethode.
		/// </summary>
		/// <param name="file">Ausgabedatei.</param>
		protected void PrintToStream(XmlTextWriter file)
		{
			// The XML declaration and any stylesheet instruction must come before the root
			// element, so they are written first.
			file.WriteStartDocument();
			if (XSLTransformationFileName != null && XSLTransformationFileName.Length > 0)
			{
                // Externe Transformationsdatei angegeben!
                if (XSLTransformationFileName.ToLower(currentUICulture).StartsWith("http:"))
				{
					// A stylesheet path starting with "http:" (compared case-insensitively) is
					// referenced exactly as given.
					file.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='" + XSLTransformationFileName + "'");
				}
				else
				{
					// A local stylesheet is copied next to the output. Example: output
					// C:\out\report.xml gives m_FilePath C:\out\report, and D:\x\style.xsl is
					// copied to C:\out\report\style.xsl; the substring taken from the last
					// separator keeps the leading backslash. The path must contain a directory
					// separator for that substring.
					Directory.CreateDirectory(m_FilePath);
					String absStyleSheetFileName = m_FilePath + XSLTransformationFileName.Substring(XSLTransformationFileName.LastIndexOf(Path.DirectorySeparatorChar));
					// The copy overwrites an existing file with the same name.
					File.Copy(XSLTransformationFileName, absStyleSheetFileName, true);
					// Produces a path relative to the folder that holds the XML file; in the
					// example above, report\style.xsl.
					String relStyleSheetFileName = absStyleSheetFileName.Substring(m_FilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
					file.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='" + relStyleSheetFileName + "'");
				}
			}
			// The root is always written under the first name, which both readers try first.
			file.WriteStartElement("Siemens.PTD.PrintManager");
			// A Header element is written only if there is a title, a chapter heading or a logo;
			// otherwise the reader keeps its own defaults for every header field.
			if ((DocumentData.Title  != null  &&  DocumentData.Title.Length != 0) ||
				(DocumentData.ChapterHeading  != null  &&  DocumentData.ChapterHeading.Length != 0) ||
				DocumentData.Logo != null)
			{
				file.WriteStartElement("Header");
				file.WriteAttributeString("DocumentTitle",       DocumentData.Title);
				file.WriteAttributeString("ChapterHeading",      DocumentData.ChapterHeading);
				file.WriteAttributeString("ListOfImagesTitle",   DocumentData.ListOfImagesTitle);
				file.WriteAttributeString("ListOfTablesTitle",   DocumentData.ListOfTablesTitle);
				file.WriteAttributeString("TableOfContentsTitle",   DocumentData.TableOfContentsTitle);
				file.WriteAttributeString("PageOfPagesFormat",   DocumentData.PageOfPagesFormat);
				// Booleans are written as "True" or "False", which Convert.ToBoolean reads back in
				// ReadNode.
				file.WriteAttributeString("SuppressSiemensLogo", DocumentData.SuppressSiemensLogo.ToString(dataCulture));
				file.WriteAttributeString("TableTitlePrefix",    DocumentData.TableTitlePrefix);
				file.WriteAttributeString("ImageTitlePrefix",    DocumentData.ImageTitlePrefix);
				file.WriteAttributeString("DateTimeFormat",      DocumentData.DateTimeFormat);
				if (DocumentData.Logo != null)
				{
					// The logo is written inside Header, so ReadNode finds it among the Header's
					// children and not as a content item.
					Append(file, DocumentData.Logo);
				}
				file.WriteEndElement();
			}
			// Content has to be written before ImageList, because writing it is what registers
			// every image id in ImageHashTable.
			RenderArray(file, DocumentData.ArrayDocumentData);

			// If no images were registered, no ImageList element is written.
			if (ImageHashTable.Keys.Count > 0)
			{
				file.WriteStartElement("ImageList");
				// Ids are sorted as text, so they come out as 1, 10, 2. They cannot collide,
				// because each id is a new counter value.
				SortedDictionary<string, Image> sortedImages = new SortedDictionary<string, Image>();
				foreach (Image image in ImageHashTable.Keys)
				{
					sortedImages.Add((ImageHashTable[image] as String), image);
				}

				foreach (string imageId in sortedImages.Keys)
				{
					Image image = sortedImages[imageId];
					file.WriteStartElement("Image");
					file.WriteAttributeString("Id", imageId);
					// This is an exact type test: only Metafile objects get the EMF encoding, and
					// every other Image type, including Bitmap, takes the BMP path.
					if (image.GetType() == typeof(System.Drawing.Imaging.Metafile))
					{
						file.WriteAttributeString("Type", "EMF");
						file.WriteAttributeString("Value", EncodeImageEmf(image));
					}
					else
					{
						file.WriteAttributeString("Type", "BMP");
						file.WriteAttributeString("Value", EncodeImageBmp(sortedImages[imageId]));
					}
					file.WriteEndElement();
				}
				file.WriteEndElement();
			}
		}

		/// <summary>
		/// eine Datenfläche wird auf ihre Datentypen zerlegt.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="ArrayDocumentData"></param>
		protected void RenderArray(XmlTextWriter file, ArrayList ArrayDocumentData)
		{
			// Each item is cast to DataTypeBase. DataType values not listed below are skipped
			// without output, and an Index item produces only an empty marker element.
			foreach (DataTypeBase dataTypeObject in ArrayDocumentData)
			{
				switch (dataTypeObject.GetDataType())
				{
				case DataType.Box:
					Append(file, (DataTypeBox)dataTypeObject);
					break;
				case DataType.ErrorLine:
					Append(file, (DataTypeErrorLine)dataTypeObject);
					break;
				case DataType.Heading:
					Append(file, (DataTypeHeading)dataTypeObject);
					break;
				case DataType.Image:
					Append(file, (DataTypeImage)dataTypeObject);
					break;
				case DataType.Index:
					AppendIndex(file);
					break;
				case DataType.NewPage:
					Append(file, (DataTypeNewPage)dataTypeObject);
					break;
				case DataType.Parameter:
					Append(file, (DataTypeParameter)dataTypeObject);
					break;
				case DataType.Parameter1:
					Append(file, (DataTypeParameter1)dataTypeObject);
					break;
				case DataType.Parameter2:
					Append(file, (DataTypeParameter2)dataTypeObject);
					break;
				case DataType.Table:
					Append(file, (DataTypeTable)dataTypeObject);
					break;
				case DataType.TextLine:
					Append(file, (DataTypeTextLine)dataTypeObject);
					break;
				case DataType.TextLine1:
					Append(file, (DataTypeTextLine1)dataTypeObject);
					break;
				case DataType.TextLine2:
					Append(file, (DataTypeTextLine2)dataTypeObject);
					break;
				case DataType.TreeNode:
					Append(file, (DataTypeTreeNode)dataTypeObject);
					break;
				case DataType.Line:
					Append(file, (DataTypeLine)dataTypeObject);
					break;
				case DataType.Array:
					Append(file, (DataTypeArray)dataTypeObject);
					break;
				}
			}
		}

		/// <summary>
		/// Liest einen XML-Knoten in das übergebene Dokument ein.
		/// </summary>
		/// <param name="node">One XML node of file</param>
		/// <param name="document">Used PrintManager-Document</param>
		/// <param name="parent">Set the current parent TreeNode in Document, if null set all TreeNodes in root</param>
		/// <param name="ImageDictionary"></param>
		internal static void ReadNode(XmlNode node, Document document, ITreeNode parent,
			Dictionary<string, Image> ImageDictionary)
		{
			// These defaults remain in effect whenever an attribute value matches no enum member
			// name.
			int level = 0;
			HorizontalAlignment horizontalAlign = HorizontalAlignment.Center;
			VerticalAlignment verticalAlign = VerticalAlignment.Next;
			Zoom zoom = Zoom.ClipOnPage;
			Orientation orientation = Orientation.Default;
			string imageTitle = "";

			// The element name selects the builder call. Unknown names fall through to default and
			// are ignored, and so is ImageList, because the readers decode it beforehand.
			switch (node.Name)
			{
			case "ImageList":
				break;
			case "Header":
				// Each Header field falls back to an older attribute name where there is one
				// (HeaderLeft, HeaderRight, PageOfPagesText) and otherwise to ""; DateTimeFormat
				// falls back to null.
				if (node.Attributes["DocumentTitle"] != null)
					document.Title = node.Attributes["DocumentTitle"].Value;
				else if (node.Attributes["HeaderLeft"] != null)
					document.Title = node.Attributes["HeaderLeft"].Value;
				else
					document.Title = "";
				if (node.Attributes["ChapterHeading"] != null)
					document.ChapterHeading = node.Attributes["ChapterHeading"].Value;
				else if (node.Attributes["HeaderRight"] != null)
					document.ChapterHeading = node.Attributes["HeaderRight"].Value;
				else
					document.ChapterHeading = "";
				if (node.Attributes["ListOfImagesTitle"] != null)
					document.ListOfImagesTitle = node.Attributes["ListOfImagesTitle"].Value;
				else
					document.ListOfImagesTitle = "";
				if (node.Attributes["ListOfTablesTitle"] != null)
					document.ListOfTablesTitle = node.Attributes["ListOfTablesTitle"].Value;
				else
					document.ListOfTablesTitle = "";
				if (node.Attributes["TableOfContentsTitle"] != null)
					document.TableOfContentsTitle = node.Attributes["TableOfContentsTitle"].Value;
				else
					document.TableOfContentsTitle = "";
				if (node.Attributes["PageOfPagesFormat"] != null)
					document.PageOfPagesFormat = node.Attributes["PageOfPagesFormat"].Value;
				else if (node.Attributes["PageOfPagesText"] != null)
					document.PageOfPagesFormat = node.Attributes["PageOfPagesText"].Value;
				else
					document.PageOfPagesFormat = "";
				if (node.Attributes["SuppressSiemensLogo"] != null)
					document.SuppressSiemensLogo = Convert.ToBoolean(node.Attributes["SuppressSiemensLogo"].Value, dataCulture);
				else
					document.SuppressSiemensLogo = false;
				if (node.Attributes["TableTitlePrefix"] != null)
					document.TableTitlePrefix = node.Attributes["TableTitlePrefix"].Value;
				else
					document.TableTitlePrefix = "";
				if (node.Attributes["ImageTitlePrefix"] != null)
					document.ImageTitlePrefix = node.Attributes["ImageTitlePrefix"].Value;
				else
					document.ImageTitlePrefix = "";
				if (node.Attributes["DateTimeFormat"] != null)
					document.DateTimeFormat = node.Attributes["DateTimeFormat"].Value;
				else
					document.DateTimeFormat = null;
				foreach (XmlNode itemNode in node.ChildNodes)
				{
					XmlNode childNode = (XmlNode) itemNode;
					// For a logo child, the HAlign value only has to name a HorizontalAlignment
					// member; the alignment itself is not kept. HAlign is required, because its
					// Value is read without a null check.
					if (childNode.Name == "DataTypeImage")
					{
						foreach (HorizontalAlignment align in Enum.GetValues(typeof(HorizontalAlignment)))
						{
							object o = align;
							string s = Enum.GetName(typeof(HorizontalAlignment), o);
							if (s == childNode.Attributes["HAlign"].Value)
							{
								document.LoadCustomerLogo(childNode.Attributes["ImageFileName"].Value);
								break;
							}
						}
					}
					// An inline Base64 Image attribute takes precedence over ImageRef; an ImageRef
					// that is not in the dictionary makes the indexer throw KeyNotFoundException.
					if (childNode.Name == "DataTypeMetafile")
					{
						foreach (HorizontalAlignment align in Enum.GetValues(typeof(HorizontalAlignment)))
						{
							object o = align;
							string s = Enum.GetName(typeof(HorizontalAlignment), o);
							if (s == childNode.Attributes["HAlign"].Value)
							{
								if (childNode.Attributes["Image"] != null)
									document.CustomerLogo = DecodeImage(childNode.Attributes["Image"].Value);
								else if (childNode.Attributes["ImageRef"] != null)
									document.CustomerLogo = (Image)ImageDictionary[childNode.Attributes["ImageRef"].Value];
								break;
							}
						}
					}
				}
				break;
			case "Footer":
				// The older Footer element maps its three slots onto ListOfTablesTitle,
				// ListOfImagesTitle and PageOfPagesFormat. When both FooterRight and
				// PageOfPagesText are present, PageOfPagesText wins because it is applied last.
				if (node.Attributes["FooterLeft"] != null)
					document.ListOfTablesTitle = node.Attributes["FooterLeft"].Value;
				else
					document.ListOfTablesTitle = null;
				if (node.Attributes["FooterCenter"] != null)
					document.ListOfImagesTitle = node.Attributes["FooterCenter"].Value;
				else
					document.ListOfImagesTitle = null;
				if (node.Attributes["FooterRight"] != null)
					document.PageOfPagesFormat = node.Attributes["FooterRight"].Value;
				else
					document.PageOfPagesFormat = null;
				if (node.Attributes["PageOfPagesText"] != null)
					document.PageOfPagesFormat = node.Attributes["PageOfPagesText"].Value;
				break;
			case "DataTypeIndex":
				// The optional Text is applied before the index is added; without it, the title
				// keeps the value from Header.
				if (node.Attributes["Text"] != null)
					document.TableOfContentsTitle = node.Attributes["Text"].Value;
				document.AddIndex();
				break;
			case "DataTypeLine":
				// Width is required and parsed with en-US.
				document.AddLine(Convert.ToInt32(node.Attributes["Width"].Value, dataCulture));
				break;
			case "DataTypeErrorLine":
				document.AddError(node.Attributes["Text"].Value);
				break;
			case "DataTypeNewPage":
				// The orientation name is matched exactly and case-sensitively against the enum
				// member names; an unknown name leaves Orientation.Default.
				if (node.Attributes["Orientation"] != null)
				{
					foreach (Orientation orient in Enum.GetValues(typeof(Orientation)))
					{
						object o = orient;
						string s = Enum.GetName(typeof(Orientation), o);
						if (s == node.Attributes["Orientation"].Value)
						{
							orientation = (Orientation)o;
							break;
						}
					}
				}
				else
					orientation = Orientation.Default;
				document.AddNewPage(orientation);
				break;
			case "DataTypeHeading":
				document.AddHeading(Convert.ToInt32(node.Attributes["Level"].Value, dataCulture), node.Attributes["Text"].Value);
				break;
			case "DataTypeMetafile":
				// HAlign and Zoom are both required. An unmatched HAlign leaves Center.
				foreach (HorizontalAlignment align in Enum.GetValues(typeof(HorizontalAlignment)))
				{
					object o = align;
					string s = Enum.GetName(typeof(HorizontalAlignment), o);
					if (s == node.Attributes["HAlign"].Value)
					{
						horizontalAlign = (HorizontalAlignment)o;
						break;
					}
				}
				zoom = Zoom.ClipOnPage;
				// The string "FitIntoPagePropotional" is mapped explicitly to
				// FitIntoPageProportional. Other values are matched by enum member name, and an
				// unmatched value stays ClipOnPage.
				if ("FitIntoPagePropotional" == node.Attributes["Zoom"].Value)
				{
					zoom = Zoom.FitIntoPageProportional;
				}
				else
				{
					foreach (Zoom z in Enum.GetValues(typeof(Zoom)))
					{
						object o = z;
						string s = Enum.GetName(typeof(Zoom), o);
						if (s == node.Attributes["Zoom"].Value)
						{
							zoom = (Zoom)o;
							break;
						}
					}
				}
				// An inline Image is added with a null title and any Title attribute is ignored.
				// Otherwise Title and ImageRef are used, and if neither Image nor ImageRef is
				// present, nothing is added.
				if (node.Attributes["Image"] != null)
					document.AddImage(DecodeImage(node.Attributes["Image"].Value), horizontalAlign, zoom, null);
				else
				{
					if (node.Attributes["Title"] != null)
						imageTitle = node.Attributes["Title"].Value;
					if (node.Attributes["ImageRef"] != null)
						document.AddImage((Image)ImageDictionary[node.Attributes["ImageRef"].Value],
							horizontalAlign, zoom, imageTitle);
				}
				break;
			// Refers to an image file by path: ImageFileName is required and Name supplies the
			// title.
			case "DataTypeImage":
				foreach (HorizontalAlignment align in Enum.GetValues(typeof(HorizontalAlignment)))
				{
					object o = align;
					string s = Enum.GetName(typeof(HorizontalAlignment), o);
					if (s == node.Attributes["HAlign"].Value)
					{
						horizontalAlign = (HorizontalAlignment)o;
						break;
					}
				}
				zoom = Zoom.ClipOnPage;
				if ("FitIntoPagePropotional" == node.Attributes["Zoom"].Value)
				{
					zoom = Zoom.FitIntoPageProportional;
				}
				else
				{
					foreach (Zoom z in Enum.GetValues(typeof(Zoom)))
					{
						object o = z;
						string s = Enum.GetName(typeof(Zoom), o);
						if (s == node.Attributes["Zoom"].Value)
						{
							zoom = (Zoom)o;
							break;
						}
					}
				}
				if (node.Attributes["Name"] != null)
				{
					imageTitle = node.Attributes["Name"].Value;
				}
				document.AddImage(node.Attributes["ImageFileName"].Value,
					horizontalAlign, zoom, imageTitle);
				break;
			case "DataTypeParameter":
				document.AddParameter(node.Attributes["Text"].Value, node.Attributes["Value"].Value);
				break;
			case "DataTypeParameter1":
				// FontStyle holds the integer value of the FontStyle flags, for example 3 for Bold
				// plus Italic.
				document.AddParameter(node.Attributes["Text"].Value, node.Attributes["Value"].Value,
					(System.Drawing.FontStyle)Convert.ToInt32(node.Attributes["FontStyle"].Value, dataCulture));
				break;
			case "DataTypeParameter2":
				// FontSize is parsed with en-US, so the decimal separator is always '.', as in
				// "10.5".
				document.AddParameter(node.Attributes["Text"].Value, node.Attributes["Value"].Value,
					(float)Convert.ToDouble(node.Attributes["FontSize"].Value, dataCulture),
					(System.Drawing.FontStyle)Convert.ToInt32(node.Attributes["FontStyle"].Value, dataCulture));
				break;
			case "DataTypeTextLine":
				document.AddText(node.Attributes["Text"].Value);
				break;
			case "DataTypeTextLine1":
				document.AddText(node.Attributes["Text"].Value,
					(System.Drawing.FontStyle)Convert.ToInt32(node.Attributes["FontStyle"].Value, dataCulture));
				break;
			case "DataTypeTextLine2":
				document.AddText(node.Attributes["Text"].Value,
					(float)Convert.ToDouble(node.Attributes["FontSize"].Value, dataCulture),
					(System.Drawing.FontStyle)Convert.ToInt32(node.Attributes["FontStyle"].Value, dataCulture));
				break;
			case "DataTypeArray":
				// Example: Lenght0=2 and Lenght1=3 need at least 6 children, and cell [1,0] comes
				// from child 1*3+0=3. The product is computed as long so that a large pair cannot
				// overflow int. If either size is missing or 0, no array is added.
				if (node.Attributes["Name"] != null)
				{
					imageTitle = node.Attributes["Name"].Value;
				}
				int lenght0 = 0;
				if (node.Attributes["Lenght0"] != null)
					lenght0 = Convert.ToInt32(node.Attributes["Lenght0"].Value);
				int lenght1 = 0;
				if (node.Attributes["Lenght1"] != null)
					lenght1 = Convert.ToInt32(node.Attributes["Lenght1"].Value);
				if (lenght0 > 0 && lenght1 > 0 && (long)lenght0 * lenght1 <= node.ChildNodes.Count)
				{
					string[,] texts = new string[lenght0, lenght1];
					for (int i = 0; i < lenght0; i++)
						for (int j = 0; j < lenght1; j++)
						{
							XmlNode childNode = node.ChildNodes[i * lenght1 + j];
							// A child that is not Data, or that has no Value, leaves its cell
							// null.
							if (childNode.Name == "Data" && childNode.Attributes["Value"] != null)
							{
								texts[i, j] = childNode.Attributes["Value"].Value;
							}
						}
					document.AddArray(texts, imageTitle);
				}
				break;
			case "DataTypeTable":
				DataTable table = new DataTable();
				// Level defaults to 1. At level 0 the Name attribute is not applied to the table.
				level = 1;
				if (node.Attributes["Level"] != null)
					level = Convert.ToInt32(node.Attributes["Level"].Value, dataCulture);
				if (level != 0)
				{
					if (node.Attributes["Name"] != null)
						table.TableName = node.Attributes["Name"].Value;
				}
				// First pass: the Col children of the table element define the columns. DataType
				// holds a type name such as "System.Int32", which Type.GetType resolves. The
				// writer stores each column's Caption under ColumnName, so the column names after
				// reading are the original captions.
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name == "Col")
					{
						DataColumn column = null;
						if (childNode.Attributes["DataType"] != null && childNode.Attributes["ColumnName"] != null)
						{
							string strDataTypeName = childNode.Attributes["DataType"].Value;
							Type type = Type.GetType(strDataTypeName);
							column = table.Columns.Add(childNode.Attributes["ColumnName"].Value, type);
						}
						else if (childNode.Attributes["ColumnName"] != null) // or only with a column Name
						{
							column = table.Columns.Add(childNode.Attributes["ColumnName"].Value);
						}
						if (childNode.Attributes["Name"] != null)
						{
							column.Caption = childNode.Attributes["Name"].Value;
						}
					}
				}

				//in this point we need a second run through all rows because before we must have evaluted the column table

				foreach (XmlNode node_row in node.ChildNodes)
				{
					if (node_row.Name == "Row")
					{
						// The row is added to the table before its cells are filled.
						DataRow row = table.NewRow();
						table.Rows.Add(row);
						int columnIndex = 0;
						// Cells are matched to columns by position. A Col with no attributes,
						// which is what the writer emits for DBNull, leaves the cell unset. String
						// columns read Text, bool columns read Boolean, and all other types read
						// Number through ChangeType with en-US.
						foreach (XmlNode itemNode in node_row.ChildNodes)
						{
							XmlNode childNode = (XmlNode) itemNode;
							if (childNode.Name == "Col")
							{
								if (childNode.Attributes.Count > 0)
								{
									if (table.Columns[columnIndex].DataType == typeof(string))
									{
										if (childNode.Attributes["Text"] != null)
											row[columnIndex] = childNode.Attributes["Text"].Value;
									}
									else if (table.Columns[columnIndex].DataType == typeof(bool))
									{
										if (childNode.Attributes["Boolean"] != null)
											row[columnIndex] = Convert.ToBoolean(childNode.Attributes["Boolean"].Value, dataCulture);
									}
									else
									{
										if (childNode.Attributes["Number"] != null)
											row[columnIndex] = Convert.ChangeType(childNode.Attributes["Number"].Value, table.Columns[columnIndex].DataType, dataCulture);
									}
									if (childNode.Attributes["ErrorText"] != null)
										row.SetColumnError(columnIndex, childNode.Attributes["ErrorText"].Value);
								}
								columnIndex++;
							}
						}
					}
				}

				//in this point we need a third run through all rows because before we must have evaluted all rows
				//because we have to change the readonly attribute

				int countColumns2;
				countColumns2 = 0;
				// ReadOnly is applied only now, because assigning a value to a read-only column of
				// a row that is already added would throw.
				foreach (XmlNode itemNode in node.ChildNodes)
				{
					XmlNode childNode = (XmlNode) itemNode;
					if (childNode.Name == "Col")
					{
						if (childNode.Attributes["ReadOnly"] != null)
						{
							bool readOnly = Convert.ToBoolean(childNode.Attributes["ReadOnly"].Value, dataCulture);
							//must change readOnly on table not on row
							table.Columns[countColumns2].ReadOnly = readOnly;
						}
						countColumns2++;

					}
				}


				document.AddTable(table, level);
				break;
			// HAlign, VAlign and BorderWidth are all required. BeginBox and EndBox bracket the
			// children, which are read with a null parent, so tree nodes inside a box start at the
			// root.
			case "DataTypeBox":
				foreach (HorizontalAlignment align in Enum.GetValues(typeof(HorizontalAlignment)))
				{
					object o = align;
					string s = Enum.GetName(typeof(HorizontalAlignment), o);
					if (s == node.Attributes["HAlign"].Value)
					{
						horizontalAlign = (HorizontalAlignment)o;
						break;
					}
				}
				foreach (VerticalAlignment align in Enum.GetValues(typeof(VerticalAlignment)))
				{
					object o = align;
					string s = Enum.GetName(typeof(VerticalAlignment), o);
					if (s == node.Attributes["VAlign"].Value)
					{
						verticalAlign = (VerticalAlignment)o;
						break;
					}
				}
				document.BeginBox(Convert.ToInt32(node.Attributes["BorderWidth"].Value,dataCulture), horizontalAlign, verticalAlign);
				foreach (XmlNode itemNode in node.ChildNodes)
				{
					XmlNode childNode = (XmlNode) itemNode;
					ReadNode(childNode, document, null, ImageDictionary);
				}
				document.EndBox();
				break;
			case "DataTypeTreeNode":	// rekursiv
				// The image source is chosen in this order: ImageFileName (loaded from disk as a
				// Bitmap), inline Image, ImageRef, or none. Text and Expanded are required in
				// every case.
				if (node.Attributes["ImageFileName"] != null)
				{
					parent = document.AddTreeNode(parent,
						new Bitmap(node.Attributes["ImageFileName"].Value),
						node.Attributes["Text"].Value,
						Convert.ToBoolean(node.Attributes["Expanded"].Value, dataCulture));
				}
				else if (node.Attributes["Image"] != null)
				{
					parent = document.AddTreeNode(parent,
						DecodeImage(node.Attributes["Image"].Value),
						node.Attributes["Text"].Value,
						Convert.ToBoolean(node.Attributes["Expanded"].Value, dataCulture));
				}
				else if (node.Attributes["ImageRef"] != null)
				{
					parent = document.AddTreeNode(parent,
						(Image)ImageDictionary[node.Attributes["ImageRef"].Value],
						node.Attributes["Text"].Value,
						Convert.ToBoolean(node.Attributes["Expanded"].Value, dataCulture));
				}
				else
				{
					parent = document.AddTreeNode(parent, null,
						node.Attributes["Text"].Value,
						Convert.ToBoolean(node.Attributes["Expanded"].Value, dataCulture));
				}
				// The node just added becomes the parent of the children read below; if
				// AddTreeNode returns null, the children are skipped.
				if (parent != null)
				{
					foreach (XmlNode itemNode in node.ChildNodes)
					{
						XmlNode childNode = (XmlNode) itemNode;
						ReadNode(childNode, document, parent, ImageDictionary);
					}
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Dekodiert das übergebene Image.
		/// </summary>
		/// <param name="imageData">Das als base64-String übergebene Image.</param>
		protected  static Image DecodeImage(string imageData)
		{
			// Base64 text becomes bytes and then an Image. Any failure, such as invalid Base64 or
			// an unrecognised image format, returns the Image of a DataTypeImage created without a
			// file name. The stream is left open because Image.FromStream needs it for as long as
			// the image exists.
			try
			{
				byte[]  rawData = Convert.FromBase64CharArray(imageData.ToCharArray(), 0, imageData.Length);
				MemoryStream  ms  = new MemoryStream(rawData);
				return Image.FromStream(ms);
			}
			catch
			{
				DataTypeImage  notFoundObj  = new DataTypeImage((string)null, HorizontalAlignment.Center, 
					Zoom.ClipOnPage, null);
				return notFoundObj.Image;
			}
		}

		/// <summary>
		/// Encodiert das übergebene Image in ein base64-String.
		/// </summary>
		/// <param name="image">Das als Image übergebene Image.</param>
		protected string EncodeImageBmp(Image image)
		{
			try
			{
                // The TypeConverter for the image's runtime type converts it to a byte array,
                // which is then Base64-encoded. If that fails, the Image of a DataTypeImage
                // created without a file name is encoded instead.
                System.ComponentModel.TypeConverter  typeConverter  = TypeDescriptor.GetConverter(image.GetType());
				return Convert.ToBase64String((byte[]) typeConverter.ConvertTo(image, typeof(byte[])));
			}
			catch
			{
				DataTypeImage  notFoundObj  = new DataTypeImage((string)null, HorizontalAlignment.Center, 
					Zoom.ClipOnPage, null);
				return EncodeImageBmp(notFoundObj.Image);
			}
		}

		/// <summary>
		/// Encodiert das übergebene Image in ein base64-String.
		/// </summary>
		/// <param name="image">Das als Image übergebene Image.</param>
		protected string EncodeImageEmf(Image image)
		{
			try
			{
				// The bytes come from TrickyEMFSerializer. On any failure, the BMP encoding of the
				// Image of a DataTypeImage created without a file name is returned instead.
				Metafile metafile = image as Metafile;
				byte[] rawData = TrickyEMFSerializer.DoTheTrick(metafile);
				return Convert.ToBase64String(rawData);
			}
			catch
			{
				DataTypeImage notFoundObj = new DataTypeImage((string)null, HorizontalAlignment.Center,
					Zoom.ClipOnPage, null);
				return EncodeImageBmp(notFoundObj.Image);
			}
		}

		/// <summary>
		/// Clears all per-write state so that image ids restart at 1 for each output, and sets the
		/// thread's UI culture to currentUICulture. PrintToFile and PrintToString call it before
		/// writing anything.
		/// </summary>
		protected  void Reset()
		{
			m_NumberOfImages = 0;
			ImageHashTable.Clear();
			DocumentData = null;
			m_FilePath = null;
			Thread.CurrentThread.CurrentUICulture = currentUICulture;
		}

		/// <summary>
		/// Every number and boolean written or read uses en-US, so files do not depend on the
		/// machine's culture; a font size of 10.5 is always "10.5" and never "10,5".
		/// </summary>
		private static CultureInfo dataCulture = new CultureInfo("en-US");

		/// <summary>
		/// gibt einen Resourcen-String für die Übergebene Id zurück.
		/// </summary>
		/// <param name="id">Key im der String-Table</param>
		/// <returns>string from name enum</returns>
		protected string GetResourceString(string id)
		{
			// On the first call, the manifest resources of the calling assembly are searched for a
			// name containing "StringTable", and the last dot segment is removed to get the
			// ResourceManager base name, for example X.StringTable.resources becomes
			// X.StringTable. If nothing matches, a fixed message is returned and the search is
			// repeated on the next call.
			if (resources == null)
			{
				Assembly resFinder = Assembly.GetCallingAssembly();
				string[] resNames = resFinder.GetManifestResourceNames();
				foreach (string resName in resNames)
				{
					if (resName.IndexOf("StringTable") >= 0)
					{
						string name = resName.Substring(0, resName.LastIndexOf("."));
						resources = new ResourceManager(name, resFinder);
						break;
					}
				}
			}

			if (resources != null)
				return resources.GetString(id, currentUICulture);
			else
				return "Error resource not found 'StringTable'";
		}

		#endregion

		#region static Members

		/// <summary>
		/// Each Append overload writes one element whose name and attributes match the ReadNode
		/// case of the same name, so the output can be read back.
		/// </summary>
		internal static void Append(XmlTextWriter file, DataTypeHeading heading)
		{
			file.WriteStartElement("DataTypeHeading");
			file.WriteAttributeString("Level", heading.Level.ToString(dataCulture));
			file.WriteAttributeString("Text", heading.Text);
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeParameter parameter)
		{
			file.WriteStartElement("DataTypeParameter");
			file.WriteAttributeString("Text", parameter.ParameterText);
			file.WriteAttributeString("Value", parameter.ValueText);
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeParameter1 parameter)
		{
			file.WriteStartElement("DataTypeParameter1");
			file.WriteAttributeString("Text", parameter.ParameterText);
			file.WriteAttributeString("Value", parameter.ValueText);
			file.WriteAttributeString("FontStyle", ((int)parameter.FontStyle).ToString(dataCulture));
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeParameter2 parameter)
		{
			file.WriteStartElement("DataTypeParameter2");
			file.WriteAttributeString("Text", parameter.ParameterText);
			file.WriteAttributeString("Value", parameter.ValueText);
			file.WriteAttributeString("FontSize", parameter.FontSize.ToString(dataCulture));
			file.WriteAttributeString("FontStyle", ((int)parameter.FontStyle).ToString(dataCulture));
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeTextLine text)
		{
			file.WriteStartElement("DataTypeTextLine");
			file.WriteAttributeString("Text", text.Text);
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeTextLine1 text)
		{
			file.WriteStartElement("DataTypeTextLine1");
			file.WriteAttributeString("Text", text.Text);
			file.WriteAttributeString("FontStyle", ((int)text.FontStyle).ToString(dataCulture));
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeTextLine2 text)
		{
			file.WriteStartElement("DataTypeTextLine2");
			file.WriteAttributeString("Text", text.Text);
			file.WriteAttributeString("FontStyle", ((int)text.FontStyle).ToString(dataCulture));
			file.WriteAttributeString("FontSize", text.FontSize.ToString(dataCulture));
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeArray array)
		{
			// The array is read as two-dimensional, with its lengths written under Lenght0 and
			// Lenght1. Cells are written row by row, which matches the reader's index i*Lenght1+j,
			// and each cell is cast to string.
			if (array.Data.Rank != 0)
			{
				file.WriteStartElement("DataTypeArray");
				file.WriteAttributeString("Name", array.Title);
				file.WriteAttributeString("Lenght0", array.Data.GetLength(0).ToString());
				file.WriteAttributeString("Lenght1", array.Data.GetLength(1).ToString());
				for (int i = 0; i < array.Data.GetLength(0); i++)
				{
					for (int j = 0; j < array.Data.GetLength(1); j++)
					{
						file.WriteStartElement("Data");
						file.WriteAttributeString("Value", (string)array.Data[i, j]);
						file.WriteEndElement();
					}
				}
				file.WriteEndElement();
			}
		}

		internal static void Append(XmlTextWriter file, DataTypeTable table)
		{
			// A table with no columns produces no element. Each column's Caption is written as
			// ColumnName, its type name (such as "System.Int32") as DataType, and ReadOnly only
			// when it is true.
			if (table.Data.Columns.Count != 0)
			{
				file.WriteStartElement("DataTypeTable");
				file.WriteAttributeString("Name", table.Data.TableName);
				for (int j = 0; j < table.Data.Columns.Count; j++)
				{
					file.WriteStartElement("Col");
					file.WriteAttributeString("ColumnName", table.Data.Columns[j].Caption);
					file.WriteAttributeString("DataType", table.Data.Columns[j].DataType.ToString());
					if (table.Data.Columns[j].ReadOnly)
						file.WriteAttributeString("ReadOnly", table.Data.Columns[j].ReadOnly.ToString());
					file.WriteEndElement();
				}
				for (int row_i = 0; row_i < table.Data.Rows.Count; row_i++)
				{
					file.WriteStartElement("Row");
					for (int columnIndex = 0; columnIndex < table.Data.Columns.Count; columnIndex++)
					{
						file.WriteStartElement("Col");
						// A DBNull cell becomes an empty Col, which the reader leaves unset.
						// Non-string, non-bool values go through double, for example Int32 42
						// becomes "42", and ChangeType turns that back into the column type when
						// the file is read.
						if (table.Data.Rows[row_i][columnIndex] != DBNull.Value)
						{
							if (table.Data.Columns[columnIndex].DataType == typeof(string))
								file.WriteAttributeString("Text", table.Data.Rows[row_i][columnIndex].ToString());

							else if (table.Data.Columns[columnIndex].DataType == typeof(bool))
								file.WriteAttributeString("Boolean", table.Data.Rows[row_i][columnIndex].ToString());
							else
								file.WriteAttributeString("Number", Convert.ToDouble(table.Data.Rows[row_i][columnIndex], dataCulture).ToString(dataCulture));

							string errorString = table.Data.Rows[row_i].GetColumnError(columnIndex);
							if (errorString != null && errorString.Length > 0)
							{
								file.WriteAttributeString("ErrorText", errorString);
							}
						}
						file.WriteEndElement();
					}
					file.WriteEndElement();
				}
				file.WriteEndElement();
			}
		}

		internal static void Append(XmlTextWriter file, DataTypeErrorLine error)
		{
			file.WriteStartElement("DataTypeErrorLine");
			file.WriteAttributeString("Text", error.Text);
			file.WriteEndElement();
		}

		/// <summary>
		/// This is an instance method because the children go through RenderArray, which reaches
		/// the instance overloads that register image ids.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeBox box)
		{
			file.WriteStartElement("DataTypeBox");
			file.WriteAttributeString("BorderWidth", box.BorderWidth.ToString(dataCulture));
			file.WriteAttributeString("HAlign", box.HorizontalAlign.ToString());
			file.WriteAttributeString("VAlign", box.VerticalAlign.ToString());
			RenderArray(file, box.Children);
			file.WriteEndElement();
		}

		internal void Append(XmlTextWriter file, DataTypeImage image)
		{
			// Always written as DataTypeMetafile with an ImageRef and never inline, so the image
			// bytes appear only once, in ImageList.
			file.WriteStartElement("DataTypeMetafile");
			file.WriteAttributeString("Title", image.Title);
			file.WriteAttributeString("HAlign", image.Align.ToString());
			file.WriteAttributeString("Zoom", image.Zoom.ToString());
			file.WriteAttributeString("ImageRef", GetImageReference(image.Image));
			file.WriteEndElement();
		}

		/// <summary>
		/// No Text attribute is written, so on reading the table-of-contents title comes from
		/// Header.
		/// </summary>
		internal static void AppendIndex(XmlTextWriter file)
		{
			file.WriteStartElement("DataTypeIndex");
			file.WriteEndElement();
		}

		/// <summary>
		/// The first time an image is seen, the counter is incremented and stored as its id; later
		/// calls return the stored id. Example: a logo followed by two different images gets "1",
		/// "2" and "3", and reusing the logo returns "1" again.
		/// </summary>
		internal string GetImageReference(Image image)
		{
			if (ImageHashTable.ContainsKey(image))
			{
				return ImageHashTable[image] as String;
			}
			else
			{
				++m_NumberOfImages;
				ImageHashTable[image] = m_NumberOfImages.ToString(dataCulture);
				return ImageHashTable[image] as String;
			}
		}

		/// <summary>
		/// Children are written recursively inside the element. A node without an image gets no
		/// ImageRef and is read back with a null image.
		/// </summary>
		internal void Append(XmlTextWriter file, DataTypeTreeNode node)
		{
			file.WriteStartElement("DataTypeTreeNode");
			file.WriteAttributeString("Text", node.Text);
			file.WriteAttributeString("Expanded", node.Expanded.ToString());
			if (node.Image != null)
			{
				file.WriteAttributeString("ImageRef", GetImageReference(node.Image));
			}
			foreach (DataTypeTreeNode child in node.Children)
			{
				Append(file, child);
			}
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeNewPage newPage)
		{
			file.WriteStartElement("DataTypeNewPage");
			// The enum member name is written so that ReadNode can match it back by name.
			file.WriteAttributeString("Orientation", newPage.NextOrientation.ToString());
			file.WriteEndElement();
		}

		internal static void Append(XmlTextWriter file, DataTypeLine line)
		{
			file.WriteStartElement("DataTypeLine");
			file.WriteAttributeString("Width", line.Width.ToString(dataCulture));
			file.WriteEndElement();
		}

		#endregion
		#endregion Private and internal Members

		#region Plug-In-Members

		#region IFormatter-Members

		/// <summary>
		/// Gets a visible name for this type.
		/// Localized for the current language.
		/// </summary>
		public string Text
		{
			get
			{
				// The name is looked up through GetResourceString in currentUICulture.
				return   GetResourceString("FormatterXML");
			}
		}

		/// <summary>
		/// Gets a language neutral name of this type.
		/// </summary>
		public string Name
		{
			get
			{
				return "XML file";
			}
		}

		/// <summary>
		/// Name of the CultureInfo to be used by the Formatter
		/// </summary>
		public string CurrentUICultureName
		{
			get
			{
				return currentUICulture.Name;
			}
			// CultureInfo throws for a name it does not know. The new culture affects later
			// resource lookups and what Reset puts onto the thread.
			set
			{
				currentUICulture = new CultureInfo(value);
			}
		}

		/// <summary>
		/// Schnittstelle, über die die Darstellungseigenschaften gesetzt werden können.
		/// </summary>
		public IStyleSettings StyleSettings
		{
			// This formatter has no style settings: the getter returns null and the setter
			// discards the value.
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion

		#region IFormatterToPreview-Members

		/// <summary>
		/// Drucken dieser Klasse in den nativen Viewer in den Browser
		/// </summary>
		public  void Preview(IDocument documentData, IWin32Window owner)
		{
			// The preview is always written to TEMP\Preview.XML under LocalApplicationData and
			// overwrites the previous one; PrintToFile then sets m_FilePath to ...\TEMP\Preview,
			// where a local stylesheet is copied.
			string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "TEMP";
			if (!Directory.Exists(tempPath))		// Wenn die Dateien nicht im TEMP-Verzeichnis vorliegen, TEMP-Verzeichnis anlegen.
			{
				Directory.CreateDirectory(tempPath);
			}
			string fileName = tempPath + Path.DirectorySeparatorChar + "Preview.XML";
			PrintToFile(fileName, documentData);
			// With no parent control, a modal dialog is shown on the owner's screen, or on the
			// primary screen if there is no owner handle.
			if (m_parentControl == null)
			{
				try
				{
					FormatterXMLPreviewDialog dlg = new FormatterXMLPreviewDialog(this, documentData as Document);
					Rectangle rectangle = new Rectangle();
					if (owner != null && owner.Handle != IntPtr.Zero)
					{
						rectangle = Screen.FromHandle(owner.Handle).WorkingArea;
					}
					else
					{
						rectangle = Screen.PrimaryScreen.WorkingArea;
					}
					dlg.StartPosition = FormStartPosition.Manual;
					// The width is four fifths of the height: a working area 1040 pixels high
					// gives an 832 by 1040 window at its top-left corner.
					dlg.SetDesktopBounds(rectangle.Left, rectangle.Top, 4 * rectangle.Height / 5, rectangle.Height);
					object url = (object)fileName;
					object Empty = null;
					dlg.WebBrowser.Navigate2(ref url, ref Empty, ref Empty, ref Empty, ref Empty);
					if (owner != null && owner.Handle != IntPtr.Zero)
					{
						dlg.ShowDialog(owner);
					}
					else
					{
						dlg.ShowDialog();
					}
				}
				catch
				{
					// If the dialog fails, the XML file is opened with the shell's default handler
					// and the exception is rethrown.
					Process spawnProcess = new Process();
					spawnProcess.StartInfo.FileName = fileName;
					spawnProcess.Start();
					throw;
				}
			}
			else
			{
				// Embedded mode: the control is created once, added to the parent only if it is
				// not already there, and then navigated to the file.
				if (m_PreviewControl == null)
				{
					m_PreviewControl = new FormatterXMLPreviewControl();
				}
				if (!m_parentControl.Contains(m_PreviewControl))
				{
					m_PreviewControl.AddToParent(m_parentControl);
				}
				object url = (object)fileName;
				object Empty = null;
				m_PreviewControl.WebBrowser.Navigate2(ref url, ref Empty, ref Empty, ref Empty, ref Empty);
			}
		}

		#endregion

		#region IFormatterToPreviewControl-Member

		/// <summary>
		/// Setting a non-null control switches Preview from the modal dialog to the embedded
		/// control.
		/// </summary>
		public Control ParentControlForPreview
		{
			get
			{
				return m_parentControl;
			}
			set
			{
				m_parentControl = value;
			}
		}
		#endregion

		#region IFormatterToFile-Members

		/// <summary>
		/// Gibt die Dateinamenserweiterung der Datei zurück, in die die meisten Ausgaben 
		/// dieses Formatters ausgegeben werden.
		/// </summary>
		public string FileExtension
		{
			get
			{
				return ".xml";
			}
		}

		/// <summary>
		/// Erzeugt eine XML-Datei aus den übergebenen Daten.
		/// </summary>
		/// <param name="fileName">Die Datei, in die die Daten geschrieben werden sollen.</param>
		/// <param name="documentData">Die zu druckenden Daten.</param>
		public void PrintToFile(string fileName, IDocument documentData)
		{
			Reset();
			DocumentData = documentData as Document;
			// Examples: C:\out\report.xml gives m_FilePath C:\out\report; report with no dot gives
			// m_FilePath report and writes report.xml. The last dot may also be in a folder name:
			// C:\v1.2\report gives m_FilePath C:\v1 and adds no extension.
			if (fileName.LastIndexOf('.') >= 0)
				m_FilePath = fileName.Substring(0, fileName.LastIndexOf('.'));
			else
			{
				m_FilePath = fileName;
				fileName += FileExtension;
			}
			XmlTextWriter file = new XmlTextWriter(fileName, Encoding.UTF8);
			file.Formatting = Formatting.Indented;
			PrintToStream(file);
			// PrintToStream leaves the root element open, so it is ended here.
			file.WriteEndElement();
			file.Flush();
			file.Close();
		}

		/// <summary>
		/// Width of the images in the XML-File.
		/// </summary>
		public int ImageWidthInFile
		{
			get
			{
				return m_ImageWidthInFile;
			}
			set
			{
				m_ImageWidthInFile = value;
			}
		}

        #endregion

        #region IFormatterToString-Member

        /// <summary>
        /// Erzeugt XML aus den übergebenen Daten.
        /// </summary>
        /// <param name="documentData">Die zu druckenden Daten.</param>
        /// <returns>Der erzeugte XML-Text.</returns>
        public string PrintToString(IDocument documentData)
		{
			// Writes to memory instead of a file, with the same Reset and stream logic.
			Reset();
			DocumentData = documentData as Document;
			MemoryStream memoryStream = new MemoryStream();
			XmlTextWriter file = new XmlTextWriter(memoryStream, Encoding.UTF8);
			file.Formatting = Formatting.Indented;
			PrintToStream(file);
			file.Flush();
			// Closing the writer ends the root element that PrintToStream left open.
			file.Close();
			memoryStream.Close();
			// GetBuffer returns the whole internal buffer, which can be longer than the data
			// written; the unused tail is zero bytes, so the decoded text is trimmed of '\0'.
			byte[] members = memoryStream.GetBuffer();
			StringBuilder result = new StringBuilder();
			memoryStream = new MemoryStream(members);
			StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8);
			result.Append(streamReader.ReadToEnd().Trim(new char[] { '\0' }));
			streamReader.Close();
			return result.ToString();
		}

		#endregion

		#region IFormatterToXmlOutput

		/// <summary>
		/// The name is only stored and takes effect at the next write. Reset does not clear it, so
		/// it applies to every later output until it is replaced.
		/// </summary>
		public void InitXslStyleSheet(string xslStyleSheetFileName)
		{
			this.XSLTransformationFileName = xslStyleSheetFileName;
		}

		#endregion
		#endregion
	}
}
