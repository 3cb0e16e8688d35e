using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Siprotec.SclNET;
using System.Windows.Forms;
using System.Drawing.Design;
using Siemens.Fenbelia.IEC61850Conf;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;
namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Session Memory Helper Class, a Library with static functions dedicated to session memory
    /// not contained here because it can be that multiple controls (in View) use it
    /// </summary>
    public class SessionMemoryHelper
    {
        /// <summary>
        /// Only static members are used, so no instance is needed.
        /// </summary>
        private SessionMemoryHelper()
        {

        }
        /// <summary>
        /// Saves the Width of the Property grid Splitter Position <para/>
        /// used by ObjektDetail UC, zusammen mit dessem MemoryObjekt
        /// </summary>
        /// <param name="propertyGrid">the Control that saves its session memory</param>
        /// <returns>a MemoryObject Hashtable, with one key "widths" which contains width value
        /// assigned to the width of the propertygrid</returns>
        public static Hashtable SavePropertyGridWidth(PropertyGrid propertyGrid)
        {
            if (propertyGrid == null)
            {
                return null;
            }
            // "widths" holds an ArrayList with a single boxed int, which LoadPropertyGridWidth
            // reads back from index 0.
            Hashtable retVal = new Hashtable();
            System.Collections.ArrayList         widthAL  = new ArrayList();
            // Passing 0 is harmless here, because the load width is ignored when saving.
            int sessionWidth = PropertyGridWidth(propertyGrid,0, true);
            widthAL.Add(sessionWidth);
            retVal.Add("widths",widthAL);

            return retVal;
        }
        /// <summary>
        /// LoadsSplitter Memory information from Session Memory Hashtable <para/>
        /// specialized to KeyName probably used in ObjektDetail control
        /// </summary>
        /// <remarks>
        /// "widths"
        /// </remarks>
        public static void LoadPropertyGridWidth(Hashtable properties, PropertyGrid propertyGrid)
        {
            if (properties == null || properties.Count <= 0 || propertyGrid == null)
            {
                return;
            }
            if (properties.ContainsKey("widths"))
            {
                // A value of another type becomes null and is skipped. The list must hold at least
                // one element, and index 0 must be a boxed int, or the cast throws.
                System.Collections.ArrayList widthAL = properties["widths"] as ArrayList;
                if (widthAL != null)
                {
                    SessionMemoryHelper.PropertyGridWidth(propertyGrid,
                        (int)widthAL[0], false);
                }
            }
        }
        /// <summary>
        /// Loads or Saves the Splitter Position of a Grid(non Form derived) from a SessionMemoryObject <para/>
        /// as it is strongly dependent from the grid how to do so
        /// </summary>
        /// <param name="widthOfColumnToLoad">an integer value for the column to load</param>
        /// <param name="isSaveWidth">set it to true to save splitter</param>
        /// <param name="propertyGrid">the PropertyGrid Control</param>
        /// <returns>the value of the current width of column</returns>
        /// <remarks>
        /// this method is strongly dependent from the property grid control as 
        /// it uses reflection to access its <c>private</c> grid view.
        /// </remarks>
        public static int PropertyGridWidth(PropertyGrid propertyGrid, int widthOfColumnToLoad, bool isSaveWidth)
        {
            if (propertyGrid == null)
            {
                return 0;
            }
            // Returned when the private grid view cannot be reached, and always when loading.
            // Example: a 300-pixel-wide grid gives 150.
            int retValue = propertyGrid.Width / 2;

			System.Type t = propertyGrid.GetType();
			if (t != null)
			{
				// Reaches the PropertyGrid's non-public "gridView" field. If the field is missing,
				// nothing is moved. A missing method on the grid view, however, throws.
				System.Reflection.FieldInfo fi = t.GetField("gridView", System.Reflection.BindingFlags.NonPublic |
                               System.Reflection.BindingFlags.Instance);
				if (fi != null)
				{
					object grid = fi.GetValue(propertyGrid);
					if (grid != null)
					{
						System.Type t2 = grid.GetType();
						if (t2 != null)
						{
							#region propertygrid SplitterPos
							if (isSaveWidth)
							{// saving SplitterPos
								// GetLabelWidth is looked up as public, while MoveSplitterTo below
								// is looked up as non-public; the binding flags differ
								// accordingly.
								retValue = (int)t2.InvokeMember("GetLabelWidth",
									System.Reflection.BindingFlags.InvokeMethod
									| System.Reflection.BindingFlags.Instance |
									System.Reflection.BindingFlags.Public,
									null, grid, new object[] {});
							}
							else
							{// loading SplitterPos
								t2.InvokeMember("MoveSplitterTo", System.Reflection.BindingFlags.InvokeMethod
									|System.Reflection.BindingFlags.NonPublic |
									System.Reflection.BindingFlags.Instance,
									null, grid, new object[] {widthOfColumnToLoad});
							}
							#endregion
						}
					}
				}
			}
            return retValue;
        }
    }
}
