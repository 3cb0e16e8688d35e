/*
 * Shows a data object instance in a tree-list view, with name and text from CatalogueProvider. On
 * a Rangierung form, UpdateEffect marks the node by the allocation state that CatalogueProvider
 * reports for the instance. That state depends on the nearest SclLNBase ancestor and on whether
 * this tree is the form's source catalogue. The form's LastUpdate value acts as a change stamp, so
 * the state is fetched once per change.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Siprotec.SclNET;

	public class SclDOIVisualizer : ITreeListViewVisualizer
	{
		private SclDOI m_Object = null;
		private Form m_Form = null;
		private TreeListViewNode m_Node = null;

		/// <summary>
		/// Holds -1 before the first evaluation, so the first call with a Rangierung form does the
		/// lookup unless LastUpdate returns -1.
		/// </summary>
		private long m_LastUpdate;


		public SclDOIVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclDOI;
			m_LastUpdate = -1;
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
				case "Name_Rangierung":
				case "Name":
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
				if (curTime != m_LastUpdate)
				{
					m_LastUpdate = curTime;
					bool isSource = rangierung.IsSourceCatalog(m_Node.TreeListView);
					Siprotec.SclNET.SclLNBase ldOwner = null;
					TreeListViewNode node = m_Node;
					// Starts with m_Node itself and climbs through Parent. A node with no parent
					// ends the walk without being checked, and ldOwner then stays null.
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
