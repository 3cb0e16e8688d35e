/*
 * Presents one allocation object as a row of a grouping list: the constructor pulls the allocation
 * out of the node's Tag, and GetCellValue maps the four column keys to its source and destination
 * name and text. An unknown key, or a Tag that held no allocation, gives an empty string.
 */
namespace Siemens.Fenbelia.IEC61850Conf
{
	using System.Windows.Forms;
	using Siemens.PTD.Controls;
	using Fenbelia.IEC61850Logic;
	using Siemens.Siprotec.SclNET;
	using Fenbelia.IEC61850Logic.SclToolkit;
	
	public class AllocationVisualizer :IGroupingListVisualizer
	{ 
		/// <summary>
		/// Null when the node's Tag is not an allocation; every column then reads empty.
		/// </summary>
		private IEC61850Logic.SyskonObjects.Allocation m_Object = null;
		private GroupingListNode m_Node = null;
		private Form m_Form = null;


		public AllocationVisualizer(GroupingListNode node)
		{
			m_Node = node;
			m_Object = node.Tag as IEC61850Logic.SyskonObjects.Allocation;
		}


		public object Tag
		{
			get{ return m_Object; }
		}


		public Form Form
		{
			get  {  return m_Form;  }
			set  {  m_Form = value; }
		}


		public string GetCellValue(string colname)
		{
			string result = string.Empty;

			switch(colname)
			{
				case "Quelle":
					if (m_Object != null)
						result = m_Object.SourceName;
					break;

				case "QuelleText":
					if (m_Object != null)
						result = m_Object.SourceText;
					break;

				case "Ziel":
					if (m_Object != null)
						result = m_Object.DestinationName;
					break;

				case "ZielText":
					if (m_Object != null)
						result = m_Object.DestinationText;
					break;
			}

			return result;
		}
	}
}
