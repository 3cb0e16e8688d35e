/*
 * Shows an SCL access point in a tree-list view. Each known column hands m_Object straight to
 * AccessPointTools and returns its result, and unknown columns read empty. No null check guards
 * m_Object, so how a non-access-point Tag is handled rests with those tools.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

	public class SclAccessPointVisualizer : ITreeListViewVisualizer
	{
		private SclAccessPoint m_Object = null;
		private Form m_Form = null;

		/// <summary>
		/// Requires a non-null node. Its Tag is cast with as, so a Tag of another type yields null.
		/// </summary>
		public SclAccessPointVisualizer(TreeListViewNode node)
		{
			m_Object = node.Tag as SclAccessPoint;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.SclAccessPoint; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.SclAccessPoint; }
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
					return AccessPointTools.GetNormText(m_Object);

				case "FenbeliaName":
					return AccessPointTools.GetFENBELIAName(m_Object);

				case "SiprotecText":
					return AccessPointTools.GetSiprotecText(m_Object);
			}

			return result;
		}


		public void UpdateEffect(TreeListViewNodeEffects effect)
		{
		}
	}
}
