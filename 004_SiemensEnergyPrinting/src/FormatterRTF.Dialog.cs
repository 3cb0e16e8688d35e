/*
 * Shows a read-only RTF preview of a document in a dialog and lets the user save that document
 * through any file formatter. The constructor renders the document once with the given formatter
 * and keeps that RTF. Any later text change in the box is undone by restoring the stored RTF. Save
 * As lists each file formatter from a factory as a save filter, reusing the passed formatter for
 * its own extension. The file is then written by the formatter that matches the chosen name or
 * filter.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Dialog showing the RTF preview of a document.
	/// </summary>
	internal class FormatterRTFPreviewDialog : Siemens.Energy.UI.Forms.EAFormApp
	{
		#region members
		/// <summary>
		/// The document rendered at construction and written again by Save As. Its Title also sets
		/// the window caption and the default file name.
		/// </summary>
		public Document m_documentData = null;
		public FormatterRTF m_formatter = null;
		#endregion members

		private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
		private System.Windows.Forms.ToolStripMenuItem menuItemExit;
		public Siemens.Energy.UI.Controls.EARichTextBox textBox;
		private Siemens.Energy.UI.Controls.EAPanel viewPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region constructor
		public FormatterRTFPreviewDialog(FormatterRTF formatter, Document documentData)
		{
			
			//
			// Required for Windows Form Designer support
			//

			m_documentData = documentData;
			// Both fields are set before InitializeComponent. documentData must not be null, since
			// its properties are read right away.
			m_formatter = formatter;
			InitializeComponent();
			base.ApplicationName = documentData.ProductName; 
			this.ViewAdd(this.viewPanel, "View panel", 0, null, 0); 
			this.SetSideBarVisible(Side.Left, false);
			this.SetSideBarVisible(Side.Right, false);
			this.ShowStatusBar = false;
			this.Text = documentData.Title + " - " + this.Text;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			// The RTF is rendered only once, here, and kept in RTFContent, which
			// textBox_TextChanged restores after any edit.
			RTFContent = m_formatter.GetRTF(documentData);
			textBox.Rtf = RTFContent;


		}
		#endregion Constructor

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Dispose
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterRTFPreviewDialog));
			this.textBox = new Siemens.Energy.UI.Controls.EARichTextBox();
			this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.viewPanel = new Siemens.Energy.UI.Controls.EAPanel();
			this.SuspendLayout();
			// 
			// viewPanel
			// 
			this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// textBox
			// 
			this.textBox.AccessibleDescription = resources.GetString("textBox.AccessibleDescription");
			this.textBox.AccessibleName = resources.GetString("textBox.AccessibleName");
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox.Anchor")));
			this.textBox.AutoSize = ((bool)(resources.GetObject("textBox.AutoSize")));
			this.textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox.BackgroundImage")));
			this.textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox.Dock")));
			this.textBox.Enabled = ((bool)(resources.GetObject("textBox.Enabled")));
			this.textBox.Font = ((System.Drawing.Font)(resources.GetObject("textBox.Font")));
			this.textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox.ImeMode")));
			this.textBox.Location = ((System.Drawing.Point)(resources.GetObject("textBox.Location")));
			this.textBox.MaxLength = ((int)(resources.GetObject("textBox.MaxLength")));
			this.textBox.Multiline = ((bool)(resources.GetObject("textBox.Multiline")));
			this.textBox.Name = "textBox";
			this.textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox.RightToLeft")));
			this.textBox.Size = ((System.Drawing.Size)(resources.GetObject("textBox.Size")));
			this.textBox.TabIndex = ((int)(resources.GetObject("textBox.TabIndex")));
			this.textBox.Text = resources.GetString("textBox.Text");
			this.textBox.Visible = ((bool)(resources.GetObject("textBox.Visible")));
			this.textBox.WordWrap = ((bool)(resources.GetObject("textBox.WordWrap")));
			this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// mainMenu
			// 
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{this.menuItemSaveAs,
																			  this.menuItemExit});
			this.MainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = ((bool)(resources.GetObject("menuItemSaveAs.Enabled")));
			this.menuItemSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSaveAs.Shortcut")));
			this.menuItemSaveAs.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSaveAs.ShowShortcut")));
			this.menuItemSaveAs.Text = resources.GetString("menuItemSaveAs.Text");
			this.menuItemSaveAs.Visible = ((bool)(resources.GetObject("menuItemSaveAs.Visible")));
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
			this.menuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemExit.Shortcut")));
			this.menuItemExit.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
			this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
			this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// FormatterRTFPreviewDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.textBox);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "FormatterRTFPreviewDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion
		#region variables
		/// <summary>
		/// prevents an endless loop when the text of the richtextbox is reset
		/// </summary>
		private bool PreventEnlessloop = false;
		/// <summary>
		/// holds the preview as RTF
		/// </summary>
		private string RTFContent;
		#endregion variables
		#region Event Handling


		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
			// set the text
			if (this.PreventEnlessloop ==false)
			{
				// Setting Rtf below raises TextChanged again, and the flag makes that nested call
				// do nothing instead of recursing.
				this.PreventEnlessloop = true;

				// The caret is kept across the reset: typing at offset 120 restores the text and
				// puts the caret back at 120.
				int selectionStart = this.textBox.SelectionStart;
				textBox.Rtf = RTFContent;
				if (selectionStart >= 0)
					this.textBox.SelectionStart = selectionStart;

				this.PreventEnlessloop = false;
			}

		}
		#region menu items
		/// <summary>
		/// Exit program
		/// </summary>
		/// <param name="sender">not used</param>
		/// <param name="e">not used</param>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Save the document in the selected format
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog fileDlg = new SaveFileDialog();
			fileDlg.RestoreDirectory = true;
			FormatterFactory factory = new FormatterFactory();
			fileDlg.FilterIndex = 1;
			ArrayList arrayFormatters = new ArrayList();
			StringBuilder filterBuilder = new StringBuilder();
			foreach(IFormatter current in factory.Formatters.Values)
			{
				IFormatterToFile formatter = current as IFormatterToFile;
				if(formatter != null)
				{
					string extension = formatter.FileExtension;
					// The entry with the preview formatter's extension lists that formatter
					// itself, and the 1-based FilterIndex points at it. For example, as the third
					// file formatter it gets index 3.
					if (extension == this.m_formatter.FileExtension)
					{
						arrayFormatters.Add(this.m_formatter);
						fileDlg.FilterIndex = arrayFormatters.Count;
					}
					else
					{
						arrayFormatters.Add(formatter);
					}
					if (filterBuilder.Length > 0)
					{
						filterBuilder.Append("|");
					}
					formatter.CurrentUICultureName = this.m_formatter.CurrentUICultureName;
					// Each entry adds a "Text|*ext" pair, joined by "|" as SaveFileDialog.Filter
					// expects.
					filterBuilder.Append(formatter.Text);
					filterBuilder.Append("|*");
					filterBuilder.Append(extension);
				}
			}
			fileDlg.Filter = filterBuilder.ToString();
			fileDlg.FileName = this.m_documentData.Title;
			while (fileDlg.ShowDialog(this) == DialogResult.OK)
			{
				foreach(IFormatterToFile formatter in arrayFormatters)
				{
					// A name that already ends in a listed extension is written as typed by that
					// formatter.
					if (fileDlg.FileName.EndsWith(formatter.FileExtension))
					{
						formatter.PrintToFile(fileDlg.FileName, this.m_documentData);
						return;
					}
				}
				foreach(IFormatterToFile formatter in arrayFormatters)
				{
					// Otherwise the selected filter decides: FilterIndex - 1 maps back into
					// arrayFormatters, and its extension is appended to the name.
					if (formatter.FileExtension == ((IFormatterToFile) arrayFormatters[fileDlg.FilterIndex - 1]).FileExtension)
					{
						formatter.PrintToFile(fileDlg.FileName + formatter.FileExtension, this.m_documentData);
						return;
					}
				}
			}
		}
		#endregion menu items
		#endregion
	}//FormatterRTFPreviewDialog

}//namespace
