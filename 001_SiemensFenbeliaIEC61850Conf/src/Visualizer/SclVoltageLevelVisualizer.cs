/*
 * Supplies a tree-list row for an SclVoltageLevel: the VoltagelevelTree icon for both selected and
 * unselected states, a Name cell taken from the object's name, and no highlighting.
 */
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
  public class SclVoltageLevelVisualizer : ITreeListViewVisualizer
  {
    private SclVoltageLevel m_Object = null;
    private Form m_Form = null;
    public SclVoltageLevelVisualizer(TreeListViewNode node)
    {
      // The as cast leaves m_Object null for a tag of another type; GetCellValue then returns an
      // empty Name.
      this.m_Object = node.Tag as SclVoltageLevel;
    }
    public System.Windows.Forms.ImageList ImageList
    {
      get { return MainFrame.IconList; }
    }
    public int Icon
    {
      get { return (int)eIECConfImages.VoltagelevelTree; }
    }
    public int IconSelected
    {
      get { return (int)eIECConfImages.VoltagelevelTree; }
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
    /// Columns other than Name, and Name when m_Object is null, return an empty string.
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
    /// The body is empty, so the node's Effect stays whatever it was set to elsewhere.
    /// </summary>
    public void UpdateEffect(TreeListViewNodeEffects effect)
    {
    }
  }
}
