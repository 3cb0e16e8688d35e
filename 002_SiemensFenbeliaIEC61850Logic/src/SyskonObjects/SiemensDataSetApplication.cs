/*
 * Presents one IEC 61850 data set as a Siemens application, taking its name from the data set and
 * its GSE from the first match that DataSetTools finds.
 */
using System;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

public class SiemensDataSetApplication : Goose3rdPartyApplication
{
    #region methods

    /// <summary>
    /// Throws ArgumentNullException for a null data set or a null GSE list; an empty list leaves
    /// Gse unassigned.
    /// </summary>
    public SiemensDataSetApplication(SclDataSet dataSet)
    {
        if (dataSet == null)
        {
            throw new ArgumentNullException("dataSet", "ERROR -dataSet == null...");
        }

        m_DataSet = dataSet;

        var gses = DataSetTools.FindMatchingGSEs(dataSet);

        if (gses == null)
        {
            throw new ArgumentNullException("gses", "ERROR - gses == null...");
        }

        if (gses.Count > 0)
        {
            Gse = gses[0] as SclGSE;
        }

        m_Name = m_DataSet.name;
    }

    #endregion

    #region properties

    public override bool IsSiemensApplication => true;

    public override ApplicationType AppType => ApplicationType.SiemensDataSetApplication;

    public SclDataSet DataSetObj => m_DataSet;

    /// <summary>
    /// Builds a new one-element array on each call.
    /// </summary>
    public override SclDataSet[] DataSets
    {
        get
        {
            var returnValue = new SclDataSet[1];
            returnValue[0] = m_DataSet;
            return returnValue;
        }
    }

    /// <summary>
    /// The setter ignores the value. The getter returns an empty string once the data set is null
    /// or marked deleted; otherwise it returns the name captured at construction.
    /// </summary>
    public override string Name
    {
        get => Deleted ? string.Empty : m_Name;
        set
        {
        }
    }

    /// <summary>
    /// The object has been deleted from the current database
    /// </summary>
    private bool Deleted => (m_DataSet == null || m_DataSet.IsDeleted);

    #endregion

    #region attributes

    private SclDataSet m_DataSet = null;
    private string m_Name = string.Empty;

    #endregion
}
