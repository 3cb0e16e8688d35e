using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls {
	/// <summary>
	/// Summary description for EAProgressBar.
	/// </summary>
	public class EAProgressBar : System.Windows.Forms.ProgressBar {
		#region Constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public EAProgressBar()
			: base() {
		}
		#endregion

		#region Event Handling functions
		/// <summary>
		/// Colors go to the native bar after the handle exists, since the messages need a window;
		/// they are resent whenever the handle is recreated.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			Color mBackColor	= Wrapper.GetColor("COL_PROGRESS_BACKGROUND");
			Color mForeColor	= Wrapper.GetColor("COL_PROGRESS_BAR");

			Win32.SendMessage(Handle, 1033, new IntPtr(0),
				new IntPtr(Wrapper.ConvertColorToRgb(mForeColor)) );
			Win32.SendMessage(Handle, 8193, new IntPtr(0),
				new IntPtr(Wrapper.ConvertColorToRgb(mBackColor)) );
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			base.OnHandleDestroyed (e);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The setters ignore assignments so the skin colors and font stay in force.
		/// </summary>
		[ReadOnly(true)]
		public override Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				// do nothing since it is forced by the skin
			}
		}
		
		[ReadOnly(true)]
		public override Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
				// do nothing since it is forced by the skin
			}
		}

		[ReadOnly(true)]
		public override Font Font {
			get {
				return base.Font;
			}
			set {
				// do nothing since it is forced by the skin
			}
		}
		#endregion
	}
}
