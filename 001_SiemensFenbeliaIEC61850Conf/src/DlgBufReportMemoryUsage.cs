/*
 * Lets the user divide an IED's buffered-report memory among report control blocks. Each block is
 * a row of an in-memory table shown in a grid, and only the memory column can be edited. A
 * BufReportSettingsData built from the start values is shared with the memory column.
 * SetMemoryInfo refreshes the used and free totals and enables OK only while that data is valid.
 * On OK the pending edit is committed and checked again before the dialog closes, and the caller
 * reads the shares from BuffNamesAndMemoryValuesTable.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Dialog that shares an IED's memory for buffered reports among its buffered report control
    /// blocks, in percent. Opened by DialogTextEditor; the edited shares are read back through
    /// BuffNamesAndMemoryValuesTable.
    /// </summary>
    public class DlgBufReportMemoryUsage : Form
    {
        /// <summary>
        /// One row per report control block, all three columns strings; row order follows the
        /// constructor's arrays and is the order BuffNamesAndMemoryValuesTable returns.
        /// </summary>
        private readonly DataTable m_Table = new DataTable("Buffers");
        /// <summary>
        /// Shared with the memory column; its UsedMemory, FreeMemory and IsValid drive
        /// SetMemoryInfo and the OK check.
        /// </summary>
        private readonly BufReportSettingsData m_Data;
        private readonly DataGrid m_Grid = new DataGrid();
        private readonly TextBoxPaint m_TextUsed = new TextBoxPaint();
        private readonly TextBoxPaint m_TextFree = new TextBoxPaint();
        private readonly Button m_ButtonOK = new Button();
        private readonly HelpProvider m_HelpProvider = new HelpProvider();

        /// <summary>
        /// appNames, bufNames and memoryValues must each hold at least count entries; for example
        /// count 2 with memoryValues {30, 50} gives two rows whose Memory cells are "30" and "50".
        /// </summary>
        public DlgBufReportMemoryUsage(int count, int[] memoryValues, string[] bufNames, string[] appNames, string iedName)
        {
            m_Data = new BufReportSettingsData(count, memoryValues);
            m_Table.Columns.Add("Application", typeof(string));
            m_Table.Columns.Add("Buffer", typeof(string));
            m_Table.Columns.Add("Memory", typeof(string));
            for (int i = 0; i < count; i++)
                m_Table.Rows.Add(new object[] { appNames[i], bufNames[i], memoryValues[i].ToString(System.Globalization.CultureInfo.InvariantCulture) });
            // Rows can neither be added nor deleted in the grid, so the row set always matches the
            // blocks passed in.
            m_Table.DefaultView.AllowNew = false;
            m_Table.DefaultView.AllowDelete = false;

            Text = "Buffered report memory - " + iedName;
            ClientSize = new Size(520, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;

            m_Grid.SetBounds(8, 8, 504, 220);
            m_Grid.CaptionVisible = false;
            m_Grid.DataSource = m_Table.DefaultView;
            PropertyDescriptorCollection props = ((ITypedList)m_Table.DefaultView).GetItemProperties(null);
            DataGridTableStyle style = new DataGridTableStyle();
            // The style only applies when its mapping name equals the bound table's name,
            // "Buffers".
            style.MappingName = m_Table.TableName;
            style.GridColumnStyles.Add(Column(new DataGridCustomTextBoxColumn(props["Application"]), "Application", "Application", 180, true));
            style.GridColumnStyles.Add(Column(new DataGridCustomTextBoxColumn(props["Buffer"]), "Buffer", "Report control block", 200, true));
            DataGridDigitsTextBoxColumn memory = new DataGridDigitsTextBoxColumn(props["Memory"], string.Empty, false);
            memory.BufSizeData = m_Data;
            memory.ParentControl = this;
            style.GridColumnStyles.Add(Column(memory, "Memory", "Memory (%)", 80, false));
            m_Grid.TableStyles.Add(style);
            memory.IsGridInitialized = true;

            Label used = new Label(), free = new Label();
            used.Text = "Used memory (%):";
            free.Text = "Free memory (%):";
            used.SetBounds(8, 240, 120, 20);
            free.SetBounds(8, 266, 120, 20);
            m_TextUsed.SetBounds(136, 238, 80, 20);
            m_TextFree.SetBounds(136, 264, 80, 20);
            m_TextUsed.ReadOnly = m_TextFree.ReadOnly = true;

            Button cancel = new Button(), help = new Button();
            m_ButtonOK.Text = "OK";
            cancel.Text = "Cancel";
            help.Text = "&Help";
            m_ButtonOK.SetBounds(276, 298, 75, 23);
            cancel.SetBounds(356, 298, 75, 23);
            help.SetBounds(436, 298, 75, 23);
            m_ButtonOK.Click += new EventHandler(On_OK_Click);
            cancel.DialogResult = DialogResult.Cancel;
            // Cancel skips validation, so the dialog can close while a memory cell holds input
            // that would not validate.
            cancel.CausesValidation = false;
            help.Click += new EventHandler(On_Help_Click);
            AcceptButton = m_ButtonOK;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { m_Grid, used, free, m_TextUsed, m_TextFree, m_ButtonOK, cancel, help });
            SetMemoryInfo(m_Data.UsedMemory);
        }

        /// <summary>
        /// Sets mapping, header, width and read-only flag and returns the same column, so it can be
        /// added in one expression.
        /// </summary>
        private static DataGridColumnStyle Column(DataGridColumnStyle column, string mapping, string header, int width, bool readOnly)
        {
            column.MappingName = mapping;
            column.HeaderText = header;
            column.Width = width;
            column.ReadOnly = readOnly;
            return column;
        }

        /// <summary>Help file of the calling view; the dialog's help page is HelpMapping.SetBufReportMemoryUsage_Dialog_HelpBtn.</summary>
        public string HelpProviderNamespace
        {
            set
            {
                m_HelpProvider.HelpNamespace = value;
                // A readonly field cannot be passed by ref outside the constructor, so a local
                // copy of the reference is passed instead.
                HelpProvider provider = m_HelpProvider;
                HelpMapping.SetHtmlHelpTopic(ref provider, this, HelpMapping.SetBufReportMemoryUsage_Dialog_HelpBtn);
            }
        }

        /// <summary>DictionaryEntry pairs: report control block name, memory share in percent.</summary>
        public ArrayList BuffNamesAndMemoryValuesTable
        {
            get
            {
                ArrayList list = new ArrayList();
                // Each Memory cell is parsed back with Convert.ToInt32; a cell holding non-numeric
                // text would throw FormatException here.
                foreach (DataRow row in m_Table.Rows)
                    list.Add(new DictionaryEntry(row["Buffer"], Convert.ToInt32(row["Memory"], System.Globalization.CultureInfo.InvariantCulture)));
                return list;
            }
        }

        public int CurrentCellRow
        {
            // Row index of the grid's current cell, used directly as an index into m_Table.Rows.
            get { return m_Grid.CurrentCell.RowNumber; }
        }

        /// <summary>True when the report control block of the current row is used by no application.</summary>
        public bool IsBRCBEmpty()
        {
            string app = m_Table.Rows[CurrentCellRow]["Application"] as string;
            // A row counts as empty when its application text is missing, blank, or equal to the
            // localized not-used text.
            return app == null || app.Length == 0 || app == Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("DefaultNameBase.NotUsed");
        }

        /// <summary>Shows the used and the free share; more than 100 % used is shown in red and blocks OK.</summary>
        public void SetMemoryInfo(int usedMemory)
        {
            int free = m_Data.FreeMemory;
            bool valid = m_Data.IsValid;
            m_TextUsed.Text = usedMemory.ToString(System.Globalization.CultureInfo.InvariantCulture);
            m_TextFree.Text = free.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Both boxes change colour together, and Invalidate repaints them so the new colour
            // shows at once.
            m_TextUsed.CurColor = m_TextFree.CurColor = valid ? SystemColors.WindowText : Color.Red;
            m_TextUsed.Invalidate();
            m_TextFree.Invalidate();
            m_ButtonOK.Enabled = valid;
        }

        private void On_OK_Click(object sender, EventArgs e)
        {
            // A cell still being edited is validated (and saved) before the dialog closes.
            if (!Validate())
                return;
            // Commits the current cell's edit into the table before the totals are checked again.
            m_Grid.EndEdit(m_Grid.TableStyles[0].GridColumnStyles[m_Grid.CurrentCell.ColumnNumber], CurrentCellRow, false);
            // A negative free share or invalid data keeps the dialog open without a result.
            if (m_Data.FreeMemory < 0 || !m_Data.IsValid)
                return;
            DialogResult = DialogResult.OK;
        }

        private void On_Help_Click(object sender, EventArgs e)
        {
            // Opens the same help topic the help provider is mapped to, in the file set through
            // HelpProviderNamespace.
            Help.ShowHelp(this, m_HelpProvider.HelpNamespace, HelpNavigator.Topic, HelpMapping.SetBufReportMemoryUsage_Dialog_HelpBtn);
        }
    }
}
