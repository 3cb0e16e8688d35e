/*
 * Main fills a table through AddRow and hands it to the grid as its data source. The grid goes
 * into the frame as a view, and a tree goes beside it as a side bar. Whenever the grid raises
 * PropertyChanged, the handler rewrites the frame's status bar from the table it passes; until
 * then the bar reads "Ready".
 */
using System;
using System.Data;
using System.Windows.Forms;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;

namespace UIExample
{
  /// <summary>
  /// Opens an application frame whose view is a property grid over a DataTable (one category,
  /// three rows; "Colour" is edited through EAColorBrowseDialog) with a side bar beside it.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main()
    {
      // This must run before any control is created, or controls made earlier keep the classic
      // look.
      Application.EnableVisualStyles();
      EAFormApp frame = new EAFormApp();
      frame.Text = "UI example";
      frame.ApplicationName = "UI Example";
      frame.Size = new System.Drawing.Size(900, 600);

      // AddRow writes to columns by their Definitions names, so the table needs those columns; a
      // name it lacks makes the row indexer throw.
      DataTable table = EAPropertyGrid.CreateBlankTable();
      AddRow(table, 1, "Name", "TextBox", "Bay 1", "Name of the bay.");
      AddRow(table, 2, "Colour", "PGColorBrowseControl", "#3C7DC8", "Colour the bay is drawn in; the button opens the colour dialog.");
      AddRow(table, 3, "Voltage level", "TextBox", "110 kV", "Voltage level of the bay.");

      EAPropertyGrid grid = new EAPropertyGrid(EAPropertyGridLayout.HelpErrorRight);
      grid.DataSource = table;
      grid.PropertyChanged += delegate(EAPropertyGrid sender, DataTable data)
      {
        // Joins the rows as "name = value" pairs ordered by row position, e.g. "Changed: Name =
        // Bay 1, Colour = #3C7DC8".
        frame.StatusBarText = "Changed: " + string.Join(", ", Array.ConvertAll(data.Select("", Definitions.RowPosition),
          delegate(DataRow r) { return r[Definitions.RowName] + " = " + r[Definitions.RowValue]; }));
      };
      frame.ViewAdd(grid, "Properties", 0, null, -1);

      TreeView tree = new TreeView();
      // Nodes.Add returns the new node, so "Bay 1" becomes a child of "Station".
      tree.Nodes.Add("Station").Nodes.Add("Bay 1");
      tree.ExpandAll();
      frame.SidebarAddCtrl(grid, tree, "Station", Side.Left, 0, null, -1);
      frame.StatusBarText = "Ready";

      Application.Run(frame);
    }

    static void AddRow(DataTable table, int position, string name, string type, string value, string help)
    {
      // Every row gets category position 1 and the same category texts, so all rows fall in one
      // category.
      DataRow row = table.NewRow();
      row[Definitions.CategoryPosition] = 1;
      row[Definitions.CategoryName] = "Bay";
      row[Definitions.CategoryHelp] = "Settings of the bay.";
      row[Definitions.RowPosition] = position;
      row[Definitions.RowName] = name;
      row[Definitions.RowHelp] = help;
      row[Definitions.RowControlType] = type;
      row[Definitions.RowValue] = value;
      row[Definitions.RowReadonly] = "N";
      row[Definitions.RowVisible] = "Y";
      table.Rows.Add(row);
    }
  }
}
