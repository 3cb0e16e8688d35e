using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Siemens.Siprotec.SclNET;
using System.Collections;
using System.Collections.Specialized;
using Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Control
{
	/// <summary>Verwaltung von Scl-Dateien</summary>
	/// <remarks>
	/// Dieser Singleton verwaltet das laden und speichern von Scl-Dateien (*.scd, *.icd, *.iid)
	/// im Rahmen der IEC61850-Konfiguration.
	/// SclFileManager-Singleton ist das zentrale Element des Logic-Layers für alle Angelegenheiten
	/// im Zusammenhang mit dem Laden bzw. Speichern von Scl(xml)-Dateien.
	///
	/// Gelichzeitig dient er als Schnittstelle um darauf zu reagieren das sich eine Scl-Datei geändert hat.
	/// </remarks>
	public sealed class SclFileManager : Siemens.PTD.CommandHandling.IProvideDataState
	{
		private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_SclFileManager","Alle Traces im Zusammenhang mit dem SCL-Parser");
		/// <summary>Singleton</summary>
		public static readonly SclFileManager Instance = new SclFileManager();

		public const int MaxChar=1024;

		/// <summary>Extension die die Datei auf der Festplatte hat, wenn es sich um ein Backup handelt.</summary>
		public const string BackupExtension=".bak";

		// Collection zur Speicherung validation-Errors
		private StringCollection m_validationErrors;

		// Event public. Jeder kann sich dran hängen
		private EventHandler onScdRootChanged;

		private SclFileManager(){
			Trace.WriteLineIf(s_traceSwitch.TraceVerbose,"Singleton SclManager wurde erstellt.","SclManager.SclManager");
		}

		/// <summary>
		/// Beim Laden der Scl-Dateien im Dictionary hinterlegte Icd-Files.
		/// Schlüssel ist der Name des IEDS bzw die IP.
		/// </summary>
		private Hashtable m_IcdFiles=new Hashtable();
		private Hashtable m_IcdFilePaths=new Hashtable();

		/// <summary>Im SclManager Singleton verwaltete Scd-Datei</summary>
		private SclFile m_ScdFile=null;
		private string m_ScdPath=string.Empty;
		private Siemens.Fenbelia.IEC61850Logic.ProjectFile.ProjectFileManager m_projectFileManager=
			Siemens.Fenbelia.IEC61850Logic.ProjectFile.ProjectFileManager.Instance;

		/// <summary>Die Struktur des Scd-Files aufgebaut im SCL-Toolkit Framework</summary>
		public ProjectFile.ProjectFileManager ProjectFile
		{
			get{return m_projectFileManager;}
		}
		/// <summary>Die Wurzel des Scd-Files aufgebaut im SCL-Toolkit Framework</summary>
		public SclSCL ScdRoot
		{
			get
			{
				if(null==m_ScdFile||null==m_ScdFile.Children)
					return null;
				// cast is immer erfolgreich
				return m_ScdFile.ChildByInstanceIndex(SclClassIdNet.SCL, 0) as Siemens.Siprotec.SclNET.SclSCL;
			}
		}

		private SclSCLCollection m_icdCollection=null;

		/// <summary>Icd-Root zu allen geladenen SCL-Files</summary>
		public SclSCLCollection IcdRoots
		{
			// Each get builds a new collection from m_IcdFiles and stores it in m_icdCollection,
			// so earlier results are not updated.
			get{return m_icdCollection=new SclSCLCollection(m_IcdFiles);}
		}

		StringBuilder m_errorMessageBuilder=new StringBuilder();
		string m_userRelevantErrorMessage=string.Empty;
		/// <summary>
		/// The parser reports text in pieces, and an empty string marks the end of one message. The
		/// collected text goes only to the trace, while the user sees the fixed XmlError text.
		/// Because LoadScl rejects the result whenever ErrorMessage is not empty, any reported
		/// message turns a read into a failure.
		/// </summary>
		private void SclTexts(string text)
		{
			if(text==string.Empty)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,m_errorMessageBuilder.ToString(),
					"SclFileManager.get_SclTexts");
				m_userRelevantErrorMessage=Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("SCLFileManager.XmlError");
				m_errorMessageBuilder=new StringBuilder();
			}
			else
			{
				m_errorMessageBuilder.Append(text);
			}
		}

		/// <summary>Zuletzt aufgetretener Fehler. Wird in Package(Copy/Import) und GUI angezeigt</summary>
		public string ErrorMessage
		{
			get{return m_userRelevantErrorMessage;}
			set{m_userRelevantErrorMessage=value;}
		}

		private int m_lastDiskScdCRC32=0;

		/// <summary>
		/// gibt den CRC32-Hashwert des zuletzt gespeicherten Scd-Files zurück.
		/// </summary>
		public int LastDiskScdCRC32
		{
			get{return m_lastDiskScdCRC32;}
		}

		/// <summary>
		/// Aktualisiert den <see cref="LastDiskScdCRC32"/> Hashwert mit der aktuellen in <see cref="m_ScdFile"/>
		/// vorliegenden Belegung.
		/// </summary>
		private void UpdateLastDiskCRC32()
		{
			// The CRC32 stays unchanged when no SCD with a root is loaded. The -1 argument is
			// passed to GetCRC32 as it stands.
			if (this.ScdRoot == null)
				return;
			SclFile sclFile = this.ScdRoot.Parent(SclClassIdNet.SCLFILE) as SclFile;
			if (sclFile == null) 
				return;
			m_lastDiskScdCRC32 = sclFile.GetCRC32(-1);
		}

		private bool m_validationErrorOccured=false;

		/// <summary>ein Validation-Error ist aufgetreten</summary>
		public bool ValidationErrorOccured
		{
			get{return m_validationErrorOccured;}
		}
		/// <summary>Collection von Validation-Errors</summary>
		public StringCollection ValidationErrors
		{
			get{return m_validationErrors;}
		}

		/// <summary>
		/// Entfernt den Schreibschutz von einer Datei ohne den Nutzer zu fragen.
		/// </summary>
		/// <param name="path">
		/// Dateipfad.
		/// </param>
		/// <returns>Gibt <c>true</c> zurück, wenn Schreibschutz entfernt oder nicht vorhanden ist.
		/// Gibt <c>false</c> zurück falls Schreibschutz vorhanden ist und nicht entfernt werden kann.
		/// </returns>
		public bool RemoveWriteProtection(string path)
		{
			FileInfo fileInfo=null;
			try
			{
				fileInfo=new FileInfo(path);
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return false;
			}

			// wenn die Datei nicht existiert, keine Aktion notwendig
			if(!fileInfo.Exists)
				return true;
				
			// auf Schreibschutz prüfen, wenn dieser nicht vorhanden ist keine Aktion notwendig
			FileAttributes writeProtection=fileInfo.Attributes & FileAttributes.ReadOnly;
			if(writeProtection != FileAttributes.ReadOnly)
				return true;
			
			try
			{
				// For an enum flag that is known to be set, subtracting ReadOnly clears only that
				// bit.
				fileInfo.Attributes-=FileAttributes.ReadOnly;
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Entfernt den Schreibschutz von einer Datei.
		/// Bei Vorhandensein eines Schreibschutzes wird der Nutzer gefragt ob dieser entfernt werden soll.
		/// Bricht er ab wird der Schreibschutz nicht entfernt und false zurückgegeben.
		/// </summary>
		/// <param name="path">
		/// Dateipfad.
		/// </param>
		/// <returns>Gibt <c>true</c> zurück, wenn Schreibschutz entfernt oder nicht vorhanden ist.
		/// Gibt <c>false</c> zurück falls Schreibschutz vorhanden ist und nicht entfernt wird.
		/// </returns>
		public bool RemoveWriteProtectionWithMessageBox(string path)
		{
			FileInfo fileInfo=null;
			try
			{
				fileInfo=new FileInfo(path);
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return false;
			}

			// wenn die Datei nicht existiert, keine Aktion notwendig
			if(!fileInfo.Exists)
				return true;
				
			// auf Schreibschutz prüfen, wenn dieser nicht vorhanden ist keine Aktion notwendig
			FileAttributes writeProtection=fileInfo.Attributes & FileAttributes.ReadOnly;
			if(writeProtection != FileAttributes.ReadOnly)
			{
				// A successful check clears the user message, unlike RemoveWriteProtection, which
				// leaves it unchanged.
				m_userRelevantErrorMessage=String.Empty;
				return true;
			}
			
			// wenn der Nutzer nicht Remove - Write Protection bestätigt, nicht tun und false zurückgeben
			if(Siemens.Fenbelia.IEC61850Msg.MessageBox.Show
				("FileReadOnly.QuestionOverwrite",MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
				Siemens.Fenbelia.IEC61850Msg.DefaultButton.Button2,
				path)!=DialogResult.Yes)
			{
				m_userRelevantErrorMessage=Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(
					"SclFileManager.DontRemoveWriteProtection",path);
				return false;
			}

			try
			{
				fileInfo.Attributes-=FileAttributes.ReadOnly;
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return false;
			}
			m_userRelevantErrorMessage=String.Empty;
			return true;
		}

		/// <summary>
		/// Speichert die Scd-Datei sortiert unter dem angegebenen Pfad und aktualisiert den CRC32-Hashwert.
		/// </summary>
		/// <returns>true bei Erfolg oder wenn keine Scd-Datei geladen ist, ansonsten false.</returns>
		public bool SaveScdAs(string path)
		{
			if(m_ScdFile!=null)
				return SaveScl(path,m_ScdFile,true,true);
			else 
				return true;
		}

		/// <summary>
		///  Kopiert die Scd-Datei nach -bak.
		/// </summary>
		/// <returns>true wenn das Backup angelegt wurde, ansonsten false.
		/// </returns>
		public bool BackupScd()
		{
			if(!ProjectFile.IsValid)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
					"BackupScd wurde aufgerufen, ehe eine Projekt eingelesen bzw. erstellt wurde.","SCLFileManager.BackupScd");
				return false;
			}
			
			string backupPath=ProjectFile.IEC61850StationInfo.Path;
			// This assumes the station path contains a dot. Without one, LastIndexOf returns -1
			// and Substring throws. Example: "C:\p\station.scd" becomes "C:\p\station.bak". A dot
			// that belongs only to a folder name would cut the path at that folder.
			int indexOfdot=backupPath.LastIndexOf(".");
			backupPath=backupPath.Substring(0,indexOfdot);
			backupPath+=BackupExtension;

			// Schreibschutz einer vorhandenen Backup-Datei entfernen
			RemoveWriteProtection(backupPath);

			try
			{
				// Existierende Dateien überschreiben
				File.Copy(ProjectFile.IEC61850StationInfo.Path,backupPath,true);
			}
			catch(Exception exc)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, 
					"Exception aufgetreten: "+exc.ToString()+exc.Message+exc.StackTrace,
					"SclFileManager.BackupScd");
				HandleIOException(exc,backupPath);
				return false;
			}

			Trace.WriteLineIf(s_traceSwitch.TraceVerbose, 
				"Von der Datei: "+ProjectFile.IEC61850StationInfo.Path+" wurde ein Backup angelegt: "+backupPath,
				"SCLFileManager.BackupScd");
			return true;
		}

		/// <summary>
		/// Löscht die SCD-Datei der Station und legt sie neu an.
		/// </summary>
		/// <remarks>
		/// Vorher wird ein Backup der Datei angelegt.
		/// Wenn das Backup oder das Löschen fehlschlägt, wird false zurückgegeben.
		/// </remarks>
		/// <returns>Ob die Datei neu angelegt wurde.</returns>
		public bool OverwriteScd()
		{
			// The station file is deleted only after a backup exists. A failed delete returns
			// false, and the original file then remains in place.
			if(!BackupScd())
				return false;

			RemoveWriteProtection(ProjectFile.IEC61850StationInfo.Path);

			try
			{
				File.Delete(ProjectFile.IEC61850StationInfo.Path);
			}
			catch(Exception exc)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, 
					"Exception aufgetreten: "+exc.ToString()+exc.Message+exc.StackTrace,
					"SclFileManager.BackupScd");
				return false;
			}

			Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
				"Die SCD-Datei: "+ProjectFile.IEC61850StationInfo.Path+"wurde gelöscht.",
				"SclFileManager.OverwriteScd");
			return CreateScdFile();
		}

		/// <summary>
		/// Lädt eine Scd-Datei
		/// </summary>
		/// <param name="path">Der Pfad zur Scd-Datei</param>
		/// <param name="isImport">Gibt an ob es sich um einen Import einer Konfigurationsdatei handelt</param>
		public bool LoadScd(string path, bool isImport)
		{
			SclFile newScd = LoadScl(path, true, isImport);
			if (newScd == null) {
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Das Laden der SCD-Datei: " + path + " fehlgeschlagen.", 
					"SclManager.LoadScd");
				return false;
			}
			m_ScdFile = newScd;
			m_ScdPath = path;
			Trace.WriteLineIf(s_traceSwitch.TraceError, "Das Laden der SCD-Datei: " + path + " erfolgreich.", 
				"SclManager.LoadScd");
			// The CRC32 reference is taken from the file state right after loading. This includes
			// a load done through LoadDataState.
			UpdateLastDiskCRC32();
			return true;
		}

		/// <summary>
		/// Lädt eine Icd-Datei und ordnet sie einem Key zu
		/// </summary>
		/// <param name="path">Der Pfad zur Icd-Datei</param>
		/// <param name="key">Key, unter dem die Icd-Datei gespeichert wird</param>
		public bool LoadIcd(string path, string key)
		{
			SclFile newIcd = LoadScl(path,false,false);
			// wenn die Datei nicht geladen werden konnte
			if(newIcd == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
					"Die Datei "+path+" konnte nicht geladen werden.","SclManager.LoadIcd");
				return false;
			}

			// Wenn die Datei bereits geladen wurde, dann erst entladen (standard Hashtable- Exception, wenn der Key bereits existiert).
			if(m_IcdFiles.Contains(key))
				m_IcdFiles.Remove(key);
			// The file is stored before the root check. If the root is missing, it stays in
			// m_IcdFiles even though the method returns false.
			m_IcdFiles.Add(key,newIcd);

			// Wurzel des Icd-Documents
			// cast is immer erfolgreich
			SclSCL icdRootElement=newIcd.ChildByNameId(SclNameIdNet.SCL) as Siemens.Siprotec.SclNET.SclSCL;
			if(icdRootElement == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,"Die Datei "+path+" enthält kein SCL-Element (Wurzelelement)",
					"SclManager.LoadIcd");
				return false;
			}
			return true;
		}

		/// <summary>Entlädt die Scd-Datei</summary>
		public bool UnloadScd()
		{
			if(m_ScdFile != null)
			{
				m_ScdFile.Dispose();
				m_ScdFile = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Nicht länger benötigte Scl-Datei entladen
		/// </summary>
		/// <param name="key">Schlüssel der Icd-Datei</param>
		public bool UnloadIcd(string key)
		{
			SclContainer sclContainer=m_IcdFiles[key] as SclContainer;
			SclContainer sclFile=sclContainer;
			if (sclContainer != null) 
			{
				// Walks up the parents until it reaches the SclFile that owns the container. Only
				// that SclFile is disposed.
				while (sclFile != null && sclFile.GetType() != typeof(SclFile)) {
					sclFile = sclFile.Parent;
				}
				if (sclFile != null) 
					((SclFile) sclFile).Dispose();
			}
			try
			{
				// Hashtable.Remove does not throw for a key that is missing. Unloading an unknown
				// key therefore still returns true.
				m_IcdFiles.Remove(key);
			}
			catch(Exception exc)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
					"Exception aufgetreten:"+exc.ToString()+exc.Message+exc.StackTrace,"SclManager.UnloadScl");
				return false;
			}
			Trace.WriteLineIf(s_traceSwitch.TraceVerbose,"Icd-Datei von IED: "+key+" entfernt.","SclManager.UnloadIcd");
			return true;
		}

		/// <summary>
		/// Legt eine neue SCD-Datei an.
		/// </summary>
		/// <returns>
		/// Inklusive des Default-Wurzelelementes SCL mit Processing-Instruction und SCL-Namespace
		/// wird die Datei gespeichert; gibt zurück ob das Speichern erfolgreich war.
		/// </returns>
		public bool CreateScdFile()
		{
			if(!ProjectFile.IsValid)
				return false;
			m_ScdFile=new SclFile();
			Siemens.Fenbelia.IEC61850Logic.SclToolkit.BasicTools.AddProcessingInstruction(m_ScdFile);
			// The SCL root must be the first child with class SCL, because ScdRoot reads instance
			// index 0.
			SclSCL sclRootNode=(SclSCL)m_ScdFile.CreateSclContainer(SclClassIdNet.SCL,-1);
			if (sclRootNode == null) 
				return false;
			Siemens.Fenbelia.IEC61850Logic.SclToolkit.NamespaceHelper.AddSCLNamespaceDefinition(sclRootNode);
			// The new file is saved sorted, and its CRC32 becomes the new reference value.
			return SaveScdAs(ProjectFile.IEC61850StationInfo.Path);
		}

		/// <summary>
		/// Startet Scd-Initialisierung durch das StartupStrategy-Pattern
		/// </summary>
		/// <returns>bool ob der Start erfolgreich war</returns>
		public bool Startup(StartupStrategy startupStrategy)
		{
			if (startupStrategy != null) 
				return startupStrategy.Execute();
			return false;
		}

		/// <summary>Schließt Scd-File und entlädt alle Icd-Dateien</summary>
		/// <returns>bool ob das Schließen erfolgreich war</returns>
		public bool Close()
		{
			// m_ScdFile is set to null without Dispose, unlike in UnloadScd. Subscribers therefore
			// see ScdRoot as null when the event fires.
			m_ScdFile=null;
			RaiseScdRootChanged();
			// safe all keys, because UnloadIcd will change the collection counter ;)
			// lösche die Files und die Ied-Container
			StringCollection keys=new StringCollection();
			// The keys are copied first because UnloadIcd removes entries, and changing a
			// Hashtable while enumerating its Keys throws.
			foreach(string key in m_IcdFiles.Keys)
				keys.Add(key);
			foreach(string key in keys)
				UnloadIcd(key);
			Siemens.Fenbelia.IEC61850Logic.ProjectFile.ProjectFileManager.Instance.Reset();
			// This takes the field again from the Instance property after the reset, in case Reset
			// gives a new instance.
			m_projectFileManager=Siemens.Fenbelia.IEC61850Logic.ProjectFile.ProjectFileManager.Instance;
			return true;
		}

		/// <summary>
		/// Speichert einen zuvor geparsten SCL-File
		/// </summary>
		/// <param name="path">
		/// Der Dateipfad als im FileSystem anzugebender Pfad.
		/// </param>
		/// <param name="sclFile">Geparster SCL-File der gespeichert werden soll.
		/// Der SCL-File wird nur auf die Platte geschrieben.
		/// </param>
		/// <param name="sort">
		/// Gibt an ob der SCL-File (den Scl-Standard) konform sortiert auf die Platte gespeichert werden soll.
		/// </param>
		/// <returns>true bei Erfolg, ansonsten false.</returns>
		public bool SaveAnyScl(string path, SclFile sclFile, bool sort) {
			return SaveScl(path,sclFile,sort,false);
		}
		
		private bool SaveScl(string path, SclFile sclFile, bool sort, bool updateCRC32) {
			// An empty path or a missing SclFile gives false without touching the file or the
			// error message.
			if(sclFile == null || path == string.Empty)
			{
				return false;
			}
			FileInfo fileInfo=null;
			FileStream fileStream=null;
			try
			{
				// maybe another process has locked the file
				// this code will raise an exception then
				fileInfo=new FileInfo(path);
				// FileMode.Create opens the file exclusively and empties it at once (or creates it), so
				// a file locked by another process fails here before any writing.
				fileStream=fileInfo.Open(FileMode.Create,FileAccess.ReadWrite,FileShare.None);
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return false;
			}
			finally{
				// geöffnete Datei wieder schließen
				if(fileInfo != null && fileStream!=null) fileStream.Close();
				// The handler is cleared even on success, because the write below installs its own
				// handler.
				Scl.TextEventHandler=null;
			}

			try
			{
				Scl.TextEventHandler=new TextEventHandler(SclTexts);
				sclFile.FileFormat=Siemens.Siprotec.XmlParserNET.FileFormatNet.XML10;
				if (sort) 
					sclFile.Sort(true);
				// If sorting or writing throws, the file has already been truncated above and may
				// stay empty. The CRC32 is then left at its old value.
				sclFile.Write(path, true);
			}
			catch(Exception exc)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
					"Das Speichern des SCL-Files: "+sclFile.ClassId
					+" unter: "+path+" ist aus unbekanntem Grund fehlgeschlagen",
					"ProjectFileManager.SaveScl");
				return false;
			}

			Trace.WriteLineIf(s_traceSwitch.TraceVerbose,
				"Die Scl-Datei: "+path+" wurde gespeichert.","SCLFileManager.SaveScl");

			if (updateCRC32) 
				UpdateLastDiskCRC32();
			return true;
		}

		private void HandleIOException(Exception exc, string path)
		{
			// Default-Message für jeden Fall
			string origLocation=string.Empty;

			// The switch compares exact type names, so a subclass such as EndOfStreamException
			// falls to the default case. Any type not listed there is thrown again, not turned
			// into a message.
			switch(exc.GetType().ToString())
			{
				case "System.Security.SecurityException":
					origLocation="Sicherheitsfehler! Mögliche Ursache: Feherhafte einstellungen der Security Attribute der Application Domain\n";
					m_userRelevantErrorMessage = 
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.SecurityException",path);
					break;
				case "System.ArgumentException":
					origLocation="Programmfehler! Pfad zur Projektdatei enthielt ungültige Zeichen, bestand nur aus Whitespaces oder war ein leerer string\n";
					m_userRelevantErrorMessage = 
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.PathArgument",path);
					break;
				case "System.UnauthorizedAccessException":
					origLocation="Zugriff auf die Projektdatei wurde verweigert";
					m_userRelevantErrorMessage=
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.AccessDenied",path);
					break;
				case "System.IO.PathTooLongException":
					origLocation="Programmfehler! Pfad nach Expandierung oder Dateiname was länger als 256 Zeichen";
					m_userRelevantErrorMessage =
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.PathTooLong",path);
					break;
				case "System.NotSupportedException":
					origLocation="Pfadname enhielt ':' (z.B.) Netzwerkpfad";
					m_userRelevantErrorMessage =
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.NotSupported",path);
					break;
				case "System.IO.FileNotFoundException":
					m_userRelevantErrorMessage =
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.FileNotFound",path);
					break;
				case "System.IO.DirectoryNotFoundException":
					m_userRelevantErrorMessage =
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.FileNotFound",path);
					break;
				case "System.IO.IOException":
					m_userRelevantErrorMessage =
						Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("IO.NotSpecified",path);
					break;
				default:
					// Rethrowing with throw(exc) resets the stack trace of the exception.
					throw(exc);
			}

			Trace.WriteLineIf(s_traceSwitch.TraceError, origLocation+
				"Exception aufgetreten: "+exc.ToString()+exc.Message+exc.StackTrace,
				"ProjectFileManager.HandleException");
		}

		/// <summary>
		/// Lädt eine Scl-Datei
		/// </summary>
		/// <param name="path">Pfad zur Scl-Datei</param>
		/// <param name="isScd">
		/// true wenn es sich um eine Scd-Datei handelt, ansonsten false
		/// </param>
		/// <param name="isImport">
		/// true wenn eine Konfiguration importiert wird, ansonsten false
		/// </param>
		/// <returns>null bei Fehler, geparster Scl-File bei Erfolg</returns>
		public SclFile LoadScl(string path, bool isScd, bool isImport)
		{
			// existiert die Datei überhaupt
			m_validationErrorOccured=false;
			m_userRelevantErrorMessage=String.Empty;
			FileInfo fileInfo=null;
			FileStream fileStream=null;
			try
			{
				fileInfo=new FileInfo(path);
				// FileShare.None means that a file opened elsewhere is reported as an IO error.
				// The stream is only a probe and is closed again in the finally block before
				// parsing starts.
				fileStream=fileInfo.Open(FileMode.Open,FileAccess.Read,FileShare.None);
			}
			catch(Exception exc)
			{
				HandleIOException(exc,path);
				return null;
			}
			finally{
				if(fileInfo != null && fileStream!=null)
					fileStream.Close();
			}
			
			// After a successful Open the file exists, so this check only matters if the file
			// disappears between the probe and this point.
			if(fileInfo != null && !fileInfo.Exists)
			{
				m_userRelevantErrorMessage=Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(
					"IO.FileDoesNotExist",path);
				return null;
			}

			// first validate
			// eigentlich kann man diese Bedingung auch vereinfachen aber der Übersichtlichkeit halber
			// ist es besser so 

			// 1. Die validationswahl für scd-Import und
			// die validation ist eingeschaltet
			bool validationNecessary=false;
			// Validation runs in two cases. The first is a SCD import when ValidationScdImport is
			// set. The second is any load that is not an import (SCD or ICD) when
			// ValidationDuringConf is set. An ICD loaded as an import is never validated.
			validationNecessary|=(isScd && isImport &&
				Siemens.Fenbelia.IEC61850Logic.ConfPresets.ConfPresetManager.Instance.Preset.ValidationPreset.ValidationScdImport);
			// 2. oder bei Konfiguration die validation ist eingeschaltet
			validationNecessary|=(!isImport &&
				Siemens.Fenbelia.IEC61850Logic.ConfPresets.ConfPresetManager.Instance.Preset.ValidationPreset.ValidationDuringConf);
			
			if(validationNecessary)
			{
				Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.StopAfterFirstError=true;
				bool isValid=false;
				if(isScd)
					isValid=Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.IsValidScd(path);
				else
					isValid=Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.IsValidIcd(path);
				// wenn scl-file nicht gültig.
				if(isValid==false)
				{
					// wenn ein validation-Error aufgetreten ist. (ProjectModal muss wissen ob es sich um einen val-error handelt)
					if(Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.ValidationErrorOcuured)
					{
						m_validationErrorOccured=true;
						m_validationErrors=Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.ValidationErrs;
					}
					// The validator messages are appended to ErrorMessage, which this load cleared.
					foreach(string multiMessages in Siemens.Fenbelia.IEC61850Logic.Helpers.SclValidator.LastErrorMessages)
						ErrorMessage+=multiMessages;
					return null;
				}
			}

			SclFile loadScd=new SclFile();
			// The handler must be removed in finally, because Scl.TextEventHandler is a static
			// hook. A handler left behind would keep sending later parser texts into this
			// instance.
			try
			{
				Scl.TextEventHandler=new TextEventHandler(SclTexts);

				loadScd.FileFormat=Siemens.Siprotec.XmlParserNET.FileFormatNet.XML10;
				loadScd.Read(path);
				loadScd.SclName=path;
			}
			catch(Exception exc)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
				    "Das Laden des Scl-Files: "+path+" ist aus unbekanntem Grund fehlgeschlagen, Exception: "+exc.ToString()+exc.Message+exc.StackTrace,
					"ProjectFileManager.LoadScd");

				ErrorMessage=Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(
					"SclFileManager.UnknownParseError");
				return null;
			}
			finally
			{
				Scl.TextEventHandler=null;
			}

			// Die Fehlermeldung wird im Scl-Text-Ereignishandler gesetzt
			// siehe weiter oben.
			if(ErrorMessage != string.Empty)
				return null;

			Trace.WriteLineIf(s_traceSwitch.TraceInfo,
				"Das Laden des Scl-Files: "+path+" war erfolgreich","ProjectFileManager.LoadScd");
			return loadScd;
		}

		/// <summary>
		/// Gibt das zugehörige Icd-File zurück
		/// </summary>
		/// <param name="IedName">Name des Ieds, zu dem die Icd-Datei gehört</param>
		private SclFile GetIcdFile(string IedName)
		{
			if (IedName==null || IedName.Length==0 || m_IcdFiles == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, 
					"Programmfehler! Parameter Ungültig/Voraussetzungen nicht erfüllt.","SclManager.GetIcdFile");
				return null;
			}

			if (!(m_IcdFiles.ContainsKey(IedName)))
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, 
					"Ungültiger Schlüssel Icd für das Ied: "+IedName+
					" ist nicht geladen","SclManager.GetIcdFile");
				return null;
			}

			return (SclFile) m_IcdFiles[IedName];
		}

		/// <summary>
		/// IDataState-Implementierung zur Persistents des Projektes
		/// </summary>
		/// <param name="path">Dateipfad</param>
		/// <returns>Erfolg</returns>
		public bool SaveDataState(string path)
		{
			if(m_ScdFile!=null)
			{
				// den letzten Crc-Wert sichern und nach dem Speichern
				// des Scl-Files wiederherstellen.
				int lastDiskScdCRC32=m_lastDiskScdCRC32;
				// true -> crc32-Berechnen
				bool savingSucceeded= SaveScl(path,m_ScdFile,false,true);
				m_lastDiskScdCRC32=lastDiskScdCRC32;
				return savingSucceeded;
			}

			return true;

		}

		/// <summary>
		/// IDataState-Implementierung zur Persistents des Projektes
		/// </summary>
		/// <param name="path">Dateipfad</param>
		/// <returns>Erfolg</returns>
		public bool LoadDataState(string path)
		{
			if(LoadScd(path, false))
			{
				RaiseScdRootChanged();
				return true;
			}
			else
				return false;
		}

		// Event ScdRootChanged
		// dieses Event wird ausgelöst wenn der SCD- bzw. ICD-Root-Element
		// neu erstellt wird (neu wird nicht im klassischen C#-Sinne genutzt)
		/// <summary>
		/// Event zur Signalisierung das sich der Root-Node des SCD-Scl's
		/// geändert, bzw. im Falle des Scl-Imports erstellt wurde.
		/// </summary>
		public event EventHandler ScdRootChanged
		{
			// Synchronized locks the instance while a handler is added or removed.
			// RaiseScdRootChanged reads the delegate without that lock.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				onScdRootChanged += value;
			}


			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				onScdRootChanged -= value;
			}
		}

		/// <summary>
		/// Löst Event aus das sich der Root-Node des SCD-Scl's
		/// geändert, bzw. im Falle des Scl-Imports erstellt wurde.
		/// </summary>
		public void RaiseScdRootChanged()
		{
			// Nothing is raised while SupressScdRootChanged is true. Callers that set it must
			// reset it and raise the event themselves.
			if(onScdRootChanged!=null&&!m_supressScdRootChanged)
				onScdRootChanged(this, new EventArgs());
		}

		private bool m_supressScdRootChanged=false;
		/// <summary>
		/// Unterdrücken des Signalisierens des <see cref="ScdRootChanged"/> Events.
		/// Wird in <see cref="IEC61850Logic.ScdBuilder.Instance.BeginUpdate"/>
		/// und <see cref="IEC61850Logic.ScdBuilder.Instance.EndUpdate"/> benötigt.
		/// </summary>
		public bool SupressScdRootChanged 
		{
			get{return m_supressScdRootChanged;} 
			set{m_supressScdRootChanged=value;}
		}
	}
}
