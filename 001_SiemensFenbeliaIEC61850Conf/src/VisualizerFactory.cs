/*
 * Maps a tree node's Tag object to the visualizer that draws it, for TreeListView nodes and for
 * GroupingList nodes. Each method tests the Tag's type in a fixed order, builds the first matching
 * visualizer around the node and returns it. A null node, a null Tag or an unmatched type yields
 * null, so callers must handle null.
 */
using Siemens.Fenbelia.IEC61850Conf.Visualizer;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;


namespace Siemens.Fenbelia.IEC61850Conf
{
	public class VisualizerFactory
	{
		private VisualizerFactory()
        {
		}
        
		//  ************************************************************************
		//  öffentliche statische Methoden
		//  ************************************************************************
		
		///<summary>
		///	Liefert den passenden Visualizer für ein Tag.
		///</summary>
        public static ITreeListViewVisualizer CreateTLVVisualizer(TreeListViewNode node)
		{
			// A missing node and a missing Tag both end here, before any GetType call on the Tag.
			if (null == node || null == node.Tag)
			{
				return null;
			}
			ITreeListViewVisualizer visualizer = null;
			// Most branches compare the exact runtime type, so a subclass of SclLN, for example,
			// does not match the SclLN branch.
			if (typeof(IEDObject) == node.Tag.GetType())
			{
				visualizer = new IEDObjectVisualizer(node);
			}
			else if (typeof(string) == node.Tag.GetType())
			{
				// Any node whose Tag is a plain string is handled by DAVisualizer, whatever the
				// string holds.
				visualizer = new DAVisualizer(node);
			}
			else if (typeof(SclDO) == node.Tag.GetType())
			{
				visualizer = new SclDOVisualizer(node);
			}
			else if (typeof(SclDOI) == node.Tag.GetType())
			{
				visualizer = new SclDOIVisualizer(node);
			}
			else if (typeof(SclLDevice) == node.Tag.GetType())
			{
				visualizer = new SclLDeviceVisualizer(node);
			}
			else if (typeof(SclLN) == node.Tag.GetType())
			{
				visualizer = new SclLNVisualizer(node);
			}
			else if (typeof(SclLN0) == node.Tag.GetType())
			{
				visualizer = new SclLN0Visualizer(node);
			}
			else if (typeof(SclSubNetwork) == node.Tag.GetType())
			{
				visualizer = new SclSubnetworkVisualizer(node);
			}
			else if (typeof(SclSubstation) == node.Tag.GetType())
			{
				visualizer = new SclSubstationVisualizer(node);
			}
			else if (node.Tag is SiemensDataSetApplication)
			{
				visualizer = new DataSetVisualizer(node);
			}
			else if (node.Tag is ApplicationBase)
			{
				visualizer = new ApplicationBaseVisualizer(node);
			}
			else if (typeof(DisconnectedAccessPoints) == node.Tag.GetType())
			{
				visualizer = new DefaultSubnetworkVisualizer(node);
			}
			else if (typeof(SclConnectedAP) == node.Tag.GetType())
			{
				visualizer = new SclConnectedAPVisualizer(node);
			}
			else if (typeof(SclAccessPoint) == node.Tag.GetType())
			{
				visualizer = new SclAccessPointVisualizer(node);
			}
			else if (typeof(SclVoltageLevel) == node.Tag.GetType())
			{
				visualizer = new SclVoltageLevelVisualizer(node);
			}
			else if (typeof(SclBay) == node.Tag.GetType())
			{
				visualizer = new SclBayVisualizer(node);
			}
			else if (typeof(SclConnectivityNode) == node.Tag.GetType())
			{
				visualizer = new SclConNodeVisualizer(node);
			}
			return visualizer;
		}

		///<summary>
		///	Liefert den passenden Visualizer für ein GLNode-Tag.
		///</summary>
		public static IGroupingListVisualizer CreateGLVisualizer(GroupingListNode node)
		{
			if (null == node || null== node.Tag)
			{
				return null;
			}
			IGroupingListVisualizer visualizer = null;
			// Only Allocation, or a type derived from it, gets a visualizer. Any other Tag returns
			// null.
			if (node.Tag is Allocation)
			{
				visualizer = new AllocationVisualizer(node);
			}
			
			return visualizer;
		}
	}
}
