using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// kleines Klassenbeispiel für das Paint einer TextBox mit einem String, der rechts in der TextBox dargestellt wird.
    /// </summary>
    public class TextBoxPaint : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// The default Color is transparent black, so the text is not visible until CurColor is
        /// set.
        /// </summary>
        private Color m_Color = new Color();

        public TextBoxPaint()
        {
            // UserPaint is needed so that OnPaint is called for a TextBox at all. The text is then
            // drawn by this method only.
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Methode überschrieben, die den Text ganz rechts in einer Textbox hinschreibt.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            System.Drawing.Graphics g = e.Graphics;
            string strText = Text;
            System.Drawing.Font font = new System.Drawing.Font("Arial", 10.0f);
            System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(m_Color);
            System.Drawing.SizeF size = g.MeasureString(strText, font);
            // Right-aligns the text with 5 pixels of margin. Example: Width 100 and text 40 wide
            // gives x = 55. Text wider than the box starts at a negative x and is cut off on the
            // left.
            int iStringLength = Width - 5 - (int)size.Width;
            g.DrawString(strText, font, sb, iStringLength, 0);
        }

        /// <summary>
        /// Property-Methode, mit der wir die Farbe des Textes auf einen anderen Wert setzen können.
        /// </summary>
        public Color CurColor
        {
            set
            {
                m_Color = value;
            }
        }

    }
}
