using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Eine von DataGridTextBoxColumn abgeleitete Klasse, mit der wir dem DataGrid 
    /// ein anderes Aussehen der Spalte mit den Werten hinzufügen können. 
    /// </summary>
    public class DataGridCustomTextBoxColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// Konstruktor für das Erzeugen einer DataGridCustomTextBoxColumn mit Hilfe eines PropertyDescriptirs, 
        /// eines Formats und einem booleschen Wert, der besagt, ob die Spalte die default-Spalte unseres DataGrids ist.
        /// </summary>
        /// <param name="propDescription"></param>
        /// <param name="format"></param>
        /// <param name="isDefault"></param>
        public DataGridCustomTextBoxColumn(System.ComponentModel.PropertyDescriptor propDescription, 
                                            string format, bool isDefault)
            : base(propDescription, format, isDefault)
        {
        }

        /// <summary>
        /// Konstruktor für das Erzeugen einer DataGridCustomTextBoxColumn mit Hilfe eines PropertyDescriptirs.
        /// </summary>
        /// <param name="prop"></param>
        public DataGridCustomTextBoxColumn(System.ComponentModel.PropertyDescriptor prop) : base(prop)
        {
        }

        /// <summary>
        /// Methode Paint wird hier überschrieben. Wir erkennen als erstes, ob die Zelle des 
        /// DataGrid ReadOnly ist, wenn sie ReadOnly ist, wird sie entsperechend eingefärbt. Wenn man man 
        /// aber auf eine Zelle (im ReadOnly-Modus) clickert, wird die normale Hintergrundfarbe für die 
        /// Zelle wieder angezeigt.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="backBrush"></param>
        /// <param name="foreBrush"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(Graphics g, Rectangle bounds, System.Windows.Forms.CurrencyManager source, 
                                      int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, 
                                      bool alignToRight)
        {
            // Read-only cells get the control colour as background, but the selected row keeps the
            // grid's own selection brush, so a selection stays visible.
            if (ReadOnly && !IsSelected(rowNum))
                backBrush = new SolidBrush(SystemColors.Control);

            // Greys the text of every column whenever the whole grid is read-only, independent of
            // the column's own ReadOnly flag. DataGridTableStyle and its DataGrid are used here
            // without a null check, unlike in IsSelected.
            if (DataGridTableStyle.DataGrid.ReadOnly)
                foreBrush = new SolidBrush(SystemColors.GrayText);

            base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
        }


        /// <summary>
        /// Prüft, ob die Zelle der aktuellen Zeile im DataGrid gerade ausgewählt ist.
        /// </summary>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        private bool IsSelected(int rowNum)
        {
            // A column not yet attached to a table style or grid counts as not selected, so Paint
            // falls back to the read-only colouring.
            if (DataGridTableStyle == null || DataGridTableStyle.DataGrid == null)
                return false;

            return DataGridTableStyle.DataGrid.IsSelected(rowNum);
        }
    }
}
