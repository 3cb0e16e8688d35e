/*
 * Paints a top-docked caption band whose colors come from the parent form's two mode colors. The
 * constructor reads both colors at once by calling the two handlers directly, then subscribes to
 * ActiveModeChanged and OnlineModeChanged, and Dispose detaches them. The active-mode color draws
 * the border lines and the caption text, the online-mode color fills the band, and the Text setter
 * copies the caption into a tooltip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.UI.Forms;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Navigation banner showing a caption in the colors of the parent form's modes.
	/// </summary>
	public class EANavigation:EAPanel {
		private EAToolTip 				m_ToolTip;
		/// <summary>
		/// Shared by every instance: the caption stays on one line, left-aligned and vertically
		/// centered, and is cut with an ellipsis when it is too wide.
		/// </summary>
		private static StringFormat 	s_StringFormat;
		private EAFormBase	 			m_Parent;
		
		private Pen 					m_Pen;
		private SolidBrush 				m_Brush;
		private SolidBrush				m_BrushText;
		private string					m_Text;


		static EANavigation() {
			s_StringFormat						= new StringFormat(StringFormat.GenericTypographic);
			s_StringFormat.Alignment			= StringAlignment.Near;
			s_StringFormat.LineAlignment		= StringAlignment.Center;
			s_StringFormat.FormatFlags			= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			s_StringFormat.Trimming				= StringTrimming.EllipsisCharacter;
		}
		
		public EANavigation(EAFormBase parent):base() {
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.DoubleBuffer,true);

			Dock		= DockStyle.Top;
			Height		= 29;
			DockPadding.Top	= 1;
			DockPadding.Bottom	= 2;
			Font		= new Font(Font.FontFamily.Name,10.0f,FontStyle.Bold);

			m_ToolTip						= new EAToolTip();
			m_ToolTip.AutomaticDelay		= 1500;
			m_ToolTip.ShowAlways			= true;


			m_Parent							= parent;

			// These calls must come after m_Parent is assigned so the handlers can read its
			// colors, and they create the pen and brushes before the first paint.
			OnFormActiveModeChanged(this,EventArgs.Empty);
			OnFormOnlineModeChanged(this,EventArgs.Empty);
			m_Parent.ActiveModeChanged	+= new System.EventHandler(OnFormActiveModeChanged);
			m_Parent.OnlineModeChanged	+= new System.EventHandler(OnFormOnlineModeChanged);

		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			base.OnPaint (e);
			// When the band sits at the top of its parent, Bottom equals Height, so with 29 the
			// fill covers rows 1 to 26 and the pen draws rows 0, 27 and 28.
			e.Graphics.DrawLine(m_Pen,0,0,Right,0);
			e.Graphics.FillRectangle(m_Brush,0,1,Right,Bottom-3);
			e.Graphics.DrawLine(m_Pen,0,Bottom-2,Right,Bottom-2);
			e.Graphics.DrawLine(m_Pen,0,Bottom-1,Right,Bottom-1);
			
			Rectangle r			= Rectangle.Inflate(ClientRectangle,-5,-1);
			e.Graphics.DrawString(m_Text,Font,m_BrushText,r,s_StringFormat);
		}

		private void OnFormActiveModeChanged(object sender, EventArgs e) {
			m_Pen				= new Pen(m_Parent.ColorActiveMode,1.0f);
			m_BrushText			= new SolidBrush(m_Parent.ColorActiveMode);
			Refresh();
		}
		private void OnFormOnlineModeChanged(object sender, EventArgs e) {
			m_Brush				= new SolidBrush(m_Parent.ColorOnlineMode);
			Refresh();
		}



		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged (e);
			Refresh();
		}
		
		protected override void Dispose(bool disposing) {
			m_Parent.OnlineModeChanged	-= new System.EventHandler(OnFormOnlineModeChanged);
			m_Parent.ActiveModeChanged	-= new System.EventHandler(OnFormActiveModeChanged);

			
			base.Dispose(disposing);
		}

		public string Text {
			get {
				return m_Text;
			}
			set {
				// This property hides the base Text, so only code typed as EANavigation reaches
				// the caption; an unchanged value skips the tooltip update and the repaint.
				if(m_Text!=value) {
					m_Text					= value;
					m_ToolTip.SetToolTip(this,m_Text);
					Refresh();
				}
			}
		}

	}
}
