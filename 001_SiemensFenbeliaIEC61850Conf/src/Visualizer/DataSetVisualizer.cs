/*
 * Shows a data-set application in a tree-list view with the data-set icon, but hands the view the
 * wrapped DataSetObj as its Tag rather than the application. The Name column gives the object's
 * path from TextHelper, or an empty string once the data set is marked deleted.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.Helpers;

	public class DataSetVisualizer :ITreeListViewVisualizer
	{
		private Form m_Form;
		private SiemensDataSetApplication m_Object;

		private Icons m_Icon = Icons.Unknown;

		/// <summary>
		/// m_Icon stays Unknown when the node or its Tag is null. A Tag of another type leaves
		/// m_Object null but still sets the data-set icon.
		/// </summary>
		public DataSetVisualizer(TreeListViewNode node)
		{
			if ((node != null) && (node.Tag != null))
			{
				SiemensDataSetApplication app = node.Tag as SiemensDataSetApplication;
				m_Object = app;

				m_Icon = Icons.SclDataSet;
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
			get
			{ 
				return m_Object.DataSetObj; 
			}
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
					if (m_Object.DataSetObj.IsDeleted == true)
					{
						result = string.Empty;
					}
					else
					{
						result = TextHelper.GetSclObjectPath(m_Object.DataSetObj);
					}
					break;
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
