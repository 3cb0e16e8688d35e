using System;
using System.Globalization;
using System.Collections.Specialized;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Commands;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Base command for creating a data set together with its control block.
    /// </summary>
    [Serializable]
	public abstract class CreateDataSetControlBlock : CompositeCommand
	{
		#region Constants
		/// <summary>
		/// Prefix for control block names; for data set "DataSet2" the block becomes
		/// "Control_DataSet2".
		/// </summary>
		public const string ControlBlockNamePrefix = "Control_";
		public const string DataSetDefaultName = "DataSet";
		#endregion Constants

        /// <summary>
        /// operation LNBase
        /// </summary>
        /// <param name="application"></param>
        /// <param name="lnBase"></param>
        /// <returns></returns>
        public abstract bool Initialize(ApplicationBase application, SclLNBase lnBase);

        /// <summary>
        /// Constructor without parameters (not necessary) to support serialization
        /// </summary>
		protected CreateDataSetControlBlock()
		{
		}

		#region Public Methods
		/// <summary>
		/// Method for generating unique DataModel Name with the default DataSetName
		/// </summary>
		/// <param name="lnBase">Instance of SclLNBase</param>
		/// <returns>Unique DataSetName as string</returns>
		public string CreateUniqueDataSetName(SclLNBase lnBase)
		{
			// An empty name is returned when the node or its IED cannot be found.
			if (lnBase == null)
				return string.Empty;

			SclIED parentIED = lnBase.get_Parent(SclClassIdNet.sclIED) as SclIED;

			if (parentIED == null)
				return string.Empty;

			// Scans all data sets of the whole IED, case-insensitively; existing "DataSet1" and
			// "dataset3" give suffixes "1" and "3", so the result is "DataSet2".
			string defName = CreateDataSetGseControl.DataSetDefaultName;
			string prefix = defName.ToUpper(CultureInfo.InvariantCulture);

			StringCollection nameSuffixList = new StringCollection();
			foreach (SclAccessPoint accessPoint in parentIED.AccessPoints)
			{
				foreach (SclLNBase logicalNode in SclObjectFinder.GetAllLNs(accessPoint))
				{
					foreach (SclDataSet dataSet in logicalNode.DataSets)
						if (dataSet.name != null)
							if (dataSet.name.ToUpper(CultureInfo.InvariantCulture).StartsWith(prefix))
								nameSuffixList.Add(dataSet.name.Substring(defName.Length));
				}
			}

			int maxNumber = 1;
			while (nameSuffixList.Contains(maxNumber.ToString(CultureInfo.InvariantCulture)))
				maxNumber++;

			return defName + maxNumber.ToString(CultureInfo.InvariantCulture);
		}

        /// <summary>
        /// Method for getting a LN0 for a specified LN
        /// </summary>
        /// <param name="lnBase"></param>
        /// <returns></returns>
        protected SclLNBase GetLn0InLDevice(SclLNBase lnBase)
        {            
            // A node that is not LN0 must have a logical device as parent, or the cast throws.
            if (lnBase.ClassId == SclClassIdNet.sclLN0)
                return lnBase;
            else
                return ((SclLDevice)(lnBase.Parent)).LN0;
        }

		public virtual bool CheckForValidLN0(ApplicationBase application)
		{
			return false;
		}
		#endregion
	}
}
