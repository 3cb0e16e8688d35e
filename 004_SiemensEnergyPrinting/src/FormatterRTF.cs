using System;
using System.IO;
using System.Resources;
using System.Text;
using Microsoft.Win32;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Reflection;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;
using Siemens.Energy.Printing.CompareDocuments;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Formatter class that implements IFormatterToFile
	/// Formats the data in the apropriate format (RTF)
	/// </summary>
	internal class FormatterRTF : IFormatterToPreviewControl, IFormatterToPreview, IFormatterToFile, IFormatterToString, IFormatter
	{
		/// <summary>
		/// Titles and headings are formatted with this fixed culture, not the UI culture, so the
		/// numbers filled into them do not change with the user's language.
		/// </summary>
		protected static System.Globalization.CultureInfo dataCulture = new System.Globalization.CultureInfo("en-US");
		protected Document m_DocumentData = null;
		protected string m_FilePath = null;
		protected IStyleSettings m_StyleManager = new StyleManager(System.Drawing.FontFamily.GenericMonospace.Name);
		protected ArrayList m_arrayHeadingLevel = new ArrayList(10);
		internal FormatterRTFPreviewControl m_PreviewControl = null;
		protected int m_LineLength = 80;
		protected Control m_parentControl = null;
		protected System.Resources.ResourceManager resources;
		/// <summary>
		/// Holds the current UI culture information
		/// </summary>
		protected CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
		/// <summary>
		/// Width of images in the RTF file
		/// </summary>
		protected int m_ImageWidthInFile = 1000;

		public FormatterRTF() : base()
		{
			// Every element gets the body text size so that, in a monospace font, all lines keep
			// the same character width and columns stay aligned.
			float fontSize = m_StyleManager.FontSizeText;
			m_StyleManager.FontSizeHeaderFooter = fontSize;
			m_StyleManager.FontSizeHeadingNumber = fontSize;
			m_StyleManager.FontSizeHeadingText = fontSize;
			m_StyleManager.FontSizeIndexTitle = fontSize;
			m_StyleManager.FontSizeIndexElement = fontSize;
			m_StyleManager.FontSizeTable = fontSize;
			m_StyleManager.FontSizeTree = fontSize;
		}

		public int LineLength
		{
			get
			{
				return this.m_LineLength;
			}
			set
			{
				this.m_LineLength = value;
			}
		}

		/// <summary>
		/// Renders the document data to RTF format.
		/// </summary>
		/// <returns>The RTF format of the data as string</returns>
		internal string GetRTF(Document documentData)
		{
			// Reset sets LineLength back to 80 on every call, so the width used is 80 or the
			// rendered width, whichever is larger.
			this.Reset();
			System.Windows.Forms.RichTextBox myRTF = new System.Windows.Forms.RichTextBox();

			this.m_DocumentData = documentData;
			CompareDocuments.Element documentElement = new CompareDocuments.Element(this.m_DocumentData);
			CompareDocuments.ASCIIRenderer rendererASCII = new CompareDocuments.ASCIIRenderer(this.m_DocumentData);
			LineCollection aLineCollection = new LineCollection();
			rendererASCII.Render(documentElement, aLineCollection);

			// The width only grows, so the widest rendered line sets the length of the dashed rule
			// and of the padded bars.
			if (this.LineLength < aLineCollection.Width)
				this.LineLength = aLineCollection.Width;

			string dashedLine = new string('-',this.LineLength);

			#region create title string
			System.Text.StringBuilder buildTitleString = new StringBuilder();

			if (this.Title != null)
			{
				buildTitleString.Append(this.Title);
				buildTitleString.Append(new string(' ',Math.Max(0, this.LineLength - this.Title.Length)));
				buildTitleString.Append('\n');
			}
			if (this.ChapterHeading != null)
			{
				buildTitleString.Append(this.ChapterHeading);
				buildTitleString.Append(new string(' ',Math.Max(0, this.LineLength -
					this.ChapterHeading.Length)));		
				buildTitleString.Append('\n');
			}
			System.DateTime currentTime = System.DateTime.Now;

			// The format is a tab-separated list of DateTime patterns. Each piece is followed by a
			// space, so two patterns give two parts and the string ends with a space.
			string[] dateTimeFormatStrings = this.m_DocumentData.DateTimeFormat.Split('\t');
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < dateTimeFormatStrings.Length ; i++)
			{
				strBuilder.Append(currentTime.ToString(dateTimeFormatStrings[i]));
				strBuilder.Append(" ");
			}
			string dateTimeString = strBuilder.ToString();

			buildTitleString.Append(dateTimeString);
			buildTitleString.Append(new string(' ',this.LineLength - dateTimeString.Length));
			buildTitleString.Append('\n');
			
			buildTitleString.Append(dashedLine);
			buildTitleString.Append('\n');
			#endregion



			// Text is appended first and styled afterwards by selecting the range from
			// currentPosition to the new end. Each range includes its trailing newline.
			int currentPosition = 0;

			myRTF.AppendText(buildTitleString.ToString());
			int lineDataEnd = myRTF.Text.Length;
			myRTF.Select(currentPosition, lineDataEnd - currentPosition);
			myRTF.SelectionBackColor = System.Drawing.Color.LightGray;
			myRTF.SelectionColor = System.Drawing.Color.Black;
			myRTF.SelectionFont = StyleManager.GetHeaderFooterFont(this.m_StyleManager);
			currentPosition = lineDataEnd;

			// currentPosition is not moved past this blank line, so it is styled together with the
			// first body line.
			myRTF.AppendText("\n");
			lineDataEnd = myRTF.Text.Length;
			
			for (int i = 0; i < aLineCollection.Lines.Count ; i++)
			{
				string lineData = (string) aLineCollection.Lines[i];
				myRTF.AppendText(lineData);
				switch (aLineCollection.Elements[i].m_Data.GetDataType())
				{
					case DataType.Heading:
					case DataType.ErrorLine:
					{
						// Headings and error lines are padded to the full width so that their
						// background colour forms a bar across the whole line, not just the text.
						if (lineData.Length < this.LineLength)
							myRTF.AppendText(new string(' ',this.LineLength - lineData.Length));
					}
						break;
				}
				myRTF.AppendText("\n");
				lineDataEnd = myRTF.Text.Length;

				myRTF.Select(currentPosition, lineDataEnd - currentPosition);
				switch (aLineCollection.Elements[i].m_Data.GetDataType())
				{
					case DataType.ErrorLine:
					{
						myRTF.SelectionBackColor = System.Drawing.Color.Red;		
						myRTF.SelectionColor = System.Drawing.Color.White;
						break;
					}
					case DataType.Heading:
					{
						myRTF.SelectionBackColor = System.Drawing.Color.LightGray;		
						myRTF.SelectionColor = System.Drawing.Color.Black;
						break;
					}
						
					default:
					{
						myRTF.SelectionBackColor = System.Drawing.Color.White;		
						myRTF.SelectionColor = System.Drawing.Color.Black;
						break;
					}

				}
				myRTF.SelectionFont = StyleManager.GetFont(this.m_StyleManager,aLineCollection.Elements[i].m_Data);

				currentPosition = lineDataEnd;
			}

			myRTF.AppendText("\n");

			myRTF.Select(0,0);

			return myRTF.Rtf;

		}

		/// <summary>
		/// Resets all values
		/// </summary>
		protected virtual void Reset()
		{
			// The heading counters are zeroed in place, so the list keeps its length between
			// documents.
			m_LineLength = 80;
			m_DocumentData	= null;
			for(int i = 0; i < m_arrayHeadingLevel.Count; i++)
				m_arrayHeadingLevel[i] = 0;
		}


		/// <summary>
		/// Gets the title of the current document.
		/// </summary>
		protected string Title
		{
			get
			{
				// The arguments 1, 1 fill any {0} and {1} placeholders in the title pattern.
				return String.Format(FormatterRTF.dataCulture, m_DocumentData.Title, 1, 1);
			}
		}
		
		/// <summary>
		/// Gets the chapter heading of the current document.
		/// </summary>
		protected string ChapterHeading
		{
			get
			{
				return String.Format(FormatterRTF.dataCulture, m_DocumentData.ChapterHeading, 1, 1);	
			}
		}
		
		/// <summary>
		/// Gets the title of the List of Tables
		/// </summary>
		protected string ListOfTablesTitle
		{
			get
			{
				return String.Format(dataCulture, m_DocumentData.ListOfTablesTitle, 1, 1);
			}
		}
		
		/// <summary>
		/// Gets the title of the List of Images
		/// </summary>
		protected string ListOfImagesTitle
		{
			get
			{
				return String.Format(dataCulture, m_DocumentData.ListOfImagesTitle, 1, 1);
			}
		}		

		/// <summary>
		/// Gets the format of the footer page numbering element
		/// </summary>
		protected string PageOfPagesFormat
		{
			get
			{
				return String.Format(dataCulture, m_DocumentData.PageOfPagesFormat, 1, 1);
			}
		}
		#region IFormatterToPreviewControl implementation

		/// <summary>
		/// Returns the string defined as an embedded resource in
		/// this assembly at speecified id
		/// </summary>
		/// <param name="id">The id of the string required</param>
		/// <returns>The string stored at the required location</returns>
		private string GetResourceString(string id)
		{
			//If the string table hasn't been loaded, go through
			//this assemblies resource names and locate the StringTable
			if(this.resources == null)
			{
				// The first manifest resource whose name contains "StringTable" is used. Its base
				// name drops the last segment, so "A.StringTable.resources" becomes
				// "A.StringTable".
				Assembly asy = Assembly.GetCallingAssembly();
				string [] resNames = asy.GetManifestResourceNames();

				foreach(string name in resNames)
				{
					if(name.IndexOf("StringTable") >= 0)
					{
						string rname = name.Substring(0, name.LastIndexOf("."));
						// The manager is cached. If no matching resource exists, the search runs
						// again on every call.
						this.resources = new ResourceManager(rname, asy);
						break;
					}
				}
			}

			//Return the resource or a dummy
			if(this.resources != null)
				return this.resources.GetString(id, currentUICulture);
			else
				return "Error resource not found 'StringTable'";
		}

		/// <summary>
		/// Gets an Text
		/// </summary>
		public string Text
		{
			get
			{
				return this.GetResourceString("FormatterRTF");
			}
		}

		/// <summary>
		/// String representing name of output format
		/// </summary>
		public string Name
		{
			get { return "RTF file"; }
		}
		/// <summary>
		/// Sets the culture in which to render the text on a per formatter basis
		/// </summary>
		public string CurrentUICultureName
		{
			get
			{
				return this.currentUICulture.Name;
			}
			set
			{
				this.currentUICulture = new CultureInfo(value);
			}
		}

		public IStyleSettings StyleSettings
		{
			get
			{
				return this.m_StyleManager;
			}
			set
			{
				this.m_StyleManager = value;
			}
		}

		#endregion

		#region IFormatter implementation

		/// <summary>
		/// Displays a Modal form with a textBox control showing 
		/// the content of the current document
		/// </summary>
		/// <param name="documentData">The document data</param>
		/// <param name="owner">the parent window</param>
		public void Preview(IDocument documentData, IWin32Window owner)
		{
			Document data = documentData as Document;
			
			// With no parent control, a modal dialog is shown. Otherwise a single preview control
			// is created once and reused on later calls.
			if (this.m_parentControl == null)
			{
				// This changes the UI culture of the calling thread, and the change stays after
				// the dialog closes.
				Thread.CurrentThread.CurrentUICulture = this.currentUICulture;

				FormatterRTFPreviewDialog previewForm
					= new FormatterRTFPreviewDialog(this, data);
				Rectangle workingRect = new Rectangle();
				if ((owner != null) && (owner.Handle != IntPtr.Zero))
				{
					workingRect = Screen.FromHandle(owner.Handle).WorkingArea;
				}
				else
				{
					workingRect = Screen.PrimaryScreen.WorkingArea;
				}

				previewForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				// Full height - menu height
				previewForm.SetDesktopBounds(workingRect.Left, workingRect.Top,
					4 * workingRect.Height / 5, workingRect.Height - 16);

				if ((owner != null) && (owner.Handle != IntPtr.Zero))
				{
					previewForm.ShowDialog(owner);
				}
				else
				{
					previewForm.ShowDialog();
				}
			}
			else
			{
				if (this.m_PreviewControl == null)
				{
					m_PreviewControl = new FormatterRTFPreviewControl();
					m_PreviewControl.m_formatter = this;
				}

				// The control is added to the parent only once, but its document and text are
				// replaced on every preview.
				if (!this.m_parentControl.Contains(m_PreviewControl))
				{
					m_PreviewControl.AddToParent(this.m_parentControl);
				}

				m_PreviewControl.m_documentData = data;	

				m_PreviewControl.textBox.Rtf
					= this.GetRTF(m_PreviewControl.m_documentData);

			}
		}

		/// <summary>
		/// Gets or sets the parent Control w,here to display
		/// the preview
		/// </summary>
		public Control ParentControlForPreview
		{
			get
			{
				return this.m_parentControl;
			} 
			set
			{
				this.m_parentControl = value;
			}
		}

		#endregion

		#region IFormatterToFile implementation
		/// <summary>
		/// Gets the file extension belonging to this formatter.
		/// ".rtf"
		/// </summary>
		public string FileExtension
		{
			get {return ".rtf";}
		}
		/// <summary>
		/// Print the data to a file with the file name fileName
		/// </summary>
		/// <param name="fileName">The name of the file to print to. if
		/// the fileName is in the form of drive:/PathName/FileName no changes will
		/// be made; but if the fileName is in the form of PathName/FileName the
		/// drive will be the current drive and if the fileName is in the form of
		/// /PathName/FileName the drive and the path will be the current drive and path;
		/// no path specification will result in the current path and drive to be used.</param>
		/// <param name="documentData">The document that is printed to the file.</param>
		public void PrintToFile(string fileName, IDocument documentData)
		{
			string path;
			// For example, "C:\out\report.txt" splits into the path "C:\out" and the name
			// "report.txt", and the file is written as "C:\out\report.rtf".
			int indexOfPathEnd = fileName.LastIndexOf(Path.DirectorySeparatorChar);

			// no path only name
			if (indexOfPathEnd < 0)
			{
				// is there a drive ?
				indexOfPathEnd = fileName.IndexOf(':') + 1;
			}
			if (indexOfPathEnd > 0)
			{
				path = fileName.Substring(0,indexOfPathEnd);
				fileName = fileName.Substring(indexOfPathEnd + 1);
			}
			else
			{
				path = System.IO.Directory.GetCurrentDirectory();
			}
			if ((path.Length > 0) && (!System.IO.Directory.Exists(path)))
			{
				System.IO.Directory.CreateDirectory(path);
			}

			// Any extension the caller gives is dropped, and FileExtension is always appended.
			if (fileName.LastIndexOf('.') >= 0)
			{
				m_FilePath = path + Path.DirectorySeparatorChar + fileName.Substring(0,fileName.LastIndexOf('.'));
			}
			else
			{
				m_FilePath = path + Path.DirectorySeparatorChar + fileName;
			}
			// The Rtf text produced by RichTextBox encodes non-ASCII characters as escapes, so
			// ASCII encoding is enough. An existing file is overwritten.
			StreamWriter fileStreamWriter =
				new System.IO.StreamWriter(this.m_FilePath + this.FileExtension, false, System.Text.Encoding.ASCII);

			fileStreamWriter.WriteLine(this.GetRTF(documentData as Document));

			fileStreamWriter.Flush();
			fileStreamWriter.Close();

		}

		/// <summary>
		/// Gets or sets the with of images in the RTF file in pixel.
		/// </summary>
		public int ImageWidthInFile
		{
			get
			{
				return this.m_ImageWidthInFile;
			}
			set
			{
				this.m_ImageWidthInFile = value;
			}
		}
		#endregion

		#region IStringAccess implementation

		/// <summary>
		/// Gets the raw data formatted in the native format.
		/// </summary>
		/// <returns></returns>
		public string PrintToString(IDocument documentData)
		{
			return this.GetRTF(documentData as Document);
		}

		#endregion
	}


}
