using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Eine von DataGridCustomTextBoxColumn abgeleitete Klasse, die einzelnen Textboxen mit 
    /// der Funktionalität versieht, daß man dort nur Zahlen eingeben kann.
    /// </summary>
    public class DataGridDigitsTextBoxColumn : DataGridCustomTextBoxColumn
    {
        /// <summary>
        /// Konstruktor für das Erzeugen einer DataGridDigitsTextBoxColumn mit Hilfe eines PropertyDescriptirs, 
        /// eines Formats und einem booleschen Wert, der besagt, ob die Spalte die default-Spalte unseres DataGrids ist. 
        /// Es werden zusätzlich Event-Handler für die Textbox initialisiert, die dazu dienen, die Einagbe der Textbox der 
        /// Klasse zu beschränken.
        /// </summary>
        /// <param name="propDescription"></param>
        /// <param name="format"></param>
        /// <param name="isDefault"></param>
        public DataGridDigitsTextBoxColumn(System.ComponentModel.PropertyDescriptor propDescription, string format, bool isDefault)
            : base(propDescription, format, isDefault)
        {
            // All three handlers return at once until IsGridInitialized is set, so values loaded
            // while the grid is filled are not filtered or checked.
            TextBox.KeyPress += new KeyPressEventHandler(HandleKeyPress);       // KeyPressed
            TextBox.TextChanged += new EventHandler(TextBoxOnTextChanged);      // TextChanged
            TextBox.Validating += new System.ComponentModel.CancelEventHandler(TextBox_Validating);             // Validating
        }

        /// <summary>
        /// Im Dispose werden die Eventhandler der TextBox wieder abgehängt.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)     // Clean up any components being used.
            {
                // Unsubscribing with new delegate instances works because delegates to the same
                // method on the same target compare equal.
                TextBox.KeyPress -= new KeyPressEventHandler(HandleKeyPress);       // KeyPressed
                TextBox.TextChanged -= new EventHandler(TextBoxOnTextChanged);      // TextChanged
                TextBox.Validating -= new System.ComponentModel.CancelEventHandler(TextBox_Validating);             // Validating
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Event-Handler, der KeyPressed behandelt. Es wird hier festgestellt, ob irgendein Buchstabe mit der Tastatur 
        /// in die TextBox gegeben wird, das Event wird dann auf Handled gesetzt, so daß das, was eigentlich in der Textbox 
        /// gedrückt werden sollte, nicht in der Textbox landet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!m_IsGridInitialized)
                return;

            // Control characters such as Backspace pass, so deleting still works. Pasted text is
            // not stopped here and is left to TextChanged and Validating.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// Event-Handler das TextChanged behandelt. Es wird hier der Wert interseptiert, der in die TextBox kommen 
        /// wird. Wir prüfen dabei, ob der Wert einer eigentlich Zahl größer 100 entspricht. Dabei müssen wir aber den 
        /// Selection-Text berücksichtigen, weil nämlich der in die Textbox eingeschriebene Text beim Berechen markiert wird.
        /// Wenn das nicht berücksichtigt wird, dann hätten wie anstelle in die TextBox '0' eingeben zu können, durch eine vorher 
        /// eingegebene 100, sowas wie 1000 mit dem selektierten Text der vorherigen 100 in der TextBox.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ea"></param>
        private void TextBoxOnTextChanged(object obj, EventArgs ea)
        {
            if (!m_IsGridInitialized || obj == null)
                return;

            System.Windows.Forms.TextBox txt = obj as System.Windows.Forms.TextBox;
            string currentValue = txt.Text;
            int valueAsInt = 0;

            // CheckCurrentValue reads the column's own TextBox, not currentValue. This is the same
            // control when the event comes from that box.
            bool isValid = CheckCurrentValue(currentValue, ref valueAsInt);

            if (!isValid)
            {
                // Removes the last character of an invalid value, or the only one if the text has
                // length 1. Example: "1005" becomes "100".
                int max = currentValue.Length;
                if (max > 1)
                    max--;

                string newString = currentValue.Remove(max, 1);
                txt.Text = newString;
                SelectCellForCorrection();
                txt.Refresh();
            }
        }


        /// <summary>
        /// Validierung für die Spezifische Klasse. Hier wird geprüft, daß auf jeden Fall der Wert im eingegebenen Text
        /// im Textbox 100 nicht überschreitet. Wenn ja, dann wird das Event gecancelt, so daß die Validierung nicht 
        /// weitergeht, bzw. daß der Grid im Feld stecken bleibt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!m_IsGridInitialized)
                return;

            System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

            if (null == txt)
            {
                return;
            }

            string currentValue = txt.Text;
            int valueAsInt = 0;

            bool isValid = CheckCurrentValue(currentValue, ref valueAsInt);

            // An invalid value cancels validation and returns, so the zero check and the
            // saving of the value below do not run.
            if (!isValid)
            {
                e.Cancel = true;
                SelectCellForCorrection();
                return;
            }

            // The dialog does not accept 0 percent for a buffered report while buffered report
            // control blocks exist (IsBRCBEmpty is false).
            bool bBufferedReportsAreEmpty = m_dataGridForm.IsBRCBEmpty();

            if( (false == bBufferedReportsAreEmpty) && (0 == valueAsInt) )
            {
                string strWarningMessage = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(
                    "BufferedMemory.ErrMsgMemoryUsageInReport");
                string strWarningHeader = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText(
                    "BufferedMemory.ErrMsgMemoryUsageInReportHeader");
                MessageBox.Show(strWarningMessage, strWarningHeader);

                e.Cancel = true;
                SelectCellForCorrection();
                return;
            }

            // The value is stored under the current grid row, and the dialog's memory display is
            // then updated with the new total.
            int currentRow = m_dataGridForm.CurrentCellRow;
            m_bufSizeData.SaveCurValueForBuf(currentRow, currentValue);

            int usedMemory = m_bufSizeData.UsedMemory;
            m_dataGridForm.SetMemoryInfo(usedMemory);
        }


        /// <summary>
        /// Für den Übergebenen Wert wird geprüft, ob er dem ein 3-stelliger Wert ist und ob
        /// er größer als 100 ist, ohne dass Text selektiert ist.
        /// Sollte das der Fall sein, ist der Wert ungültig.
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="valueAsInt"></param>
        /// <returns></returns>
        private bool CheckCurrentValue(string currentValue, ref int valueAsInt)
        {
            valueAsInt = 0;
            try
            {
                // Non-numeric or overflowing text leaves valueAsInt at 0. An empty cell counts as
                // 0 and is valid here.
                valueAsInt = Convert.ToInt32(TextBox.Text, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                System.Console.WriteLine("\n DataGridDigitsTextBoxColumn::CheckCurrentValue() - Error in Convert.ToInt32() / Overflow...\n");
            }
            catch
            {
                System.Console.WriteLine("\n DataGridDigitsTextBoxColumn::CheckCurrentValue() - Error in Convert.ToInt32()...\n");
            }

            // Only values with at least three characters above 100 fail. While text is selected, a
            // value over 100 is accepted, because typing replaces the selection. Example: "150"
            // with nothing selected is invalid, and "100" is valid.
            if ((TextBox.Text.Length >= 3) && (valueAsInt > 100) && (TextBox.SelectionLength == 0))
                return false;

            return true;
        }


        /// <summary>
        /// Setzt die Einfügemarke an das Ende des Textes in der Textbox, in der falsche Eingaben gemacht sind. 
        /// </summary>
        private void SelectCellForCorrection()
        {
            // Start at the text length with any length puts the caret at the end with an empty
            // selection, so CheckCurrentValue then sees SelectionLength 0.
            int selStart = TextBox.Text.Length;
            TextBox.Select(selStart, TextBox.Text.Length);
        }

        #region Properties

        /// <summary>
        /// Der Wert wird für die einzelnen Spalten gesetzt, aus denen der DataGrid sich zusammensetzt.
        /// wenn das Programm nicht fertig initialisiert ist, dann soll eine Eingabe verweigert werden, weil 
        /// die einzelnen Variablen noch nicht alle Initialisiert sind
        /// </summary>
        public bool IsGridInitialized { set { m_IsGridInitialized = value; } }

        /// <summary>
        /// Der Wert wird für die einzelnen Spalten gesetzt, aus denen der DataGrid sich zusammensetzt.
        /// er hat dort für diese Klasse die Bedeutung, daß man von Hier aus die Zugriffsmethoden auf das  
        /// Tabellenobjekt des DataGrids bekommt.
        /// </summary>
        public BufReportSettingsData BufSizeData { set { m_bufSizeData = value; } }


        /// <summary>
        /// Der Wert wird für die einzelnen Spalten gesetzt, aus denen der DataGrid sich zusammensetzt.
        /// Hier wird der Dialog gesetzt, über den die Aktualisierungen für die einzelnen Schritte 
        /// durchgeführt werden.
        /// </summary>
        public DlgBufReportMemoryUsage ParentControl { set { m_dataGridForm = value; } }


        #endregion Properties

        #region private members

        /// <summary>
        /// Der DataGrid soll, erst wenn alles fertig initialisiert ist, eingabefähig sein. 
        /// Dafür wird dieses Flag gesetzt
        /// </summary>
        private bool m_IsGridInitialized;

        /// <summary>
        /// Die Klasse, die die einzelnen Werte hält, wird lokal gehalten
        /// </summary>
        private BufReportSettingsData m_bufSizeData;

        /// <summary>
        /// DialogBufReportMemoryUsage ist das Datenfenster, das diese Klasse als 
        /// Tochterklasse erzeugt, in dessen Gültigkeitsbereich diese Klasse sich bewegt.
        /// Dort liegt auch die Tabelle, auf der die Änderungen, die in dieser Klasse erzeugt
        /// werden, geändert werden.
        /// </summary>
        private DlgBufReportMemoryUsage m_dataGridForm;

        #endregion private members
    }

}
