/*
 * Shows an SCL connectivity node in a tree-list view with one fixed icon. It reports the node's
 * name for the Name column, and an empty string for other columns or when the Tag holds another
 * type.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Siprotec.SclNET;

	public class SclConNodeVisualizer : ITreeListViewVisualizer
	{
		private SclConnectivityNode m_Object = null;
		private Form m_Form = null;

		/// <summary>
		/// Only the Tag is read from node, which must not be null. UpdateEffect leaves the node's
		/// effect untouched.
		/// </summary>
		public SclConNodeVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclConnectivityNode;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclConNode; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclConNode; }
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
			
			switch (colname)
			{
				case "Name":
					if (m_Object != null) result = m_Object.name;
					break;
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
