/*
 * Shows a DisconnectedAccessPoints object as a tree-list node with separate normal and selected
 * icons. Reading the Name cell also sets the node's effect, so the warning mark is refreshed each
 * time that cell is read rather than by UpdateEffect, which does nothing.
 */
namespace Siemens.Fenbelia.IEC61850Conf.Visualizer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

	public class DefaultSubnetworkVisualizer :ITreeListViewVisualizer
	{
		private DisconnectedAccessPoints m_Object = null;
		private Form m_Form = null;
		private TreeListViewNode m_Node = null;

		public DefaultSubnetworkVisualizer(TreeListViewNode node)
		{
			m_Node = node;
			m_Object = node != null ? node.Tag as DisconnectedAccessPoints : null;
		}


		public ImageList ImageList
		{
			get{ return MainFrame.IconList; }
		}

		public int Icon
		{
			get{ return (int)Icons.DefaultSubnetwork; }
		}

		public int IconSelected
		{
			get{ return (int)Icons.DefaultSubnetworkSelected; }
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
					if (m_Object != null)
					{
						result = m_Object.Name;

						if ((m_Object.AccessPointList != null)
							&& (m_Object.AccessPointList.Count > 0))
						{
							// For example, a name N with three entries reads "N (3)" and flags the
							// node Warning. An empty or null list shows the bare name and clears
							// the effect.
							result += string.Format(" ({0})", m_Object.AccessPointList.Count);

							m_Node.Effect = TreeListViewNodeEffects.Warning;
						}
						else
							m_Node.Effect = TreeListViewNodeEffects.None;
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
