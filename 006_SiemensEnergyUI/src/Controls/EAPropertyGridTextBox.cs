/*
 * Two property grid cells built around an inner borderless TextBox. EAPropertyGridTextBox keeps
 * the text box's colors and read-only state in step with the element. It commits an edit when
 * focus leaves, or when Enter is pressed while the text box's Modified flag is set: it marks the
 * row modified, forces validation and clears undo. Enter then also moves to the next row.
 * EAPropertyGridBrowseDialog places that text box beside a hidden "..." button, which appears on
 * focus when the row grants the Button right. Clicking the button runs either a built-in file
 * picker or a dialog supplied by the row.
 */
using System;
using System.ComponentModel; 
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
	public class EAPropertyGridTextBox : EAPropertyGridElement
	{
      //---------------------------------------------
      #region Attributes
      //---------------------------------------------

      internal TextBox m_TextBox;

      #endregion
      //---------------------------------------------
      #region Text-Elements
      //---------------------------------------------

      public EAPropertyGridTextBox()
      : base()
		{
			Initialize();
		}

		public EAPropertyGridTextBox(string text)
      : base()
		{
			Initialize();
			m_TextBox.Text = text;
		}

      /// <summary>
      /// Both constructors call this before touching m_TextBox. It creates the text box, insets it
      /// 3 px left and 4 px top through dock padding, and wires the events that drive selection
      /// notifications and committing.
      /// </summary>
      private void Initialize()
      {
			m_TextBox = new TextBox();
			m_TextBox.BorderStyle = BorderStyle.None;
			m_TextBox.Dock = DockStyle.Fill;
			m_TextBox.BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_WHITE"));
			m_TextBox.ForeColor = Wrapper.GetColor(Wrapper.GetColorId("COL_FONT"));

         this.DockPadding.Left = 3;
         this.DockPadding.Top = 4;           

			Controls.Add(m_TextBox);
			FocusControl(m_TextBox);

			m_TextBox.Enter +=  new System.EventHandler(this.OnTextBoxEnter);
			m_TextBox.Leave +=new System.EventHandler(this.OnTextBoxLeave);
			m_TextBox.KeyDown += new KeyEventHandler(this.OnTextBoxKeyDown);   
         m_TextBox.KeyUp += new KeyEventHandler(this.OnTextBoxKeyUp);
			m_TextBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
			m_TextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxMouseUp);
			m_TextBox.Click += new EventHandler(this.OnTextBoxClick);         
      }
      
      #endregion
      //---------------------------------------------
      #region Properties
      //---------------------------------------------
      
      public override string Text
		{
			get { return m_TextBox.Text; }
			// Assigning different text marks the box Modified, so the next Leave or Enter key
			// commits it like a typed edit. Assigning the same text changes nothing.
			set 
			{
				if (m_TextBox.Text != value)
				{
					m_TextBox.Text = value;
					m_TextBox.Modified = true;
				}
			}
		}


      protected override void Dispose(bool disposing)
      {
         if (m_ClickEventHandler != null)
            this.Click -= m_ClickEventHandler;
         
         base.Dispose(disposing);
      }


      public override bool ReadOnly
		{
			get { return m_TextBox.ReadOnly; }
			// A change also swaps the background between the read-only and white colors, and the
			// BackColor override below passes that color on to the text box.
			set 
			{
				if (value != m_TextBox.ReadOnly)
				{
					m_TextBox.ReadOnly = value;
					base.ReadOnly = value;
					this.BackColor = Wrapper.GetColor(Wrapper.GetColorId((value == true ? "COL_RO" : "COL_WHITE")));
				}
			}
		}

      public override int Length
      {
         get { return m_TextBox.MaxLength;}
         // Negative values are mapped to Int32.MaxValue; for example, -1 sets MaxLength to
         // 2147483647.
         set 
         {
				if (value != m_TextBox.MaxLength)
				{
					m_TextBox.MaxLength = (value < 0 || value > Int32.MaxValue ? Int32.MaxValue : value);
				}
         }
      }

      #endregion
      //---------------------------------------------
      #region EventHandling
      //---------------------------------------------

      private void OnTextBoxEnter(object sender, EventArgs e)
		{
         if (PropertyGridRow != null)
            PropertyGridRow.OnSelectionChanged();
         
         m_TextBox.ScrollToCaret();
			m_TextBox.Select(0, m_TextBox.Text.Length);
         OnSelectionChanged();
		}

      /// <summary>
      /// Clears the selection and, if the text was edited, commits it. It flags the row modified,
      /// forces validation, drops the undo history and resets Modified, so a later Leave does not
      /// commit again. This path needs PropertyGridRow to be set.
      /// </summary>
      private void OnTextBoxLeave(object sender, EventArgs e)
      {
         m_TextBox.ScrollToCaret();            
			m_TextBox.Select(0, 0);
			OnSelectionChanged();
         
         if (m_TextBox.Modified)
         {
            PropertyGridRow.m_IsModified = true;

            OnControlForcesValidation();      

				if (m_TextBox.CanUndo)
					m_TextBox.ClearUndo();

				m_TextBox.Modified = false;
         }
		}

      /// <summary>
      /// Clicks land on the inner text box rather than on this element, so the handler is attached
      /// there.
      /// </summary>
      public override void ClickEvent(EventHandler eh)
		{
			if (m_ClickEventHandler != null)
				m_TextBox.Click -= m_ClickEventHandler;         

			if (eh != null)            
				m_TextBox.Click += eh;         
         
			m_ClickEventHandler = eh;
		}

		/// <summary>
		/// Focuses the box and selects all text only when it is not already focused, so an existing
		/// caret position is kept.
		/// </summary>
		public override void Activate()
		{
			if (m_TextBox.Focused==false)
			{
				m_TextBox.Select();
				m_TextBox.ScrollToCaret();
				m_TextBox.Select(0, m_TextBox.Text.Length);
				OnSelectionChanged();
			}
		}

      private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// Modifiers must match exactly, so Ctrl+A selects all but Ctrl+Shift+A does not.
			if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
			{
            e.Handled = true;
            
				m_TextBox.ScrollToCaret();
				m_TextBox.Select(0, m_TextBox.Text.Length);
				OnSelectionChanged();
			}
			else if (e.KeyCode == Keys.Escape  && m_TextBox.CanUndo)
			{
            e.Handled = true;

				m_TextBox.Undo();
				m_TextBox.ClearUndo();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
					if (m_TextBox.Modified)
					{
						if (PropertyGridRow != null)
							PropertyGridRow.m_IsModified = true;
                  
                        OnControlForcesValidation();      
                  
						if (m_TextBox.CanUndo)
							m_TextBox.ClearUndo();
                  
						m_TextBox.Modified = false;
            }
            if (PropertyGridRow != null)
               PropertyGridRow.OnNextRow();
			}
		}

		/// <summary>
		/// The arrow keys move the caret, so selection listeners are told on key release, after the
		/// move.
		/// </summary>
		private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					OnSelectionChanged();
					break;
			}
		}

		private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
		{
			OnSelectionChanged();
		}

      /// <summary>
      /// Marking the carriage return handled keeps the Enter key, already dealt with in KeyDown,
      /// from reaching the text box as a character.
      /// </summary>
      private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				e.Handled = true;
		}

      private void OnTextBoxClick(object sender, EventArgs e)
		{
			OnSelectionChanged();
		}

		/// <summary>
		/// Keeps the inner text box colored like the element. The null check covers assignments
		/// made before Initialize creates the text box, such as the base constructor setting
		/// BackColor.
		/// </summary>
		public override Color ForeColor
		{
			get{return base.ForeColor;}
			set
			{
				base.ForeColor = value;
				if(this.m_TextBox != null)
				{
					this.m_TextBox.ForeColor = value;
				}
			}
		}
		public override Color BackColor
		{
			get{return base.BackColor;}
			set
			{
				base.BackColor = value;
				if(this.m_TextBox != null)
				{
					this.m_TextBox.BackColor = value;
				}
			}
		}

      #endregion
      //---------------------------------------------
      #region Cut, Copy, Paste, Delete
      //---------------------------------------------

		public override bool CanCut
		{
			// Cut, copy and delete need an editable box with a non-empty selection; paste needs
			// only an editable box.
			get { return !m_TextBox.ReadOnly && m_TextBox.SelectionLength > 0; }
		}
      
      public override void Cut()
      {
         if (CanCut) 
            m_TextBox.Cut();
      }

	
		public override bool CanCopy
		{
			get { return !m_TextBox.ReadOnly && m_TextBox.SelectionLength > 0; }
		}
      
      public override void Copy()
      {
         if (CanCopy)
            m_TextBox.Copy();
      }

		public override bool CanPaste
		{
			get { return !m_TextBox.ReadOnly; }
		}
      
      public override void Paste()
      {
         if (CanPaste) 
            m_TextBox.Paste();
      }

		public override bool CanDelete
		{
			get { return !m_TextBox.ReadOnly && m_TextBox.SelectionLength > 0; }
		}
      
      /// <summary>
      /// Removes the selection through SelectedText, then sets Modified so the deletion is
      /// committed on the next Leave or Enter.
      /// </summary>
      public override void Delete()
      {
         if (CanDelete)
         {
            m_TextBox.SelectedText = "";
            m_TextBox.Modified = true;
         }
      }

      #endregion
   }
	
	/// <summary>
	/// A text cell with a "..." browse button docked on its right.
	/// </summary>
	public class EAPropertyGridBrowseDialog : EAPropertyGridTextBox
	{
      //---------------------------------------------
      #region Attributes
      //---------------------------------------------
      
      protected Panel m_Panel;
      protected Panel m_Panel_Btn;
      protected EAButton m_BrowseButton;

      #endregion
      //---------------------------------------------
      #region Elements
      //---------------------------------------------

      public EAPropertyGridBrowseDialog()
      : base()
		{
         Initialize(true);
		}

		public EAPropertyGridBrowseDialog(string text)
      : base(text)
		{
         Initialize(true);
		}
            
		internal EAPropertyGridBrowseDialog(string text, bool initstyle)
      : base(text)
		{
         Initialize(initstyle);
		}


      private void Initialize(bool initstyle)
      {
         // With this off, giving this element focus does not trigger validation of the control
         // being left.
         this.CausesValidation = false;

         // Hook into events of textBox
         m_TextBox.GotFocus += new EventHandler(this.OnGotFocus);
         m_TextBox.LostFocus += new EventHandler(this.OnLostFocus);
         
         // Panel which holds textBox at upper left
			m_Panel = new Panel();
			m_Panel.Dock = DockStyle.Fill;
         // The 4 px top inset moves from the element to this panel; the element's own top padding
         // is reset to 0 below.
         m_Panel.DockPadding.Top = 4;               

         // Panel which holds button at bottom right
			m_Panel_Btn = new Panel();
			m_Panel_Btn.Dock = DockStyle.Right;
			m_Panel_Btn.DockPadding.All = 0;
			m_Panel_Btn.Width = 25;
			// Hidden until OnGotFocus shows it.
			m_Panel_Btn.Visible = false;

         // The button at bottom right
         m_BrowseButton = new EAButton();
         this.m_BrowseButton.Dock = DockStyle.Fill;
         this.m_BrowseButton.Text = "...";
         this.m_BrowseButton.Width = 25;
         this.m_BrowseButton.GotFocus += new EventHandler(this.OnGotFocus);
         this.m_BrowseButton.LostFocus += new EventHandler(this.OnLostFocus);
         this.m_BrowseButton.Click += new EventHandler(this.OnClick);
                  
         // Add TextBox to its panel
			this.Controls.Remove(m_TextBox);            
         m_Panel.Controls.Add(m_TextBox);
         
         // Add button to its panel
         m_Panel_Btn.Controls.Add(m_BrowseButton);
         
         // Add panels to this element
         this.Controls.Add(m_Panel);
         // m_Panel fills whatever space is left once the 25 px button panel docks to the right.
         this.Controls.Add(m_Panel_Btn);

         this.DockPadding.Top = 0;
		   this.DockPadding.Bottom = 1;
      }


		private void OnGotFocus(object sender, EventArgs e)
		{
         // The button appears only when the row's AccessRights includes the Button flag, and this
         // requires PropertyGridRow to be set.
         if ((PropertyGridRow.AccessRights & AccessRights.Button) == AccessRights.Button)
            m_Panel_Btn.Visible = true;
		}

      protected virtual void OnLostFocus(object sender, EventArgs e)
      {
         m_Panel_Btn.Visible = false;
      }

      #endregion
      //---------------------------------------------
      #region OnClickImplementation for Elements
      //---------------------------------------------

      protected virtual void OnClick(object sender, EventArgs e)
		{
         // With no row, nothing happens, including the final Activate.
         if (null == PropertyGridRow)
            return;

         // Handle here special browse dialogs which have fixed implementations
         string content = PropertyGridRow.AvailableValues.ToString();

         if (content.IndexOf(";") >= 0)
            content = content.Split(";"[0])[0];

			
         if (content == "SpecialFileBrowseDialog")
         {            
            string[] parameters = PropertyGridRow.AvailableValues.ToString().Split(";"[0]);
            // Filter parameters are passed only when the value contains exactly one ";". For
            // "SpecialFileBrowseDialog;Data,TXT" they are "Data,TXT".
            string fileName = OpenFileDialog(parameters.Length==2 ? parameters[1] : string.Empty);

            // Cancelling returns an empty string, which leaves the text and validation untouched.
            if (fileName != string.Empty)
            {
               this.Text = fileName;
               this.OnControlForcesValidation();
            }
         } else {
         
            // Any other value asks the row's OnProvideDialog listeners to supply args.Dialog. If
            // none is supplied, nothing is shown.
            EAProvideDialogEventArgs args =
               new EAProvideDialogEventArgs(PropertyGridRow.m_RowType, PropertyGridRow.DataSource, PropertyGridRow);

            PropertyGridRow.OnProvideDialog(args);

            if (args.Dialog != null)
            {
               OnControlNeedsData();
         
               // On OK, string AdditionalData replaces the text, and the Text setter marks it
               // Modified, before validation runs. The dialog is disposed whatever its result.
               if (DialogResult.OK == args.Dialog.ShowDialog(this))
               {
                  PropertyGridRow.m_IsModified = true;
               
                  object data = args.Dialog.AdditionalData;
            
                  if (data is string)
                     Text = (string)data;
               
                  OnControlForcesValidation();
               }
         
               args.Dialog.Dispose();
            }
         }

         // Refocuses the text box and selects its text after any dialog path.
         Activate();
		}

		/// <summary>
		/// The parameter is an initial directory followed by comma-separated extensions. "Data,TXT"
		/// gives InitialDirectory "Data" and the filter "TXT (*.txt)|*.txt". An empty first item
		/// leaves the directory unset, and giving no extensions falls back to all files.
		/// </summary>
		private string OpenFileDialog (string parameter) 
		{
			OpenFileDialog tFileDialog = new System.Windows.Forms.OpenFileDialog();
			tFileDialog.Multiselect = false;
         
			System.Collections.ArrayList filterList = new System.Collections.ArrayList();
         
			if (parameter != string.Empty) 
			{
				string[] filterParameters = parameter.Split(",".ToCharArray());
				if (filterParameters[0] != String.Empty)
					tFileDialog.InitialDirectory = filterParameters[0];
				for (int i = 1; i < filterParameters.Length; i++) 
				{
					string trimmedString = filterParameters[i].Trim();
					filterList.Add(
						String.Format(System.Globalization.CultureInfo.CurrentUICulture,
						"{0} (*.{1})|*.{1}",
						trimmedString,
                  trimmedString.ToLower(System.Globalization.CultureInfo.CurrentUICulture)));
				}
			}
			tFileDialog.Filter = filterList.Count > 0 ? String.Join("|",(string[])filterList.ToArray(typeof(string))) : "All Files (*.*)|*.*";

			if (tFileDialog.ShowDialog(this) != DialogResult.OK)
				return String.Empty;
			return tFileDialog.FileName;
		}

      #endregion
      //---------------------------------------------
      #region PropertyGridEntry-Methods
      //---------------------------------------------

      public override bool ReadOnly
		{
			get { return m_TextBox.ReadOnly; }
			set 
			{
				if (value != m_TextBox.ReadOnly)
				{
					m_TextBox.ReadOnly = value;
				}
			}
		}

      #endregion
      //-----------------------------------
		public override Color ForeColor
		{
			get{return base.ForeColor;}
			set
			{
				base.ForeColor = value;
				if(this.m_TextBox != null)
				{
					this.m_TextBox.ForeColor = value;
				}
			}
		}
		public override Color BackColor
		{
			get{return base.BackColor;}
			set
			{
				base.BackColor = value;
				if(this.m_TextBox != null)
				{
					this.m_TextBox.BackColor = value;
				}
			}
		}
	
	}
}
