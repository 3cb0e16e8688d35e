/*
 * ComboBox that registers its handle with Wrapper for the handle's lifetime and locks DrawMode,
 * IntegralHeight, BackColor and ForeColor. Their setters discard values, and the designer shows
 * these properties read-only and never serializes them. Within this class, the text color is
 * written only in OnEnabledChanged, through base.ForeColor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Energy.Common;

namespace Siemens.Energy.UI.Controls
{
	/// <summary>
	/// Summary description for EAComboBox.
	/// </summary>
	public class EAComboBox : ComboBox
	{
		public EAComboBox()
		{
			// This assignment goes through base because the new IntegralHeight setter below
			// discards every value.
			base.IntegralHeight = true;
			DropDownStyle = ComboBoxStyle.DropDown;
		}

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated (e);
            Wrapper.InitializeComboBox (this.Handle);
        }

        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            Wrapper.UnInitializeComboBox (this.Handle);
            base.OnHandleDestroyed (e);
        }

        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DrawMode DrawMode 
		{
			get
			{
				return base.DrawMode;
			}
			set { }
		}

        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool IntegralHeight
        {
            get { return base.IntegralHeight; }
            set { }
        }

        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set {}
        }

        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set {}
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged (e);
            // Writing base.ForeColor bypasses the no-op override. The color id is looked up by
            // name on each change: COL_FONT when enabled, COL_FONT_DISABLED otherwise.
            base.ForeColor = Wrapper.GetColor(Wrapper.GetColorId (Enabled ? "COL_FONT" : "COL_FONT_DISABLED"));
        }
	}
}
