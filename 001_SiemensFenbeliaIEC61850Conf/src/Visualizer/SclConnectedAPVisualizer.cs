/*
 * Shows a connected access point in a tree-list view. Name and both text columns describe the
 * access point it references, while IpInfo reads the address from the connected entry itself; all
 * four columns delegate to AccessPointTools.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

	public class SclConnectedAPVisualizer :ITreeListViewVisualizer
	{
		private SclConnectedAP m_Object = null;
		private Form m_Form = null;

		public SclConnectedAPVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclConnectedAP;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclConnectedAP; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclConnectedAP; }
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

			// Both guards come first, so a Tag of another type or an unresolved RefAccessPoint
			// makes every column empty. This includes IpInfo, even though IpInfo itself never uses
			// ap.
			if (m_Object == null)
				return string.Empty;

			SclAccessPoint ap = m_Object.RefAccessPoint;
			if(ap == null)
				return string.Empty;

			switch(colname)
			{
				case "Name":
					return AccessPointTools.GetNormText(ap);
				case "IpInfo":
					return AccessPointTools.GetIPAddress(m_Object);
				case "FenbeliaName":
					return AccessPointTools.GetFENBELIAName(ap);
				case "SiprotecText":
					return AccessPointTools.GetSiprotecText(ap);
			}
			
			return string.Empty;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
