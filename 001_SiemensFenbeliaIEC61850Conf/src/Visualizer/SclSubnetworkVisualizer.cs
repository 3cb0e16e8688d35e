/*
 * Supplies a tree-list row for an SclSubNetwork: the Network icon for both states, a Name cell
 * read from the object's name, and no highlight logic.
 */
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
  public class SclSubnetworkVisualizer : ITreeListViewVisualizer
  {
    private SclSubNetwork m_Object = null;
    private Form m_Form = null;
    public SclSubnetworkVisualizer(TreeListViewNode node)
    {
      // The as cast leaves m_Object null for any other tag type, which GetCellValue checks before
      // reading the name.
      this.m_Object = node.Tag as SclSubNetwork;
    }
    public System.Windows.Forms.ImageList ImageList
    {
      get { return MainFrame.IconList; }
    }
    public int Icon
    {
      get { return (int)eIECConfImages.Network; }
    }
    public int IconSelected
    {
      get { return (int)eIECConfImages.Network; }
    }
    public object Tag
    {
      get { return m_Object; }
    }
    public Form Form
    {
      get { return m_Form; }
      set { m_Form = value; }
    }

    /// <summary>
    /// Only the Name column carries content; every other column, and Name with a null object, gives
    /// an empty string.
    /// </summary>
    public string GetCellValue(string colname)
    {
      string returnValue = string.Empty;
      switch (colname)
      {
        case "Name": if (m_Object != null) returnValue = m_Object.name;
          break;
      }
      return returnValue;

    }
    /// <summary>
    /// The body is empty, so this visualizer never changes the node's Effect.
    /// </summary>
    public void UpdateEffect(TreeListViewNodeEffects effect)
    {
    }
  }
}
