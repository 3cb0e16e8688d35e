/*
 * Fills a message dialog that is laid out by the designer, then resized to fit its content. Each
 * public constructor stores the key and calls ShowDialogBox. ShowDialogBox sizes the message area
 * to the measured text, reveals the requested buttons and one icon, and wires the Closed handlers.
 * The help panel starts collapsed, and the Help button opens or closes it. On close, a checked "do
 * not show again" box passes the key and the chosen DialogResult to
 * MessageMemory.Instance.SetMessageSilent. That box only appears for keys found in
 * MessageMemory.AllowedKeyButtons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Msg
{
    public partial class MessageBoxForm : Form
    {
      /// <summary>
      /// Set by every public constructor; OnMessageBoxLeave uses it to record the chosen answer
      /// with MessageMemory.
      /// </summary>
      private String m_key = String.Empty;
      //验证message Box的最大高度
      private int m_MsgBoxMaxHeight = 165;
      //加上Help提示语句后，move Message Box的高度
      private int m_HelpBoxHeight = 60;
      //验证help text box的最大高度
      private int m_HelpBoxMaxHeight = 120;

      // Standardkonstruktor, nicht benutzen!
      private MessageBoxForm()
      {
         InitializeComponent();
      }
      
      // const benutzen!
      public MessageBoxForm(String key, String text, String caption, String help)
      {
         InitializeComponent();
         m_key = key;
         // Added before ShowDialogBox adds OnMessageBoxLeave, so the result is set to OK first and
         // the answer recorded for this key is OK.
         this.Closed += new EventHandler(OnMessageBoxClosed);
         ShowDialogBox(key, text, caption, help, MessageBoxButtons.OK, MessageBoxIcon.None);
      }

      /// <summary>
      /// Here the OK-only case registers OnMessageBoxClosed after OnMessageBoxLeave, so the answer
      /// is recorded as the dialog closed and only then reset to OK.
      /// </summary>
      public MessageBoxForm(String key, String text, String caption, String help, MessageBoxButtons buttons)
      {
         InitializeComponent();
         m_key = key;
         ShowDialogBox(key, text, caption, help, buttons, MessageBoxIcon.None);
      }

      // const benutzen!
      public MessageBoxForm(String key, String text, String caption, String help, MessageBoxButtons buttons, MessageBoxIcon icon)
      { 
         InitializeComponent();
         m_key = key;
         ShowDialogBox(key, text, caption, help, buttons, icon);
      }

      public MessageBoxForm(String key, String text, String caption, String help, MessageBoxButtons buttons, MessageBoxIcon icon, DefaultButton defaultbutton)
      { 
         InitializeComponent();
         m_key = key;
         ShowDialogBox(key, text, caption, help, buttons, icon);
         // Runs after ShowDialogBox, so it overrides the focus and AcceptButton chosen there.
         switch(defaultbutton)
         {
            case DefaultButton.OK:
               ActiveControl = m_Button_OK;
               break;
            case DefaultButton.Cancel:
            case DefaultButton.Abort:
               ActiveControl = m_Button_Cancel;
               break;
            case DefaultButton.Retry:
               ActiveControl = m_Button_Retry;
               break;
            case DefaultButton.Ignore:
               ActiveControl = m_Button_Ignore;
               break;
            case DefaultButton.Yes:
               ActiveControl = m_Button_Yes;
               break;
            case DefaultButton.No:
               ActiveControl = m_Button_No;
               break;
            // Button1 keeps the first button that ShowDialogBox made active; Button2 takes the
            // CancelButton, the second button of each set but Cancel for YesNoCancel; None leaves
            // Enter without a button.
            case DefaultButton.Button2:
               ActiveControl = (Button)CancelButton;
               break;
            case DefaultButton.None:
               AcceptButton = null;
               ActiveControl = m_MessageBox;
               break;
         }
      }
      

      private void ShowDialogBox(String key, String text, String caption, String help, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
         // Registered on every call and before the buttons switch, so in the default OK case it
         // runs ahead of OnMessageBoxClosed.
         this.Closed += new EventHandler(OnMessageBoxLeave);

         // The help panel starts at height 0 and OnHelpButton_Click expands it; the form shrinks
         // by a fixed 31 pixels at the same time.
         m_Panel_Help.Size = new Size(m_Panel_Help.Size.Width, 0);
         this.Size = new Size(this.Size.Width, this.Size.Height - 31);

         // For keys not in AllowedKeyButtons, the checkbox and its panel are hidden and take no
         // height. The box then stays unchecked, so OnMessageBoxLeave stores nothing.
         if (!MessageMemory.AllowedKeyButtons.ContainsKey(key))
         {
            m_CheckBox_DoNotShowAgain.Visible = false;
            m_panel_CheckBox.Visible = false;
            m_panel_CheckBox.Height = 0;
         }
         
         this.Text = caption;
         m_MessageBox.Text = text;

         System.Drawing.Graphics formGraphics;
         System.Drawing.SizeF measureSizeMessage;
         formGraphics = m_MessageBox.CreateGraphics();
         // MeasureString wraps at the text box width and returns the height that the whole wrapped
         // message needs.
         measureSizeMessage = formGraphics.MeasureString(m_MessageBox.Text, m_MessageBox.Font, m_MessageBox.Width);
        
         // Example: with a 40 px text box, a measured 100.4 rounds to 100, below the 165 cap, so
         // the form grows by 60. A measured 300 grows it by 165 - 40 = 125 and adds a vertical
         // scroll bar. Text that already fits leaves the height alone.
         if (measureSizeMessage.Height > m_MessageBox.Height)
         {
            //判断MessageBox能否容纳整个串
            if ((int)Math.Round(measureSizeMessage.Height) < m_MsgBoxMaxHeight)
            {
               Height = Height + (int)Math.Round(measureSizeMessage.Height) - m_MessageBox.Height;
            }
            else
            {
               Height = Height + m_MsgBoxMaxHeight - m_MessageBox.Height;
               m_MessageBox.ScrollBars = ScrollBars.Vertical;
            }
         }
         formGraphics.Dispose();
         //判断Help串不为空时Form的高度变化
         if ((help != null) && (help.Length > 0))
         {
            // OnHelpButton_Click acts only when this Tag holds a string, so the Tag is what
            // enables the toggle.
            this.m_Button_Help.Tag = help;
            this.m_Button_Help.Visible = true;
            this.m_TextBox_Help.Text = help;
            this.m_TextBox_Help.Visible = false;
            // Cancel, No and Ignore shift 85 pixels left to make room for the Help button.
            this.m_Button_Cancel.Location = new Point(m_Button_Cancel.Location.X - 85, m_Button_Cancel.Location.Y);
            this.m_Button_No.Location = new Point(m_Button_No.Location.X - 85, m_Button_No.Location.Y);
            this.m_Button_Ignore.Location = new Point(m_Button_Ignore.Location.X - 85, m_Button_Ignore.Location.Y);
         }

         // Liste der benötigten Buttons setzen
         switch (buttons)
         {
            // Each case shows its buttons and sets Enter (AcceptButton), Escape (CancelButton) and
            // the initial focus. The DialogResult that the designer sets on each button is the
            // value a click returns.
            case MessageBoxButtons.OKCancel:
               this.m_Button_OK.Visible = true;
               this.m_Button_Cancel.Visible = true;
               
               this.AcceptButton = this.m_Button_OK;
               this.CancelButton = this.m_Button_Cancel;
               this.ActiveControl = this.m_Button_OK;
               break;
            
            case MessageBoxButtons.RetryCancel:
               this.m_Button_Retry.Visible = true;
               this.m_Button_Cancel.Visible = true;
            
               this.AcceptButton = this.m_Button_Retry;
               this.CancelButton = this.m_Button_Cancel;
               this.ActiveControl = this.m_Button_Retry;
               break;
               
            // No Abort button exists, so the Cancel button fills that place and returns
            // DialogResult.Cancel.
            case MessageBoxButtons.AbortRetryIgnore:
               this.m_Button_Retry.Visible = true;
               this.m_Button_Cancel.Visible = true;
               this.m_Button_Ignore.Visible = true;
               
               this.AcceptButton = this.m_Button_Retry;
               this.CancelButton = this.m_Button_Cancel;
               this.ActiveControl = this.m_Button_Retry;
               break;
               
            case MessageBoxButtons.YesNo:
               this.m_Button_Yes.Visible = true;
               this.m_Button_No.Visible = true;
               
               this.AcceptButton = this.m_Button_Yes;
               this.CancelButton = this.m_Button_No;
               this.ActiveControl = this.m_Button_Yes;
               break;
               
            case MessageBoxButtons.YesNoCancel:
               this.m_Button_Yes.Visible = true;
               this.m_Button_No.Visible = true;
               this.m_Button_Cancel.Visible = true;
               
               // No moves another 85 pixels left, which is 170 in all when help text was given.
               this.m_Button_No.Location = new Point(m_Button_No.Location.X - 85, m_Button_No.Location.Y);
          
               this.AcceptButton = this.m_Button_Yes;
               // Escape answers Cancel here.
               this.CancelButton = this.m_Button_Cancel;
               this.ActiveControl = this.m_Button_Yes;
               break;
               
            // Covers MessageBoxButtons.OK and any value not listed above. OK answers both Enter
            // and Escape, and OnMessageBoxClosed then forces the result to OK.
            default:
               this.m_Button_OK.Visible = true;
               this.AcceptButton = this.m_Button_OK;
               this.CancelButton = this.m_Button_OK;
               this.ActiveControl = this.m_Button_OK;
               this.Closed += new EventHandler(OnMessageBoxClosed);
               break;
         }
         
         // Liste der benutzten Icons setzen
         switch (icon)
         {
            // Exactly one icon is left visible. MessageBoxIcon.Hand and Error share Stop's value,
            // and Exclamation shares Warning's, so they land in the same cases.
            case MessageBoxIcon.Stop:
               this.m_Icon_Critical.Visible = true;
               this.m_Icon_Info.Visible = false;
               this.m_Icon_Warning.Visible = false;
               this.m_Icon_Question.Visible = false;
               break;

            case MessageBoxIcon.Warning:
               this.m_Icon_Critical.Visible = false;
               this.m_Icon_Info.Visible = false;
               this.m_Icon_Warning.Visible = true;
               this.m_Icon_Question.Visible = false;
               break;

            case MessageBoxIcon.Question:
               this.m_Icon_Critical.Visible = false;
               this.m_Icon_Info.Visible = false;
               this.m_Icon_Warning.Visible = false;
               this.m_Icon_Question.Visible = true;
               break;
               
            // None and Information land here, so constructors that pass MessageBoxIcon.None still
            // show the info icon.
            default:
               this.m_Icon_Critical.Visible = false;
               this.m_Icon_Info.Visible = true;
               this.m_Icon_Warning.Visible = false;
               this.m_Icon_Question.Visible = false;
               break;
         }         
      }
      private void OnMessageBoxLeave(object sender, EventArgs e)
      {
         MessageBoxForm frm = sender as MessageBoxForm;

         // An Abort result is never remembered, and nothing is stored while the box is unchecked.
         if (m_CheckBox_DoNotShowAgain.Checked && frm.DialogResult != DialogResult.Abort)
         {
            MessageMemory.Instance.SetMessageSilent(m_key, frm.DialogResult);
         }
      }

      /// <summary>
      /// Overwrites the closed form's DialogResult with OK, whichever button or key closed it.
      /// </summary>
      private void OnMessageBoxClosed(object sender, EventArgs e)
      {
         Form frm = sender as Form;
         frm.DialogResult = DialogResult.OK;
      }

      /// <summary>
      /// Toggles the help panel, using the help text box's visibility as the open or closed state.
      /// </summary>
      private void OnHelpButton_Click(object sender, EventArgs e)
      {
         Button btn = sender as Button;
         if ((btn.Tag != null) && (btn.Tag is string))
         {
            if (m_TextBox_Help.Visible)
            {
               m_Panel_Help.Size = new Size(m_Panel_Help.Size.Width, 0);
               this.Size = new Size(this.Size.Width, this.Size.Height - m_HelpBoxHeight);
               m_TextBox_Help.Visible = false;
               // Swaps the last three characters of the button text for " >>", or for " <<" when
               // opening. Text shorter than three characters makes Substring throw
               // ArgumentOutOfRangeException.
               m_Button_Help.Text = m_Button_Help.Text.Substring(0, m_Button_Help.Text.Length - 3) + " >>";
            }
            else
            {
               System.Drawing.Graphics formGraphics;
               System.Drawing.SizeF measureSizeHelpText;
               formGraphics = m_TextBox_Help.CreateGraphics();
               measureSizeHelpText = formGraphics.MeasureString(m_TextBox_Help.Text, m_TextBox_Help.Font, m_TextBox_Help.Width);
               // Example: with a 40 px help box, a measured 85.6 rounds to 86, under the 120 cap,
               // so the panel opens to 106 px. A measured 150 opens it to 140 px with a scroll
               // bar. Text that fits keeps the previous m_HelpBoxHeight, which starts at 60.
               if ((int)Math.Round(measureSizeHelpText.Height) > m_TextBox_Help.Height)
               {
                  //判断Help Box能否容纳整个串
                  if ((int)Math.Round(measureSizeHelpText.Height) < m_HelpBoxMaxHeight)
                  {
                     m_HelpBoxHeight = (int)Math.Round(measureSizeHelpText.Height) + 20;
                  }
                  else
                  {
                     m_HelpBoxHeight = m_HelpBoxMaxHeight + 20;
                     m_TextBox_Help.ScrollBars = ScrollBars.Vertical;
                  }
               }
               formGraphics.Dispose();
               
               // The panel and form grow by the same m_HelpBoxHeight that the collapse branch
               // subtracts, so closing the help restores the earlier form height.
               m_Panel_Help.Size = new Size(m_Panel_Help.Size.Width, this.m_HelpBoxHeight);
               this.Size = new Size(this.Size.Width, this.Size.Height + this.m_HelpBoxHeight);
               m_TextBox_Help.Visible = true;
               m_Button_Help.Text = m_Button_Help.Text.Substring(0, m_Button_Help.Text.Length - 3) + " <<";
            }
         }
      }
   }
}
