/*
 * Shows an about dialog whose layout, texts and images all come from the form's resources. The
 * constructor then overwrites a few labels at run time: licensee name and company from the
 * registry reader singleton, and the product version. Its OK button carries DialogResult.OK, so it
 * closes the form when the dialog is shown with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.Helpers;


namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// About box showing version and licensee information
	/// </summary>
	public class AboutBox : Form
	{
        private System.Windows.Forms.Label m_label_Title;
        private System.Windows.Forms.Label m_label_Name;
        private System.Windows.Forms.Label m_label_Organization;
        private System.Windows.Forms.Label m_label_1stline;
        private System.Windows.Forms.Label m_label_2ndline;
        private System.Windows.Forms.Label m_label_3rdline;
        private System.Windows.Forms.Label m_label_4thline;
        private System.Windows.Forms.Label m_label_5thline;
        private System.Windows.Forms.Label m_label_Separator;
        private System.Windows.Forms.Button m_button_Ok;
        private System.Windows.Forms.Panel m_panel_LicenseInfo;
        private System.Windows.Forms.PictureBox m_pictureBox;
        private System.Windows.Forms.Label m_label_Version;
        private System.Windows.Forms.Label m_label_CorrectionVersion;
       
		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;




        public AboutBox()
		{
			// Must run first: the labels are created here, and setting their Text earlier would
			// throw NullReferenceException.
			InitializeComponent();
            
			// Put licensee information into panel
			if (FenbeliaRegReader.Instance.IsValid)
			{
				// When IsValid is false, both labels keep their text from resources.
				m_label_Name.Text = FenbeliaRegReader.Instance.Name;
				m_label_Organization.Text =	FenbeliaRegReader.Instance.Company;
            }

            // Application.ProductVersion is read from the version attributes of the entry
            // assembly.
            m_label_Version.Text= Application.ProductVersion;
            // Blanks any text this label got from resources.
            m_label_CorrectionVersion.Text= String.Empty;
        }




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




		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutBox));
            this.m_label_Separator = new System.Windows.Forms.Label();
            this.m_button_Ok = new System.Windows.Forms.Button();
            this.m_label_Title = new System.Windows.Forms.Label();
            this.m_label_Name = new System.Windows.Forms.Label();
            this.m_label_Organization = new System.Windows.Forms.Label();
            this.m_label_1stline = new System.Windows.Forms.Label();
            this.m_label_2ndline = new System.Windows.Forms.Label();
            this.m_label_3rdline = new System.Windows.Forms.Label();
            this.m_label_4thline = new System.Windows.Forms.Label();
            this.m_label_5thline = new System.Windows.Forms.Label();
            this.m_panel_LicenseInfo = new System.Windows.Forms.Panel();
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_label_Version = new System.Windows.Forms.Label();
            this.m_label_CorrectionVersion = new System.Windows.Forms.Label();
            this.m_panel_LicenseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_label_Separator
            // 
            this.m_label_Separator.AccessibleDescription = resources.GetString("m_label_Separator.AccessibleDescription");
            this.m_label_Separator.AccessibleName = resources.GetString("m_label_Separator.AccessibleName");
            this.m_label_Separator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Separator.Anchor")));
            this.m_label_Separator.AutoSize = ((bool)(resources.GetObject("m_label_Separator.AutoSize")));
            this.m_label_Separator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_label_Separator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Separator.Dock")));
            this.m_label_Separator.Enabled = ((bool)(resources.GetObject("m_label_Separator.Enabled")));
            this.m_label_Separator.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_label_Separator.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Separator.Font")));
            this.m_label_Separator.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Separator.Image")));
            this.m_label_Separator.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Separator.ImageAlign")));
            this.m_label_Separator.ImageIndex = ((int)(resources.GetObject("m_label_Separator.ImageIndex")));
            this.m_label_Separator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Separator.ImeMode")));
            this.m_label_Separator.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Separator.Location")));
            this.m_label_Separator.Name = "m_label_Separator";
            this.m_label_Separator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Separator.RightToLeft")));
            this.m_label_Separator.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Separator.Size")));
            this.m_label_Separator.TabIndex = ((int)(resources.GetObject("m_label_Separator.TabIndex")));
            this.m_label_Separator.Text = resources.GetString("m_label_Separator.Text");
            this.m_label_Separator.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Separator.TextAlign")));
            this.m_label_Separator.Visible = ((bool)(resources.GetObject("m_label_Separator.Visible")));
            // 
            // m_button_Ok
            // 
            this.m_button_Ok.AccessibleDescription = resources.GetString("m_button_Ok.AccessibleDescription");
            this.m_button_Ok.AccessibleName = resources.GetString("m_button_Ok.AccessibleName");
            this.m_button_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_button_Ok.Anchor")));
            this.m_button_Ok.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_button_Ok.BackgroundImage")));
            this.m_button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_button_Ok.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_button_Ok.Dock")));
            this.m_button_Ok.Enabled = ((bool)(resources.GetObject("m_button_Ok.Enabled")));
            this.m_button_Ok.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_button_Ok.FlatStyle")));
            this.m_button_Ok.Font = ((System.Drawing.Font)(resources.GetObject("m_button_Ok.Font")));
            this.m_button_Ok.Image = ((System.Drawing.Image)(resources.GetObject("m_button_Ok.Image")));
            this.m_button_Ok.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_button_Ok.ImageAlign")));
            this.m_button_Ok.ImageIndex = ((int)(resources.GetObject("m_button_Ok.ImageIndex")));
            this.m_button_Ok.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_button_Ok.ImeMode")));
            this.m_button_Ok.Location = ((System.Drawing.Point)(resources.GetObject("m_button_Ok.Location")));
            this.m_button_Ok.Name = "m_button_Ok";
            this.m_button_Ok.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_button_Ok.RightToLeft")));
            this.m_button_Ok.Size = ((System.Drawing.Size)(resources.GetObject("m_button_Ok.Size")));
            this.m_button_Ok.TabIndex = ((int)(resources.GetObject("m_button_Ok.TabIndex")));
            this.m_button_Ok.Text = resources.GetString("m_button_Ok.Text");
            this.m_button_Ok.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_button_Ok.TextAlign")));
            this.m_button_Ok.Visible = ((bool)(resources.GetObject("m_button_Ok.Visible")));
            // 
            // m_label_Title
            // 
            this.m_label_Title.AccessibleDescription = resources.GetString("m_label_Title.AccessibleDescription");
            this.m_label_Title.AccessibleName = resources.GetString("m_label_Title.AccessibleName");
            this.m_label_Title.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Title.Anchor")));
            this.m_label_Title.AutoSize = ((bool)(resources.GetObject("m_label_Title.AutoSize")));
            this.m_label_Title.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Title.Dock")));
            this.m_label_Title.Enabled = ((bool)(resources.GetObject("m_label_Title.Enabled")));
            this.m_label_Title.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Title.Font")));
            this.m_label_Title.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Title.Image")));
            this.m_label_Title.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Title.ImageAlign")));
            this.m_label_Title.ImageIndex = ((int)(resources.GetObject("m_label_Title.ImageIndex")));
            this.m_label_Title.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Title.ImeMode")));
            this.m_label_Title.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Title.Location")));
            this.m_label_Title.Name = "m_label_Title";
            this.m_label_Title.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Title.RightToLeft")));
            this.m_label_Title.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Title.Size")));
            this.m_label_Title.TabIndex = ((int)(resources.GetObject("m_label_Title.TabIndex")));
            this.m_label_Title.Text = resources.GetString("m_label_Title.Text");
            this.m_label_Title.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Title.TextAlign")));
            this.m_label_Title.Visible = ((bool)(resources.GetObject("m_label_Title.Visible")));
            // 
            // m_label_Name
            // 
            this.m_label_Name.AccessibleDescription = resources.GetString("m_label_Name.AccessibleDescription");
            this.m_label_Name.AccessibleName = resources.GetString("m_label_Name.AccessibleName");
            this.m_label_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Name.Anchor")));
            this.m_label_Name.AutoSize = ((bool)(resources.GetObject("m_label_Name.AutoSize")));
            this.m_label_Name.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Name.Dock")));
            this.m_label_Name.Enabled = ((bool)(resources.GetObject("m_label_Name.Enabled")));
            this.m_label_Name.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Name.Font")));
            this.m_label_Name.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Name.Image")));
            this.m_label_Name.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Name.ImageAlign")));
            this.m_label_Name.ImageIndex = ((int)(resources.GetObject("m_label_Name.ImageIndex")));
            this.m_label_Name.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Name.ImeMode")));
            this.m_label_Name.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Name.Location")));
            this.m_label_Name.Name = "m_label_Name";
            this.m_label_Name.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Name.RightToLeft")));
            this.m_label_Name.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Name.Size")));
            this.m_label_Name.TabIndex = ((int)(resources.GetObject("m_label_Name.TabIndex")));
            this.m_label_Name.Text = resources.GetString("m_label_Name.Text");
            this.m_label_Name.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Name.TextAlign")));
            this.m_label_Name.Visible = ((bool)(resources.GetObject("m_label_Name.Visible")));
            // 
            // m_label_Organization
            // 
            this.m_label_Organization.AccessibleDescription = resources.GetString("m_label_Organization.AccessibleDescription");
            this.m_label_Organization.AccessibleName = resources.GetString("m_label_Organization.AccessibleName");
            this.m_label_Organization.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Organization.Anchor")));
            this.m_label_Organization.AutoSize = ((bool)(resources.GetObject("m_label_Organization.AutoSize")));
            this.m_label_Organization.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Organization.Dock")));
            this.m_label_Organization.Enabled = ((bool)(resources.GetObject("m_label_Organization.Enabled")));
            this.m_label_Organization.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Organization.Font")));
            this.m_label_Organization.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Organization.Image")));
            this.m_label_Organization.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Organization.ImageAlign")));
            this.m_label_Organization.ImageIndex = ((int)(resources.GetObject("m_label_Organization.ImageIndex")));
            this.m_label_Organization.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Organization.ImeMode")));
            this.m_label_Organization.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Organization.Location")));
            this.m_label_Organization.Name = "m_label_Organization";
            this.m_label_Organization.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Organization.RightToLeft")));
            this.m_label_Organization.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Organization.Size")));
            this.m_label_Organization.TabIndex = ((int)(resources.GetObject("m_label_Organization.TabIndex")));
            this.m_label_Organization.Text = resources.GetString("m_label_Organization.Text");
            this.m_label_Organization.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Organization.TextAlign")));
            this.m_label_Organization.Visible = ((bool)(resources.GetObject("m_label_Organization.Visible")));
            // 
            // m_label_1stline
            // 
            this.m_label_1stline.AccessibleDescription = resources.GetString("m_label_1stline.AccessibleDescription");
            this.m_label_1stline.AccessibleName = resources.GetString("m_label_1stline.AccessibleName");
            this.m_label_1stline.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_1stline.Anchor")));
            this.m_label_1stline.AutoSize = ((bool)(resources.GetObject("m_label_1stline.AutoSize")));
            this.m_label_1stline.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_1stline.Dock")));
            this.m_label_1stline.Enabled = ((bool)(resources.GetObject("m_label_1stline.Enabled")));
            this.m_label_1stline.Font = ((System.Drawing.Font)(resources.GetObject("m_label_1stline.Font")));
            this.m_label_1stline.Image = ((System.Drawing.Image)(resources.GetObject("m_label_1stline.Image")));
            this.m_label_1stline.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_1stline.ImageAlign")));
            this.m_label_1stline.ImageIndex = ((int)(resources.GetObject("m_label_1stline.ImageIndex")));
            this.m_label_1stline.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_1stline.ImeMode")));
            this.m_label_1stline.Location = ((System.Drawing.Point)(resources.GetObject("m_label_1stline.Location")));
            this.m_label_1stline.Name = "m_label_1stline";
            this.m_label_1stline.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_1stline.RightToLeft")));
            this.m_label_1stline.Size = ((System.Drawing.Size)(resources.GetObject("m_label_1stline.Size")));
            this.m_label_1stline.TabIndex = ((int)(resources.GetObject("m_label_1stline.TabIndex")));
            this.m_label_1stline.Text = resources.GetString("m_label_1stline.Text");
            this.m_label_1stline.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_1stline.TextAlign")));
            this.m_label_1stline.Visible = ((bool)(resources.GetObject("m_label_1stline.Visible")));
            // 
            // m_label_2ndline
            // 
            this.m_label_2ndline.AccessibleDescription = resources.GetString("m_label_2ndline.AccessibleDescription");
            this.m_label_2ndline.AccessibleName = resources.GetString("m_label_2ndline.AccessibleName");
            this.m_label_2ndline.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_2ndline.Anchor")));
            this.m_label_2ndline.AutoSize = ((bool)(resources.GetObject("m_label_2ndline.AutoSize")));
            this.m_label_2ndline.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_2ndline.Dock")));
            this.m_label_2ndline.Enabled = ((bool)(resources.GetObject("m_label_2ndline.Enabled")));
            this.m_label_2ndline.Font = ((System.Drawing.Font)(resources.GetObject("m_label_2ndline.Font")));
            this.m_label_2ndline.Image = ((System.Drawing.Image)(resources.GetObject("m_label_2ndline.Image")));
            this.m_label_2ndline.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_2ndline.ImageAlign")));
            this.m_label_2ndline.ImageIndex = ((int)(resources.GetObject("m_label_2ndline.ImageIndex")));
            this.m_label_2ndline.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_2ndline.ImeMode")));
            this.m_label_2ndline.Location = ((System.Drawing.Point)(resources.GetObject("m_label_2ndline.Location")));
            this.m_label_2ndline.Name = "m_label_2ndline";
            this.m_label_2ndline.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_2ndline.RightToLeft")));
            this.m_label_2ndline.Size = ((System.Drawing.Size)(resources.GetObject("m_label_2ndline.Size")));
            this.m_label_2ndline.TabIndex = ((int)(resources.GetObject("m_label_2ndline.TabIndex")));
            this.m_label_2ndline.Text = resources.GetString("m_label_2ndline.Text");
            this.m_label_2ndline.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_2ndline.TextAlign")));
            this.m_label_2ndline.Visible = ((bool)(resources.GetObject("m_label_2ndline.Visible")));
            // 
            // m_label_3rdline
            // 
            this.m_label_3rdline.AccessibleDescription = resources.GetString("m_label_3rdline.AccessibleDescription");
            this.m_label_3rdline.AccessibleName = resources.GetString("m_label_3rdline.AccessibleName");
            this.m_label_3rdline.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_3rdline.Anchor")));
            this.m_label_3rdline.AutoSize = ((bool)(resources.GetObject("m_label_3rdline.AutoSize")));
            this.m_label_3rdline.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_3rdline.Dock")));
            this.m_label_3rdline.Enabled = ((bool)(resources.GetObject("m_label_3rdline.Enabled")));
            this.m_label_3rdline.Font = ((System.Drawing.Font)(resources.GetObject("m_label_3rdline.Font")));
            this.m_label_3rdline.Image = ((System.Drawing.Image)(resources.GetObject("m_label_3rdline.Image")));
            this.m_label_3rdline.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_3rdline.ImageAlign")));
            this.m_label_3rdline.ImageIndex = ((int)(resources.GetObject("m_label_3rdline.ImageIndex")));
            this.m_label_3rdline.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_3rdline.ImeMode")));
            this.m_label_3rdline.Location = ((System.Drawing.Point)(resources.GetObject("m_label_3rdline.Location")));
            this.m_label_3rdline.Name = "m_label_3rdline";
            this.m_label_3rdline.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_3rdline.RightToLeft")));
            this.m_label_3rdline.Size = ((System.Drawing.Size)(resources.GetObject("m_label_3rdline.Size")));
            this.m_label_3rdline.TabIndex = ((int)(resources.GetObject("m_label_3rdline.TabIndex")));
            this.m_label_3rdline.Text = resources.GetString("m_label_3rdline.Text");
            this.m_label_3rdline.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_3rdline.TextAlign")));
            this.m_label_3rdline.Visible = ((bool)(resources.GetObject("m_label_3rdline.Visible")));
            // 
            // m_label_4thline
            // 
            this.m_label_4thline.AccessibleDescription = resources.GetString("m_label_4thline.AccessibleDescription");
            this.m_label_4thline.AccessibleName = resources.GetString("m_label_4thline.AccessibleName");
            this.m_label_4thline.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_4thline.Anchor")));
            this.m_label_4thline.AutoSize = ((bool)(resources.GetObject("m_label_4thline.AutoSize")));
            this.m_label_4thline.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_4thline.Dock")));
            this.m_label_4thline.Enabled = ((bool)(resources.GetObject("m_label_4thline.Enabled")));
            this.m_label_4thline.Font = ((System.Drawing.Font)(resources.GetObject("m_label_4thline.Font")));
            this.m_label_4thline.Image = ((System.Drawing.Image)(resources.GetObject("m_label_4thline.Image")));
            this.m_label_4thline.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_4thline.ImageAlign")));
            this.m_label_4thline.ImageIndex = ((int)(resources.GetObject("m_label_4thline.ImageIndex")));
            this.m_label_4thline.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_4thline.ImeMode")));
            this.m_label_4thline.Location = ((System.Drawing.Point)(resources.GetObject("m_label_4thline.Location")));
            this.m_label_4thline.Name = "m_label_4thline";
            this.m_label_4thline.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_4thline.RightToLeft")));
            this.m_label_4thline.Size = ((System.Drawing.Size)(resources.GetObject("m_label_4thline.Size")));
            this.m_label_4thline.TabIndex = ((int)(resources.GetObject("m_label_4thline.TabIndex")));
            this.m_label_4thline.Text = resources.GetString("m_label_4thline.Text");
            this.m_label_4thline.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_4thline.TextAlign")));
            this.m_label_4thline.Visible = ((bool)(resources.GetObject("m_label_4thline.Visible")));
            // 
            // m_label_5thline
            // 
            this.m_label_5thline.AccessibleDescription = resources.GetString("m_label_5thline.AccessibleDescription");
            this.m_label_5thline.AccessibleName = resources.GetString("m_label_5thline.AccessibleName");
            this.m_label_5thline.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_5thline.Anchor")));
            this.m_label_5thline.AutoSize = ((bool)(resources.GetObject("m_label_5thline.AutoSize")));
            this.m_label_5thline.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_5thline.Dock")));
            this.m_label_5thline.Enabled = ((bool)(resources.GetObject("m_label_5thline.Enabled")));
            this.m_label_5thline.Font = ((System.Drawing.Font)(resources.GetObject("m_label_5thline.Font")));
            this.m_label_5thline.Image = ((System.Drawing.Image)(resources.GetObject("m_label_5thline.Image")));
            this.m_label_5thline.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_5thline.ImageAlign")));
            this.m_label_5thline.ImageIndex = ((int)(resources.GetObject("m_label_5thline.ImageIndex")));
            this.m_label_5thline.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_5thline.ImeMode")));
            this.m_label_5thline.Location = ((System.Drawing.Point)(resources.GetObject("m_label_5thline.Location")));
            this.m_label_5thline.Name = "m_label_5thline";
            this.m_label_5thline.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_5thline.RightToLeft")));
            this.m_label_5thline.Size = ((System.Drawing.Size)(resources.GetObject("m_label_5thline.Size")));
            this.m_label_5thline.TabIndex = ((int)(resources.GetObject("m_label_5thline.TabIndex")));
            this.m_label_5thline.Text = resources.GetString("m_label_5thline.Text");
            this.m_label_5thline.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_5thline.TextAlign")));
            this.m_label_5thline.Visible = ((bool)(resources.GetObject("m_label_5thline.Visible")));
            // 
            // m_panel_LicenseInfo
            // 
            this.m_panel_LicenseInfo.AccessibleDescription = resources.GetString("m_panel_LicenseInfo.AccessibleDescription");
            this.m_panel_LicenseInfo.AccessibleName = resources.GetString("m_panel_LicenseInfo.AccessibleName");
            this.m_panel_LicenseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_panel_LicenseInfo.Anchor")));
            this.m_panel_LicenseInfo.AutoScroll = ((bool)(resources.GetObject("m_panel_LicenseInfo.AutoScroll")));
            this.m_panel_LicenseInfo.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_panel_LicenseInfo.AutoScrollMargin")));
            this.m_panel_LicenseInfo.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_panel_LicenseInfo.AutoScrollMinSize")));
            this.m_panel_LicenseInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_panel_LicenseInfo.BackgroundImage")));
            this.m_panel_LicenseInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_panel_LicenseInfo.Controls.Add(this.m_label_Name);
            this.m_panel_LicenseInfo.Controls.Add(this.m_label_Organization);
            this.m_panel_LicenseInfo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_panel_LicenseInfo.Dock")));
            this.m_panel_LicenseInfo.Enabled = ((bool)(resources.GetObject("m_panel_LicenseInfo.Enabled")));
            this.m_panel_LicenseInfo.Font = ((System.Drawing.Font)(resources.GetObject("m_panel_LicenseInfo.Font")));
            this.m_panel_LicenseInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_panel_LicenseInfo.ImeMode")));
            this.m_panel_LicenseInfo.Location = ((System.Drawing.Point)(resources.GetObject("m_panel_LicenseInfo.Location")));
            this.m_panel_LicenseInfo.Name = "m_panel_LicenseInfo";
            this.m_panel_LicenseInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_panel_LicenseInfo.RightToLeft")));
            this.m_panel_LicenseInfo.Size = ((System.Drawing.Size)(resources.GetObject("m_panel_LicenseInfo.Size")));
            this.m_panel_LicenseInfo.TabIndex = ((int)(resources.GetObject("m_panel_LicenseInfo.TabIndex")));
            this.m_panel_LicenseInfo.Text = resources.GetString("m_panel_LicenseInfo.Text");
            this.m_panel_LicenseInfo.Visible = ((bool)(resources.GetObject("m_panel_LicenseInfo.Visible")));
            // 
            // m_pictureBox
            // 
            this.m_pictureBox.AccessibleDescription = resources.GetString("m_pictureBox.AccessibleDescription");
            this.m_pictureBox.AccessibleName = resources.GetString("m_pictureBox.AccessibleName");
            this.m_pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_pictureBox.Anchor")));
            this.m_pictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_pictureBox.BackgroundImage")));
            this.m_pictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_pictureBox.Dock")));
            this.m_pictureBox.Enabled = ((bool)(resources.GetObject("m_pictureBox.Enabled")));
            this.m_pictureBox.Font = ((System.Drawing.Font)(resources.GetObject("m_pictureBox.Font")));
            this.m_pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_pictureBox.Image")));
            this.m_pictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_pictureBox.ImeMode")));
            this.m_pictureBox.Location = ((System.Drawing.Point)(resources.GetObject("m_pictureBox.Location")));
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_pictureBox.RightToLeft")));
            this.m_pictureBox.Size = ((System.Drawing.Size)(resources.GetObject("m_pictureBox.Size")));
            this.m_pictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_pictureBox.SizeMode")));
            this.m_pictureBox.TabIndex = ((int)(resources.GetObject("m_pictureBox.TabIndex")));
            this.m_pictureBox.TabStop = false;
            this.m_pictureBox.Text = resources.GetString("m_pictureBox.Text");
            this.m_pictureBox.Visible = ((bool)(resources.GetObject("m_pictureBox.Visible")));
            // 
            // m_label_Version
            // 
            this.m_label_Version.AccessibleDescription = resources.GetString("m_label_Version.AccessibleDescription");
            this.m_label_Version.AccessibleName = resources.GetString("m_label_Version.AccessibleName");
            this.m_label_Version.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Version.Anchor")));
            this.m_label_Version.AutoSize = ((bool)(resources.GetObject("m_label_Version.AutoSize")));
            this.m_label_Version.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Version.Dock")));
            this.m_label_Version.Enabled = ((bool)(resources.GetObject("m_label_Version.Enabled")));
            this.m_label_Version.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Version.Font")));
            this.m_label_Version.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Version.Image")));
            this.m_label_Version.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Version.ImageAlign")));
            this.m_label_Version.ImageIndex = ((int)(resources.GetObject("m_label_Version.ImageIndex")));
            this.m_label_Version.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Version.ImeMode")));
            this.m_label_Version.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Version.Location")));
            this.m_label_Version.Name = "m_label_Version";
            this.m_label_Version.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Version.RightToLeft")));
            this.m_label_Version.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Version.Size")));
            this.m_label_Version.TabIndex = ((int)(resources.GetObject("m_label_Version.TabIndex")));
            this.m_label_Version.Text = resources.GetString("m_label_Version.Text");
            this.m_label_Version.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Version.TextAlign")));
            this.m_label_Version.Visible = ((bool)(resources.GetObject("m_label_Version.Visible")));
            // 
            // m_label_CorrectionVersion
            // 
            this.m_label_CorrectionVersion.AccessibleDescription = resources.GetString("m_label_CorrectionVersion.AccessibleDescription");
            this.m_label_CorrectionVersion.AccessibleName = resources.GetString("m_label_CorrectionVersion.AccessibleName");
            this.m_label_CorrectionVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_CorrectionVersion.Anchor")));
            this.m_label_CorrectionVersion.AutoSize = ((bool)(resources.GetObject("m_label_CorrectionVersion.AutoSize")));
            this.m_label_CorrectionVersion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_CorrectionVersion.Dock")));
            this.m_label_CorrectionVersion.Enabled = ((bool)(resources.GetObject("m_label_CorrectionVersion.Enabled")));
            this.m_label_CorrectionVersion.Font = ((System.Drawing.Font)(resources.GetObject("m_label_CorrectionVersion.Font")));
            this.m_label_CorrectionVersion.Image = ((System.Drawing.Image)(resources.GetObject("m_label_CorrectionVersion.Image")));
            this.m_label_CorrectionVersion.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_CorrectionVersion.ImageAlign")));
            this.m_label_CorrectionVersion.ImageIndex = ((int)(resources.GetObject("m_label_CorrectionVersion.ImageIndex")));
            this.m_label_CorrectionVersion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_CorrectionVersion.ImeMode")));
            this.m_label_CorrectionVersion.Location = ((System.Drawing.Point)(resources.GetObject("m_label_CorrectionVersion.Location")));
            this.m_label_CorrectionVersion.Name = "m_label_CorrectionVersion";
            this.m_label_CorrectionVersion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_CorrectionVersion.RightToLeft")));
            this.m_label_CorrectionVersion.Size = ((System.Drawing.Size)(resources.GetObject("m_label_CorrectionVersion.Size")));
            this.m_label_CorrectionVersion.TabIndex = ((int)(resources.GetObject("m_label_CorrectionVersion.TabIndex")));
            this.m_label_CorrectionVersion.Text = resources.GetString("m_label_CorrectionVersion.Text");
            this.m_label_CorrectionVersion.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_CorrectionVersion.TextAlign")));
            this.m_label_CorrectionVersion.Visible = ((bool)(resources.GetObject("m_label_CorrectionVersion.Visible")));
            // 
            // AboutBox
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_label_CorrectionVersion);
            this.Controls.Add(this.m_label_Version);
            this.Controls.Add(this.m_pictureBox);
            this.Controls.Add(this.m_panel_LicenseInfo);
            this.Controls.Add(this.m_label_5thline);
            this.Controls.Add(this.m_label_4thline);
            this.Controls.Add(this.m_label_3rdline);
            this.Controls.Add(this.m_label_2ndline);
            this.Controls.Add(this.m_label_1stline);
            this.Controls.Add(this.m_label_Title);
            this.Controls.Add(this.m_button_Ok);
            this.Controls.Add(this.m_label_Separator);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "AboutBox";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.m_panel_LicenseInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
