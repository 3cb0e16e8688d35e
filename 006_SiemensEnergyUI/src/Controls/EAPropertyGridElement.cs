/*
 * Abstract base for one editable cell in a property grid row. It is a double-buffered user
 * control, 21 px tall, that paints a white background with a one-pixel separator line along its
 * bottom edge. Selection, validation and data-request notifications are forwarded to the owning
 * EAPropertyGridRow, which must be assigned before they fire. Callers attach one Enter handler and
 * one Click handler at a time, and Dispose detaches them. Clipboard operations, Length, Activate
 * and UpdateAvailableValues do nothing here, so subclasses override only what they support.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
	public abstract class EAPropertyGridElement : UserControl
	{
   //---------------------------------------------
   #region Attributes
   //---------------------------------------------

   private bool m_ReadOnly = false;
	private Control m_FocusControl = null;
   private EAPropertyGridRow m_PropertyGridRow = null;

   protected EventHandler m_ClickEventHandler = null;
   protected EventHandler m_EnterEventHandler = null;

   #endregion
   //---------------------------------------------
   #region Elements
   //---------------------------------------------

   public EAPropertyGridElement()
      : base()
		{
			// Together these three styles make the control do all its own painting into an
			// off-screen buffer, which avoids flicker when rows repaint.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle(ControlStyles.DoubleBuffer, true);
         this.SetStyle(ControlStyles.UserPaint, true);

         this.TabStop = true;
         this.Dock = DockStyle.Bottom;
			this.Name = "PGElement";
			this.Height=21;

			this.BackColor = Wrapper.GetColor(Wrapper.GetColorId("COL_WHITE"));
		}

      protected override void Dispose(bool disposing)
      {
         if (m_EnterEventHandler != null)      
            this.Enter -= m_EnterEventHandler;

         if (m_ClickEventHandler != null)      
            this.Click -= m_ClickEventHandler;
         
         base.Dispose(disposing);
      }


   /// <summary>
   /// Fills every row but the last into a temporary bitmap and draws the separator straight onto
   /// the target. The bitmap's last row stays transparent, so copying the clipped bitmap afterwards
   /// leaves the line visible. Example: with Height 21, rows 0 to 19 are filled and the line is
   /// drawn on row 20.
   /// </summary>
   protected override void OnPaintBackground(PaintEventArgs e)
   {
      Bitmap bmp = new Bitmap(this.Width, this.Height);
      Graphics g = Graphics.FromImage((Image)bmp);

      Rectangle rect = new Rectangle(0, 0, this.Width, this.Height - 1);
      g.FillRectangle(new SolidBrush(this.BackColor), rect);

      Point from = new Point(0, this.Height - 1);
      Point to = new Point(this.Width - 1, this.Height - 1);
      Pen p = new Pen(Wrapper.GetColor( Wrapper.GetColorId("COL_EX_LIST_HEADER")));
      e.Graphics.DrawLine(p, from, to);

      g.Dispose();

      e.Graphics.DrawImage(bmp, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
      bmp.Dispose();
   }

   #endregion
   //---------------------------------------------
   #region Properties
   //---------------------------------------------

   public virtual bool ReadOnly
		{
			get { return m_ReadOnly; }
			set  { m_ReadOnly = value; }
		}

   /// <summary>
   /// Maximum input length; this base class has none, so it returns 0 and ignores writes.
   /// </summary>
   public virtual int Length 
   {
      get { return 0; }
      set { }
   }
      
      #endregion
   //---------------------------------------------
   #region Methods
   //---------------------------------------------

   public void FocusControl(Control control)
		{
			m_FocusControl = control;
		}

		/// <summary>
		/// Replaces the single stored Enter handler. The previous handler is detached first so that
		/// repeated calls never stack handlers, and passing null just clears it.
		/// </summary>
		public virtual void EnterEvent(EventHandler eh)
		{
         if (m_EnterEventHandler != null)            
            this.Enter -= m_EnterEventHandler;         

         if (eh != null)            
            this.Enter += eh;         
         
         m_EnterEventHandler = eh;
		}

      /// <summary>
      /// Follows the same one-handler replacement rule as EnterEvent, applied to Click.
      /// </summary>
      public virtual void ClickEvent(EventHandler eh)
      {
         if (m_ClickEventHandler != null)            
            this.Click -= m_ClickEventHandler;         

         if (eh != null)            
            this.Click += eh;         
         
         m_ClickEventHandler = eh;
      }

      public virtual void Activate()
      {
      }   
      
      public virtual EAPropertyGridRow PropertyGridRow
      {
         get { return m_PropertyGridRow; }
         set
         {
            if (m_PropertyGridRow != value)
            {
               m_PropertyGridRow = value;
            }
         }
      }
      
      /// <summary>
      /// These forwarders dereference PropertyGridRow without a null check, so the row must be set
      /// before a subclass raises them.
      /// </summary>
      protected virtual void OnControlForcesValidation()
      {
         PropertyGridRow.OnControlForcesValidation();
      }

      internal virtual void OnSelectionChanged()
      {
         PropertyGridRow.OnSelectionChanged();
      }

      protected virtual void OnControlNeedsData()
      {
         PropertyGridRow.OnControlNeedsData();
      }

      /// <summary>
      /// Clipboard support is off by default; a subclass reports it through the Can* property and
      /// acts on it in the matching method.
      /// </summary>
      public virtual bool CanCut
      {
         get { return false; }
      }
      
      public virtual void Cut()
      {
      }


      public virtual bool CanCopy
      {
         get { return false; }
      }
      
      public virtual void Copy()
      {
      }


      public virtual bool CanPaste
      {
         get { return false; }
      }
      
      public virtual void Paste()
      {
      }


      public virtual bool CanDelete
      {
         get { return false; }
      }
      
      public virtual void Delete()
      {
      }

      internal virtual void UpdateAvailableValues()
      {}      
      
      #endregion
	}
}
