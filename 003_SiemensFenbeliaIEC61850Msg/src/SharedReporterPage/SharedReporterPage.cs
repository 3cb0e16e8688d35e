using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850SharedReporterPage
{
  /// <summary>
  /// Kind of a reporter message; it sets the colour of the message and of the section it ends.
  /// </summary>
  public enum FenbeliaMessageType
  {
    None,
    Normal,
    Unknown,
    FENBELIA_SIMPLE_MESSAGE,
    Information,
    Info = Information,
    Important,
    Success,
    OK = Success,
    Warning,
    Error,
    ERROR = Error,
    End
  }

  /// <summary>
  /// The reporter page: one section per action (a root node with its title), holding the
  /// messages of that action. Callers from any thread use the static members; the page shows in
  /// its own window on ShowPage.
  /// </summary>
  public class SharedReporterPage : UserControl
  {
    private const int WrapWidth = 100;
    private static SharedReporterPage s_instance;
    private TreeView m_tree = new TreeView();
    private TreeNode m_section = null;
    private Form m_window = null;

    public static SharedReporterPage Instance
    {
      get
      {
        if (s_instance == null)
          s_instance = new SharedReporterPage();
        return s_instance;
      }
    }

    private SharedReporterPage()
    {
      m_tree.Dock = DockStyle.Fill;
      m_tree.ShowLines = false;
      Controls.Add(m_tree);
    }

    // The tree's window belongs to the thread that shows it (the UI thread, on ShowPage): work on
    // it runs there. Before that the tree has no window and any thread may fill it.
    private void Run(MethodInvoker work)
    {
      if (m_tree.IsHandleCreated && m_tree.InvokeRequired)
        m_tree.Invoke(work);
      else
        work();
    }

    private static Color ColorOf(FenbeliaMessageType type)
    {
      switch (type)
      {
        case FenbeliaMessageType.Error: return Color.Red;
        case FenbeliaMessageType.Warning: return Color.DarkOrange;
        case FenbeliaMessageType.Success: return Color.Green;
        case FenbeliaMessageType.Important: return Color.Blue;
        default: return SystemColors.WindowText;
      }
    }

    // Adds the lines of text to the open section (or at the top level), indented by level.
    private void Add(string text, int level, FenbeliaMessageType type, bool wordWrap)
    {
      string indent = new string(' ', 2 * Math.Max(level, 0));
      TreeNodeCollection nodes = m_section != null ? m_section.Nodes : m_tree.Nodes;
      foreach (string line in (text == null ? string.Empty : text).Replace("\r\n", "\n").Split('\n'))
      {
        string rest = line;
        do
        {
          int cut = rest.Length;
          if (wordWrap && cut > WrapWidth)
          {
            cut = rest.LastIndexOf(' ', WrapWidth);
            if (cut <= 0)
              cut = WrapWidth;
          }
          TreeNode node = nodes.Add(indent + rest.Substring(0, cut));
          node.ForeColor = ColorOf(type);
          rest = rest.Substring(cut).TrimStart();
        } while (rest.Length > 0);
      }
    }

    public static void BeginSection(string title)
    {
      SharedReporterPage page = Instance;
      page.Run(delegate
      {
        page.m_section = page.m_tree.Nodes.Add(title);
        page.m_section.NodeFont = new Font(page.m_tree.Font, FontStyle.Bold);
      });
    }

    public static void EndSection(string text, FenbeliaMessageType type = FenbeliaMessageType.None)
    {
      SharedReporterPage page = Instance;
      page.Run(delegate
      {
        if (text != null && text.Length > 0)
          page.Add(text, 0, type, true);
        if (page.m_section != null)
        {
          page.m_section.ForeColor = ColorOf(type);
          // Expanding and scrolling create the tree's window on this thread: a tree not shown
          // yet expands its sections when ShowPage shows it.
          if (page.m_tree.IsHandleCreated)
          {
            page.m_section.Expand();
            page.m_section.EnsureVisible();
          }
        }
        page.m_section = null;
      });
    }

    public static void AddMessage(string text, int level, FenbeliaMessageType type = FenbeliaMessageType.None)
    {
      SharedReporterPage page = Instance;
      page.Run(delegate { page.Add(text, level, type, true); });
    }

    public static void AddMessageNoWordWrap(string text, int level, FenbeliaMessageType type)
    {
      SharedReporterPage page = Instance;
      page.Run(delegate { page.Add(text, level, type, false); });
    }

    public static void AddLine()
    {
      AddMessage(string.Empty, 0);
    }

    public static FenbeliaMessageType GetFenbeliaMessageTypeFromIcon(MessageBoxIcon icon)
    {
      switch (icon)
      {
        case MessageBoxIcon.Error: return FenbeliaMessageType.Error;
        case MessageBoxIcon.Warning: return FenbeliaMessageType.Warning;
        case MessageBoxIcon.None: return FenbeliaMessageType.None;
        default: return FenbeliaMessageType.Information;
      }
    }

    /// <summary>
    /// Shows the page in its reporter window, opening the window when it is not open.
    /// </summary>
    public static void ShowPage()
    {
      SharedReporterPage page = Instance;
      page.Run(delegate
      {
        if (page.m_window == null)
        {
          page.m_window = new Form();
          page.m_window.Text = "Reporter";
          page.m_window.Size = new Size(700, 450);
          page.m_window.ShowInTaskbar = false;
          page.Dock = DockStyle.Fill;
          page.m_window.Controls.Add(page);
          page.m_window.FormClosed += delegate
          {
            // The page outlives its window and keeps its sections for the next showing.
            page.m_window.Controls.Remove(page);
            page.m_window = null;
          };
          page.m_window.Show(Siemens.Fenbelia.IEC61850Msg.MessageBox.ParentForm);
          page.m_tree.ExpandAll();
        }
        page.m_window.Activate();
      });
    }

    /// <summary>
    /// Closes the reporter window if it is open (from any thread).
    /// </summary>
    public void DeregisterAndInvokeClose()
    {
      Run(delegate
      {
        if (m_window != null)
          m_window.Close();
      });
    }
  }
}
