/*
 * Keeps per-user and per-project session memory for the program's views by writing stacks of
 * SessionMemento objects to files and reading them back. Saving clears both stacks and raises the
 * project request event, then the user request event. Handlers can push mementos through the
 * Enqueue methods only while those events run. Each stack is then written with BinaryFormatter
 * into a SessionMemory folder: the user file is named after Environment.UserName and the project
 * file is Project.kpm. Loading reads a file through a binder that admits a fixed set of types,
 * raises one restore event per memento and empties the stack. The shared Instance owns both
 * stacks, the collecting flag and the two resolved folders.
 */
using System.Collections;
using System.Windows.Forms;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.Helpers;


namespace Siemens.Fenbelia.IEC61850Conf.SessionMemory
{
    /// <summary>
    /// Reached only through the static Instance, since the constructor is private; all subscribers
    /// and Enqueue callers share its stacks and flag.
    /// </summary>
    public class SessionManager
    {
        
        #region Public
        /// <summary>
        /// Signature of the request events; handlers answer by calling EnqueueUserSessionMemento or
        /// EnqueueProjectSessionMemento while IsCollectingMementos is true.
        /// </summary>
        public delegate void RequestSessionDataEventHandler (object sender, EventArgs e);
        /// <summary>
        /// Signature of the restore events; each call carries exactly one memento wrapped in
        /// RestoreSessionDataEventArgs.
        /// </summary>
        public delegate void RestoreSessionDataEventHandler (object sender, RestoreSessionDataEventArgs e); 
        

        /// <summary>
        /// damit erbfeinde ihre sitzungsgedächtnisobjekte an den session manager übergeben können
        /// </summary>
		public bool IsCollectingMementos
		{
            // True only between the two Raise calls inside SaveSessionMemory; both Enqueue methods
            // return false otherwise, so mementos are accepted only from within a request handler.
            get{return m_isCollectingMementos;}
		}

        /// <summary>
        /// damit erbfeinde ihr sitzungsdatenobjekt wieder zurückbekommen
        /// </summary>
		public event RestoreSessionDataEventHandler RestoreUserSessionData;
		/// <summary>
		/// Raised once per stored memento after a successful load, with no filtering by Id, so each
		/// handler receives every memento of that file.
		/// </summary>
		public event RestoreSessionDataEventHandler RestoreProjectSessionData;

        /// <summary>
        /// Explicit accessors keep subscribers in the private delegate field that the Raise methods
        /// invoke directly.
        /// </summary>
        public event RequestSessionDataEventHandler RequestUserSessionData
        {
            add
            {RequestUserSessionDataHandler += value;}
            remove
            {RequestUserSessionDataHandler -= value;}
        }
        public event RequestSessionDataEventHandler RequestProjectSessionData
        {
            add
                {RequestProjectSessionDataHandler += value;}
            remove
                {RequestProjectSessionDataHandler -= value;}
        }
        
            
        #endregion

        #region Private
        #region Constants
        /// <summary>
        /// Folder created below the resolved user or project directory; it also serves as the
        /// GetDirectories search pattern, where without wildcards it matches only a folder of this
        /// name.
        /// </summary>
        private const string SessionMemorySubdirectoryName = "SessionMemory";
        private const string ProjectSessionMemoryName      = "Project";
        /// <summary>
        /// Shared by both files, e.g. a user name X gives X.kpm and the project file is
        /// Project.kpm.
        /// </summary>
        private const string SessionMemoryExtension        = ".kpm";
        #endregion
        #region TraceSwitch
        private static TraceSwitch s_traceSwitch = 
                new TraceSwitch("FENBELIA_IEC61850Conf_SessionManager", 
                        "Trace Ausgaben bezüglich des Sitzungsgedächtnisses");
        #endregion
        private RequestSessionDataEventHandler RequestUserSessionDataHandler;
        private RequestSessionDataEventHandler RequestProjectSessionDataHandler;
        /// <summary>
        /// Filled by the Enqueue methods during a save, replaced by the deserialized stack during a
        /// load, and emptied by the publish methods after restoring.
        /// </summary>
        private Stack m_userSessionMementos = new Stack(); 
        private Stack m_projectSessionMementos = new Stack(); 

        #region Booleans

		private bool m_isCollectingMementos = false;

        #endregion 
        #region Paths
        /// <summary>
        /// Full paths of the SessionMemory folders, set by InitializeSessionMemoryPaths; a later
        /// failed initialization leaves the last value in place.
        /// </summary>
        private string m_projDir = null;
        private string m_usrDir = null;
        #endregion
        #endregion
        #region Singleton
        /// <summary>
        /// Created when the type is initialized; the private constructor prevents any further
        /// instance.
        /// </summary>
        public static readonly SessionManager Instance =
           new SessionManager();
        private SessionManager()
        {
            Trace.AutoFlush = true;
        }	
        #endregion
        #region Methods
        #region Public
		/// <summary>
		/// used to load Session Memory form Disk
		/// </summary>
		public void LoadUserAndProjectSessionMemory()
        {
            // User memory first, then project memory; each call resolves the folders on its own,
            // so a failed read of one file does not stop the other.
            LoadUserSessionMemory();
            LoadProjectSessionMemory();
        }
        public void LoadProjectSessionMemory()
        {
            // The parameterless overload checks both the user and the project folder, so project
            // memory is loaded only when both resolve.
            if (this.InitializeSessionMemoryPaths())
            {
                bool bDeserialized = false;
                // Through ref, the field is replaced by the stack read from Project.kpm; on
                // failure it is left cleared.
                bDeserialized = DeserializeMementoStack(ref m_projectSessionMementos, m_projDir + "\\" + 
                    ProjectSessionMemoryName + SessionMemoryExtension);
                if (!bDeserialized)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Deserialisierung von:" 
                        + m_projDir + "\\" +
                        ProjectSessionMemoryName + SessionMemoryExtension + " fehlgeschlagen oder Erststart.",
                        "SessionManager.LoadSessionMemory");
                    // Returning here publishes nothing, so restore events follow only a successful
                    // read; a missing file on first start also ends here.
                    return;
                }
                else 
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Projektabhängiges Sitzungsgedächtnis"
                        + " erfolgreich eingelesen.", "SessionManager.LoadSessionMemory");
                }
                // Raises RestoreProjectSessionData for each memento, then clears the stack.
                PublishProjSessionMemory(m_projectSessionMementos);
            }
            else
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Zugriff auf das Verzeichnis des Sitzungsgedächtnisses nicht möglich",
                    "SessionManager.LoadSessionMemory");
            }
        }
		public void LoadUserSessionMemory()
        {
            if (this.InitializeSessionMemoryPaths())
            {
                bool bDeserialized = false;
                // Using the current user name as the file name gives each account its own file in
                // the same folder.
                bDeserialized = DeserializeMementoStack(ref m_userSessionMementos, m_usrDir + "\\" + 
                     System.Environment.UserName + SessionMemoryExtension );
                if (!bDeserialized )
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError,
                        "Deserialisierung von:" + m_usrDir + "\\" +
                        System.Environment.UserName + SessionMemoryExtension + " fehlgeschlagen oder Erststart.",
                        "SessionManager.LoadSessionMemory" );
                    return;
                }
                else 
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Benutzerabhängiges Sitzungsgedächtnis für:"
                        + System.Environment.UserName + " erfolgreich eingelesen.",
                        "SessionManager.LoadSessionMemory");
                }
                PublishUsrSessionMemory(m_userSessionMementos);
            }
            else
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Zugriff auf das Verzeichnis des Sitzungsgedächtnisses nicht möglich",
                    "SessionManager.LoadSessionMemory");
            }
        }

        /// <summary>
        /// used to save session memory to disk
        /// </summary>
        public void SaveSessionMemory()
        {
            Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Fordere Sitzungsgedächtnis-Objekte von den Controls an...",
                "SessionManager.SaveSessionMemory");
            // Both stacks are emptied first, so only mementos handed over during this save are
            // written.
            m_userSessionMementos.Clear();
            m_projectSessionMementos.Clear();
            // Handlers run synchronously inside the Raise calls, so the flag is reset only after
            // every subscriber has answered.
            m_isCollectingMementos = true;
            RaiseRequestProjectSessionData();
            RaiseRequestUserSessionData();
            m_isCollectingMementos = false;
            
            // Unless both folders resolve, nothing is written and the collected mementos remain in
            // the stacks until the next save or load clears them.
            if (this.InitializeSessionMemoryPaths())
            {
                // true selects m_usrDir as the target folder.
                if (this.SerializeMementoStack(m_userSessionMementos, 
                    System.Environment.UserName, true))
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceVerbose, 
                        "Benutzerabhängiges Sitzungsgedächtnis für "
                        + System.Environment.UserName + " wurde erfolgreich gesichert.",
                        "SessionManager.SaveSessionMemory");
                }
                else 
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, 
                        "Sichern des benutzerabhängigen Sitzungsgedächtnisses für " +
                        System.Environment.UserName + " ist gescheitert.",
                        "SessionManager.SaveSessionMemory");
                }
                // false selects m_projDir; FileMode.Create in SerializeMementoStack replaces any
                // earlier Project.kpm.
                if (this.SerializeMementoStack(m_projectSessionMementos, ProjectSessionMemoryName, 
                    false))
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceVerbose, 
                        "Projektabhängiges Sitzungsgedächtnis wurde erfolgreich gesichert.",
                        "SessionManager.SaveSessionMemory");
                }
                else 
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, 
                        "Sichern des projektabhängigen Sitzungsgedächtnisses ist gescheitert.",
                        "SessionManager.SaveSessionMemory");
                }
            }
            else
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                    "Initialisieren des Verzeichnisses für das Sitzungsgedächtnis ist gescheitert.",
                    "SessionManager.SaveSessionMemory");
            }
            
        }
        #endregion

        #region Gegenstücke zu Requests
        /// <summary>
        /// pushes user session data onto stack
        /// </summary>
        public bool EnqueueUserSessionMemento(SessionMemento mem)
        {
			// Checks run in order: null, an unset Id, then a call outside the collecting window;
			// each logs and returns false without touching the stack.
			if (mem==null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Der Methode wurde"
					+ " eine Nullreferenz übergeben. Sie gibt false zurück",
					"SessionManager.EnqueueUserSessionMemento");
				return false;
			}
			else if (mem.Id == SessionMemoryId.NotSpecified)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Der Methode wurde ein SessionMemento mit ungültiger Id übergeben. "
					+ "Sie gibt false zurück",
					"SessionManager.EnqueueUserSessionMemento");
				return false;
			}
			else if (!this.IsCollectingMementos)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError,
					"Die Methode wurde nicht nach einem der Request Events aufgerufen. "
					+ "Sie gibt false zurück",
					"SessionManager.EnqueueUserSessionMemento");
				return false;
			}

            // Duplicates are not checked: a handler that answers twice stores its memento twice,
            // and it is restored twice on the next load.
            m_userSessionMementos.Push(mem);
            Trace.WriteLineIf(s_traceSwitch.TraceVerbose, 
                "Dem Session Manager wurde "
				+ mem.ToString() + " zur Serialisierung im Benutzer-Sitzungsgedächtnis übergeben. Id: " 
				+ mem.Id.ToString(),
                "SessionManager.EnqueueUserSessionMemento" );
            return true;
        }
        /// <summary>
        /// pushes project session Data onto stack
        /// </summary>
        public bool EnqueueProjectSessionMemento(SessionMemento mem)
        {
			if (mem==null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Der Methode wurde"
					+ " eine Nullreferenz übergeben. Sie gibt false zurück",
					"SessionManager.EnqueueProjectSessionMemento");
				return false;
			}
			else if (mem.Id == SessionMemoryId.NotSpecified)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Der Methode wurde ein SessionMemento mit ungültiger Id übergeben. "
					+ "Sie gibt false zurück",
					"SessionManager.EnqueueProjectSessionMemento");
				return false;
			}
            else if (!this.IsCollectingMementos)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError,
                    "Die Methode wurde nicht nach einem der Request Events aufgerufen. "
                    + "Sie gibt false zurück",
                    "SessionManager.EnqueueProjectSessionMemento");
                return false;
            }

            // Same three checks as the user variant, but accepted mementos go to the project
            // stack.
            m_projectSessionMementos.Push(mem);
            Trace.WriteLineIf(s_traceSwitch.TraceVerbose, 
                "Dem Session Manager wurde "
                + mem.ToString() + " zur Serialisierung im Projekt-Sitzungsgedächtnis übergeben. Id: " + mem.Id.ToString(),
                "SessionManager.EnqueueProjectSessionMemento");
            return true;
        }
        #endregion
        #region EventCallers
        private void RaiseRequestUserSessionData()
        {
			// With no subscriber nothing is raised, and the user stack stays empty for this save.
			if(RequestUserSessionDataHandler != null)
			{
				// The arguments carry no data; everything comes back through the Enqueue methods.
				RequestUserSessionDataHandler(this,new EventArgs());
			}
        }

        private void RaiseRequestProjectSessionData()
        {
			if(RequestProjectSessionDataHandler != null)
			{
				RequestProjectSessionDataHandler(this,new EventArgs());
			}
        }

        private void RaiseRestoreUserSessionData(SessionMemento mem)
        {
            if (RestoreUserSessionData!=null)
            {
                RestoreUserSessionData(this, new RestoreSessionDataEventArgs(mem));
            }
        }
        private void RaiseRestoreProjectSessionData(SessionMemento mem)
        {
            if (RestoreProjectSessionData!=null)
            {
                RestoreProjectSessionData(this, new RestoreSessionDataEventArgs(mem));
            }
        }
        #endregion
        #region Private
        #region Sitzungsgedächtnis Veröffentlichung
        
        /// <summary>
        /// Publish Session Memory via a RestoreProjectSessionData-Event Call
        /// </summary>
        /// <param name="stk"></param>
        private void PublishProjSessionMemory(Stack stk)
        {
            // A null stack only logs and returns, so no restore event is raised.
            if (stk==null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, 
                    "Übergebener Stack war eine Nullreferenz. Fehler in aufrufender Methode",
                    "SessionManager.PublishSessionMemory");
                return;
            }
            // Stack enumeration starts at the top, so the memento pushed last during saving is
            // restored first; foreach casts each entry to SessionMemento.
            foreach (SessionMemento mem in stk)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Memento mit Id: "
                    + mem.Id.ToString(), "SessionManager.PublishSessionMemory");
                RaiseRestoreProjectSessionData(mem);
            }
            // After clearing, the mementos stay reachable only through whatever the handlers kept.
            stk.Clear();
        }
        /// <summary>
        /// Publish Session Memory via a RestoreUserSessionData-Event Call
        /// </summary>
        /// <param name="stk"></param>
        private void PublishUsrSessionMemory(Stack stk)
        {
            if (stk == null)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, 
                    "Übergebener Stack war eine Nullreferenz. Fehler in aufrufender Methode",
                    "SessionManager.PublishSessionMemory");
                return;
            }
            // Same order and cast as the project variant, but each memento raises
            // RestoreUserSessionData.
            foreach (SessionMemento mem in stk)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Memento mit Id: "
                    + mem.Id.ToString(), "SessionManager.PublishSessionMemory");
                RaiseRestoreUserSessionData(mem);
            }
            stk.Clear();
        }


        #endregion
        #region Deserialization and Serialization
        /// <summary>
        /// Lets a session file hold only the types that the views store in it; any other type
        /// ends the loading before it is created.
        /// </summary>
        private class SessionMementoBinder : SerializationBinder
        {
            private static readonly Type[] s_allowedTypes = { typeof(Stack), typeof(Hashtable), typeof(ArrayList),
                typeof(MemoryStream), typeof(System.Drawing.Point), typeof(System.Drawing.Size), typeof(FormWindowState),
                typeof(DialogResult), typeof(SessionMemento), typeof(MessageVisibility) };

            /// <summary>
            /// BinaryFormatter calls this for each type named in the stream before creating an
            /// object of it; returning a Type admits it, and throwing aborts the whole Deserialize
            /// call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Reduces a display name such as "Name, Version=..., Culture=...,
                // PublicKeyToken=..." to its simple name, so the version stored in the file does
                // not affect matching.
                string assembly = new System.Reflection.AssemblyName(assemblyName).Name;
                foreach (Type type in s_allowedTypes)
                    if (type.FullName == typeName && type.Assembly.GetName().Name == assembly)
                        return type;
                // The views' memory keys are enums of this program.
                Type key = assembly == typeof(SessionMemento).Assembly.GetName().Name ? typeof(SessionMemento).Assembly.GetType(typeName) : null;
                // Any enum of SessionMemento's own assembly is accepted by name, without listing
                // each key enum; GetType returns null for unknown names, which falls through to
                // the throw.
                if (key != null && key.IsEnum)
                    return key;
                // The exception leaves Deserialize and is caught in DeserializeMementoStack, which
                // then returns false.
                throw new SerializationException("Type not allowed in a session file: " + typeName);
            }
        }

        private bool DeserializeMementoStack(ref Stack stk, string path )
        {
            // The caller's current stack is emptied first, so a failed read leaves it empty rather
            // than holding old mementos.
            stk.Clear();
            bool bRetVal = true;

            IFormatter dessa = new BinaryFormatter();
            // Every type named in the file passes through this binder, so any type outside its
            // list ends the read.
            dessa.Binder = new SessionMementoBinder();
            Stream stream = null;

            try
            {
                // FileShare.Read lets other readers open the file at the same time; a missing file
                // throws here, which is the first-start case.
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception ex)
            {
                bRetVal = false;
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten: " + 
                    ex.ToString() + ex.Message + ex.StackTrace, "SessionManager.LoadMementoStack" );
            }
            if (bRetVal)
            {
                try
                {
                    // Through ref, this assignment replaces the caller's field with a new Stack; a
                    // root object of another type throws InvalidCastException, which is caught
                    // below like any other failure.
                    stk =   (Stack)dessa.Deserialize(stream);           
                }
                catch (Exception ex2)
                {
                    bRetVal = false;
                    Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten: " + ex2.ToString()
                        + ex2.Message + ex2.StackTrace, "SessionManager.DeserializeMemoryStack" );
                }
                finally
                {
                    // Closing runs after success or failure; an exception here is only logged and
                    // does not change the result.
                    try    {  stream.Close(); }
                    catch (Exception ex3)
                    { Trace.WriteLineIf(s_traceSwitch.TraceError, 
                          "Exception aufgetreten: " + ex3.ToString() + ex3.Message + ex3.StackTrace,
                          "SessionManager.DeserializeMemoryStack"); }
                }
            }
            return bRetVal;
        }
        private bool SerializeMementoStack(Stack stk, string name, bool usr)
        {
            bool bRetVal = true;
            // usr picks the folder and name becomes the file name, e.g. Project plus .kpm.
            string path = usr ? m_usrDir : m_projDir;
            path +=   "\\" + name + SessionMemoryExtension;

            IFormatter ser = new BinaryFormatter();
            Stream stream = null;
            try
            {
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // openers out while writing.
                stream = new FileStream(path, FileMode.Create,FileAccess.Write,FileShare.None);
            }
            catch (Exception ex)
            {
                bRetVal = false;
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten: " 
                    + ex.ToString() + ex.Message + ex.StackTrace, "SessionManager.SerializeMementoStack" );
            }
            if (bRetVal)
            {
                try
                {
                    // The whole stack is written as one object graph, including each memento's
                    // SerializableTag.
                    ser.Serialize(stream, stk);
                }
                catch (Exception ex2)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, 
                        "Exception abgefangen: " + ex2.ToString() + ex2.Message + ex2.StackTrace,
                        "SessionManager.SerializeMementoStack");
                }
                finally
                {
                     try
                     {
                         stream.Close();
                     }
                     catch (IOException ex3)
                     {
                         Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten: " + ex3.ToString() 
                             + ex3.Message + ex3.StackTrace, "SessionManager.SerializeMementoStack" );
                     }
                }
            }
            // This loop runs whether or not the file was opened; any Stream stored as a Hashtable
            // value in a tag is closed, so the view that supplied it cannot read it again.
            foreach (SessionMemento mem in stk)
            {
                if (mem.SerializableTag != null)
                {
                    if (mem.SerializableTag is Hashtable)
                    {
                        Hashtable tempTable = mem.SerializableTag as Hashtable;
                        foreach (object obj in tempTable.Values)
                        {
                            if (obj is System.IO.Stream)
                            {
                                (obj as System.IO.Stream).Close();
                            }
                        }
                    }
                }
            }
            return bRetVal;
        }
        #endregion

        #region Sitzungsgedächtnis Pfade Initialisierung
        private bool InitializeSessionMemoryPaths()
        {
            // Short-circuit &&: the project folder is resolved only after the user folder
            // succeeds, and both must succeed for true.
            return InitializeSessionMemoryPaths(true) && InitializeSessionMemoryPaths(false);
        }
        private bool InitializeSessionMemoryPaths(bool usr)
        {
            #region Ermitteln des Pfads für benutzer/Projektabhängiges Sitzungsgedächtnis
            string currentPath = String.Empty;
            if (usr)
            {   // User session memory in *User Data* Dir
                // Passed to FileInfo below, whose Directory is the folder containing this path's
                // last element.
                currentPath = FenbeliaRegReader.Instance.SysKonPath;
                // Without the installation's registry value: the program's own folder.
                if (currentPath.Length == 0)
                    currentPath = Application.ExecutablePath;
            }
            else if (!SclFileManager.Instance.ProjectFile.IsValid) 
            {   // no project selected => Project memory will be in *Application Environment* Dir
                currentPath = Environment.CurrentDirectory;
            }
            else 
            {
                // Project memory follows the loaded project's station path.
                currentPath = SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Path;
            }
            #endregion
            #region Erstellen der Fileinfo, Fehlerbehandlung

            FileInfo fl = null;
            #region FileInfo-Exception
            try
            {
                // FileInfo treats the last path element as a file name and needs no existing file,
                // so fl.Directory is its parent: a path C:\A\B gives C:\A, where SessionMemory is
                // looked for.
                fl = new FileInfo(currentPath);
            }
            catch (Exception ex)
            {
				string message = string.Empty;
				// A German message is chosen by the exception's full type name; any unlisted type
				// leaves the message empty, and only the exception text is logged.
				switch (ex.GetType().ToString())
				{
					case "System.ArgumentNullException":
						message = "Programmfehler! Pfad zur Projektdatei war eine Nullreferenz\n";
						break;
					case "System.Security.SecurityException" :
						message = "Sicherheitsfehler! Mögliche Ursache: "
							+ "Feherhafte einstellungen der Security Attribute der Application Domain\n";
						break;
					case "System.ArgumentException" :
						message ="Programmfehler! Pfad zur Projektdatei enthielt ungültige Zeichen, "
							+ "bestand nur aus Whitespaces oder war ein leerer string\n";
						break;
					case "System.UnauthorizedAccessException" :
						message = "Zugriff auf die Projektdatei wurde verweigert";
						break;
					case "System.IO.PathTooLongException" :
						message ="Programmfehler! Pfad nach Expandierung oder Dateiname was länger als 256 Zeichen";
						break;
					case "System.NotSupportedException" :
						message = "Pfadname enhielt ':' (z.B.) Netzwerkpfad";
						break;
				}
                Trace.WriteLineIf(s_traceSwitch.TraceError, message 
                    + "Exception aufgetreten: " + ex.ToString() + ex.Message + ex.StackTrace + message ,
                    "SessionManager.InitializeSessionMemoryPaths" );
                return false;
            }
            #endregion
            #endregion
            #region Ermitteln der Existenz des übergebenen Directories

            #region Directory exists
            // A missing parent folder returns false and leaves this side's folder field unchanged,
            // so no session folder is created there.
            if (!fl.Directory.Exists)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Das Projektverzeichnis existiert angeblich nicht.."
                    + " benutze Ausführungsverzeichnis.",
                    "SessionManager.InitializeSessionMemoryPaths");
                return false;
            }
            #endregion
            #endregion
            #region Versuchen des Erstellens des Directories... wenn nötig
            DirectoryInfo di = null;
            Array         dia = null;

            #region Versuche Directories zu holen
            try
            {
                // Without wildcards the result holds either the SessionMemory folder or nothing.
                dia = fl.Directory.GetDirectories(SessionMemorySubdirectoryName);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(s_traceSwitch.TraceError, "Exception aufgetreten: " + ex.ToString() 
                    + ex.Message + ex.StackTrace, "SessionManager.InitializeSessionMemoryPaths"  );
                return false;
            }

            #endregion


            #region Erstelle Directory wenn nötig
            // No match: the folder is created, and its full path is stored in the field chosen by
            // usr.
            if (dia.Length == 0)
            {
                try
                {
                    di = fl.Directory.CreateSubdirectory(SessionMemorySubdirectoryName);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, 
                        "Exception aufgetreten: " + ex.ToString() + ex.Message + ex.StackTrace, 
                        "SessionManager.InitializeSessionMemoryPaths" );
                    return false;
                }
                if (di == null)
                {
                    Trace.WriteLineIf(s_traceSwitch.TraceError, 
                        "Das Erstellen des Sitzungsgedächtnisverzeichnisses ist fehlgeschlagen.",
                        "SessionManager.InitializeSessionMemoryPaths");
                    return false;
                }
                else
                {
                    if (usr)
                    {
                        m_usrDir = di.FullName;
                    }
                    else
                    {
                        m_projDir = di.FullName;
                    }
                    return true;
                }
            }
            else
            {
                // An existing match is reused; GetValue(0) takes the first entry of the non-empty
                // array.
                di = (DirectoryInfo)dia.GetValue(0);
                if (usr)
                {
                    m_usrDir = di.FullName;
                }
                else
                {
                    m_projDir = di.FullName;
                }
                return true;
            }
            #endregion
            #endregion
        }
        #endregion
        #endregion
        #endregion
    }
}
