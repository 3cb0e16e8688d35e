/*
 * Declares subclasses of standard Windows Forms controls that add no members, so each EA-prefixed
 * type behaves exactly like its base control.
 */
using System.Windows.Forms;

namespace DummyNamespaceToReplaceUILibraryClasses
{
    public class EAUserControl : System.Windows.Forms.UserControl
    {
    }

    public class EAButton : System.Windows.Forms.Button
    {
    }
    
    public class EAPanel : System.Windows.Forms.Panel
    {
    }
    
    public class EASplitter : System.Windows.Forms.Splitter
    {
    }

    public class EACheckBox : System.Windows.Forms.CheckBox
    {
    }
}
