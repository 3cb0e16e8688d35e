/*
 * Removes SCL model elements from their parents, either from a list or one container at a time.
 * Both methods detach through the parent's DeleteChild, return a bool for success and write to one
 * shared trace switch.
 */
using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using System.Collections;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    public class SclDump
    {
        #region Dummy Constructor
        /// <summary>
        /// Being protected, this constructor stops outside code from creating instances, so callers
        /// use the static methods.
        /// </summary>
        protected SclDump()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A null list returns false and an empty list returns true. The loop stops at the first
        /// failed delete: with three entries where the second fails, the first stays deleted and
        /// the third is never tried.
        /// </summary>
        public static bool EliminateSclElements(ArrayList invalidSclElements)
        {
            if (invalidSclElements == null)
                return false;

            // Each entry is cast to Scl, so a non-Scl entry throws InvalidCastException.
            foreach (Scl element in invalidSclElements)
            {
                if (element == null)
                    continue;

                // An element with no parent is skipped rather than treated as a failure.
                if (element.Parent == null)
                    continue;

                // delete element from model 
                string strElementIdName = element.IdNamePath;

                if (element.Parent.DeleteChild(element) != SclErrorNet.None)
                {
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error deleting invalid SclElement: " + strElementIdName, "EliminateSclElements");

                    return false;
                }
                else
                    Trace.WriteLineIf(s_TraceSwitch.TraceError, "Invalid Element was deleted: " + strElementIdName, "MergeDataSet");
            }
            return true;
        }
        /// <summary>
        /// Unlike the list version, a parentless element here returns false.
        /// </summary>
        public static bool EliminateSclContainer(SclContainer invalidElement)
        {
            if (invalidElement == null)
                return false;

            if (invalidElement.Parent == null)
                return false;

            // delete element from model
            string strElementIdName = invalidElement.IdNamePath;

            if (invalidElement.Parent.DeleteChild(invalidElement) != SclErrorNet.None)
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error deleting invalid SclElement: " + strElementIdName, "EliminateSclElements");

                return false;
            }
            else
            {
                Trace.WriteLineIf(s_TraceSwitch.TraceError, "Invalid Element was deleted: " + strElementIdName, "MergeDataSet");
                return true;
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Both success and failure messages are written only when this switch's level includes
        /// errors.
        /// </summary>
        private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_UpdaterIEDs", "All traces concerning the Merging");
        #endregion
    }
}
