/*
 * Keeps one static PropertyGrid for the routing view and fills it with a façade wrapped around the
 * selected object. A caller first hands the grid to the Rangierung setter. Each later
 * RangierungSelObj call passes the object through CreateFasade and shows the result as the grid's
 * SelectedObject. Objects of no listed type reach the grid unwrapped.
 */
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Conf
{
	public class PropertyGridFactory
	{
		/// <summary>
		/// Shared by all callers. It stays null until the Rangierung setter runs, and while it is
		/// null RangierungSelObj does nothing.
		/// </summary>
		private static PropertyGrid m_RangierungPropGrid = null;

		/// <summary>
		/// Private constructor, so the class is used only through its static members.
		/// </summary>
		private PropertyGridFactory() {
		}

        /// <summary>
        /// setzt den PropertyGrid Rangierung
        /// </summary>
        public static PropertyGrid Rangierung
        {
            set { m_RangierungPropGrid = value; }
        }
        /// <summary>
        /// 	Setzt ein Objekt im PropertyGrid 'Rangieung'.
        /// </summary>
        public static void RangierungSelObj(object obj, bool isExpertenModus, object parent)
        {
            // Without a registered grid the selection is dropped silently, so the setter must run
            // first.
            if (m_RangierungPropGrid != null)
                m_RangierungPropGrid.SelectedObject = CreateFasade(obj, isExpertenModus, parent);
        }

		///<summary>
		///	Liefert für ein beliebiges Tag ggf. einen PropertyGridFasad.
		///</summary>
		private static object CreateFasade(object object2fas, bool isExpertenModus, object parent)
		{
			if(null == object2fas)
			{
				return object2fas;
			}
			object fasade = object2fas;
			// Types are compared for exact equality, so a subclass of a listed type falls through
			// and is shown unwrapped.
			if (typeof(SclSubNetwork) == object2fas.GetType())
			{
				fasade = new RangierungFasSclSubNetwork((SclContainer)object2fas);
			}
			else if (typeof(SclSubstation) == object2fas.GetType())
			{
				fasade = new TopFasSclSubStation((SclContainer)object2fas, isExpertenModus);
			}
			else if (typeof(GooseSiemensApplication) == object2fas.GetType())
			{
                // Only the substation and GOOSE façades receive isExpertenModus, and only the data
                // set façade receives parent.
                fasade = new RangierungFasGooseApplicationSiemens((GooseApplicationBase)object2fas, isExpertenModus);
			}
			else if (typeof(Goose3rdPartyApplication) == object2fas.GetType())
			{
				fasade = new RangierungFasGooseApplicationOthers((GooseApplicationBase)object2fas, isExpertenModus);
			}
			else if (typeof(SiemensDataSetApplication) == object2fas.GetType())
			{
				fasade = new RangierungFasDataSetApplicationSiemens((SiemensDataSetApplication)object2fas, parent);
			}
			else if (typeof(ReportSiemensApplication) == object2fas.GetType())
			{
				fasade = new RangierungFasReportApplicationSiemens((ReportApplicationBase)object2fas);
			}
			else if (typeof(Report3rdPartyApplication) == object2fas.GetType())
			{
				fasade = new RangierungFasReportApplicationOthers((ReportApplicationBase)object2fas);
			}
			return fasade;
		}
	}
}
