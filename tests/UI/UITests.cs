/*
 * Drives the UI control library through its public members, plus small subclasses that reach
 * protected ones: the property grid built from a DataTable of row definitions, the main frame's
 * views and side bars, and the date and time controls. Grid tests fill a table from
 * CreateBlankTable with AddRow, assign it, and then find the created rows by walking the control
 * tree and sorting by RowNumber. RecordingDialog plays the part of a browse dialog and keeps
 * whatever the grid sets on it. The date tests switch the thread culture and restore it in
 * finally, so later tests see the culture they started with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;
using Xunit;

namespace Tests.UI
{
  public class PropertyGridTests
  {
    // Grid that lets a test ask for a row's dialog as the browse button does.
    class Grid : EAPropertyGrid
    {
      /// <summary>
      /// Builds the event arguments the browse button would build, for the PGBrowseControl type,
      /// the grid's data source and the given row, and runs the protected OnProvideDialog. It
      /// returns whatever dialog the grid or a ProvideDialog handler placed in e.Dialog.
      /// </summary>
      public IEAPropertyGridDialog DialogFor(EAPropertyGridRow row)
      {
        EAProvideDialogEventArgs e = new EAProvideDialogEventArgs("PGBrowseControl", DataSource, row);
        OnProvideDialog(e);
        return e.Dialog;
      }
    }

    /// <summary>
    /// Every row is put in category position 1. The read-only and visible codes ("Y", "N", "P") are
    /// stored as given. A null available leaves RowAvailValues unset.
    /// </summary>
    static void AddRow(DataTable table, string category, int position, string name, string type,
      string value, string readOnly, string visible, string available)
    {
      DataRow row = table.NewRow();
      row[Definitions.CategoryPosition] = 1;
      row[Definitions.CategoryName] = category;
      row[Definitions.RowPosition] = position;
      row[Definitions.RowName] = name;
      row[Definitions.RowControlType] = type;
      row[Definitions.RowValue] = value;
      row[Definitions.RowReadonly] = readOnly;
      row[Definitions.RowVisible] = visible;
      if (available != null)
        row[Definitions.RowAvailValues] = available;
      table.Rows.Add(row);
    }

    // The grid holds each row's label and value controls; the rows are found through the values.
    static List<EAPropertyGridRow> Rows(Control control)
    {
      List<EAPropertyGridRow> rows = new List<EAPropertyGridRow>();
      foreach (Control child in control.Controls)
      {
        EAPropertyGridElement value = child as EAPropertyGridElement;
        // A row is added only through its own value control, so it is listed once even if other
        // elements point to it. Every other control is searched recursively.
        if (value != null && value.PropertyGridRow != null && value.PropertyGridRow.RowValueCtrl == value)
          rows.Add(value.PropertyGridRow);
        else
          rows.AddRange(Rows(child));
      }
      // Sorting by RowNumber gives display order whatever the order of the control tree; rows
      // numbered 2 and 1 come out as 1, 2.
      rows.Sort(delegate(EAPropertyGridRow a, EAPropertyGridRow b) { return a.RowNumber - b.RowNumber; });
      return rows;
    }

    static string Names(List<EAPropertyGridRow> rows)
    {
      // Gives name=value pairs joined by commas, for example "Name=Bay 1,Level=Low".
      return string.Join(",", rows.ConvertAll(delegate(EAPropertyGridRow r) { return r.RowName + "=" + r.RowValueCtrl.Text; }).ToArray());
    }

    [Fact]
    public void GridShowsTheRowsOfItsTableAndRaisesPropertyChangedOnAnEdit()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      // Level is added first with position 2 and Name second with position 1. The expected
      // "Name=Bay 1,Level=Low" therefore shows that the grid orders rows by position, not by table
      // order.
      AddRow(table, "Bay", 2, "Level", "PGComboBox", "Low", "N", "Y", "Low;High");
      AddRow(table, "Bay", 1, "Name", "TextBox", "Bay 1", "N", "Y", null);
      using (EAPropertyGrid grid = new EAPropertyGrid())
      {
        grid.DataSource = table;
        List<EAPropertyGridRow> rows = Rows(grid);
        Assert.Equal("Name=Bay 1,Level=Low", Names(rows));

        DataTable changed = null;
        grid.PropertyChanged += delegate(EAPropertyGrid sender, DataTable data) { changed = data; };
        ((ComboBox)rows[1].RowValueCtrl.Controls[0]).SelectedIndex = 1;

        // The event passes the grid's own DataSource, which now holds "High", while the table the
        // test built still reads "Low". The grid therefore edits a copy of the table it was given.
        Assert.Same(grid.DataSource, changed);
        Assert.Equal("High", changed.Select(Definitions.RowName + "='Level'")[0][Definitions.RowValue]);
        Assert.True(rows[1].IsModified);
        Assert.Equal("Low", table.Select(Definitions.RowName + "='Level'")[0][Definitions.RowValue]);
      }
    }

    [Fact]
    public void CommittedEditSetsAStatusTextTheStripMeasuresInTheInstalledFace()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      AddRow(table, "Bay", 1, "Level", "PGComboBox", "Low", "N", "Y", "Low;High");
      using (EAFormApp frame = new EAFormApp())
      {
        EAPropertyGrid grid = new EAPropertyGrid();
        grid.DataSource = table;
        // The handler writes the frame's status text, which the frame shows as the first item of
        // its status strip.
        grid.PropertyChanged += delegate(EAPropertyGrid sender, DataTable data) { frame.StatusBarText = "Changed: Level = High"; };
        frame.ViewAdd(grid, "Properties", 0, null, -1);
        ((ComboBox)Rows(grid)[0].RowValueCtrl.Controls[0]).SelectedIndex = 1;

        Assert.Equal("Changed: Level = High", frame.StatusBar.Items[0].Text);
        Font font = frame.StatusBar.Font;
        // A font rebuilt from the strip font's name, size, style and unit must measure the status
        // text exactly as the strip's own font does.
        using (Font installed = new Font(font.Name, font.Size, font.Style, font.Unit))
          Assert.Equal(TextRenderer.MeasureText(frame.StatusBarText, installed), TextRenderer.MeasureText(frame.StatusBarText, font));
      }
    }

    [Fact]
    public void RowsNotVisibleOrWithoutCategoryTextAreLeftOut()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      AddRow(table, "Bay", 1, "Shown", "TextBox", "a", "N", "Y", null);
      AddRow(table, "Bay", 2, "Hidden", "TextBox", "b", "N", "N", null);
      // Hidden has visible "N" and NoCategory has an empty category; both are dropped, leaving
      // only Shown.
      AddRow(table, "", 3, "NoCategory", "TextBox", "c", "N", "Y", null);
      using (EAPropertyGrid grid = new EAPropertyGrid())
      {
        grid.DataSource = table;
        Assert.Equal("Shown=a", Names(Rows(grid)));
      }
    }

    [Fact]
    public void ReadOnlyColumnDecidesWhatARowMayEdit()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      // Read-only codes: "N" gives all rights and an editable value. "P" gives Read and Button,
      // with a read-only value but an editable name control. "Y" gives no rights and a read-only
      // name control.
      AddRow(table, "Bay", 1, "Free", "TextBox", "a", "N", "Y", null);
      AddRow(table, "Bay", 2, "Partly", "TextBox", "b", "P", "Y", null);
      AddRow(table, "Bay", 3, "Locked", "TextBox", "c", "Y", "Y", null);
      using (EAPropertyGrid grid = new EAPropertyGrid())
      {
        grid.DataSource = table;
        List<EAPropertyGridRow> rows = Rows(grid);
        Assert.Equal(AccessRights.All, rows[0].AccessRights);
        Assert.False(rows[0].RowValueCtrl.ReadOnly);
        Assert.Equal(AccessRights.Read | AccessRights.Button, rows[1].AccessRights);
        Assert.True(rows[1].RowValueCtrl.ReadOnly);
        Assert.False(rows[1].RowNameCtrl.ReadOnly);
        Assert.Equal(AccessRights.None, rows[2].AccessRights);
        Assert.True(rows[2].RowNameCtrl.ReadOnly);
      }
    }

    [Fact]
    public void DialogNamedByTheRowIsCreatedAndFilledFromIt()
    {
      // The available-values string names a dialog as the assembly path, ">", the full type name,
      // and then ";" with further text; the grid builds RecordingDialog from this string itself.
      string dialog = typeof(RecordingDialog).Assembly.Location + ">" + typeof(RecordingDialog).FullName + ";more";
      DataTable table = EAPropertyGrid.CreateBlankTable();
      AddRow(table, "Bay", 1, "Colour", "PGBrowseControl", "#3C7DC8", "N", "Y", dialog);
      using (Grid grid = new Grid())
      {
        bool asked = false;
        grid.ProvideDialog += delegate(EAPropertyGrid sender, EAProvideDialogEventArgs e) { asked = true; };
        grid.DataSource = table;
        RecordingDialog dlg = Assert.IsType<RecordingDialog>(grid.DialogFor(Rows(grid)[0]));
        Assert.Same(grid.DataSource, dlg.Table);
        Assert.Equal(dialog, dlg.Available);
        Assert.Equal(AccessRights.All, dlg.Rights);
        // The named dialog is created without raising ProvideDialog. It receives the grid's data
        // source, the whole available string and the rights of the "N" row, which are All.
        Assert.False(asked);
      }
    }

    [Fact]
    public void WithoutABuiltInDialogTheHostSuppliesIt()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      // "HostDialog" names no dialog type the grid can build, so the grid raises ProvideDialog.
      // The dialog the host supplies still gets the available string and the Read and Button
      // rights of a "P" row.
      AddRow(table, "Bay", 1, "Colour", "PGBrowseControl", "#FF8000", "P", "Y", "HostDialog");
      using (Grid grid = new Grid())
      {
        RecordingDialog supplied = new RecordingDialog();
        grid.ProvideDialog += delegate(EAPropertyGrid sender, EAProvideDialogEventArgs e) { e.Dialog = supplied; };
        grid.DataSource = table;
        Assert.Same(supplied, grid.DialogFor(Rows(grid)[0]));
        Assert.Equal("HostDialog", supplied.Available);
        Assert.Equal(AccessRights.Read | AccessRights.Button, supplied.Rights);
      }
    }

    [Fact]
    public void ErrorCardHeadingCountsTheRowsWithErrors()
    {
      DataTable table = EAPropertyGrid.CreateBlankTable();
      AddRow(table, "Bay", 1, "Name", "TextBox", "", "N", "Y", null);
      using (EAPropertyGrid grid = new EAPropertyGrid())
      {
        grid.DataSource = table;
        // The error is set on the grid's own copy of the row, and UpdateView makes the error card
        // count it again; one row with an error gives "Errors (1)".
        grid.DataSource.Rows[0].SetColumnError(Definitions.RowError, "A name is needed");
        grid.UpdateView();
        Assert.Contains("Errors (1)", Headings(grid));
      }
    }

    /// <summary>
    /// Collects the text of every task card header anywhere in the tree; unlike Rows, it also
    /// searches inside the controls it matches.
    /// </summary>
    static List<string> Headings(Control control)
    {
      List<string> headings = new List<string>();
      foreach (Control child in control.Controls)
      {
        if (child is EATaskcardHeader)
          headings.Add(child.Text);
        headings.AddRange(Headings(child));
      }
      return headings;
    }
  }

  // Dialog that keeps what the grid hands it.
  public class RecordingDialog : IEAPropertyGridDialog
  {
    /// <summary>
    /// Hold what the grid passes through the write-only properties below, so the tests can check it
    /// afterwards.
    /// </summary>
    public DataTable Table;
    public object Available;
    public AccessRights Rights;

    public DataTable CopiedAttributeTable { set { Table = value; } }
    public AccessRights AccessRights { set { Rights = value; } }
    public object AdditionalData { get; set; }
    /// <summary>
    /// The value is accepted and dropped; no test reads it.
    /// </summary>
    public string AttributeValue { set { } }
    public object AvailableValues { set { Available = value; } }
    /// <summary>
    /// Returns Cancel without showing anything, so a test that reaches it does not block.
    /// </summary>
    public DialogResult ShowDialog(IWin32Window window) { return DialogResult.Cancel; }
    public void Dispose() { }
  }

  public class FormAppTests
  {
    [Fact]
    public void FrameAddsAViewAndASideBarControl()
    {
      using (EAFormApp frame = new EAFormApp())
      {
        Panel view = new Panel();
        TreeView tree = new TreeView();
        frame.ViewAdd(view, "Properties", 0, null, -1);
        // The first view added becomes the selected view. The side bar control is wrapped in a tab
        // page titled "Station", inside a side bar panel docked on the chosen side.
        frame.SidebarAddCtrl(view, tree, "Station", Side.Left, 0, null, -1);

        Assert.Same(view, frame.SelectedView);
        Assert.True(frame.Controls.Contains(view));
        TabPage tab = Assert.IsAssignableFrom<TabPage>(tree.Parent);
        Assert.Equal("Station", tab.Text);
        Control side = tab.Parent;
        // The tab page can sit under several containers, so the test climbs through parents until
        // it reaches the side bar panel.
        while (!(side is EASideBarPanel))
          side = side.Parent;
        Assert.Equal(DockStyle.Left, side.Dock);
        Assert.True(frame.GetSideBarVisible(Side.Left));
      }
    }

    [Fact]
    public void SideBarShowsOnlyTheControlsOfTheActiveView()
    {
      using (EAFormApp frame = new EAFormApp())
      {
        Panel first = new Panel(), second = new Panel();
        Label ofFirst = new Label(), ofSecond = new Label();
        frame.ViewAdd(first, "First", 0, null, -1);
        frame.ViewAdd(second, "Second", 1, null, -1);
        frame.SidebarAddCtrl(first, ofFirst, "A", Side.Right, 0, null, -1);
        frame.SidebarAddCtrl(second, ofSecond, "B", Side.Right, 0, null, -1);
        // Both side bar controls go on the right and share one tab control. Only the active view's
        // pages are in it, so showing second swaps page A out and page B in.
        TabControl tabs = (TabControl)ofFirst.Parent.Parent;

        Assert.Same(first, frame.SelectedView);
        Assert.False(tabs.TabPages.Contains((TabPage)ofSecond.Parent));
        frame.ViewShow(second);
        Assert.Same(second, frame.SelectedView);
        Assert.True(tabs.TabPages.Contains((TabPage)ofSecond.Parent));
        Assert.False(tabs.TabPages.Contains((TabPage)ofFirst.Parent));
      }
    }

    [Fact]
    public void CancelledViewChangeKeepsTheOldView()
    {
      using (EAFormApp frame = new EAFormApp())
      {
        Panel first = new Panel(), second = new Panel();
        frame.ViewAdd(first, "First", 0, null, -1);
        frame.ViewAdd(second, "Second", 1, null, -1);
        bool changed = false;
        // Cancelling ViewChanging must stop the switch before ViewChanged is raised, so both the
        // selected view and the flag stay unchanged.
        frame.ViewChanging += delegate(object sender, ChangingEventArgs<Control> e) { e.Cancel = true; };
        frame.ViewChanged += delegate(object sender, ChangedEventArgs<Control> e) { changed = true; };

        frame.ViewShow(second);

        Assert.Same(first, frame.SelectedView);
        Assert.False(changed);
      }
    }

    [Fact]
    public void SessionDataRestoresTheSizeButNeverMinimized()
    {
      using (EAFormApp frame = new EAFormApp())
      {
        Hashtable data = new Hashtable();
        data[EAFormApp.TagFrameWidth] = 640;
        data[EAFormApp.TagFrameHeight] = 480;
        // Width and height are applied, but the stored Minimized state comes back as Normal; the
        // getter returns the same Hashtable that was set.
        data[EAFormApp.TagFrameState] = FormWindowState.Minimized;

        frame.SessionData = data;

        Assert.Equal(640, frame.Width);
        Assert.Equal(480, frame.Height);
        Assert.Same(data, frame.SessionData);
        Assert.Equal(FormWindowState.Normal, frame.WindowState);
      }
    }
  }

  public class DateTimeControlTests
  {
    // Control that lets a test click into its calendar.
    class Calendar : EADateTimeControl
    {
      public void ClickAt(int x, int y)
      {
        // Raises the protected click handler as a single left click at client pixel (x, y).
        OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
      }
    }

    [Fact]
    public void ClickInTheSecondRowOfJanuarySelectsItsDay()
    {
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      // German culture starts each week on Monday, and the row layout described below depends on
      // that; the old culture is restored in finally.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
      try
      {
        using (Calendar calendar = new Calendar())
        {
          // January 2027 starts on a Friday in week 53; the second row is Monday 4 to Sunday 10.
          calendar.DateTime = new DateTime(2027, 1, 20);
          // Grid at (37, 70) with 23 x 21 pixel cells: the Monday of the second row.
          calendar.ClickAt(50, 101);
          // x 50 falls in column 0 (37 to 59) and y 101 in row 1 (91 to 111), so the click selects
          // Monday 4 January while keeping the month and year.
          Assert.Equal(new DateTime(2027, 1, 4), calendar.DateTime);
        }
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = culture;
      }
    }

    [Fact]
    public void AfternoonTimeKeepsItsHourInATwelveHourCulture()
    {
      DateTime afternoon = new DateTime(2024, 5, 6, 15, 30, 0);
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      // en-US uses a twelve-hour clock; both controls must still read back 15:30, not 03:30.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        using (EADateTimeControl dateTime = new EADateTimeControl())
        using (EATimeControl time = new EATimeControl())
        {
          dateTime.DateTime = afternoon;
          time.DateTime = afternoon;
          Assert.Equal(afternoon, dateTime.DateTime);
          Assert.Equal(afternoon, time.DateTime);
        }
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = culture;
      }
    }
  }
}
