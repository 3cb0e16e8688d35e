/*
 * Supplies the tree-list view's icon, tag and cell text for a node holding an application object.
 * The constructor picks the icon once from the runtime type of the node's Tag, and both icon
 * properties return that index into the shared main-frame image list. Only the Name column yields
 * text.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;


	public class ApplicationBaseVisualizer :ITreeListViewVisualizer
	{
		private IEC61850Logic.SyskonObjects.ApplicationBase m_Object = null;
		private Form m_Form = null;

		private Icons m_Icon = Icons.Unknown;


		public ApplicationBaseVisualizer(TreeListViewNode node)
		{ 
			if ((node != null) && (node.Tag != null))
			{
				m_Object = node.Tag as IEC61850Logic.SyskonObjects.ApplicationBase;
				// The four types are tested in order. A non-null Tag matching none of them falls
				// through to the final icon, even one that is not an application, in which case
				// m_Object stays null and Name reads empty.
				if ((node.Tag) is GooseSiemensApplication)
					m_Icon = Icons.SiemensGooseApplication;
				else if ((node.Tag) is ReportSiemensApplication)
					m_Icon = Icons.SiemensReportApplication;
				else if ((node.Tag) is Goose3rdPartyApplication)
					m_Icon = Icons.NonSiemensGooseApplication;
				else if ((node.Tag) is SiemensDataSetApplication)
					m_Icon = Icons.SclDataSet;
				else m_Icon = Icons.NonSiemensReportApplikation;
			}
		}


		public ImageList ImageList
		{
			get { return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)m_Icon; }
		}

		public int IconSelected
		{
			get{ return (int)m_Icon; }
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
					if (m_Object != null) result = m_Object.Name;
					break;
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
