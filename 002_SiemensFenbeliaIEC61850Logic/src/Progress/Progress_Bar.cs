using System;
using System.Threading;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Progress
{
	/// <summary>
	/// Work that Progress_Bar runs in a worker thread.
	/// </summary>
	public interface IRunThread
	{
		int GetSteps();
		void Run(Progress_Bar pb, ManualResetEvent stop);
	}

	public delegate void Delegate_NextStep(string text, bool step);
	public delegate void Delegate_DisableCancel(bool disable);
	public delegate void Delegate_AddSteps(int steps);
	public delegate void ExceptionEventHandler(object sender, Exception e);

	/// <summary>
	/// Modal progress dialog: runs the IRunThread of its arguments once it is shown and closes
	/// with OK when it ends, Cancel after the user cancelled, Abort when the work threw.
	/// The work calls the delegate fields through Invoke. It runs on the dialog's own thread, as
	/// the views that its changes reach own their windows there; each step lets the dialog's
	/// messages run, so that it paints and its Cancel button sets the stop event.
	/// </summary>
	public class Progress_Bar : Form
	{
		public Delegate_NextStep NextStep;
		public Delegate_DisableCancel DisableCancel;
		public Delegate_AddSteps AddSteps;
		public event ExceptionEventHandler OnExceptionInThread;

		private IRunThread m_runThread;
		private ManualResetEvent m_stop = new ManualResetEvent(false);
		private ProgressBar m_bar = new ProgressBar();
		private Label m_label = new Label();
		private Button m_cancel = new Button();
		private bool m_cancelled = false;

		public Progress_Bar(string title, params object[] args)
		{
			m_runThread = args[0] as IRunThread;
			NextStep = new Delegate_NextStep(OnNextStep);
			DisableCancel = new Delegate_DisableCancel(OnDisableCancel);
			AddSteps = new Delegate_AddSteps(OnAddSteps);

			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(400, 110);
			m_label.SetBounds(12, 12, 376, 20);
			m_bar.SetBounds(12, 38, 376, 20);
			m_bar.Maximum = Math.Max(1, m_runThread.GetSteps());
			m_cancel.SetBounds(313, 72, 75, 25);
			m_cancel.Text = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("Button.Cancel");
			m_cancel.Click += new EventHandler(OnCancel);
			Controls.AddRange(new Control[] { m_label, m_bar, m_cancel });
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			BeginInvoke(new MethodInvoker(Work));
		}

		private void Work()
		{
			DialogResult result;
			try
			{
				m_runThread.Run(this, m_stop);
				result = m_cancelled ? DialogResult.Cancel : DialogResult.OK;
			}
			catch (Exception e)
			{
				if (OnExceptionInThread != null)
					OnExceptionInThread(this, e);
				result = DialogResult.Abort;
			}
			BeginInvoke(new MethodInvoker(delegate { DialogResult = result; }));
		}

		private void OnCancel(object sender, EventArgs e)
		{
			m_cancelled = true;
			m_cancel.Enabled = false;
			m_stop.Set();
		}

		private void OnNextStep(string text, bool step)
		{
			m_label.Text = text;
			if (step && m_bar.Value < m_bar.Maximum)
				m_bar.Value++;
			Application.DoEvents();
		}

		private void OnDisableCancel(bool disable)
		{
			m_cancel.Enabled = !disable && !m_cancelled;
		}

		private void OnAddSteps(int steps)
		{
			m_bar.Maximum += steps;
		}
	}
}
