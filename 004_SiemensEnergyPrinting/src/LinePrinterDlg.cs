/*
 * Settings dialog for a line printer, exposing the printer list and the form-feed line count,
 * carriage-return character count and tab width boxes as public fields, with defaults 60, 80 and
 * 8. OK and Cancel close it with the matching DialogResult. Every edit or printer event runs
 * Check, which keeps OK disabled until all three boxes hold valid integers and a printer is
 * selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Zusammenfassung für LinePrinterDlg.
	/// </summary>
	internal class LinePrinterDlg : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ComboBox comboBoxPrinter;
		private System.Windows.Forms.Label labelPrinter;
		private System.Windows.Forms.Label labelLineCount;
		public System.Windows.Forms.TextBox textBoxLineCount;
		private System.Windows.Forms.Label labelCharCount;
		public System.Windows.Forms.TextBox textBoxCharCount;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelTabulator;
		public System.Windows.Forms.TextBox textBoxTabulator;
		/// <summary>
		/// Check uses this culture to parse and reformat the numbers. It is taken from the creating
		/// thread's UI culture at construction and is public, so it can be replaced.
		/// </summary>
		public System.Globalization.CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture; 
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		#region LinePrinterDlg
		public LinePrinterDlg()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung.
			//
			InitializeComponent();
		}
		#endregion

		#region dispose
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent 
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxPrinter = new System.Windows.Forms.ComboBox();
			this.labelPrinter = new System.Windows.Forms.Label();
			this.labelLineCount = new System.Windows.Forms.Label();
			this.textBoxLineCount = new System.Windows.Forms.TextBox();
			this.labelCharCount = new System.Windows.Forms.Label();
			this.textBoxCharCount = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelTabulator = new System.Windows.Forms.Label();
			this.textBoxTabulator = new System.Windows.Forms.TextBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboBoxPrinter
			// 
			this.comboBoxPrinter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxPrinter.Location = new System.Drawing.Point(200, 8);
			this.comboBoxPrinter.Name = "comboBoxPrinter";
			this.comboBoxPrinter.Size = new System.Drawing.Size(280, 21);
			this.comboBoxPrinter.TabIndex = 0;
			this.comboBoxPrinter.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrinter_SelectedIndexChanged);
			this.comboBoxPrinter.Leave += new System.EventHandler(this.comboBoxPrinter_Leave);
			this.comboBoxPrinter.SelectionChangeCommitted += new System.EventHandler(this.comboBoxPrinter_SelectionChangeCommitted);
			// 
			// labelPrinter
			// 
			this.labelPrinter.Location = new System.Drawing.Point(8, 8);
			this.labelPrinter.Name = "labelPrinter";
			this.labelPrinter.Size = new System.Drawing.Size(192, 16);
			this.labelPrinter.TabIndex = 1;
			this.labelPrinter.Text = "Select a lineprinter:";
			// 
			// labelLineCount
			// 
			this.labelLineCount.Location = new System.Drawing.Point(8, 32);
			this.labelLineCount.Name = "labelLineCount";
			this.labelLineCount.Size = new System.Drawing.Size(192, 16);
			this.labelLineCount.TabIndex = 1;
			this.labelLineCount.Text = "Insert formfeed after line:";
			// 
			// textBoxLineCount
			// 
			this.textBoxLineCount.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBoxLineCount.Location = new System.Drawing.Point(200, 32);
			this.textBoxLineCount.Name = "textBoxLineCount";
			this.textBoxLineCount.Size = new System.Drawing.Size(280, 20);
			this.textBoxLineCount.TabIndex = 2;
			this.textBoxLineCount.Text = "60";
			this.textBoxLineCount.TextChanged += new System.EventHandler(this.textBoxLineCount_TextChanged);
			// 
			// labelCharCount
			// 
			this.labelCharCount.Location = new System.Drawing.Point(8, 56);
			this.labelCharCount.Name = "labelCharCount";
			this.labelCharCount.Size = new System.Drawing.Size(192, 16);
			this.labelCharCount.TabIndex = 1;
			this.labelCharCount.Text = "Insert chariage return after character:";
			// 
			// textBoxCharCount
			// 
			this.textBoxCharCount.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBoxCharCount.Location = new System.Drawing.Point(200, 56);
			this.textBoxCharCount.Name = "textBoxCharCount";
			this.textBoxCharCount.Size = new System.Drawing.Size(280, 20);
			this.textBoxCharCount.TabIndex = 2;
			this.textBoxCharCount.Text = "80";
			this.textBoxCharCount.TextChanged += new System.EventHandler(this.textBoxCharCount_TextChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new System.Drawing.Point(8, 112);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// labelTabulator
			// 
			this.labelTabulator.Location = new System.Drawing.Point(8, 80);
			this.labelTabulator.Name = "labelTabulator";
			this.labelTabulator.Size = new System.Drawing.Size(192, 16);
			this.labelTabulator.TabIndex = 1;
			this.labelTabulator.Text = "Tabstop width in characters:";
			// 
			// textBoxTabulator
			// 
			this.textBoxTabulator.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBoxTabulator.Location = new System.Drawing.Point(200, 80);
			this.textBoxTabulator.Name = "textBoxTabulator";
			this.textBoxTabulator.Size = new System.Drawing.Size(280, 20);
			this.textBoxTabulator.TabIndex = 2;
			this.textBoxTabulator.Text = "8";
			this.textBoxTabulator.TextChanged += new System.EventHandler(this.textBoxTabulator_TextChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(408, 112);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// LinePrinterDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 141);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxLineCount);
			this.Controls.Add(this.textBoxCharCount);
			this.Controls.Add(this.textBoxTabulator);
			this.Controls.Add(this.labelPrinter);
			this.Controls.Add(this.comboBoxPrinter);
			this.Controls.Add(this.labelLineCount);
			this.Controls.Add(this.labelCharCount);
			this.Controls.Add(this.labelTabulator);
			this.Controls.Add(this.buttonCancel);
			this.Name = "LinePrinterDlg";
			this.Text = "LinePrinter Settings";
			this.ResumeLayout(false);

		}
		#endregion

		#region Check
		/// <summary>
		/// Parses the three boxes as Int32 in cultureInfo and writes each back in its canonical
		/// form, so "060" becomes "60". Any non-integer or out-of-range entry disables OK;
		/// otherwise OK follows whether a printer is selected. Zero and negative numbers pass.
		/// </summary>
		private void Check()
		{
			try
			{
				this.textBoxCharCount.Text = Convert.ToInt32(this.textBoxCharCount.Text,this.cultureInfo).ToString(this.cultureInfo);
				this.textBoxLineCount.Text = Convert.ToInt32(this.textBoxLineCount.Text,this.cultureInfo).ToString(this.cultureInfo);
				this.textBoxTabulator.Text = Convert.ToInt32(this.textBoxTabulator.Text,this.cultureInfo).ToString(this.cultureInfo);
				this.buttonOK.Enabled = (this.comboBoxPrinter.SelectedItem==null)?false:true;
			}
			catch(System.FormatException)
			{
				this.buttonOK.Enabled = false;
			}
			catch(System.OverflowException)
			{
				this.buttonOK.Enabled = false;
			}
		}
		#endregion

		#region EventHandlers
		private void textBoxCharCount_TextChanged(object sender, System.EventArgs e)
		{
			Check();
		}

		private void textBoxLineCount_TextChanged(object sender, System.EventArgs e)
		{
			Check();
		}

		private void textBoxTabulator_TextChanged(object sender, System.EventArgs e)
		{
			Check();
		}

		/// <summary>
		/// All three printer events rerun Check, so OK tracks the current selection however it
		/// changed.
		/// </summary>
		private void comboBoxPrinter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Check();
		}

		private void comboBoxPrinter_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			Check();
		}

		private void comboBoxPrinter_Leave(object sender, System.EventArgs e)
		{
			Check();
		}
		#endregion
	}
}
