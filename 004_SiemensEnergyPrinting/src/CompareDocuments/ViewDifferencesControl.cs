/*
 * Shows two compared documents side by side as colour-coded lines in two read-only rich text
 * boxes, with a shared scroll bar and buttons that jump between blocks of differences. Init must
 * run before the control loads, because OnLoad builds the boxes, draws the first lines and sizes
 * the scroll bar from Data. Two fields, FirstVisibleLine and SelectedLine, hold the view state.
 * The scroll bar and the First, Previous, Next and Last buttons change them and then call
 * ShowLines, which redraws both panes. The resize and visibility handlers keep the scroll bar's
 * page size equal to the number of lines that fit in the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.UI;
using Siemens.Energy.UI.Controls;

namespace Siemens.Energy.Printing.CompareDocuments
{
    public class ViewDifferencesControl : EAUserControl
    {
        /// <summary>
        /// The left box shows Data.Lines1 and the right box shows Data.Lines2. Both stay null until
        /// OnLoad, which is why the size and visibility handlers test for null.
        /// </summary>
        RichTextBox m_PagePreviewControl1;
        RichTextBox m_PagePreviewControl2;

        /// <summary>
        /// A monospace family means the space padding added in AppendText spans a column width that
        /// can be predicted from its character count.
        /// </summary>
        StyleManager m_StyleManager = new StyleManager(System.Drawing.FontFamily.GenericMonospace.Name);

        /// <summary>
        /// This is the index of the first rendered line, and it is kept equal to vScrollBar.Value.
        /// </summary>
        int FirstVisibleLine = 0;
        int SelectedLine = -1;

        /// <summary>
        /// This stays null until Init runs, and OnLoad and every navigation handler dereference it.
        /// </summary>
        private Controller Data;

        private EAPanel panelControlbar;
        private EASplitter splitterHorizontal;
        private VScrollBar vScrollBar;
        private EAPanel panelCompare;
        private EAPanel panelRight;
        private EASplitter splitterVertical;
        private TextBox textBoxRight;
        private EASplitter splitterTextBoxRight;
        private EAPanel panelLeft;
        private EASplitter splitterTextBoxLeft;
        private TextBox textBoxLeft;
        private EAButton buttonNext;
        private EAButton buttonPrevious;
        private EAButton buttonLast;
        private EAButton buttonFirst;
        private ImageList imageList1;
        private EAPanel panelVScroll;

        private System.ComponentModel.IContainer components = null;

        public ViewDifferencesControl()
        {
            InitializeComponent();

            this.MinimumSize = new Size(340, 240);

            // Every style gets the same size, so headings, tables and body text line up row for
            // row in the two panes.
            m_StyleManager.FontSizeHeaderFooter = 10;
            m_StyleManager.FontSizeHeadingNumber = 10;
            m_StyleManager.FontSizeHeadingText = 10;
            m_StyleManager.FontSizeIndexTitle = 10;
            m_StyleManager.FontSizeIndexElement = 10;
            m_StyleManager.FontSizeTable = 10;
            m_StyleManager.FontSizeText = 10;
            m_StyleManager.FontSizeTree = 10;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            m_PagePreviewControl1 = new RichTextBox();
            m_PagePreviewControl1.Dock = DockStyle.Fill;
            m_PagePreviewControl1.Location = new System.Drawing.Point(0, 23);
            m_PagePreviewControl1.Name = "PagePreviewControl1";
            m_PagePreviewControl1.ScrollBars = RichTextBoxScrollBars.ForcedHorizontal;
            // The key handlers mark every key event as handled, which keeps the boxes from being
            // edited. A click moves focus back to buttonNext.
            m_PagePreviewControl1.KeyDown += new KeyEventHandler(m_PagePreviewControl_Key);
            m_PagePreviewControl1.KeyUp += new KeyEventHandler(m_PagePreviewControl_Key);
            m_PagePreviewControl1.KeyPress += new KeyPressEventHandler(m_PagePreviewControl_KeyPress);
            m_PagePreviewControl1.Click += new EventHandler(m_PagePreviewControl_Click);
            m_PagePreviewControl1.WordWrap = false;
            // Clearing removes the designer children so they can be re-added after the rich text
            // box. WinForms docks the last-added control first, so the title box and splitter take
            // the top and the rich text box fills the rest.
            panelLeft.SuspendLayout();
            panelLeft.Controls.Clear();
            panelLeft.Controls.Add(m_PagePreviewControl1);
            panelLeft.Controls.Add(splitterTextBoxLeft);
            panelLeft.Controls.Add(textBoxLeft);
            panelLeft.ResumeLayout();

            m_PagePreviewControl2 = new RichTextBox();
            m_PagePreviewControl2.Dock = DockStyle.Fill;
            m_PagePreviewControl2.Location = new System.Drawing.Point(0, 23);
            m_PagePreviewControl2.Name = "PagePreviewControl2";
            m_PagePreviewControl2.ScrollBars = RichTextBoxScrollBars.ForcedHorizontal;
            m_PagePreviewControl2.KeyDown += new KeyEventHandler(m_PagePreviewControl_Key);
            m_PagePreviewControl2.KeyUp += new KeyEventHandler(m_PagePreviewControl_Key);
            m_PagePreviewControl2.KeyPress += new KeyPressEventHandler(m_PagePreviewControl_KeyPress);
            m_PagePreviewControl2.Click += new EventHandler(m_PagePreviewControl_Click);
            m_PagePreviewControl2.WordWrap = false;
            panelRight.SuspendLayout();
            panelRight.Controls.Clear();
            panelRight.Controls.Add(m_PagePreviewControl2);
            panelRight.Controls.Add(splitterTextBoxRight);
            panelRight.Controls.Add(textBoxRight);
            panelRight.ResumeLayout();

            // This needs Data, so Init must already have been called.
            ShowLines();

            vScrollBar.Minimum = 0;
            // With a LargeChange of N, a scroll bar lets Value reach at most Maximum - N + 1. For
            // example, 200 lines with a LargeChange of 30 allows a first line of up to 171.
            vScrollBar.Maximum = Data.Lines1.Lines.Count;
            vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (m_PagePreviewControl1 != null)
            {
                int nextLinePosition = m_PagePreviewControl1.GetPositionFromCharIndex(m_PagePreviewControl1.GetFirstCharIndexFromLine(1)).Y;
                // A view with fewer than two lines has no line 1 and reads 0; LargeChange then
                // stays as it is.
                if (nextLinePosition > 0)
                    vScrollBar.LargeChange = m_PagePreviewControl1.Height / nextLinePosition;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (m_PagePreviewControl1 != null)
            {
                int nextLinePosition = m_PagePreviewControl1.GetPositionFromCharIndex(m_PagePreviewControl1.GetFirstCharIndexFromLine(1)).Y;
                // LargeChange is written only when the computed page size differs from the current
                // one.
                if ((nextLinePosition > 0) && (vScrollBar.LargeChange != (m_PagePreviewControl1.Height / nextLinePosition)))
                {
                    vScrollBar.LargeChange = m_PagePreviewControl1.Height / nextLinePosition;
                }
            }
        }

        /// <summary>
        /// Both documents are cast with as and passed to a new Controller. The titles fill the
        /// read-only boxes above each pane.
        /// </summary>
        public void Init(IDocument document1, IDocument document2)
        {
            Data = new Controller(document1 as Document, document2 as Document);

            textBoxLeft.Text = document1.Title;
            textBoxRight.Text = document2.Title;
        }

        private void ShowLines()
        {
            this.buttonNext.Focus();

            // Each redraw renders at most 80 lines, whatever the box height, starting from
            // FirstVisibleLine.
            int maxLines = FirstVisibleLine + 80;

            m_PagePreviewControl1.Rtf = "";
            m_PagePreviewControl2.Rtf = "";

            // The loop is bounded by the count of Lines1 and uses the same index for Lines2, so
            // Lines2 must have at least as many entries. Both panes pad to the width of Lines1.
            for (int index = FirstVisibleLine; (index < maxLines) && (index < Data.Lines1.Lines.Count); index++)
            {
                AppendText(m_PagePreviewControl1, Data.Lines1.Lines[index], Data.Lines1.Elements[index].CompareResult, Data.Lines1.Elements[index].m_Data, (index == SelectedLine), Data.Lines1.Width);
                AppendText(m_PagePreviewControl2, Data.Lines2.Lines[index], Data.Lines2.Elements[index].CompareResult, Data.Lines2.Elements[index].m_Data, (index == SelectedLine), Data.Lines1.Width);
            }
        }

        /// <summary>
        /// Appends one line to the box, then selects just that line's character range and applies
        /// its colours and font.
        /// </summary>
        private void AppendText(RichTextBox richTextBox, string text, Element.CompareResults compareResult, DataTypeBase data, bool selected, int width)
        {
            // Starting from the current text length makes the later Select cover only the text
            // appended by this call.
            int lineStart = 0;
            if (richTextBox.Rtf != null)
            {
                lineStart = richTextBox.Text.Length;
            }

            switch (compareResult)
            {
                // A Missing line is drawn empty. When it is selected, it is filled with width
                // spaces so the highlight still shows.
                case Element.CompareResults.Missing:
                    if (selected)
                    {
                        richTextBox.AppendText(new string(' ', width));
                    }
                    break;
                default:
                    richTextBox.AppendText(text);
                    if (selected)
                    {
                        // The text is padded out to width, so the selection background spans the
                        // whole column. For example, width 40 and 12 characters give 28 spaces.
                        richTextBox.AppendText(new string(' ', width - text.Length));
                    }
                    break;
            }
            richTextBox.AppendText("\n");

            int lineEnd = richTextBox.Text.Length;

            richTextBox.Select(lineStart, lineEnd - lineStart);

            // A selected line gets the error font colour on the selection background. Otherwise
            // the line gets the normal font colour, a warning background for Modified or Unique,
            // and the error colour when its data is an ErrorLine.
            if (selected)
            {
                richTextBox.SelectionColor = Wrapper.GetColor(Wrapper.GetColorId("COL_FONT_ERROR"));
                richTextBox.SelectionBackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_GRID_SELECT"));
            }
            else
            {
                richTextBox.SelectionColor = Wrapper.GetColor(Wrapper.GetColorId("COL_FONT"));
                switch (compareResult)
                {
                    case Element.CompareResults.Modified:
                    case Element.CompareResults.Unique:
                        richTextBox.SelectionBackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_GRID_WARNING_INPUT"));
                        break;
                }

                if (data.GetDataType() == DataType.ErrorLine)
                    richTextBox.SelectionColor = Wrapper.GetColor(Wrapper.GetColorId("COL_ERROR"));
            }

            richTextBox.SelectionFont = StyleManager.GetFont(m_StyleManager, data);
        }

        private void m_PagePreviewControl_Click(object sender, EventArgs e)
        {
            this.buttonNext.Focus();
        }

        private void m_PagePreviewControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void m_PagePreviewControl_Key(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Scrolling keeps SelectedLine as it is and only moves the window of rendered lines.
        /// </summary>
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Focus();

            FirstVisibleLine = e.NewValue;

            ShowLines();
        }

        private void buttonLast_Click(object sender, EventArgs e)
        {
            // Previous walks back from the last line to the line just before its run of identical
            // results. Next then steps forward onto the first line of that final run.
            SelectedLine = Data.Lines1.Elements.Count - 1;

            buttonPrevious_Click(null, null);
            buttonNext_Click(null, null);
        }

        private void buttonFirst_Click(object sender, EventArgs e)
        {
            FirstVisibleLine = 0;

            vScrollBar.Value = FirstVisibleLine;

            SelectedLine = -1;

            buttonNext_Click(null, null);
        }

        /// <summary>
        /// Moves the selection to the first following line whose pair of compare results differs
        /// from the pair at the current line. If none exists, the selection is left where it was.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            int startSelectedLine = SelectedLine;
            Element.CompareResults firstCompareResult = Element.CompareResults.Invalid;
            Element.CompareResults secondCompareResult = Element.CompareResults.Invalid;
            if (SelectedLine >= 0)
            {
                firstCompareResult = Data.Lines1.Elements[SelectedLine].CompareResult;
                secondCompareResult = Data.Lines2.Elements[SelectedLine].CompareResult;
            }

            // The index and SelectedLine advance together and always stay equal inside the loop.
            int index = SelectedLine + 1;
            SelectedLine++;

            if (index < 0)
            {
                index = 0;
                SelectedLine = 0;
            }

            while (index < Data.Lines1.Lines.Count)
            {
                if ((firstCompareResult == Data.Lines1.Elements[index].CompareResult) &&
                    (secondCompareResult == Data.Lines2.Elements[index].CompareResult))
                {
                    SelectedLine++;
                }
                else if ((Data.Lines1.Elements[index].CompareResult == Element.CompareResults.Missing) &&
                    (Data.Lines2.Elements[index].CompareResult == Element.CompareResults.Equal))
                {
                    firstCompareResult = Element.CompareResults.Equal;
                    secondCompareResult = Element.CompareResults.Equal;
                    SelectedLine++;
                }
                else
                {
                    break;
                }
                index++;
            }

            // Hitting the end means there is no later block, so the selection is restored and
            // nothing is redrawn.
            if (index == Data.Lines1.Lines.Count)
            {
                SelectedLine = startSelectedLine;
            }
            else
            {
                if (SelectedLine > (vScrollBar.LargeChange / 2))
                {
                    FirstVisibleLine = SelectedLine - (vScrollBar.LargeChange / 2);
                    vScrollBar.Value = FirstVisibleLine;
                }

                ShowLines();
            }
        }

        /// <summary>
        /// Mirrors Next backwards but stops on the line just before the current run. For example,
        /// with runs at 0–4 and 5–9, starting from 7 selects 4. Starting from -1, the loop never
        /// runs.
        /// </summary>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            int startSelectedLine = SelectedLine;
            Element.CompareResults firstCompareResult = Element.CompareResults.Invalid;
            Element.CompareResults secondCompareResult = Element.CompareResults.Invalid;
            if (SelectedLine >= 0)
            {
                firstCompareResult = Data.Lines1.Elements[SelectedLine].CompareResult;
                secondCompareResult = Data.Lines2.Elements[SelectedLine].CompareResult;
            }

            int index = SelectedLine - 1;
            SelectedLine--;

            while (index >= 0)
            {
                if ((firstCompareResult == Data.Lines1.Elements[index].CompareResult) &&
                    (secondCompareResult == Data.Lines2.Elements[index].CompareResult))
                {
                    SelectedLine--;
                }
                else if ((Data.Lines1.Elements[index].CompareResult == Element.CompareResults.Missing) && 
                    (Data.Lines2.Elements[index].CompareResult == Element.CompareResults.Equal))
                {
                    firstCompareResult = Element.CompareResults.Equal;
                    secondCompareResult = Element.CompareResults.Equal;
                    SelectedLine--;
                }
                else
                {
                    break;
                }
                index--;
            }

            if (index < 0)
            {
                SelectedLine = startSelectedLine;
            }
            else
            {
                if (SelectedLine > vScrollBar.LargeChange / 2)
                {
                    FirstVisibleLine = SelectedLine - (vScrollBar.LargeChange / 2);
                    vScrollBar.Value = FirstVisibleLine;
                }
                else
                {
                    FirstVisibleLine = 0;
                    vScrollBar.Value = FirstVisibleLine;
                }

                ShowLines();
            }
        }

        private void ViewDifferencesControl_SizeChanged(object sender, EventArgs e)
        {
            // The left pane takes half the width left after the splitter, and the right pane fills
            // the rest. For example, (584 - 3) / 2 gives 290.
            panelLeft.Size = new System.Drawing.Size((panelCompare.Width - splitterVertical.Width) / 2, panelRight.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The components container owns imageList1, so disposing it releases the button
                // images.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the scroll bar panel and two panes, each headed by a title box.
        /// OnLoad later rebuilds each pane's child list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewDifferencesControl));
            this.panelControlbar = new EAPanel();
            this.buttonFirst = new EAButton();
            this.imageList1 = new ImageList(this.components);
            this.buttonLast = new EAButton();
            this.buttonNext = new EAButton();
            this.buttonPrevious = new EAButton();
            this.splitterHorizontal = new EASplitter();
            this.panelVScroll = new EAPanel();
            this.vScrollBar = new VScrollBar();
            this.panelCompare = new EAPanel();
            this.panelRight = new EAPanel();
            this.splitterTextBoxRight = new EASplitter();
            this.textBoxRight = new TextBox();
            this.splitterVertical = new EASplitter();
            this.panelLeft = new EAPanel();
            this.splitterTextBoxLeft = new EASplitter();
            this.textBoxLeft = new TextBox();
            this.panelControlbar.SuspendLayout();
            this.panelVScroll.SuspendLayout();
            this.panelCompare.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControlbar
            // 
            this.panelControlbar.Controls.Add(this.buttonFirst);
            this.panelControlbar.Controls.Add(this.buttonLast);
            this.panelControlbar.Controls.Add(this.buttonNext);
            this.panelControlbar.Controls.Add(this.buttonPrevious);
            this.panelControlbar.Dock = DockStyle.Top;
            this.panelControlbar.Location = new System.Drawing.Point(0, 0);
            this.panelControlbar.Name = "panelControlbar";
            this.panelControlbar.Size = new System.Drawing.Size(600, 26);
            this.panelControlbar.TabIndex = 0;
            // 
            // buttonFirst
            // 
            this.buttonFirst.ImageIndex = 0;
            this.buttonFirst.ImageList = this.imageList1;
            this.buttonFirst.Location = new System.Drawing.Point(3, 3);
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.Size = new System.Drawing.Size(75, 23);
            this.buttonFirst.TabIndex = 0;
            this.buttonFirst.UseVisualStyleBackColor = true;
            this.buttonFirst.Click += new EventHandler(this.buttonFirst_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "FirstEntry.png");
            this.imageList1.Images.SetKeyName(1, "FirstPage_disabled.png");
            this.imageList1.Images.SetKeyName(2, "PreviousPage.png");
            this.imageList1.Images.SetKeyName(3, "PrevPage_disabled.png");
            this.imageList1.Images.SetKeyName(4, "NextPage.png");
            this.imageList1.Images.SetKeyName(5, "NextPage_disabled.png");
            this.imageList1.Images.SetKeyName(6, "LastEntry.png");
            this.imageList1.Images.SetKeyName(7, "LastPage_disabled.png");
            // 
            // buttonLast
            // 
            this.buttonLast.ImageIndex = 6;
            this.buttonLast.ImageList = this.imageList1;
            this.buttonLast.Location = new System.Drawing.Point(246, 3);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.Size = new System.Drawing.Size(75, 23);
            this.buttonLast.TabIndex = 0;
            this.buttonLast.UseVisualStyleBackColor = true;
            this.buttonLast.Click += new EventHandler(this.buttonLast_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.ImageIndex = 4;
            this.buttonNext.ImageList = this.imageList1;
            this.buttonNext.Location = new System.Drawing.Point(165, 3);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 0;
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonPrevious.ImageIndex = 2;
            this.buttonPrevious.ImageList = this.imageList1;
            this.buttonPrevious.Location = new System.Drawing.Point(84, 3);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new System.Drawing.Size(75, 23);
            this.buttonPrevious.TabIndex = 0;
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Click += new EventHandler(this.buttonPrevious_Click);
            // 
            // splitterHorizontal
            // 
            this.splitterHorizontal.Dock = DockStyle.Top;
            this.splitterHorizontal.Location = new System.Drawing.Point(0, 26);
            this.splitterHorizontal.Name = "splitterHorizontal";
            this.splitterHorizontal.Size = new System.Drawing.Size(600, 3);
            this.splitterHorizontal.TabIndex = 1;
            this.splitterHorizontal.TabStop = false;
            // 
            // panelVScroll
            // 
            this.panelVScroll.Controls.Add(this.vScrollBar);
            this.panelVScroll.Dock = DockStyle.Right;
            this.panelVScroll.Location = new System.Drawing.Point(584, 29);
            this.panelVScroll.Name = "panelVScroll";
            this.panelVScroll.Size = new System.Drawing.Size(16, 429);
            this.panelVScroll.TabIndex = 2;
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.vScrollBar.Location = new System.Drawing.Point(0, 16);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(16, 396);
            this.vScrollBar.TabIndex = 0;
            // 
            // panelCompare
            // 
            this.panelCompare.Controls.Add(this.panelRight);
            this.panelCompare.Controls.Add(this.splitterVertical);
            this.panelCompare.Controls.Add(this.panelLeft);
            this.panelCompare.Dock = DockStyle.Fill;
            this.panelCompare.Location = new System.Drawing.Point(0, 29);
            this.panelCompare.Name = "panelCompare";
            this.panelCompare.Size = new System.Drawing.Size(584, 429);
            this.panelCompare.TabIndex = 4;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.splitterTextBoxRight);
            this.panelRight.Controls.Add(this.textBoxRight);
            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(303, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(281, 429);
            this.panelRight.TabIndex = 2;
            // 
            // splitterTextBoxRight
            // 
            this.splitterTextBoxRight.Dock = DockStyle.Top;
            this.splitterTextBoxRight.Location = new System.Drawing.Point(0, 13);
            this.splitterTextBoxRight.Name = "splitterTextBoxRight";
            this.splitterTextBoxRight.Size = new System.Drawing.Size(281, 3);
            this.splitterTextBoxRight.TabIndex = 1;
            this.splitterTextBoxRight.TabStop = false;
            // 
            // textBoxRight
            // 
            this.textBoxRight.BorderStyle = BorderStyle.None;
            this.textBoxRight.Dock = DockStyle.Top;
            this.textBoxRight.Location = new System.Drawing.Point(0, 0);
            this.textBoxRight.Name = "textBoxRight";
            this.textBoxRight.ReadOnly = true;
            this.textBoxRight.Size = new System.Drawing.Size(281, 13);
            this.textBoxRight.TabIndex = 0;
            this.textBoxRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // splitterVertical
            // 
            this.splitterVertical.Enabled = false;
            this.splitterVertical.Location = new System.Drawing.Point(300, 0);
            this.splitterVertical.Name = "splitterVertical";
            this.splitterVertical.Size = new System.Drawing.Size(3, 429);
            this.splitterVertical.TabIndex = 1;
            this.splitterVertical.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.splitterTextBoxLeft);
            this.panelLeft.Controls.Add(this.textBoxLeft);
            this.panelLeft.Dock = DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(300, 429);
            this.panelLeft.TabIndex = 0;
            // 
            // splitterTextBoxLeft
            // 
            this.splitterTextBoxLeft.Dock = DockStyle.Top;
            this.splitterTextBoxLeft.Location = new System.Drawing.Point(0, 13);
            this.splitterTextBoxLeft.Name = "splitterTextBoxLeft";
            this.splitterTextBoxLeft.Size = new System.Drawing.Size(300, 3);
            this.splitterTextBoxLeft.TabIndex = 1;
            this.splitterTextBoxLeft.TabStop = false;
            // 
            // textBoxLeft
            // 
            this.textBoxLeft.BorderStyle = BorderStyle.None;
            this.textBoxLeft.Dock = DockStyle.Top;
            this.textBoxLeft.Location = new System.Drawing.Point(0, 0);
            this.textBoxLeft.Name = "textBoxLeft";
            this.textBoxLeft.ReadOnly = true;
            this.textBoxLeft.Size = new System.Drawing.Size(300, 13);
            this.textBoxLeft.TabIndex = 0;
            // 
            // ViewDifferencesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelCompare);
            this.Controls.Add(this.panelVScroll);
            this.Controls.Add(this.splitterHorizontal);
            this.Controls.Add(this.panelControlbar);
            this.Name = "ViewDifferencesControl";
            this.Size = new System.Drawing.Size(600, 458);
            this.SizeChanged += new EventHandler(this.ViewDifferencesControl_SizeChanged);
            this.panelControlbar.ResumeLayout(false);
            this.panelVScroll.ResumeLayout(false);
            this.panelCompare.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
