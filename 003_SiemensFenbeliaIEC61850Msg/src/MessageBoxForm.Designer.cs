namespace Siemens.Fenbelia.IEC61850Msg
{
    partial class MessageBoxForm
    {        
      private System.Windows.Forms.Panel m_Panel_Buttons;
      private System.Windows.Forms.Panel m_Panel_Main;
      private System.Windows.Forms.Panel m_Panel_Icon;
      private System.Windows.Forms.Panel m_Panel_TextBox;
      private System.Windows.Forms.TextBox m_MessageBox;
      private System.Windows.Forms.Button m_Button_OK;
      private System.Windows.Forms.Button m_Button_Retry;
      private System.Windows.Forms.Button m_Button_Cancel;
      private System.Windows.Forms.Button m_Button_Ignore;
      private System.Windows.Forms.Button m_Button_No;
      private System.Windows.Forms.Button m_Button_Yes;
      private System.Windows.Forms.Button m_Button_Help;
      private System.Windows.Forms.Label m_Label_HorzLine;
      private System.Windows.Forms.Label m_Label_HorzLine2;
      private System.Windows.Forms.Panel m_Panel_Help;
      private System.Windows.Forms.TextBox m_TextBox_Help;
      private System.Windows.Forms.Panel m_Panel_TextBoxHelp;
      private System.Windows.Forms.PictureBox m_Icon_Warning;
      private System.Windows.Forms.PictureBox m_Icon_Critical;
      private System.Windows.Forms.PictureBox m_Icon_Info;
      private System.Windows.Forms.PictureBox m_Icon_Question;
      private System.Windows.Forms.CheckBox m_CheckBox_DoNotShowAgain;
      private System.Windows.Forms.Panel m_panel_CheckBox;

      private System.ComponentModel.Container components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Vom Windows Form-Designer generierter Code

      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung.
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageBoxForm));
         this.m_Panel_Buttons = new System.Windows.Forms.Panel();
         this.m_Button_Help = new System.Windows.Forms.Button();
         this.m_Label_HorzLine = new System.Windows.Forms.Label();
         this.m_Button_Yes = new System.Windows.Forms.Button();
         this.m_Button_No = new System.Windows.Forms.Button();
         this.m_Button_Ignore = new System.Windows.Forms.Button();
         this.m_Button_Cancel = new System.Windows.Forms.Button();
         this.m_Button_Retry = new System.Windows.Forms.Button();
         this.m_Button_OK = new System.Windows.Forms.Button();
         this.m_CheckBox_DoNotShowAgain = new System.Windows.Forms.CheckBox();
         this.m_Panel_Main = new System.Windows.Forms.Panel();
         this.m_Panel_TextBox = new System.Windows.Forms.Panel();
         this.m_MessageBox = new System.Windows.Forms.TextBox();
         this.m_Panel_Icon = new System.Windows.Forms.Panel();
         this.m_Icon_Question = new System.Windows.Forms.PictureBox();
         this.m_Icon_Info = new System.Windows.Forms.PictureBox();
         this.m_Icon_Critical = new System.Windows.Forms.PictureBox();
         this.m_Icon_Warning = new System.Windows.Forms.PictureBox();
         this.m_Panel_Help = new System.Windows.Forms.Panel();
         this.m_Panel_TextBoxHelp = new System.Windows.Forms.Panel();
         this.m_TextBox_Help = new System.Windows.Forms.TextBox();
         this.m_Label_HorzLine2 = new System.Windows.Forms.Label();
         this.m_panel_CheckBox = new System.Windows.Forms.Panel();
         this.m_Panel_Buttons.SuspendLayout();
         this.m_Panel_Main.SuspendLayout();
         this.m_Panel_TextBox.SuspendLayout();
         this.m_Panel_Icon.SuspendLayout();
         this.m_Panel_Help.SuspendLayout();
         this.m_Panel_TextBoxHelp.SuspendLayout();
         this.m_panel_CheckBox.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_Panel_Buttons
         // 
         this.m_Panel_Buttons.AccessibleDescription = resources.GetString("m_Panel_Buttons.AccessibleDescription");
         this.m_Panel_Buttons.AccessibleName = resources.GetString("m_Panel_Buttons.AccessibleName");
         this.m_Panel_Buttons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Buttons.Anchor")));
         this.m_Panel_Buttons.AutoScroll = ((bool)(resources.GetObject("m_Panel_Buttons.AutoScroll")));
         this.m_Panel_Buttons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.AutoScrollMargin")));
         this.m_Panel_Buttons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.AutoScrollMinSize")));
         this.m_Panel_Buttons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Buttons.BackgroundImage")));
         this.m_Panel_Buttons.Controls.Add(this.m_Button_Help);
         this.m_Panel_Buttons.Controls.Add(this.m_Label_HorzLine);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_Yes);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_No);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_Ignore);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_Cancel);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_Retry);
         this.m_Panel_Buttons.Controls.Add(this.m_Button_OK);
         this.m_Panel_Buttons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Buttons.Dock")));
         this.m_Panel_Buttons.DockPadding.Bottom = 9;
         this.m_Panel_Buttons.DockPadding.Left = 7;
         this.m_Panel_Buttons.DockPadding.Right = 7;
         this.m_Panel_Buttons.Enabled = ((bool)(resources.GetObject("m_Panel_Buttons.Enabled")));
         this.m_Panel_Buttons.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Buttons.Font")));
         this.m_Panel_Buttons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Buttons.ImeMode")));
         this.m_Panel_Buttons.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Buttons.Location")));
         this.m_Panel_Buttons.Name = "m_Panel_Buttons";
         this.m_Panel_Buttons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Buttons.RightToLeft")));
         this.m_Panel_Buttons.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Buttons.Size")));
         this.m_Panel_Buttons.TabIndex = ((int)(resources.GetObject("m_Panel_Buttons.TabIndex")));
         this.m_Panel_Buttons.Text = resources.GetString("m_Panel_Buttons.Text");
         this.m_Panel_Buttons.Visible = ((bool)(resources.GetObject("m_Panel_Buttons.Visible")));
         // 
         // m_Button_Help
         // 
         this.m_Button_Help.AccessibleDescription = resources.GetString("m_Button_Help.AccessibleDescription");
         this.m_Button_Help.AccessibleName = resources.GetString("m_Button_Help.AccessibleName");
         this.m_Button_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Help.Anchor")));
         this.m_Button_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Help.BackgroundImage")));
         this.m_Button_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Help.Dock")));
         this.m_Button_Help.Enabled = ((bool)(resources.GetObject("m_Button_Help.Enabled")));
         this.m_Button_Help.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Help.FlatStyle")));
         this.m_Button_Help.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Help.Font")));
         this.m_Button_Help.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Help.Image")));
         this.m_Button_Help.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Help.ImageAlign")));
         this.m_Button_Help.ImageIndex = ((int)(resources.GetObject("m_Button_Help.ImageIndex")));
         this.m_Button_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Help.ImeMode")));
         this.m_Button_Help.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Help.Location")));
         this.m_Button_Help.Name = "m_Button_Help";
         this.m_Button_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Help.RightToLeft")));
         this.m_Button_Help.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Help.Size")));
         this.m_Button_Help.TabIndex = ((int)(resources.GetObject("m_Button_Help.TabIndex")));
         this.m_Button_Help.Text = resources.GetString("m_Button_Help.Text");
         this.m_Button_Help.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Help.TextAlign")));
         this.m_Button_Help.Visible = ((bool)(resources.GetObject("m_Button_Help.Visible")));
         this.m_Button_Help.Click += new System.EventHandler(this.OnHelpButton_Click);
         // 
         // m_Label_HorzLine
         // 
         this.m_Label_HorzLine.AccessibleDescription = resources.GetString("m_Label_HorzLine.AccessibleDescription");
         this.m_Label_HorzLine.AccessibleName = resources.GetString("m_Label_HorzLine.AccessibleName");
         this.m_Label_HorzLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_HorzLine.Anchor")));
         this.m_Label_HorzLine.AutoSize = ((bool)(resources.GetObject("m_Label_HorzLine.AutoSize")));
         this.m_Label_HorzLine.BackColor = System.Drawing.SystemColors.Control;
         this.m_Label_HorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.m_Label_HorzLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_HorzLine.Dock")));
         this.m_Label_HorzLine.Enabled = ((bool)(resources.GetObject("m_Label_HorzLine.Enabled")));
         this.m_Label_HorzLine.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_HorzLine.Font")));
         this.m_Label_HorzLine.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_HorzLine.Image")));
         this.m_Label_HorzLine.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine.ImageAlign")));
         this.m_Label_HorzLine.ImageIndex = ((int)(resources.GetObject("m_Label_HorzLine.ImageIndex")));
         this.m_Label_HorzLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_HorzLine.ImeMode")));
         this.m_Label_HorzLine.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_HorzLine.Location")));
         this.m_Label_HorzLine.Name = "m_Label_HorzLine";
         this.m_Label_HorzLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_HorzLine.RightToLeft")));
         this.m_Label_HorzLine.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_HorzLine.Size")));
         this.m_Label_HorzLine.TabIndex = ((int)(resources.GetObject("m_Label_HorzLine.TabIndex")));
         this.m_Label_HorzLine.Text = resources.GetString("m_Label_HorzLine.Text");
         this.m_Label_HorzLine.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine.TextAlign")));
         this.m_Label_HorzLine.Visible = ((bool)(resources.GetObject("m_Label_HorzLine.Visible")));
         // 
         // m_Button_Yes
         // 
         this.m_Button_Yes.AccessibleDescription = resources.GetString("m_Button_Yes.AccessibleDescription");
         this.m_Button_Yes.AccessibleName = resources.GetString("m_Button_Yes.AccessibleName");
         this.m_Button_Yes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Yes.Anchor")));
         this.m_Button_Yes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Yes.BackgroundImage")));
         this.m_Button_Yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
         this.m_Button_Yes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Yes.Dock")));
         this.m_Button_Yes.Enabled = ((bool)(resources.GetObject("m_Button_Yes.Enabled")));
         this.m_Button_Yes.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Yes.FlatStyle")));
         this.m_Button_Yes.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Yes.Font")));
         this.m_Button_Yes.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Yes.Image")));
         this.m_Button_Yes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Yes.ImageAlign")));
         this.m_Button_Yes.ImageIndex = ((int)(resources.GetObject("m_Button_Yes.ImageIndex")));
         this.m_Button_Yes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Yes.ImeMode")));
         this.m_Button_Yes.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Yes.Location")));
         this.m_Button_Yes.Name = "m_Button_Yes";
         this.m_Button_Yes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Yes.RightToLeft")));
         this.m_Button_Yes.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Yes.Size")));
         this.m_Button_Yes.TabIndex = ((int)(resources.GetObject("m_Button_Yes.TabIndex")));
         this.m_Button_Yes.Text = resources.GetString("m_Button_Yes.Text");
         this.m_Button_Yes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Yes.TextAlign")));
         this.m_Button_Yes.Visible = ((bool)(resources.GetObject("m_Button_Yes.Visible")));
         // 
         // m_Button_No
         // 
         this.m_Button_No.AccessibleDescription = resources.GetString("m_Button_No.AccessibleDescription");
         this.m_Button_No.AccessibleName = resources.GetString("m_Button_No.AccessibleName");
         this.m_Button_No.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_No.Anchor")));
         this.m_Button_No.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_No.BackgroundImage")));
         this.m_Button_No.DialogResult = System.Windows.Forms.DialogResult.No;
         this.m_Button_No.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_No.Dock")));
         this.m_Button_No.Enabled = ((bool)(resources.GetObject("m_Button_No.Enabled")));
         this.m_Button_No.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_No.FlatStyle")));
         this.m_Button_No.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_No.Font")));
         this.m_Button_No.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_No.Image")));
         this.m_Button_No.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_No.ImageAlign")));
         this.m_Button_No.ImageIndex = ((int)(resources.GetObject("m_Button_No.ImageIndex")));
         this.m_Button_No.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_No.ImeMode")));
         this.m_Button_No.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_No.Location")));
         this.m_Button_No.Name = "m_Button_No";
         this.m_Button_No.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_No.RightToLeft")));
         this.m_Button_No.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_No.Size")));
         this.m_Button_No.TabIndex = ((int)(resources.GetObject("m_Button_No.TabIndex")));
         this.m_Button_No.Text = resources.GetString("m_Button_No.Text");
         this.m_Button_No.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_No.TextAlign")));
         this.m_Button_No.Visible = ((bool)(resources.GetObject("m_Button_No.Visible")));
         // 
         // m_Button_Ignore
         // 
         this.m_Button_Ignore.AccessibleDescription = resources.GetString("m_Button_Ignore.AccessibleDescription");
         this.m_Button_Ignore.AccessibleName = resources.GetString("m_Button_Ignore.AccessibleName");
         this.m_Button_Ignore.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Ignore.Anchor")));
         this.m_Button_Ignore.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Ignore.BackgroundImage")));
         this.m_Button_Ignore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
         this.m_Button_Ignore.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Ignore.Dock")));
         this.m_Button_Ignore.Enabled = ((bool)(resources.GetObject("m_Button_Ignore.Enabled")));
         this.m_Button_Ignore.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Ignore.FlatStyle")));
         this.m_Button_Ignore.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Ignore.Font")));
         this.m_Button_Ignore.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Ignore.Image")));
         this.m_Button_Ignore.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Ignore.ImageAlign")));
         this.m_Button_Ignore.ImageIndex = ((int)(resources.GetObject("m_Button_Ignore.ImageIndex")));
         this.m_Button_Ignore.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Ignore.ImeMode")));
         this.m_Button_Ignore.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Ignore.Location")));
         this.m_Button_Ignore.Name = "m_Button_Ignore";
         this.m_Button_Ignore.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Ignore.RightToLeft")));
         this.m_Button_Ignore.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Ignore.Size")));
         this.m_Button_Ignore.TabIndex = ((int)(resources.GetObject("m_Button_Ignore.TabIndex")));
         this.m_Button_Ignore.Text = resources.GetString("m_Button_Ignore.Text");
         this.m_Button_Ignore.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Ignore.TextAlign")));
         this.m_Button_Ignore.Visible = ((bool)(resources.GetObject("m_Button_Ignore.Visible")));
         // 
         // m_Button_Cancel
         // 
         this.m_Button_Cancel.AccessibleDescription = resources.GetString("m_Button_Cancel.AccessibleDescription");
         this.m_Button_Cancel.AccessibleName = resources.GetString("m_Button_Cancel.AccessibleName");
         this.m_Button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Cancel.Anchor")));
         this.m_Button_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.BackgroundImage")));
         this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.m_Button_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Cancel.Dock")));
         this.m_Button_Cancel.Enabled = ((bool)(resources.GetObject("m_Button_Cancel.Enabled")));
         this.m_Button_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Cancel.FlatStyle")));
         this.m_Button_Cancel.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Cancel.Font")));
         this.m_Button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.Image")));
         this.m_Button_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.ImageAlign")));
         this.m_Button_Cancel.ImageIndex = ((int)(resources.GetObject("m_Button_Cancel.ImageIndex")));
         this.m_Button_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Cancel.ImeMode")));
         this.m_Button_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Cancel.Location")));
         this.m_Button_Cancel.Name = "m_Button_Cancel";
         this.m_Button_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Cancel.RightToLeft")));
         this.m_Button_Cancel.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Cancel.Size")));
         this.m_Button_Cancel.TabIndex = ((int)(resources.GetObject("m_Button_Cancel.TabIndex")));
         this.m_Button_Cancel.Text = resources.GetString("m_Button_Cancel.Text");
         this.m_Button_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.TextAlign")));
         this.m_Button_Cancel.Visible = ((bool)(resources.GetObject("m_Button_Cancel.Visible")));
         // 
         // m_Button_Retry
         // 
         this.m_Button_Retry.AccessibleDescription = resources.GetString("m_Button_Retry.AccessibleDescription");
         this.m_Button_Retry.AccessibleName = resources.GetString("m_Button_Retry.AccessibleName");
         this.m_Button_Retry.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Retry.Anchor")));
         this.m_Button_Retry.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Retry.BackgroundImage")));
         this.m_Button_Retry.DialogResult = System.Windows.Forms.DialogResult.Retry;
         this.m_Button_Retry.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Retry.Dock")));
         this.m_Button_Retry.Enabled = ((bool)(resources.GetObject("m_Button_Retry.Enabled")));
         this.m_Button_Retry.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Retry.FlatStyle")));
         this.m_Button_Retry.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Retry.Font")));
         this.m_Button_Retry.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Retry.Image")));
         this.m_Button_Retry.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Retry.ImageAlign")));
         this.m_Button_Retry.ImageIndex = ((int)(resources.GetObject("m_Button_Retry.ImageIndex")));
         this.m_Button_Retry.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Retry.ImeMode")));
         this.m_Button_Retry.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Retry.Location")));
         this.m_Button_Retry.Name = "m_Button_Retry";
         this.m_Button_Retry.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Retry.RightToLeft")));
         this.m_Button_Retry.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Retry.Size")));
         this.m_Button_Retry.TabIndex = ((int)(resources.GetObject("m_Button_Retry.TabIndex")));
         this.m_Button_Retry.Text = resources.GetString("m_Button_Retry.Text");
         this.m_Button_Retry.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Retry.TextAlign")));
         this.m_Button_Retry.Visible = ((bool)(resources.GetObject("m_Button_Retry.Visible")));
         // 
         // m_Button_OK
         // 
         this.m_Button_OK.AccessibleDescription = resources.GetString("m_Button_OK.AccessibleDescription");
         this.m_Button_OK.AccessibleName = resources.GetString("m_Button_OK.AccessibleName");
         this.m_Button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_OK.Anchor")));
         this.m_Button_OK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.BackgroundImage")));
         this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.m_Button_OK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_OK.Dock")));
         this.m_Button_OK.Enabled = ((bool)(resources.GetObject("m_Button_OK.Enabled")));
         this.m_Button_OK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_OK.FlatStyle")));
         this.m_Button_OK.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_OK.Font")));
         this.m_Button_OK.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.Image")));
         this.m_Button_OK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.ImageAlign")));
         this.m_Button_OK.ImageIndex = ((int)(resources.GetObject("m_Button_OK.ImageIndex")));
         this.m_Button_OK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_OK.ImeMode")));
         this.m_Button_OK.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_OK.Location")));
         this.m_Button_OK.Name = "m_Button_OK";
         this.m_Button_OK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_OK.RightToLeft")));
         this.m_Button_OK.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_OK.Size")));
         this.m_Button_OK.TabIndex = ((int)(resources.GetObject("m_Button_OK.TabIndex")));
         this.m_Button_OK.Text = resources.GetString("m_Button_OK.Text");
         this.m_Button_OK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.TextAlign")));
         this.m_Button_OK.Visible = ((bool)(resources.GetObject("m_Button_OK.Visible")));
         // 
         // m_CheckBox_DoNotShowAgain
         // 
         this.m_CheckBox_DoNotShowAgain.AccessibleDescription = resources.GetString("m_CheckBox_DoNotShowAgain.AccessibleDescription");
         this.m_CheckBox_DoNotShowAgain.AccessibleName = resources.GetString("m_CheckBox_DoNotShowAgain.AccessibleName");
         this.m_CheckBox_DoNotShowAgain.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_CheckBox_DoNotShowAgain.Anchor")));
         this.m_CheckBox_DoNotShowAgain.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_CheckBox_DoNotShowAgain.Appearance")));
         this.m_CheckBox_DoNotShowAgain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_CheckBox_DoNotShowAgain.BackgroundImage")));
         this.m_CheckBox_DoNotShowAgain.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_CheckBox_DoNotShowAgain.CheckAlign")));
         this.m_CheckBox_DoNotShowAgain.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_CheckBox_DoNotShowAgain.Dock")));
         this.m_CheckBox_DoNotShowAgain.Enabled = ((bool)(resources.GetObject("m_CheckBox_DoNotShowAgain.Enabled")));
         this.m_CheckBox_DoNotShowAgain.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_CheckBox_DoNotShowAgain.FlatStyle")));
         this.m_CheckBox_DoNotShowAgain.Font = ((System.Drawing.Font)(resources.GetObject("m_CheckBox_DoNotShowAgain.Font")));
         this.m_CheckBox_DoNotShowAgain.Image = ((System.Drawing.Image)(resources.GetObject("m_CheckBox_DoNotShowAgain.Image")));
         this.m_CheckBox_DoNotShowAgain.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_CheckBox_DoNotShowAgain.ImageAlign")));
         this.m_CheckBox_DoNotShowAgain.ImageIndex = ((int)(resources.GetObject("m_CheckBox_DoNotShowAgain.ImageIndex")));
         this.m_CheckBox_DoNotShowAgain.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_CheckBox_DoNotShowAgain.ImeMode")));
         this.m_CheckBox_DoNotShowAgain.Location = ((System.Drawing.Point)(resources.GetObject("m_CheckBox_DoNotShowAgain.Location")));
         this.m_CheckBox_DoNotShowAgain.Name = "m_CheckBox_DoNotShowAgain";
         this.m_CheckBox_DoNotShowAgain.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_CheckBox_DoNotShowAgain.RightToLeft")));
         this.m_CheckBox_DoNotShowAgain.Size = ((System.Drawing.Size)(resources.GetObject("m_CheckBox_DoNotShowAgain.Size")));
         this.m_CheckBox_DoNotShowAgain.TabIndex = ((int)(resources.GetObject("m_CheckBox_DoNotShowAgain.TabIndex")));
         this.m_CheckBox_DoNotShowAgain.Text = resources.GetString("m_CheckBox_DoNotShowAgain.Text");
         this.m_CheckBox_DoNotShowAgain.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_CheckBox_DoNotShowAgain.TextAlign")));
         this.m_CheckBox_DoNotShowAgain.Visible = ((bool)(resources.GetObject("m_CheckBox_DoNotShowAgain.Visible")));
         // 
         // m_Panel_Main
         // 
         this.m_Panel_Main.AccessibleDescription = resources.GetString("m_Panel_Main.AccessibleDescription");
         this.m_Panel_Main.AccessibleName = resources.GetString("m_Panel_Main.AccessibleName");
         this.m_Panel_Main.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Main.Anchor")));
         this.m_Panel_Main.AutoScroll = ((bool)(resources.GetObject("m_Panel_Main.AutoScroll")));
         this.m_Panel_Main.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Main.AutoScrollMargin")));
         this.m_Panel_Main.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Main.AutoScrollMinSize")));
         this.m_Panel_Main.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Main.BackgroundImage")));
         this.m_Panel_Main.Controls.Add(this.m_Panel_TextBox);
         this.m_Panel_Main.Controls.Add(this.m_Panel_Icon);
         this.m_Panel_Main.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Main.Dock")));
         this.m_Panel_Main.DockPadding.Bottom = 12;
         this.m_Panel_Main.DockPadding.Left = 10;
         this.m_Panel_Main.DockPadding.Right = 10;
         this.m_Panel_Main.DockPadding.Top = 10;
         this.m_Panel_Main.Enabled = ((bool)(resources.GetObject("m_Panel_Main.Enabled")));
         this.m_Panel_Main.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Main.Font")));
         this.m_Panel_Main.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Main.ImeMode")));
         this.m_Panel_Main.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Main.Location")));
         this.m_Panel_Main.Name = "m_Panel_Main";
         this.m_Panel_Main.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Main.RightToLeft")));
         this.m_Panel_Main.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Main.Size")));
         this.m_Panel_Main.TabIndex = ((int)(resources.GetObject("m_Panel_Main.TabIndex")));
         this.m_Panel_Main.Text = resources.GetString("m_Panel_Main.Text");
         this.m_Panel_Main.Visible = ((bool)(resources.GetObject("m_Panel_Main.Visible")));
         // 
         // m_Panel_TextBox
         // 
         this.m_Panel_TextBox.AccessibleDescription = resources.GetString("m_Panel_TextBox.AccessibleDescription");
         this.m_Panel_TextBox.AccessibleName = resources.GetString("m_Panel_TextBox.AccessibleName");
         this.m_Panel_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_TextBox.Anchor")));
         this.m_Panel_TextBox.AutoScroll = ((bool)(resources.GetObject("m_Panel_TextBox.AutoScroll")));
         this.m_Panel_TextBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBox.AutoScrollMargin")));
         this.m_Panel_TextBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBox.AutoScrollMinSize")));
         this.m_Panel_TextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_TextBox.BackgroundImage")));
         this.m_Panel_TextBox.Controls.Add(this.m_MessageBox);
         this.m_Panel_TextBox.Controls.Add(this.m_panel_CheckBox);
         this.m_Panel_TextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_TextBox.Dock")));
         this.m_Panel_TextBox.DockPadding.All = 2;
         this.m_Panel_TextBox.Enabled = ((bool)(resources.GetObject("m_Panel_TextBox.Enabled")));
         this.m_Panel_TextBox.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_TextBox.Font")));
         this.m_Panel_TextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_TextBox.ImeMode")));
         this.m_Panel_TextBox.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_TextBox.Location")));
         this.m_Panel_TextBox.Name = "m_Panel_TextBox";
         this.m_Panel_TextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_TextBox.RightToLeft")));
         this.m_Panel_TextBox.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBox.Size")));
         this.m_Panel_TextBox.TabIndex = ((int)(resources.GetObject("m_Panel_TextBox.TabIndex")));
         this.m_Panel_TextBox.Text = resources.GetString("m_Panel_TextBox.Text");
         this.m_Panel_TextBox.Visible = ((bool)(resources.GetObject("m_Panel_TextBox.Visible")));
         // 
         // m_MessageBox
         // 
         this.m_MessageBox.AccessibleDescription = resources.GetString("m_MessageBox.AccessibleDescription");
         this.m_MessageBox.AccessibleName = resources.GetString("m_MessageBox.AccessibleName");
         this.m_MessageBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_MessageBox.Anchor")));
         this.m_MessageBox.AutoSize = ((bool)(resources.GetObject("m_MessageBox.AutoSize")));
         this.m_MessageBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_MessageBox.BackgroundImage")));
         this.m_MessageBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.m_MessageBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_MessageBox.Dock")));
         this.m_MessageBox.Enabled = ((bool)(resources.GetObject("m_MessageBox.Enabled")));
         this.m_MessageBox.Font = ((System.Drawing.Font)(resources.GetObject("m_MessageBox.Font")));
         this.m_MessageBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_MessageBox.ImeMode")));
         this.m_MessageBox.Location = ((System.Drawing.Point)(resources.GetObject("m_MessageBox.Location")));
         this.m_MessageBox.MaxLength = ((int)(resources.GetObject("m_MessageBox.MaxLength")));
         this.m_MessageBox.Multiline = ((bool)(resources.GetObject("m_MessageBox.Multiline")));
         this.m_MessageBox.Name = "m_MessageBox";
         this.m_MessageBox.PasswordChar = ((char)(resources.GetObject("m_MessageBox.PasswordChar")));
         this.m_MessageBox.ReadOnly = true;
         this.m_MessageBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_MessageBox.RightToLeft")));
         this.m_MessageBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_MessageBox.ScrollBars")));
         this.m_MessageBox.Size = ((System.Drawing.Size)(resources.GetObject("m_MessageBox.Size")));
         this.m_MessageBox.TabIndex = ((int)(resources.GetObject("m_MessageBox.TabIndex")));
         this.m_MessageBox.Text = resources.GetString("m_MessageBox.Text");
         this.m_MessageBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_MessageBox.TextAlign")));
         this.m_MessageBox.Visible = ((bool)(resources.GetObject("m_MessageBox.Visible")));
         this.m_MessageBox.WordWrap = ((bool)(resources.GetObject("m_MessageBox.WordWrap")));
         // 
         // m_Panel_Icon
         // 
         this.m_Panel_Icon.AccessibleDescription = resources.GetString("m_Panel_Icon.AccessibleDescription");
         this.m_Panel_Icon.AccessibleName = resources.GetString("m_Panel_Icon.AccessibleName");
         this.m_Panel_Icon.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Icon.Anchor")));
         this.m_Panel_Icon.AutoScroll = ((bool)(resources.GetObject("m_Panel_Icon.AutoScroll")));
         this.m_Panel_Icon.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Icon.AutoScrollMargin")));
         this.m_Panel_Icon.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Icon.AutoScrollMinSize")));
         this.m_Panel_Icon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Icon.BackgroundImage")));
         this.m_Panel_Icon.Controls.Add(this.m_Icon_Question);
         this.m_Panel_Icon.Controls.Add(this.m_Icon_Info);
         this.m_Panel_Icon.Controls.Add(this.m_Icon_Critical);
         this.m_Panel_Icon.Controls.Add(this.m_Icon_Warning);
         this.m_Panel_Icon.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Icon.Dock")));
         this.m_Panel_Icon.Enabled = ((bool)(resources.GetObject("m_Panel_Icon.Enabled")));
         this.m_Panel_Icon.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Icon.Font")));
         this.m_Panel_Icon.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Icon.ImeMode")));
         this.m_Panel_Icon.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Icon.Location")));
         this.m_Panel_Icon.Name = "m_Panel_Icon";
         this.m_Panel_Icon.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Icon.RightToLeft")));
         this.m_Panel_Icon.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Icon.Size")));
         this.m_Panel_Icon.TabIndex = ((int)(resources.GetObject("m_Panel_Icon.TabIndex")));
         this.m_Panel_Icon.Text = resources.GetString("m_Panel_Icon.Text");
         this.m_Panel_Icon.Visible = ((bool)(resources.GetObject("m_Panel_Icon.Visible")));
         // 
         // m_Icon_Question
         // 
         this.m_Icon_Question.AccessibleDescription = resources.GetString("m_Icon_Question.AccessibleDescription");
         this.m_Icon_Question.AccessibleName = resources.GetString("m_Icon_Question.AccessibleName");
         this.m_Icon_Question.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Icon_Question.Anchor")));
         this.m_Icon_Question.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Icon_Question.BackgroundImage")));
         this.m_Icon_Question.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Icon_Question.Dock")));
         this.m_Icon_Question.Enabled = ((bool)(resources.GetObject("m_Icon_Question.Enabled")));
         this.m_Icon_Question.Font = ((System.Drawing.Font)(resources.GetObject("m_Icon_Question.Font")));
         this.m_Icon_Question.Image = ((System.Drawing.Image)(resources.GetObject("m_Icon_Question.Image")));
         this.m_Icon_Question.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Icon_Question.ImeMode")));
         this.m_Icon_Question.Location = ((System.Drawing.Point)(resources.GetObject("m_Icon_Question.Location")));
         this.m_Icon_Question.Name = "m_Icon_Question";
         this.m_Icon_Question.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Icon_Question.RightToLeft")));
         this.m_Icon_Question.Size = ((System.Drawing.Size)(resources.GetObject("m_Icon_Question.Size")));
         this.m_Icon_Question.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_Icon_Question.SizeMode")));
         this.m_Icon_Question.TabIndex = ((int)(resources.GetObject("m_Icon_Question.TabIndex")));
         this.m_Icon_Question.TabStop = false;
         this.m_Icon_Question.Text = resources.GetString("m_Icon_Question.Text");
         this.m_Icon_Question.Visible = ((bool)(resources.GetObject("m_Icon_Question.Visible")));
         // 
         // m_Icon_Info
         // 
         this.m_Icon_Info.AccessibleDescription = resources.GetString("m_Icon_Info.AccessibleDescription");
         this.m_Icon_Info.AccessibleName = resources.GetString("m_Icon_Info.AccessibleName");
         this.m_Icon_Info.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Icon_Info.Anchor")));
         this.m_Icon_Info.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Icon_Info.BackgroundImage")));
         this.m_Icon_Info.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Icon_Info.Dock")));
         this.m_Icon_Info.Enabled = ((bool)(resources.GetObject("m_Icon_Info.Enabled")));
         this.m_Icon_Info.Font = ((System.Drawing.Font)(resources.GetObject("m_Icon_Info.Font")));
         this.m_Icon_Info.Image = ((System.Drawing.Image)(resources.GetObject("m_Icon_Info.Image")));
         this.m_Icon_Info.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Icon_Info.ImeMode")));
         this.m_Icon_Info.Location = ((System.Drawing.Point)(resources.GetObject("m_Icon_Info.Location")));
         this.m_Icon_Info.Name = "m_Icon_Info";
         this.m_Icon_Info.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Icon_Info.RightToLeft")));
         this.m_Icon_Info.Size = ((System.Drawing.Size)(resources.GetObject("m_Icon_Info.Size")));
         this.m_Icon_Info.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_Icon_Info.SizeMode")));
         this.m_Icon_Info.TabIndex = ((int)(resources.GetObject("m_Icon_Info.TabIndex")));
         this.m_Icon_Info.TabStop = false;
         this.m_Icon_Info.Text = resources.GetString("m_Icon_Info.Text");
         this.m_Icon_Info.Visible = ((bool)(resources.GetObject("m_Icon_Info.Visible")));
         // 
         // m_Icon_Critical
         // 
         this.m_Icon_Critical.AccessibleDescription = resources.GetString("m_Icon_Critical.AccessibleDescription");
         this.m_Icon_Critical.AccessibleName = resources.GetString("m_Icon_Critical.AccessibleName");
         this.m_Icon_Critical.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Icon_Critical.Anchor")));
         this.m_Icon_Critical.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Icon_Critical.BackgroundImage")));
         this.m_Icon_Critical.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Icon_Critical.Dock")));
         this.m_Icon_Critical.Enabled = ((bool)(resources.GetObject("m_Icon_Critical.Enabled")));
         this.m_Icon_Critical.Font = ((System.Drawing.Font)(resources.GetObject("m_Icon_Critical.Font")));
         this.m_Icon_Critical.Image = ((System.Drawing.Image)(resources.GetObject("m_Icon_Critical.Image")));
         this.m_Icon_Critical.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Icon_Critical.ImeMode")));
         this.m_Icon_Critical.Location = ((System.Drawing.Point)(resources.GetObject("m_Icon_Critical.Location")));
         this.m_Icon_Critical.Name = "m_Icon_Critical";
         this.m_Icon_Critical.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Icon_Critical.RightToLeft")));
         this.m_Icon_Critical.Size = ((System.Drawing.Size)(resources.GetObject("m_Icon_Critical.Size")));
         this.m_Icon_Critical.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_Icon_Critical.SizeMode")));
         this.m_Icon_Critical.TabIndex = ((int)(resources.GetObject("m_Icon_Critical.TabIndex")));
         this.m_Icon_Critical.TabStop = false;
         this.m_Icon_Critical.Text = resources.GetString("m_Icon_Critical.Text");
         this.m_Icon_Critical.Visible = ((bool)(resources.GetObject("m_Icon_Critical.Visible")));
         // 
         // m_Icon_Warning
         // 
         this.m_Icon_Warning.AccessibleDescription = resources.GetString("m_Icon_Warning.AccessibleDescription");
         this.m_Icon_Warning.AccessibleName = resources.GetString("m_Icon_Warning.AccessibleName");
         this.m_Icon_Warning.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Icon_Warning.Anchor")));
         this.m_Icon_Warning.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Icon_Warning.BackgroundImage")));
         this.m_Icon_Warning.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Icon_Warning.Dock")));
         this.m_Icon_Warning.Enabled = ((bool)(resources.GetObject("m_Icon_Warning.Enabled")));
         this.m_Icon_Warning.Font = ((System.Drawing.Font)(resources.GetObject("m_Icon_Warning.Font")));
         this.m_Icon_Warning.Image = ((System.Drawing.Image)(resources.GetObject("m_Icon_Warning.Image")));
         this.m_Icon_Warning.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Icon_Warning.ImeMode")));
         this.m_Icon_Warning.Location = ((System.Drawing.Point)(resources.GetObject("m_Icon_Warning.Location")));
         this.m_Icon_Warning.Name = "m_Icon_Warning";
         this.m_Icon_Warning.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Icon_Warning.RightToLeft")));
         this.m_Icon_Warning.Size = ((System.Drawing.Size)(resources.GetObject("m_Icon_Warning.Size")));
         this.m_Icon_Warning.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_Icon_Warning.SizeMode")));
         this.m_Icon_Warning.TabIndex = ((int)(resources.GetObject("m_Icon_Warning.TabIndex")));
         this.m_Icon_Warning.TabStop = false;
         this.m_Icon_Warning.Text = resources.GetString("m_Icon_Warning.Text");
         this.m_Icon_Warning.Visible = ((bool)(resources.GetObject("m_Icon_Warning.Visible")));
         // 
         // m_Panel_Help
         // 
         this.m_Panel_Help.AccessibleDescription = resources.GetString("m_Panel_Help.AccessibleDescription");
         this.m_Panel_Help.AccessibleName = resources.GetString("m_Panel_Help.AccessibleName");
         this.m_Panel_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Help.Anchor")));
         this.m_Panel_Help.AutoScroll = ((bool)(resources.GetObject("m_Panel_Help.AutoScroll")));
         this.m_Panel_Help.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Help.AutoScrollMargin")));
         this.m_Panel_Help.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Help.AutoScrollMinSize")));
         this.m_Panel_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Help.BackgroundImage")));
         this.m_Panel_Help.Controls.Add(this.m_Panel_TextBoxHelp);
         this.m_Panel_Help.Controls.Add(this.m_Label_HorzLine2);
         this.m_Panel_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Help.Dock")));
         this.m_Panel_Help.DockPadding.Left = 7;
         this.m_Panel_Help.DockPadding.Right = 7;
         this.m_Panel_Help.Enabled = ((bool)(resources.GetObject("m_Panel_Help.Enabled")));
         this.m_Panel_Help.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Help.Font")));
         this.m_Panel_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Help.ImeMode")));
         this.m_Panel_Help.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Help.Location")));
         this.m_Panel_Help.Name = "m_Panel_Help";
         this.m_Panel_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Help.RightToLeft")));
         this.m_Panel_Help.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Help.Size")));
         this.m_Panel_Help.TabIndex = ((int)(resources.GetObject("m_Panel_Help.TabIndex")));
         this.m_Panel_Help.Text = resources.GetString("m_Panel_Help.Text");
         this.m_Panel_Help.Visible = ((bool)(resources.GetObject("m_Panel_Help.Visible")));
         // 
         // m_Panel_TextBoxHelp
         // 
         this.m_Panel_TextBoxHelp.AccessibleDescription = resources.GetString("m_Panel_TextBoxHelp.AccessibleDescription");
         this.m_Panel_TextBoxHelp.AccessibleName = resources.GetString("m_Panel_TextBoxHelp.AccessibleName");
         this.m_Panel_TextBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_TextBoxHelp.Anchor")));
         this.m_Panel_TextBoxHelp.AutoScroll = ((bool)(resources.GetObject("m_Panel_TextBoxHelp.AutoScroll")));
         this.m_Panel_TextBoxHelp.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBoxHelp.AutoScrollMargin")));
         this.m_Panel_TextBoxHelp.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBoxHelp.AutoScrollMinSize")));
         this.m_Panel_TextBoxHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_TextBoxHelp.BackgroundImage")));
         this.m_Panel_TextBoxHelp.Controls.Add(this.m_TextBox_Help);
         this.m_Panel_TextBoxHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_TextBoxHelp.Dock")));
         this.m_Panel_TextBoxHelp.DockPadding.Left = 2;
         this.m_Panel_TextBoxHelp.DockPadding.Right = 2;
         this.m_Panel_TextBoxHelp.Enabled = ((bool)(resources.GetObject("m_Panel_TextBoxHelp.Enabled")));
         this.m_Panel_TextBoxHelp.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_TextBoxHelp.Font")));
         this.m_Panel_TextBoxHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_TextBoxHelp.ImeMode")));
         this.m_Panel_TextBoxHelp.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_TextBoxHelp.Location")));
         this.m_Panel_TextBoxHelp.Name = "m_Panel_TextBoxHelp";
         this.m_Panel_TextBoxHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_TextBoxHelp.RightToLeft")));
         this.m_Panel_TextBoxHelp.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_TextBoxHelp.Size")));
         this.m_Panel_TextBoxHelp.TabIndex = ((int)(resources.GetObject("m_Panel_TextBoxHelp.TabIndex")));
         this.m_Panel_TextBoxHelp.Text = resources.GetString("m_Panel_TextBoxHelp.Text");
         this.m_Panel_TextBoxHelp.Visible = ((bool)(resources.GetObject("m_Panel_TextBoxHelp.Visible")));
         // 
         // m_TextBox_Help
         // 
         this.m_TextBox_Help.AccessibleDescription = resources.GetString("m_TextBox_Help.AccessibleDescription");
         this.m_TextBox_Help.AccessibleName = resources.GetString("m_TextBox_Help.AccessibleName");
         this.m_TextBox_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_TextBox_Help.Anchor")));
         this.m_TextBox_Help.AutoSize = ((bool)(resources.GetObject("m_TextBox_Help.AutoSize")));
         this.m_TextBox_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_TextBox_Help.BackgroundImage")));
         this.m_TextBox_Help.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.m_TextBox_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_TextBox_Help.Dock")));
         this.m_TextBox_Help.Enabled = ((bool)(resources.GetObject("m_TextBox_Help.Enabled")));
         this.m_TextBox_Help.Font = ((System.Drawing.Font)(resources.GetObject("m_TextBox_Help.Font")));
         this.m_TextBox_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_TextBox_Help.ImeMode")));
         this.m_TextBox_Help.Location = ((System.Drawing.Point)(resources.GetObject("m_TextBox_Help.Location")));
         this.m_TextBox_Help.MaxLength = ((int)(resources.GetObject("m_TextBox_Help.MaxLength")));
         this.m_TextBox_Help.Multiline = ((bool)(resources.GetObject("m_TextBox_Help.Multiline")));
         this.m_TextBox_Help.Name = "m_TextBox_Help";
         this.m_TextBox_Help.PasswordChar = ((char)(resources.GetObject("m_TextBox_Help.PasswordChar")));
         this.m_TextBox_Help.ReadOnly = true;
         this.m_TextBox_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_TextBox_Help.RightToLeft")));
         this.m_TextBox_Help.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_TextBox_Help.ScrollBars")));
         this.m_TextBox_Help.Size = ((System.Drawing.Size)(resources.GetObject("m_TextBox_Help.Size")));
         this.m_TextBox_Help.TabIndex = ((int)(resources.GetObject("m_TextBox_Help.TabIndex")));
         this.m_TextBox_Help.Text = resources.GetString("m_TextBox_Help.Text");
         this.m_TextBox_Help.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_TextBox_Help.TextAlign")));
         this.m_TextBox_Help.Visible = ((bool)(resources.GetObject("m_TextBox_Help.Visible")));
         this.m_TextBox_Help.WordWrap = ((bool)(resources.GetObject("m_TextBox_Help.WordWrap")));
         // 
         // m_Label_HorzLine2
         // 
         this.m_Label_HorzLine2.AccessibleDescription = resources.GetString("m_Label_HorzLine2.AccessibleDescription");
         this.m_Label_HorzLine2.AccessibleName = resources.GetString("m_Label_HorzLine2.AccessibleName");
         this.m_Label_HorzLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_HorzLine2.Anchor")));
         this.m_Label_HorzLine2.AutoSize = ((bool)(resources.GetObject("m_Label_HorzLine2.AutoSize")));
         this.m_Label_HorzLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.m_Label_HorzLine2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_HorzLine2.Dock")));
         this.m_Label_HorzLine2.Enabled = ((bool)(resources.GetObject("m_Label_HorzLine2.Enabled")));
         this.m_Label_HorzLine2.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_HorzLine2.Font")));
         this.m_Label_HorzLine2.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_HorzLine2.Image")));
         this.m_Label_HorzLine2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine2.ImageAlign")));
         this.m_Label_HorzLine2.ImageIndex = ((int)(resources.GetObject("m_Label_HorzLine2.ImageIndex")));
         this.m_Label_HorzLine2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_HorzLine2.ImeMode")));
         this.m_Label_HorzLine2.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_HorzLine2.Location")));
         this.m_Label_HorzLine2.Name = "m_Label_HorzLine2";
         this.m_Label_HorzLine2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_HorzLine2.RightToLeft")));
         this.m_Label_HorzLine2.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_HorzLine2.Size")));
         this.m_Label_HorzLine2.TabIndex = ((int)(resources.GetObject("m_Label_HorzLine2.TabIndex")));
         this.m_Label_HorzLine2.Text = resources.GetString("m_Label_HorzLine2.Text");
         this.m_Label_HorzLine2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine2.TextAlign")));
         this.m_Label_HorzLine2.Visible = ((bool)(resources.GetObject("m_Label_HorzLine2.Visible")));
         // 
         // m_panel_CheckBox
         // 
         this.m_panel_CheckBox.AccessibleDescription = resources.GetString("m_panel_CheckBox.AccessibleDescription");
         this.m_panel_CheckBox.AccessibleName = resources.GetString("m_panel_CheckBox.AccessibleName");
         this.m_panel_CheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_panel_CheckBox.Anchor")));
         this.m_panel_CheckBox.AutoScroll = ((bool)(resources.GetObject("m_panel_CheckBox.AutoScroll")));
         this.m_panel_CheckBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_panel_CheckBox.AutoScrollMargin")));
         this.m_panel_CheckBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_panel_CheckBox.AutoScrollMinSize")));
         this.m_panel_CheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_panel_CheckBox.BackgroundImage")));
         this.m_panel_CheckBox.Controls.Add(this.m_CheckBox_DoNotShowAgain);
         this.m_panel_CheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_panel_CheckBox.Dock")));
         this.m_panel_CheckBox.Enabled = ((bool)(resources.GetObject("m_panel_CheckBox.Enabled")));
         this.m_panel_CheckBox.Font = ((System.Drawing.Font)(resources.GetObject("m_panel_CheckBox.Font")));
         this.m_panel_CheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_panel_CheckBox.ImeMode")));
         this.m_panel_CheckBox.Location = ((System.Drawing.Point)(resources.GetObject("m_panel_CheckBox.Location")));
         this.m_panel_CheckBox.Name = "m_panel_CheckBox";
         this.m_panel_CheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_panel_CheckBox.RightToLeft")));
         this.m_panel_CheckBox.Size = ((System.Drawing.Size)(resources.GetObject("m_panel_CheckBox.Size")));
         this.m_panel_CheckBox.TabIndex = ((int)(resources.GetObject("m_panel_CheckBox.TabIndex")));
         this.m_panel_CheckBox.Text = resources.GetString("m_panel_CheckBox.Text");
         this.m_panel_CheckBox.Visible = ((bool)(resources.GetObject("m_panel_CheckBox.Visible")));
         // 
         // MessageBoxForm
         // 
         this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
         this.AccessibleName = resources.GetString("$this.AccessibleName");
         this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
         this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
         this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
         this.ControlBox = false;
         this.Controls.Add(this.m_Panel_Main);
         this.Controls.Add(this.m_Panel_Buttons);
         this.Controls.Add(this.m_Panel_Help);
         this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.HelpButton = true;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
         this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
         this.MaximizeBox = false;
         this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
         this.MinimizeBox = false;
         this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
         this.Name = "MessageBoxForm";
         this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
         this.ShowInTaskbar = false;
         this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
         this.Text = resources.GetString("$this.Text");
         this.m_Panel_Buttons.ResumeLayout(false);
         this.m_Panel_Main.ResumeLayout(false);
         this.m_Panel_TextBox.ResumeLayout(false);
         this.m_Panel_Icon.ResumeLayout(false);
         this.m_Panel_Help.ResumeLayout(false);
         this.m_Panel_TextBoxHelp.ResumeLayout(false);
         this.m_panel_CheckBox.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion
   }
}
