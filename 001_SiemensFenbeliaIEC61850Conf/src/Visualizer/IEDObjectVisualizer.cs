/*
 * Shows an IED object in a tree-list view through its access point: both name columns read the
 * catalogue name of AP, and the text column reads the access-point tool's name for it. A null or
 * non-IED Tag makes every cell empty; UpdateEffect does nothing here.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

	public class IEDObjectVisualizer : ITreeListViewVisualizer
	{
		private IEDObject m_Object = null;
		private Form m_Form = null;

		/// <summary>
		/// The node is dereferenced without a check, so it must not be null.
		/// </summary>
		public IEDObjectVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as IEDObject;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclIED; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclIED; }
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
			if (m_Object == null) return string.Empty;

			string result = string.Empty;
			switch (colname)
			{
				case "Name":
				case "Name_Rangierung":
					result = CatalogueProvider.GetName(m_Object.AP);
					break;

				case "SiprotecText":
					result = AccessPointTools.GetFENBELIAName(m_Object.AP);
					break;
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
