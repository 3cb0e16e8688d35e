using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// Shows the page being laid out while the render thread runs and closes itself as soon as the
    /// thread reports it is ready.
    /// </summary>
    internal class ProgressWindow : Form
    {
        EventInteger m_Ready;
        EventInteger m_PageNumber;
        Label m_Label = new Label();
        // Checks the thread's state from the dialog's own loop: under Mono a Close that runs
        // before that loop has started is lost.
        Timer m_ReadyCheck = new Timer();

        public ProgressWindow(EventInteger ready, FormatterPRN formatter)
        {
            m_Ready = ready;
            m_PageNumber = formatter.m_pageNumber;
            Text = formatter.Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 40);
            m_Label.SetBounds(10, 10, 220, 20);
            Controls.Add(m_Label);
            m_Ready.ValueChanged += new EventInteger.ValueChangedDelegate(Ready_ValueChanged);
            m_PageNumber.ValueChanged += new EventInteger.ValueChangedDelegate(PageNumber_ValueChanged);
            m_ReadyCheck.Interval = 100;
            m_ReadyCheck.Tick += delegate { if (m_Ready.ToInt() != 0) Close(); };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The thread may have finished before the window was shown.
            if (m_Ready.ToInt() != 0)
                Close();
            m_ReadyCheck.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_Ready.ValueChanged -= new EventInteger.ValueChangedDelegate(Ready_ValueChanged);
            m_PageNumber.ValueChanged -= new EventInteger.ValueChangedDelegate(PageNumber_ValueChanged);
            m_ReadyCheck.Dispose();
            base.OnFormClosed(e);
        }

        void Ready_ValueChanged(int newValue)
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Close));
        }

        void PageNumber_ValueChanged(int newValue)
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(delegate { m_Label.Text = newValue.ToString(CultureInfo.CurrentCulture); }));
        }
    }
}
