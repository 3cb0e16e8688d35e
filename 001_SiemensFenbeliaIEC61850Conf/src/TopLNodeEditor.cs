/*
 * Supplies a modal editor for logical node references in a property grid: the grid shows a button,
 * and EditValue opens a ContainerSelector dialog in logical node mode, preloaded with the current
 * value, then returns the selector's value. The last selector is kept in a field, so a later call
 * without a usable editor service returns that earlier selection instead of the value passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class TopLNodeEditor : System.Drawing.Design.UITypeEditor
    {
        private ContainerSelector m_cs = null;
        private IWindowsFormsEditorService edSvc = null;


        public TopLNodeEditor() : base()
        {
            m_cs = null;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    m_cs = new ContainerSelector();
                    // The cast requires value to be an SclContainer or null.
                    m_cs.Value = (SclContainer)value;
                    m_cs.Function = ContainerSelectorType.LNode;

                    edSvc.ShowDialog(m_cs);

                    return m_cs.Value;
                }
            }
            if (m_cs == null)
            {
                return value;
            }
            return m_cs.Value;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
