/*
 * Renders a data object in a tree-list view: both name columns use CatalogueProvider.GetName and
 * the text column uses GetText. UpdateEffect acts only when Form holds a Rangierung and the node
 * belongs to a view. It then finds the nearest SclLNBase above the node and asks CatalogueProvider
 * for the allocation state from this tree's side, source or not. The node effect is set from that
 * state.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Siprotec.SclNET;

	public class SclDOVisualizer :ITreeListViewVisualizer
	{
		private SclDO m_Object = null;
		private Form m_Form = null;
		private TreeListViewNode m_Node = null;

		private long m_LastUpdate;


		public SclDOVisualizer(TreeListViewNode node)
		{
			m_LastUpdate = -1;
			m_Object = node.Tag as SclDO;
			m_Node = node;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclDO; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclDO; }
		}


		public object Tag
		{
			get{ return m_Object; }
		}


		public Form Form
		{
			get  { return m_Form; }
			set  { m_Form = value; }
		}


		public string GetCellValue(string colname)
		{
			string result = string.Empty;

			switch(colname)
			{
				case "Name":
				case "Name_Rangierung":
					result = CatalogueProvider.GetName(m_Object);
					break;

				case "SiprotecText":
					result = CatalogueProvider.GetText(m_Object);
					break;
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
			Rangierung rangierung = m_Form as Rangierung;
			if ((rangierung != null) && (m_Node != null) && (m_Node.TreeListView != null))
			{
				long curTime = rangierung.LastUpdate();
				// Comparing with the form's LastUpdate stamp skips the ancestor walk and the
				// catalogue query when nothing has changed since the last evaluation. m_LastUpdate
				// starts at -1 to force the first evaluation.
				if (curTime != m_LastUpdate)
				{
					m_LastUpdate = curTime;
					bool isSource = rangierung.IsSourceCatalog(m_Node.TreeListView);
					Siprotec.SclNET.SclLNBase ldOwner = null;
					TreeListViewNode node = m_Node;
					// This walk matches the one in the other data visualizers: the start node is
					// checked first, and an ancestor without a parent is never examined.
					do
					{
						if (node.Tag is Siprotec.SclNET.SclLNBase)
						{
							ldOwner = (Siprotec.SclNET.SclLNBase)node.Tag;
							break;
						}
						node = node.Parent;
					} while (node.Parent != null);

					switch(CatalogueProvider.GetAllocState(m_Object, ldOwner, isSource, null, false))
					{
						case CatalogueProvider.AllocState.Unavailable:
							m_Node.Effect = TreeListViewNodeEffects.DependencyFailure;
							break;
						case CatalogueProvider.AllocState.Available:
							m_Node.Effect = TreeListViewNodeEffects.MissingPrecondition;
							break;
						default:
							m_Node.Effect = TreeListViewNodeEffects.None;
							break;						
					}
				}
			}
		}
	}
}
