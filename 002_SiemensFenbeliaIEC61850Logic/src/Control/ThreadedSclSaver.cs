using System;

using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Control
  {
    /// <summary>
    /// This is an implementation of the thread-bridge design
    /// model for Fenbelia 4
    ///
    /// This class is intended to save whole scl files.
    /// </summary>
  public class ThreadedSclSaver : Siemens.Fenbelia.IEC61850Progress.IRunThread
    {
    #region Trace

      /// <summary>
      /// Trace switch for ThreadedScdSaver class
      /// </summary>
    public static TraceSwitch s_traceSwitch =
    new TraceSwitch("FENBELIA_IEC61850Logic_ThreadedScdSaver", "Alle Traces im Zusammenhang mit dem Speichern der Scd Datei in einem Arbeitsthread");

    #endregion
    private string m_path = string.Empty;
    private System.Windows.Forms.Form m_parentForm = null;

    private bool m_success = false;

      // set if no message is to be shown on failure.
    private bool m_noMessageOnFailure = false;

    private Exception m_exceptionInThread = null;

    // holds the last error message from the working thread
    private string m_errormessage = string.Empty;

    // true if this save is executed due to application exit
    private bool m_isClosing = false;

    #region Constructor
    /// <summary>
    /// Default constructor of ThreadedScdSaver
    /// </summary>
    public ThreadedSclSaver()
      {
      }
    #endregion

    #region IRunThread Members

    /// <summary>
    /// Gets the steps.
    /// </summary>
    /// <returns></returns>
    public int GetSteps()
      {
      // Two progress steps are reported to the progress dialog.
      return 2;
      }

    /// <summary>
    /// Runs the save in the worker thread. This method implies the Serialization necessary
    /// </summary>
    /// <param name="pb">The pb.</param>
    /// <param name="stop">The stop.</param>
    public void Run(Siemens.Fenbelia.IEC61850Progress.Progress_Bar pb, System.Threading.ManualResetEvent stop)
      {
      m_success = true;
      // Cancel is disabled at the start, so the save runs to its end once begun.
      pb.Invoke(pb.DisableCancel, new object[] {true});
      if (SclFileManager.Instance.ProjectFile.IsValid)
        pb.Invoke(pb.NextStep, new object[] { MessageTable.GetText("ThreadedScdSaver.Message", SclFileManager.Instance.ProjectFile.IEC61850StationInfo.Name), true });

      // On application exit the serialization file is neither deleted nor restarted.
      if (!this.m_isClosing)
        {
        // deleting there, otherwise it might crash at the first time that
        // command is reached...
        CommandManager.Instance.DeleteSerializationFile();
        // The command serialization file sits next to the saved file, with ".kpc" appended to its
        // path.
        CommandManager.Instance.StartSerializing(SclFileManager.Instance, m_path + ".kpc");
        }
      // if we got changes on the Scd file...
      Scl scdScl = SclObjectFinder.ScdScl;

      // The station file is written only when a disk checksum is known (non zero) and differs from
      // the checksum of the data in memory; otherwise only the project file is saved.
      if ((scdScl != null) && (scdScl.File != null) && (SclFileManager.Instance.LastDiskScdCRC32 != 0 )
        && (SclFileManager.Instance.LastDiskScdCRC32 != scdScl.File.GetCRC32(-1))
        )
        {
        // we need to add a hItem so that
        // the file gets saved...
        AddHitem cmdAddHitem = new AddHitem();
        // The history item is executed before SaveScdAs so that it is part of the saved file.
        cmdAddHitem.Initialize("SCD-file saved to disk.", false);
        CommandManager.Instance.Execute(cmdAddHitem);

        if (!SclFileManager.Instance.SaveScdAs(m_path))
          {
          m_errormessage = SclFileManager.Instance.ErrorMessage;
          m_success = false;
          }        
        }

      // IP data is pushed to the project file before it is saved so the saved file holds it.
      Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.PushAllIPDataToProjectFile();

      // The flag is set before saving, so it is written into the project file.
      SclFileManager.Instance.ProjectFile.GracefullyShutdownFlag = true;
      if (!SclFileManager.Instance.ProjectFile.SaveProjectfile())
        {
        m_errormessage = SclFileManager.Instance.ProjectFile.UserRelevantErrorMessage;
        m_success = false;
        }
      }

    #endregion

    /// <summary>
    /// Executes the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="parent">The parent.</param>
    /// <param name="IsClosing">if set to <c>true</c> [is closing].</param>
    /// <returns></returns>
    public bool Execute(string path, System.Windows.Forms.Form parent, bool IsClosing)
      {
      // Retry calls Execute again with the stored path, so each retry runs the whole save again,
      // and a user who keeps choosing Retry keeps adding a level of recursion.
      this.m_isClosing = IsClosing;
      if (InnerExecute(path, parent, IsClosing))
        return true;

      // Set when the user declined to remove write protection outside of exit; then no retry
      // prompt follows.
      if (m_noMessageOnFailure)
        return false;

      // get user input
      object[] objText;
      if (IsClosing)
        objText = new object[] { m_errormessage, MessageTable.GetText("ThreadedScdSaver.ExitWarning") };
      else
        objText = new object[] { m_errormessage, string.Empty };

      MessageBoxButtons buttons = MessageBoxButtons.RetryCancel;
      MessageBoxIcon icon = MessageBoxIcon.Error;
      DialogResult result = Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("ThreadedScdSaver.Failure", buttons, icon, DefaultButton.Button1, objText);

      // retry, no success, recursive Execute
      if (result == DialogResult.Cancel)
        return false;
      else
        return Execute(m_path, parent, IsClosing);
      }

    // main executor
    private bool InnerExecute(string path, System.Windows.Forms.Form parentForm, bool IsClosing)
      {
      // save for internal use
      m_path = path;

      // failed, nothing we can do here...
      if (SclFileManager.Instance.ScdRoot == null)
        return false;

      if ((path == null) || (path.Length == 0))
        return false;

      // The project file and the target file must both be writable before the worker is started.
      if (!SclFileManager.Instance.RemoveWriteProtectionWithMessageBox(Siemens.Fenbelia.IEC61850Logic.ProjectFile.ProjectFileManager.Instance.CurrentProjectFilePath))
        {
        // On exit the failure is shown with the retry prompt; otherwise the user already saw the
        // write protection message and no second prompt follows.
        if (IsClosing)
          m_errormessage = MessageTable.GetText("ThreadedScdSaver.NoSaveOnClose");
        else
          m_noMessageOnFailure = true;

        return false;
        }

      if (!SclFileManager.Instance.RemoveWriteProtectionWithMessageBox(m_path))
        {
        if (IsClosing)
          m_errormessage = MessageTable.GetText("ThreadedScdSaver.NoSaveOnClose");
        else
          m_noMessageOnFailure = true;

        return false;
        }

      // save for internal use
      m_parentForm = parentForm;

      // worker
      string _progressMsg = MessageTable.GetText("MainFrame.ProgressBarSave");
      Siemens.Fenbelia.IEC61850Progress.Progress_Bar progressBar =
        new Siemens.Fenbelia.IEC61850Progress.Progress_Bar(_progressMsg, this);


      // establish error handling bridge
      progressBar.OnExceptionInThread += new Siemens.Fenbelia.IEC61850Progress.ExceptionEventHandler(OnExceptionInThread);


      // execute
      DialogResult _result = progressBar.ShowDialog(this.m_parentForm);

      // error handling (rethrow)
      if (_result == DialogResult.Abort)
        {
        // An exception from the worker is passed back to the caller as the inner exception of a
        // new one.
        if (this.m_exceptionInThread != null)
          throw new Exception("Exception In Worker Thread while updating", this.m_exceptionInThread);
        else
          throw new Exception("Exception in Worker Thread wihlie updating, reason unknown");
        }

      // Cancel returns false with a user cancel message, which leads to the retry prompt.
      if (_result == DialogResult.Cancel)
        {
        m_errormessage = MessageTable.GetText("ThreadedScdSaver.UserCancel");
        return false;
        }

      // success...
      return m_success;
      }

    // handles exceptions thrown in the thread...
    private void OnExceptionInThread(object sender, Exception e)
      {
      // save for internal use, we handle the rethrow of the exception after
      // the shown return...
      m_exceptionInThread = e;

      // Write Crash Log...
      Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
        "Exception aufgetreten: " + e.ToString() + e.Message + e.StackTrace,
        "ThreadedScdServer.OnExceptionInThread");
      }
    }
  }
