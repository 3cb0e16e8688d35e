/*
 * Shows an SCL bay in a tree-list view with the bay icon. The Name column gives the bay's name
 * field; every other column, or a node whose Tag is no bay, gives an empty string.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.Helpers;
	using Siemens.Fenbelia.IEC61850Logic;

	public class SclBayVisualizer :ITreeListViewVisualizer
	{
		private SclBay m_Object = null;
		private Form m_Form = null;


		/// <summary>
		/// The node must not be null. It is not kept, so this visualizer never sets an effect on
		/// it.
		/// </summary>
		public SclBayVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclBay;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclBay; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclBay; }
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
