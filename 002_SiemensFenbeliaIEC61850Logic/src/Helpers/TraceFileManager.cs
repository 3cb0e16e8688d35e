using System.Diagnostics;
using System;
using System.IO;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
/// <summary>
/// Manages the trace file.
/// </summary>
public class TraceFileManager
{
    #region public static methods
    protected TraceFileManager()
    {
    }

    /// <summary>
    /// Returns the full path and filename of the application executable.
    /// </summary>
    public static string ExecutablePath
    {
        get
        {
        string MachineName = string.Empty;
        // search the correct path - if the last character of the startup path
        // is a directory break '\' the sought string builds the subpath together
        // with the Startup path
        string _ExecutablePath = Application.ExecutablePath;
        string _StartupPath = Application.StartupPath;
        char seekChar = '\\';
        int pos = _ExecutablePath.LastIndexOf(seekChar);
        if (pos != -1)
        {
            // The file name is taken from the executable path and put after the startup path, e.g.
            // "C:\App\tool.exe" gives StartupPath + "\tool.exe".
            MachineName = _StartupPath + _ExecutablePath.Substring(pos);
        }
        else
        {
            MachineName = _ExecutablePath;
        }
        return MachineName;
        }
    }

    /// <summary>
    /// Shared initialization for client and server.
    /// </summary>
     public static void InitTraceFile()
    {
        // open a File for trace-output - one for client and one for server -
        string logFileStr = ExecutablePath + ".log";
        string logFileBkStr = logFileStr + ".bak";
        FileStream logFileStream = null;
        FileInfo logFileInfo = new FileInfo(logFileStr);
        FileInfo logFileBkInfo = new FileInfo(logFileBkStr);

        // logFile was found....
        if (logFileInfo != null && logFileInfo.Exists)
        {
            // 4194304 bytes is 4 MB; a larger log is moved to ".bak" and a new log is created
            // further down.
            if (logFileInfo.Length > 4194304)
            {
                // if file is bigger than e.g. 4 MB rename it for backup
                // (for user is interessting after Fenbelia is shut down)
                try
                {
                    // it is TWO CALLS for ensure replace the backup file, if it exists
                    // it is common that Move file fails by gt.Exists()
                    if (logFileBkInfo.Exists)
                    {
                        // Any old backup is deleted first, because MoveTo fails when the target
                        // already exists.
                        logFileBkInfo.Delete();
                    }
                    logFileInfo.MoveTo(logFileBkStr);
                }
                catch
                {
                    System.Console.WriteLine("Trace-Backup-Datei konnte nicht gelöscht oder umbenannt werden!");
                }
            }
            else
            {
                // write to bottom, if file is not to big
                try
                {
                    // A smaller log is opened and written at its end, so earlier traces are kept.
                    logFileStream = System.IO.File.OpenWrite(logFileStr);
                    long offset = logFileStream.Seek(0, SeekOrigin.End);
                }
                catch
                {
                    System.Console.WriteLine("Trace-Datei konnte nicht geöffnet werden!");
                }
            }
        }
        // if not - create one
        if (logFileStream == null)
        {
            // if File was not found create it...
            try
            { 
                // Reached when there is no log, when it was moved to the backup, or when opening
                // it failed; File.Create empties an existing file.
                logFileStream = System.IO.File.Create(logFileStr);
            }
            catch
            {
                System.Console.WriteLine("Trace-Datei konnte nicht erzeugt werden!");
            }
        }

        // if opened/created add it to listener list
        if (logFileStream != null)
        {
	        TextWriterTraceListener myWriter = new TextWriterTraceListener(logFileStream);

	        // AutoFlush is set so trace lines reach the file even if the process ends without
	        // closing the listener.
	        Siemens.PTD.Trace.Listeners.Add(myWriter);
            Siemens.PTD.Trace.AutoFlush = true;
	        Siemens.PTD.Trace.IndentSize = 4;
	        Siemens.PTD.Trace.WriteLine("================ Trace-Start FENBELIA-Systemkonfigurator ================");

            // write the Versioninfo for later trace analysis
            if (FenbeliaRegReader.Instance != null && FenbeliaRegReader.Instance.IsValid)
                {
                Siemens.PTD.Trace.WriteLine("FENBELIA-Version: " + FenbeliaRegReader.Instance.Version);
                Siemens.PTD.Trace.WriteLine("FENBELIA-User:    " + FenbeliaRegReader.Instance.Name
                + "Company: " + FenbeliaRegReader.Instance.Company);
                }
            }
        }
    #endregion
    }
}
