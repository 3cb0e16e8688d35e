using System;

using System.Windows.Forms;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;

using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

namespace Siemens.Fenbelia.IEC61850Logic.Control
  {
    /// <summary>
    /// This is an implementation of the thread-bridge design
    /// model for Fenbelia 4
    ///
    /// This class is intended to execute an ICD import for a standalone
    /// scl file.
    /// </summary>
  public class ThreadedIcdImport : Siemens.Fenbelia.IEC61850Progress.IRunThread
    {
    #region Trace

      /// <summary>
      /// Trace switch for ThreadedIcdImport class
      /// </summary>
    public static TraceSwitch s_traceSwitch =
      new TraceSwitch("FENBELIA_IEC61850Logic_ThreadedIcdImport", "Alle Traces im Zusammenhang mit einem einzelnen (standalone) Icd Import in einem Arbeitsthread");

    #endregion
    private string m_path = string.Empty;
    private System.Windows.Forms.Form m_parentForm = null;
    // holds the information if the import succeeded during operation.
    private bool m_success = false;

    // set if no message is to be shown on failure.
    private bool m_noMessageOnFailure = false;

    private Exception m_exceptionInThread = null;

    // holds a collection of warning messages for output
    private string m_errormsgs = string.Empty;

    #region Constructor
    /// <summary>
    /// Default constructor of ThreadedIcdImport
    /// </summary>
    public ThreadedIcdImport()
      {
      }
    #endregion

    #region IRunThread Members
    
      /// <summary>
      /// Executes the specified path.
      /// </summary>
      /// <param name="path">The path.</param>
      /// <param name="parent">The parent.</param>
      /// <returns></returns>
    public bool Execute(string path, System.Windows.Forms.Form parent)
      {
      if (InnerExecute(path, parent))
        return true;

      // No code here sets this flag, so a failure always ends in the retry prompt.
      if (m_noMessageOnFailure)
        return false;

      // get user input
      MessageBoxButtons buttons = MessageBoxButtons.RetryCancel;
      MessageBoxIcon icon = MessageBoxIcon.Error;
      DefaultButton defaultButton = DefaultButton.Button1;
      // The path and the collected error text are passed as the message parameters.
      DialogResult result = Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("ThreadedIcdImport.Failure",
        buttons, icon, defaultButton, m_path, m_errormsgs);

      // retry, no success, recursive Execute
      if (result == DialogResult.Cancel)
        return false;
      else
        return Execute(m_path, parent);
      }


      /// <summary>
      /// Runs the import in the worker thread.
      /// </summary>
      /// <param name="pb">The pb.</param>
      /// <param name="stop">The stop.</param>
      public void Run(Siemens.Fenbelia.IEC61850Progress.Progress_Bar pb, System.Threading.ManualResetEvent stop)
        {
        // get desired ap name...
        string newApName = string.Empty;
        // The same unique name is used as IED name and as AP name for the import and the project
        // entry.
        newApName = SclNaming.CreateUniqueChildName(SclFileManager.Instance.ScdRoot, SclClassIdNet.IED);

        // nextstep
        pb.Invoke(pb.NextStep, new object[] { newApName, true });

        ImportIcd _importer = new ImportIcd();
        _importer.Initialize(m_path, newApName, true, true, false);
        // The importer, started by the user, adds the project file entry itself.
        m_success = CommandManager.Instance.Execute(_importer);

        if (!m_success)
          m_errormsgs = SclFileManager.Instance.ErrorMessage;
        }
    #endregion


      // main executor
    private bool InnerExecute(string path, System.Windows.Forms.Form parentForm)
      {
      // save for internal use
      m_path = path;

      // failed, nothing we can do here...
      if (SclFileManager.Instance.ScdRoot == null)
        return false;

      if ((path==null) || (path.Length==0))
        return false;

      // save for internal use
      m_parentForm = parentForm;

      // worker
      string _progressMsg = MessageTable.GetTitle("ThreadedIcdImport");
      Siemens.Fenbelia.IEC61850Progress.Progress_Bar progressBar =
        new Siemens.Fenbelia.IEC61850Progress.Progress_Bar(_progressMsg, this);
      progressBar.OnExceptionInThread += new Siemens.Fenbelia.IEC61850Progress.ExceptionEventHandler(OnExceptionInThread);

      // execute
      DialogResult _result = progressBar.ShowDialog(this.m_parentForm);

      // error handling (rethrow)
      if (_result == DialogResult.Abort)
        {
        if (this.m_exceptionInThread != null)
          throw new Exception("Exception In Worker Thread while updating", this.m_exceptionInThread);
        else
          throw new Exception("Exception in Worker Thread wihlie updating, reason unknown");
        }

      if (_result == DialogResult.Cancel)
        {
        m_errormsgs = MessageTable.GetText("ThreadedIcdImport.UserCancel");
        return false;
        }

      // success...
      return m_success;
      }
    /// <summary>
    /// Gets the steps.
    /// </summary>
    /// <returns></returns>
    public int GetSteps()
      {
      // Two progress steps are reported to the progress dialog.
      return 2;
      }

    private void OnExceptionInThread(object sender, Exception e)
      {
      // Write Crash Log...
      Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError,
        "Exception aufgetreten: " + e.ToString() + e.Message + e.StackTrace,
        "ThreadedIcdImport.OnExceptionInThread");

      // save for internal use, we handle the rethrow of the exception after
      // the shown return...
      m_exceptionInThread = e;
      }
  }
}
