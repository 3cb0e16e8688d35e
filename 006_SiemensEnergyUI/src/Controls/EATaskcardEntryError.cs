/*
 * A countable taskcard entry that shows a bold link line above an error text, and grows or shrinks
 * its own height to fit that text at the current width. Initialize builds, docks and colours both
 * labels and must run before anything reads them. A click on the link goes through
 * On_LinkLabelClicked to the handler given to the three-argument constructor.
 */
using System.Windows.Forms;
using System;
using System.Drawing;

namespace Siemens.Energy.UI.Controls
{
	#region EATaskcardEntryError
	public class EATaskcardEntryError : EATaskcardEntryCounteable
	{
		#region Construction
		public EATaskcardEntryError() : base()
		{
			Initialize();
            this.CausesValidation = false;
		}

		/// <summary>
		/// Only this constructor subscribes to LinkClicked, so entries made without arguments never
		/// forward clicks.
		/// </summary>
		public EATaskcardEntryError( string linktext, string errortext, LinkLabelLinkClickedEventHandler eh) : base()
		{
			Initialize();
			m_Label_Text.Text = errortext;
			m_Label_Link.Text = linktext;
			m_LinkLabelHandler = eh;
			m_Label_Link.LinkClicked += new LinkLabelLinkClickedEventHandler( this.On_LinkLabelClicked );
		}
		#endregion Construction

		#region Destruction
		protected override void Dispose(bool disposing)
		{
			m_LinkLabelHandler = null;
			m_Label_Link.LinkClicked -= new LinkLabelLinkClickedEventHandler( this.On_LinkLabelClicked );
			m_Label_Link.Dispose();
			base.Dispose (disposing);
		}
		#endregion Destruction

		#region Member
		/// <summary>
		/// Guards OnResize against reentry, because changing Height inside it raises another
		/// resize.
		/// </summary>
		private bool m_RecalcLook = false;
		private LinkLabel		m_Label_Link;
		private Label			m_Label_Text;
		private LinkLabelLinkClickedEventHandler m_LinkLabelHandler = null;
		#endregion Member

		#region properties

		/// <summary>Text of the error link</summary>
		public string LinkText
		{
			get {return m_Label_Link.Text;}
			set {m_Label_Link.Text = value;}
		}

		/// <summary>Text of error itself</summary>
		public string ErrorText
		{
			get {return m_Label_Text.Text;}
			set {m_Label_Text.Text = value;}
		}
		#endregion properties

		#region implementation
		private void Initialize()
		{
			this.DockPadding.Top = 3;
			this.DockPadding.Left = 5;

			m_Label_Link = new LinkLabel();
			m_Label_Text = new Label();

			m_Label_Link.Font = new Font( m_Label_Link.Font.FontFamily, m_Label_Link.Font.Size, FontStyle.Bold);
			m_Label_Link.Dock = DockStyle.Top;
			m_Label_Link.TextAlign = ContentAlignment.MiddleLeft;

			m_Label_Text.Dock = DockStyle.Fill;
			m_Label_Text.TextAlign = ContentAlignment.MiddleLeft;

			// The 3 added pixels match the top dock padding set above.
			this.Height = m_Label_Link.Height + m_Label_Text.Height + 3;

			Color linkcolor = Wrapper.GetColor("COL_HYPERLINK");
			m_Label_Link.LinkColor = linkcolor;
			m_Label_Link.ActiveLinkColor = linkcolor;
			m_Label_Link.VisitedLinkColor = linkcolor;
			m_Label_Text.ForeColor = Wrapper.GetColor("COL_FONT");

			// The text label is added before the link, so the Top-docked link is laid out first
			// and the Fill label takes the space left below it.
			this.Controls.Add( m_Label_Text );
			this.Controls.Add( m_Label_Link );
		}

		/// <summary>Usual event handler overide, adjusts the height of this taskcard element to fit the error text</summary>
		/// <param name="e">Eventarguments</param>
		protected override void OnResize( EventArgs e )
		{
			base.OnResize (e);

			// The base constructor sets Height before Initialize has run, which calls OnResize
			// while m_Label_Text is still null.
			if( m_Label_Text != null && !m_RecalcLook )
			{
				m_RecalcLook = true;

				Graphics g = Graphics.FromHwnd( this.Handle );
				SizeF messuredsize = g.MeasureString( m_Label_Text.Text, m_Label_Text.Font, this.Width );
				// For example, text measuring 45 pixels high in a 23-pixel label gives a diff of
				// 22, so the entry grows by 22 and the Fill label expands to match.
				int diff = messuredsize.ToSize().Height - m_Label_Text.Height;
				if( diff != 0 )
					this.Height += diff; 
				g.Dispose();

				m_RecalcLook = false;
			}
		}

		/// <summary>
		/// The link label is passed on as the sender, not this entry.
		/// </summary>
		private void On_LinkLabelClicked( object sender, LinkLabelLinkClickedEventArgs eA )
		{
			if( m_LinkLabelHandler != null ) 
				m_LinkLabelHandler( sender, eA );
		}
		#endregion implementation
	}
	#endregion EATaskcardEntryError
}
