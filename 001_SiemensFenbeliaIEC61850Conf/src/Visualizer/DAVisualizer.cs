/*
 * Shows a data attribute, held in the node's Tag as a string, in a tree-list view, with name and
 * text from CatalogueProvider. Both the text and the node effect depend on the nearest ancestor
 * whose Tag is an SclLNBase. UpdateEffect acts only on a Rangierung form, and it repeats its
 * lookup only when that form's LastUpdate stamp has changed.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Fenbelia.IEC61850Logic;
	using Siemens.Siprotec.SclNET;
	using Fenbelia.IEC61850Logic.SyskonObjects;


	public class DAVisualizer :ITreeListViewVisualizer
	{
		private string m_Object = null;
		private Form m_Form = null;
		private TreeListViewNode m_Node = null;

		/// <summary>
		/// Starts at -1, so the first UpdateEffect call with a Rangierung form does the lookup
		/// unless LastUpdate itself returns -1.
		/// </summary>
		private long m_LastUpdate;


		public DAVisualizer(TreeListViewNode node)
		{
			m_Node = node;
			m_Object = node != null ? node.Tag as string : null;
			m_LastUpdate = -1;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclDA; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclDA; }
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
					result = CatalogueProvider.GetName(m_Object);
					break;

				case "SiprotecText":
					SclLNBase ldOwner = null;
					TreeListViewNode node = m_Node;
					if (node != null)
					{
						// Checks the start node, then each ancestor in turn, and stops at the
						// first SclLNBase. An ancestor with no parent of its own ends the walk
						// before its Tag is checked, and ldOwner then stays null.
						do
						{
							if (node.Tag is SclLNBase)
							{
								ldOwner = (SclLNBase)node.Tag;
								break;
							}
							node = node.Parent;
						} while (node.Parent != null);
					}
					result = CatalogueProvider.GetText(m_Object, ldOwner);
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
					// Tells the provider whether this tree is the form's source catalogue, so the
					// same attribute can get a different state in each of the two trees.
					bool isSource = rangierung.IsSourceCatalog(m_Node.TreeListView);
					SclLNBase ldOwner = null;
					TreeListViewNode node = m_Node;
					do
					{
						if (node.Tag is SclLNBase)
						{
							ldOwner = (SclLNBase)node.Tag;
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
