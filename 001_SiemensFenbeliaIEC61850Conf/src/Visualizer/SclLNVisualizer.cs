/*
 * Supplies a tree-list row for an SclLN object: the LN5Tree icon in both states, catalogue name
 * and text cells, and an allocation highlight. Highlighting only runs when the host assigns a
 * Rangierung through Form. In that case UpdateEffect recomputes only when the form's LastUpdate
 * stamp differs from the stored one. It finds the nearest SclLNBase ancestor, passes it to
 * CatalogueProvider.GetAllocState and turns the state into the node's Effect.
 */
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
  public class SclLNVisualizer : ITreeListViewVisualizer
  {
    /// <summary>
    /// Change stamp from the last recompute; the initial -1 forces a first recompute unless
    /// LastUpdate() returns -1.
    /// </summary>
    private long m_LastUpdate;
    private SclLN m_Object = null;
    private Form m_Form = null;
    private TreeListViewNode m_Node = null;
    public SclLNVisualizer(TreeListViewNode node)
    {
      // The as cast leaves m_Object null if the tag is not an SclLN.
      this.m_Object = node.Tag as SclLN;
      this.m_LastUpdate = -1L;
      this.m_Node = node;
    }
    public System.Windows.Forms.ImageList ImageList
    {
      get { return MainFrame.IconList; }
    }
    public int Icon
    {
      get { return (int)eIECConfImages.LN5Tree; }
    }
    public int IconSelected
    {
      get { return (int)eIECConfImages.LN5Tree; }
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
    /// Both name columns resolve through CatalogueProvider.GetName; unmatched column names return
    /// an empty string.
    /// </summary>
    public string GetCellValue(string colname)
    {
      string returnValue = string.Empty;
      switch (colname)
      {
        case "Name_Rangierung":
        case "Name":	returnValue = CatalogueProvider.GetName(m_Object);
					break;
        case "SiprotecText" :	returnValue = CatalogueProvider.GetText(m_Object);
                break;
      }
			  return returnValue;

    }		
    public void UpdateEffect(TreeListViewNodeEffects effect)
    {
      Rangierung rangierung = m_Form as Rangierung;
			
      if (rangierung != null && m_Node != null && m_Node.TreeListView != null)
      {
        // When the stamp is unchanged, the node keeps its current Effect and no catalogue lookup
        // is made.
        long lastUpdate = rangierung.LastUpdate();
        if (lastUpdate != m_LastUpdate)
        {
          m_LastUpdate = lastUpdate;
          // is the other part of the connection is the catalog.dll?
          bool otherIsCatalog = rangierung.IsSourceCatalog(m_Node.TreeListView);
          SclLNBase parentIed = null;
          // The search begins at this node and climbs parents. It ends on the first SclLNBase tag,
          // or once the reached node has no parent, without testing that node.
          TreeListViewNode parentNode = m_Node;
          while (parentNode != null)
          {
            if ((parentNode.Tag is SclLNBase))
            {
              parentIed = parentNode.Tag as SclLNBase;
              break;
            }
            parentNode = parentNode.Parent;
            if (parentNode.Parent == null) break;
          }

          CatalogueProvider.AllocState state = CatalogueProvider.GetAllocState(m_Object, parentIed, otherIsCatalog, null, false);
          // Available gives Warning and FitToSelection gives Ok; any other state resets to Normal, so
          // an earlier highlight never lingers.
          switch (state)
          {
            case CatalogueProvider.AllocState.Available:
              m_Node.Effect = TreeListViewNodeEffects.Warning;
              break;
            case CatalogueProvider.AllocState.FitToSelection:
              m_Node.Effect = TreeListViewNodeEffects.Ok;
              break;
            default:
              m_Node.Effect = TreeListViewNodeEffects.Normal;
              break;
          }
        }
      }
    }
  }
}
