/*
 * Supplies a tree-list row for an SclSubstation with the Substation icon. It flags substations
 * whose node has no children by adding message-table entries to the Name and SiprotecText cells.
 */
using System;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
  public class SclSubstationVisualizer : ITreeListViewVisualizer
  {
    private SclSubstation m_Object = null;
    private Form m_Form = null;
    /// <summary>
    /// Kept so that GetCellValue can look at the node's children.
    /// </summary>
    private TreeListViewNode m_Node = null;
    public SclSubstationVisualizer(TreeListViewNode node)
    {
      m_Node = node;
      this.m_Object = node.Tag as SclSubstation;
    }
    public System.Windows.Forms.ImageList ImageList
    {
      get { return MainFrame.IconList; }
    }
    public int Icon
    {
      get { return (int)eIECConfImages.Substation; }
    }
    public int IconSelected
    {
      get { return (int)eIECConfImages.Substation; }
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

    public string GetCellValue(string colname)
    {
      string returnValue = string.Empty;
      switch (colname)
      {
        case "Name": 
              if (m_Object != null) returnValue = m_Object.name;
              // A node counts as empty only when it has no loaded children and HasUnloadedChilds
              // is false, so a substation whose children are still unloaded is not flagged.
              // Example: a substation named S1 with no children shows S1 followed by the
              // Netzwerk.NoIEDs title.
              if (m_Node != null && m_Node.Nodes.Count <= 0 && !(m_Node.Nodes.HasUnloadedChilds))
              {
                returnValue += MessageTable.GetTitle("Netzwerk.NoIEDs");
              }
          break;
        case "SiprotecText" :
              // Outside that empty case this column stays an empty string.
              if (m_Node != null && m_Node.Nodes.Count <= 0 && !(m_Node.Nodes.HasUnloadedChilds))
              {
                returnValue = MessageTable.GetText("Netzwerk.NoIEDs");
              }
                break;
      }
			  return returnValue;

    }
    /// <summary>
    /// The body is empty, so no highlight is computed for substations.
    /// </summary>
    public void UpdateEffect(TreeListViewNodeEffects effect)
    {
    }
  }
}
