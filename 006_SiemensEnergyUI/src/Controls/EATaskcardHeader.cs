/*
 * A collapsible taskcard header: it paints an open or closed triangle at its left and fills the
 * rest with a link label whose drawing it takes over. A triangle click, a link click, Space, minus
 * or plus all go through ToggleCardStatus, which raises CardStatusChanged. Nothing in this class
 * changes m_Open, so whoever handles that event must set IsOpen. The colours and string format are
 * static, loaded once and shared by every header. Hovering changes ForeColor, which is used for
 * both the triangle and the title text.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Energy.UI.Controls
{
	#region TaskcardHeader
	/// <summary>Header of a taskcard</summary>
	public class EATaskcardHeader : Panel
	{
		#region construction
        /// <summary>c'tor</summary>
		static EATaskcardHeader()
		{
			// Runs once per type, so every header shares these colours.
			s_BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_PALETTE_HEADER") );
			s_ForeColorNormal = Wrapper.GetColor(Wrapper.GetColorId("COL_PALETTE_FONT_TITLE") );
			s_ForeColorHoover = Wrapper.GetColor(Wrapper.GetColorId("COL_PALETTE_FONT_TITLE_OVER") );

			s_StringFormat = new StringFormat( StringFormat.GenericTypographic );
			s_StringFormat.Alignment = StringAlignment.Near;
			s_StringFormat.LineAlignment = StringAlignment.Center;
			// NoWrap with EllipsisCharacter keeps a long title on one line and cuts it off with an
			// ellipsis.
			s_StringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;				
			s_StringFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

        /// <summary>c'tor</summary>
		public EATaskcardHeader()
		{
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true);

			m_LinkLabel = new LinkLabel();
			m_LinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			m_LinkLabel.Dock = DockStyle.Fill;

			//visuals were created by attacheching a wrapper lable on the link label
			m_LinkLabel.Paint += new PaintEventHandler( this.On_LinkLabel_Paint );	
			m_LinkLabel.MouseEnter += new EventHandler( this.On_LinkLabel_MouseEnter);
			m_LinkLabel.MouseLeave += new EventHandler( this.On_LinkLabel_MouseLeave );
			m_LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler( this.On_LinkLabel_LinkClicked );
			m_LinkLabel.Enter += new EventHandler( this.On_LinkLabel_Enter );
			m_LinkLabel.LostFocus += new EventHandler( this.On_LinkLabel_LostFocus );
			m_LinkLabel.KeyDown += new KeyEventHandler( this.On_LinkLabel_KeyDown );
			m_LinkLabel.TabIndex = 0;
			this.TabStop = true;

			// Keeps the Fill-docked link label clear of the leftmost 21 pixels, where OnPaint
			// draws the triangle.
			this.DockPadding.Left = 21;
			// This goes through the Text override to the link label, which exists by this point.
			Text = "Taskcard Header (no text set)";
            this.CausesValidation = false;

			this.ResizeRedraw = false;
			this.BackColor = s_BackColor;
			this.ForeColor = s_ForeColorNormal;
			this.ResizeRedraw = false;

			this.Height = 21;
			this.Dock = DockStyle.Top;

			this.Font = new Font( this.Font.FontFamily, 14F, FontStyle.Bold, GraphicsUnit.Pixel );
			this.Name = "TaskcardHeader";
			this.AccessibleName = "TaskcardHeader";
			this.Controls.Add( m_LinkLabel );
		}
		#endregion construction

		#region member
		/// <summary>
		/// Setting only stores the flag; it raises no event and triggers no repaint.
		/// </summary>
		internal bool IsOpen 
		{
			get {return m_Open;}
			set
			{
				if( m_Open != value )
				{
					m_Open = value;
				}
			}
		}

		/// <summary>
		/// Raised on each toggle request, before the header refreshes.
		/// </summary>
		internal event EventHandler CardStatusChanged;
		internal event EventHandler CardHeaderSelected;
		
		#endregion member

		#region construction
		static StringFormat s_StringFormat = null;
		static Color s_BackColor=Color.Transparent;
		static Color s_ForeColorNormal = Color.Transparent;
		static Color s_ForeColorHoover = Color.Transparent;
		#endregion construction

		#region private members
		private bool m_Open = true;
		private LinkLabel m_LinkLabel = null;
		#endregion

		#region overrides
		private void On_LinkLabel_Paint( object sender, PaintEventArgs e )
		{
			LinkLabel lbl = sender as LinkLabel;
			if( lbl != null )
			{
				Brush tb = new SolidBrush( this.ForeColor );
				// The 3-pixel bottom margin leaves room for the focus underline drawn at mr.Bottom
				// - 1.
				Rectangle mr = new Rectangle( 0, 0, lbl.Width - 2, lbl.Height -3 );
				e.Graphics.Clear( this.BackColor );
				e.Graphics.DrawString( this.Text, this.Font, tb, mr, s_StringFormat );
				
				if( lbl.Focused ) //draw focus rect
				{
					// The underline runs from x 0 to the measured title width plus 1 pixel.
					SizeF sf = e.Graphics.MeasureString( this.Text, this.Font, mr.Width, s_StringFormat );
					Point focusstart = new Point( 0, mr.Bottom-1 );
					Point focusEnd = new Point( (int)sf.Width+1, mr.Bottom-1 );

					e.Graphics.DrawLine( new Pen( this.ForeColor ), focusstart, focusEnd );
				}
			}
		}

		/// <summary>Draw a taskcardheader</summary>
		/// <param name="e">EventReferences</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Brush fb = new SolidBrush( this.ForeColor );
			
			// Open gives a downward triangle (2,10), (15,10), (8,17); closed gives a
			// right-pointing one (8,3), (15,10), (8,17). The fourth point repeats the first to
			// close the shape.
			Point[] polygon = new Point[4];
			if( IsOpen )
			{
				polygon[0] = new Point( Left + 2, Top + 10 );
				polygon[1] = new Point( Left + 15, Top + 10 );
				polygon[2] = new Point( Left + 8, Top + 17 );
				polygon[3] = polygon[0];
			}
			else
			{
				polygon[0] = new Point( Left + 8, Top + 3 );
				polygon[1] = new Point( Left + 15, Top + 10 );
				polygon[2] = new Point( Left + 8, Top + 17 );
				polygon[3] = polygon[0];
			}

			e.Graphics.FillPolygon( fb, polygon );
		}

		/// <summary>Implemantation of MouseMove</summary>
		/// <param name="e">Mouseevent parameters</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove( e );
			// The hover colour shows only while the pointer is inside the toggle box.
			this.ForeColor = HitTestToogleButton(e) ? s_ForeColorHoover : s_ForeColorNormal;
		}

		/// <summary>Imlpementation of MouseLeave</summary>
		/// <param name="e">Eventargs</param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave (e);
			this.ForeColor = s_ForeColorNormal;
		}

		/// <summary>Implementation of MouseUp</summary>
		/// <param name="e">Mouseevent parameters</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if( HitTestToogleButton(e) )
			{
				ToggleCardStatus();
			}
		}

		/// <summary>Implementation of OnSizeChanged</summary>
		/// <param name="e">Eventparameters</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			// ResizeRedraw is turned off in the constructor, so a size change repaints only
			// through this call.
			this.Refresh();
		}

		/// <summary>Cardheaders text</summary>
		/// <value>readwrite</value>
		public override string Text
		{
			get
			{
				// Returns an empty string while m_LinkLabel is null, which covers any read of Text
				// made before the constructor creates it.
				return m_LinkLabel == null ? String.Empty : m_LinkLabel.Text; 
			}
			set
			{
				if(m_LinkLabel != null )
				{
					m_LinkLabel.Text = value;
				}
			}
		}
		#endregion overrides

		#region Eventhandlers
		private void On_LinkLabel_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) 
		{
			ToggleCardStatus();
		}

		private void On_LinkLabel_KeyDown( object sender, KeyEventArgs e )
		{
			// Space always toggles, minus toggles only an open card, and plus only a closed one.
			switch( e.KeyCode )
			{
				case Keys.Space:
					ToggleCardStatus();
					break;
				
				case Keys.OemMinus :
					if( IsOpen ) 
						ToggleCardStatus();
					break;

				case Keys.Oemplus :
					if( !IsOpen ) 
						ToggleCardStatus();
					break;
			}
		}

		private void ToggleCardStatus()
		{
			// The event fires first, so handlers can update IsOpen before the Refresh below
			// redraws the triangle.
			if( CardStatusChanged != null )
				CardStatusChanged.Invoke( this, new System.EventArgs() );

			// Focus moves to the link label, so later keys reach On_LinkLabel_KeyDown and the
			// focus underline is drawn.
			this.m_LinkLabel.Select();
			this.Refresh();
		}

		private void On_LinkLabel_MouseEnter( object sender, EventArgs e )
		{
			this.ForeColor = s_ForeColorHoover;
		}
		
		private void On_LinkLabel_MouseLeave( object sender, EventArgs e )
		{
			this.ForeColor = s_ForeColorNormal;
		}

		private void On_LinkLabel_Enter( object sender, EventArgs e )
		{
			// Repaints so the focus underline appears.
			this.Refresh();

			if( CardHeaderSelected != null )
				CardHeaderSelected.Invoke( this, new System.EventArgs() );
		}

		private void On_LinkLabel_LostFocus( object sender, EventArgs e )
		{
			this.Refresh();
		}
		#endregion Eventhandlers

		#region helper - methods
		private bool HitTestToogleButton( System.Windows.Forms.MouseEventArgs e )
		{
			// This is a 13-by-13 box at offset (2,4). With Left and Top at 0, a point at (8,10)
			// hits it and a point at (20,10) misses.
			Rectangle rc = new Rectangle( Left+2, Top+4, 13, 13 );
			return rc.Contains( new Point( e.X, e.Y ) );
		}
		#endregion helper - methods

		/// <summary>
		/// Takes the same path as a click: it raises CardStatusChanged, focuses the link and
		/// repaints.
		/// </summary>
		internal void ToggleOpenClose()
		{
			ToggleCardStatus();
		}
	}
	#endregion EATaskcardHeader
}
