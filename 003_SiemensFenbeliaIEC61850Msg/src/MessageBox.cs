/*
 * Shows messages whose text, title and help are looked up in a resource table by a key, and sends
 * each one to some mix of trace output, the shared reporter page and a modal dialog, as chosen by
 * static switches. LoadStrings fills shared static fields for the key, with arguments formatted
 * in, and every Show overload then reads those fields. A message that MessageMemory marks as
 * silent gets its stored answer back instead of a dialog, but it is still traced and reported
 * first. GetText, GetTitle and GetHelp return the raw strings with no formatting or fallback.
 */
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
namespace Siemens.Fenbelia.IEC61850Msg
{
  public sealed class MessageBox
  {
    private const int ColumnWidth = 300;
    /// <summary>
    /// Looks up keys of the form "&lt;key&gt;.Text", "&lt;key&gt;.Title" and "&lt;key&gt;.Help" in
    /// the embedded MessageTable resources.
    /// </summary>
    private static ResourceManager s_ResMgr = new ResourceManager("Siemens.Fenbelia.IEC61850Msg.MessageTable", Assembly.GetExecutingAssembly());
    private static bool s_off = false;
    private static bool s_dialog = true;
    private static bool s_trace = false;
    private static bool s_report = false;
    /// <summary>
    /// Format arguments for the current Show call; LoadStrings reads them, so Show must set them
    /// before it calls LoadStrings.
    /// </summary>
    private static object[] s_args = null;
    private const string ReportKey = "Common";
    private static string s_text;
    private static string s_title;
    private static string s_help;
    private static Form m_parentForm = null;
    #region Properties
    public static Form ParentForm
    {
      get { return m_parentForm; }
      set { m_parentForm = value; }
    }
    public static bool Off
    {
      get { return s_off; }
      // Turning Off on clears all three outputs, while turning any of them on clears Off. Turning
      // Off back off re-enables nothing: after Off = true then Trace = true, only trace output is
      // active.
      set 
      {
        s_off = value;
        if (value)
        {
          s_dialog = false;
          s_report = false;
          s_trace = false;
        }
      }
    }       
    public static bool Dialog
    {
      get { return s_dialog; }
      set
      {
        s_dialog = value;
        if (value)
        {
          s_off = false;
        }
      }
    }
    public static bool Report
    {
      get { return s_report; }
      set 
      {
        s_report = value;
        if (value)
        {
          s_off = false;
        }
      }
    }
    public static bool Trace
    {
      get { return s_trace; }
      set
      {
        s_trace = value;
        if (value)
        {
          s_off = false;
        }
      }
    }
    public static string CultureInfo
    {
      set
      {
        // An empty string leaves the culture unchanged. Any other value sets both the format
        // culture and the UI culture of the calling thread only.
        if (value != null && value.Length == 0)
        {
          return;
        }
        //Set current UI to the given language
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(value, false);
        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(value, false);
        // A new manager is built once the thread's UI culture has been set, so later lookups on
        // this thread resolve against the new language.
        s_ResMgr = new ResourceManager("Siemens.Fenbelia.IEC61850Msg.MessageTable", Assembly.GetExecutingAssembly());
    }
    }
    #endregion
    #region private methods
    static private void LoadStrings(string resKey)
    {
      s_text = s_ResMgr.GetString(resKey + ".Text");
      if (s_text == null)
      {
        s_text = s_ResMgr.GetString("Unknown.Text");
        s_text = string.Format(System.Globalization.CultureInfo.InvariantCulture, s_text, resKey);
      }
      else
      {
        // With a resource text of "File {0} missing\n" and args ["a.cfg"], the result is "File
        // a.cfg missing" followed by CR LF.
        if (s_args != null && s_args.Length > 0)
        {
          s_text = string.Format(System.Globalization.CultureInfo.InvariantCulture, s_text, s_args);
        }
        // Resource strings hold a literal backslash-n pair, which is turned into a Windows line
        // break here.
        s_text = s_text.Replace(@"\n", "\r\n");
      }

      s_title = s_ResMgr.GetString(resKey + ".Title");
      if (s_title == null)
      {
        s_title = s_ResMgr.GetString("Unknown.Title");
        s_title = string.Format(System.Globalization.CultureInfo.InvariantCulture, s_title, resKey);
      }

      s_help = s_ResMgr.GetString(resKey + ".Help");
      // Help text has no fallback and stays null when the resource entry is absent.
      if (s_help != null)
      {
         s_help = s_help.Replace(@"\n", "\r\n");
      }
    }
    #endregion
    /// <summary>
    /// The class is used only through its static members.
    /// </summary>
    private MessageBox() { } // cannot be instantiated, because all methods are static
    public static DialogResult Show(string resKey)
    {
      // The cast passes a null args array rather than an array holding one null, so LoadStrings
      // skips formatting.
      return Show(resKey, (object[])null);
    }
    public static DialogResult Show(string resKey, MessageBoxButtons buttons)
    {
      return Show(resKey, buttons,(object[])null);
    }
    public static DialogResult Show(string resKey, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return Show(resKey, buttons, icon, (object[])null);
    }
    public static DialogResult Show(string resKey, MessageBoxButtons buttons, MessageBoxIcon icon, DefaultButton defaultButton)
    {
      return Show(resKey, buttons, icon, defaultButton, (object[])null);
    }

    public static DialogResult Show(string resKey, params object[] args)
    {
      // When Off is set, nothing is loaded or logged and OK is returned at once.
      if (!Off)
      {
        s_args = args;
        LoadStrings(resKey);
        if (Trace)
        {
          Siemens.PTD.Trace.WriteLine(s_text, s_title);
        }
        if (Report)
        {
          SharedReporterPage.BeginSection(s_title);
          SharedReporterPage.AddMessage(s_text, 0, FenbeliaMessageType.Information);
          SharedReporterPage.EndSection(string.Empty, FenbeliaMessageType.Information);
        }

        // This check comes after trace and report, so a silenced message still appears in the log
        // and report.
        if (MessageMemory.Instance.IsSilent(resKey))
        {
          return MessageMemory.Instance.GetMessageAnswer(resKey);
        }

        if (Dialog)
        {
          MessageBoxForm msgBox = new MessageBoxForm(resKey, s_text, s_title, s_help);
          return msgBox.ShowDialog(m_parentForm);
        }
      }
      // OK is also the result when Dialog is off or a dialog was not shown.
      return DialogResult.OK;
    }

    public static DialogResult Show(string resKey, MessageBoxButtons buttons, params object[] args)
    {
      if (!Off)
      {
        s_args = args;
        LoadStrings(resKey);
        if (Trace)
        {
          Siemens.PTD.Trace.WriteLine(s_text, s_title);
        }
        if (Report)
        {
          SharedReporterPage.BeginSection(s_title);
          SharedReporterPage.AddMessage(s_text, 0, FenbeliaMessageType.Information);
          SharedReporterPage.EndSection(string.Empty, FenbeliaMessageType.Information);
        }

        if (MessageMemory.Instance.IsSilent(resKey))
        {
          return MessageMemory.Instance.GetMessageAnswer(resKey);
        }

        if (Dialog)
        {
          MessageBoxForm msgBox = new MessageBoxForm(resKey, s_text, s_title, s_help, buttons);
          return msgBox.ShowDialog(m_parentForm);
        }
      }
      return DialogResult.OK;
    }
    public static DialogResult Show(string resKey, MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args)
    {
      if (!Off)
      {
        s_args = args;
        LoadStrings(resKey);
        if (Trace)
        {
          PTD.Trace.WriteLine(s_text, s_title);
        }
        if (Report)
        {
          FenbeliaMessageType messageType = FenbeliaMessageType.Information;
          // Only this overload derives the report severity from the icon. The overload with a
          // default button reports every message as Information.
          messageType = SharedReporterPage.GetFenbeliaMessageTypeFromIcon(icon );
          SharedReporterPage.BeginSection(s_title);
          SharedReporterPage.AddMessage(s_text, 0, messageType);
          SharedReporterPage.EndSection(string.Empty, messageType);
        }

        if (MessageMemory.Instance.IsSilent(resKey))
        {
          return MessageMemory.Instance.GetMessageAnswer(resKey);
        }

        if (Dialog)
        {
          MessageBoxForm msgBox = new MessageBoxForm(resKey, s_text, s_title, s_help, buttons, icon);
          return msgBox.ShowDialog(m_parentForm);
        }
      }
      return DialogResult.OK;
    }
    public static DialogResult Show(string resKey, MessageBoxButtons buttons, MessageBoxIcon icon, DefaultButton defaultButton, params object[] args)
    {
      if (!Off)
      {
        s_args = args;
        LoadStrings(resKey);
        if (Trace)
        {
          Siemens.PTD.Trace.WriteLine(s_text, s_title);
        }
        if (Report)
        {
          SharedReporterPage.BeginSection(s_title);
          SharedReporterPage.AddMessage(s_text, 0, FenbeliaMessageType.Information);
          SharedReporterPage.EndSection(string.Empty, FenbeliaMessageType.Information);
        }

        if (MessageMemory.Instance.IsSilent(resKey))
        {
          return MessageMemory.Instance.GetMessageAnswer(resKey);
        }

        if (Dialog)
        {
          MessageBoxForm msgBox = new MessageBoxForm(resKey, s_text, s_title, s_help, buttons, icon, defaultButton);
          return msgBox.ShowDialog(m_parentForm);
        }
      }
      return DialogResult.OK;
    }

    /// <summary>
    /// Unlike LoadStrings, this returns an empty string for a missing key, applies no arguments and
    /// leaves "\n" sequences as they are. It also overwrites the shared text field.
    /// </summary>
    public static string GetText(string resKey)
    {
      s_text = s_ResMgr.GetString(resKey + ".Text");
      if (s_text == null)
      {
        s_text = string.Empty;
      }
      return s_text;
    }
    public static string GetTitle(string resKey)
    {
      // Returns an empty string when no title entry exists, with no "Unknown.Title" fallback, and
      // overwrites the shared title field.
      s_title = s_ResMgr.GetString(resKey + ".Title");
      if (s_title == null)
      {
        s_title = string.Empty;
      }
      return s_title;
    }
    public static string GetHelp(string resKey)
    {
      // Returns an empty string rather than null when no help entry exists, and overwrites the
      // shared help field.
      s_help = s_ResMgr.GetString(resKey + ".Help");
      if (s_help == null)
      {
        s_help = string.Empty;
      }
      return s_help;
    }
  }
} 
