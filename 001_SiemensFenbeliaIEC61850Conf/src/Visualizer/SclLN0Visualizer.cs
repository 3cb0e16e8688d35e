/*
 * Supplies a tree-list row for an SclLN0 object: a fixed icon from the shared image list, name and
 * text cells taken from CatalogueProvider, and a highlight effect. The host sets Form, and only a
 * Rangierung form enables highlighting. UpdateEffect compares that form's LastUpdate stamp with
 * the stored one and, after a change, walks up from the node to find an SclLNBase ancestor, asks
 * CatalogueProvider.GetAllocState for a state and maps it to the node's Effect.
 */
using Siemens.Siprotec.SclNET;
using Siemens.PTD.Controls;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SyskonTreeNodes;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
  public class SclLN0Visualizer : ITreeListViewVisualizer
  {
    /// <summary>
    /// Holds the Rangierung.LastUpdate() value from the last recompute; starting at -1 makes the
    /// first UpdateEffect recompute unless LastUpdate() itself returns -1.
    /// </summary>
    private long m_LastUpdate;
    private SclLN0 m_Object = null;
    private Form m_Form = null;
    private TreeListViewNode m_Node = null;
    public SclLN0Visualizer(TreeListViewNode node)
    {
      // The cast uses as, so m_Object is null when the node's tag holds another type.
      this.m_Object = node.Tag as SclLN0;
      this.m_LastUpdate = -1L;
      this.m_Node = node;
    }
    public System.Windows.Forms.ImageList ImageList
    {
      get { return MainFrame.IconList; }
    }
    public int Icon
    {
      get { return (int)eIECConfImages.IEDDevice; }
    }
    public int IconSelected
    {
      get { return (int)eIECConfImages.IEDDevice; }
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
    /// Name_Rangierung and Name yield the same catalogue name; any other column yields an empty
    /// string.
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
    /// <summary>
    /// Does nothing unless Form is a Rangierung and the node is attached to a tree list view.
    /// </summary>
    public void UpdateEffect(TreeListViewNodeEffects effect)
    {
      Rangierung rangierung = m_Form as Rangierung;
			
      if (rangierung != null && m_Node != null && m_Node.TreeListView != null)
      {
        long lastUpdate = rangierung.LastUpdate();
        if (lastUpdate != m_LastUpdate)
        {
          m_LastUpdate = lastUpdate;
          // is the other part of the connection is the catalog.dll?
          bool otherIsCatalog = rangierung.IsSourceCatalog(m_Node.TreeListView);
          SclLNBase parentIed = null;
          TreeListViewNode parentNode = m_Node;
          // The walk tests this node first, so its own SclLNBase tag wins. It stops at the first
          // match, or as soon as the ancestor just reached has no parent; that top node is not
          // tested, and parentIed then stays null.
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
          switch (state)
          {
            case CatalogueProvider.AllocState.Available:
              m_Node.Effect = TreeListViewNodeEffects.Warning;
              break;
            case CatalogueProvider.AllocState.FitToSelection:
              m_Node.Effect = TreeListViewNodeEffects.Ok;
              break;
            // Every state other than Available or FitToSelection clears the highlight back to Normal.
            default:
              m_Node.Effect = TreeListViewNodeEffects.Normal;
              break;
          }
        }
      }
    }
  }
}
