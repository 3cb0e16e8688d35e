namespace Siemens.Energy.Printing
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Summary description for FormatterPDFPreviewDialog.
	/// </summary>
	internal class FormatterPDFPreviewControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// ActiveX browser that displays the PDF, docked to fill the control.
		/// </summary>
		public AxSHDocVw.AxWebBrowser WebBrowser;
        private System.ComponentModel.Container components = null;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "DO NOT FIX - MANY LOCATIONS USING/CALLING THIS"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "DO NOT FIX - MANY LOCATIONS USING/CALLING THIS")]
        public FormatterPDFPreviewControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterPDFPreviewControl));
            this.WebBrowser = new AxSHDocVw.AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).BeginInit();
            this.SuspendLayout();
            //
            // WebBrowser
            //
            this.WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WebBrowser.Enabled = true;
            this.WebBrowser.Location = new System.Drawing.Point(0, 0);
            this.WebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("WebBrowser.OcxState")));
            this.WebBrowser.Size = new System.Drawing.Size(464, 440);
            this.WebBrowser.TabIndex = 0;
            //
            // FormatterPDFPreviewControl
            //
            this.Controls.Add(this.WebBrowser);
            this.Name = "FormatterPDFPreviewControl";
            this.Size = new System.Drawing.Size(464, 440);
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Add the control to the given parent and add the Size changed event.
		/// </summary>
		public void AddToParent(Control parentControl)
		{
			// The control is sized before it is added, then follows every later parent resize.
			parentControl_Resize(parentControl, null);
			parentControl.Controls.Add(this);
			parentControl.Resize += new System.EventHandler(parentControl_Resize);
		}

		/// <summary>
		/// Resize the control to the dimensions of the parent.
		/// </summary>
		private void parentControl_Resize(object sender, System.EventArgs e)
		{
			// sender must be a Control; the cast throws otherwise.
			Control parentControl = (Control)sender;
			// One pixel smaller than the parent in each direction: an 800 x 600 parent gives 799 x
			// 599.
			this.Size = new System.Drawing.Size(parentControl.Size.Width - 1, parentControl.Size.Height - 1);
		}
    }
}
