/*
 * Shows an SCL logical device in a tree-list view with a fixed icon. Both name columns read
 * CatalogueProvider.GetName and the text column reads GetText, each given the device directly;
 * other columns read empty. No node is kept, so UpdateEffect has nothing to act on.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
	
	public class SclLDeviceVisualizer :ITreeListViewVisualizer
	{
		private SclLDevice m_Object = null;
		private Form m_Form = null;

		/// <summary>
		/// A Tag of another type leaves m_Object null, and it is then passed to CatalogueProvider
		/// as is.
		/// </summary>
		public SclLDeviceVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclLDevice;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclLDevice; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclLDevice; }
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
		}
	}
}
