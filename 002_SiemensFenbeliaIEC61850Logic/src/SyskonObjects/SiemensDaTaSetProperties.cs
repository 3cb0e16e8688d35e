/*
 * Wraps one SCL data set and looks up, once during construction, the GSE control, GSE and report
 * control belonging to it, keeping each in a field. The string properties then read attributes
 * from whichever of these objects was found. Each property returns "-1", formatted with the
 * invariant culture, when its source object is missing. Otherwise it passes the value through
 * CheckIsNotUsed, so an empty attribute shows as the localized "not used" text instead of a blank.
 * The three raw objects are also exposed for callers that need the SCL nodes themselves.
 */
using System;
using Siemens.Siprotec.SclNET;
using System.Collections;
using System.Globalization;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Logic.SyskonObjects
{
    /// <summary>
    /// Only the constructor and the private Set methods assign the fields, so the properties
    /// reflect the SCL model as it was when the instance was created.
    /// </summary>
    public class SiemensDataSetProperties
    {
        /// <summary>
        /// Each of these stays null when no matching SCL object exists, and every property checks
        /// for that before reading from it.
        /// </summary>
        private SclGSEControl m_gseCtrl = null;
        private SclGSE m_Gse = null;
        private SclDataSet m_DataSet = null;
        private SclReportControl m_ReportCtrl = null;

        public SiemensDataSetProperties(SclDataSet dataSetObj)
        {
            m_DataSet = dataSetObj;

            // The Set methods below read m_DataSet.name, so the constructor must reject a null
            // data set before it calls them.
            if (dataSetObj == null)
                throw new System.ArgumentNullException("dataSetObj", "SiemensDataSetProperties() - dataSetObj == null...");

                        
            // The three lookups do not depend on each other. SetGse can throw if the toolkit
            // returns no list, and in that case no instance is created.
            SetGseCtrl();
            SetGse();

            SetReportCtrl();
        }

        public string NameDataSet
        {
            get
            {
                // "-1" is the shared fallback string that every property here returns when its
                // source object is absent.
                if (m_DataSet == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_DataSet.name);
            }
        }

        public string GoIdGseCtrl
        {
            get
            {
                // appID gets its own null check, so a GSE control that has no appID value still
                // yields "-1" instead of failing.
                if(m_gseCtrl == null || m_gseCtrl.appID == null)
                    return (-1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_gseCtrl.appID);
            }
        }

        public string NameGSECtrl
        {
            get
            {
                if(m_gseCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_gseCtrl.name);
            }
        }
        public string MAC_Address
        {
            get
            {
                if(m_Gse == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                {                    
                    // If no address parameter has the type "MAC-Address", p stays null and the
                    // fallback value is returned.
                    SclP p = null;

                    foreach(SclP curP in m_Gse.Address.Ps)
                    {
                        // The type comparison is exact and case-sensitive, and the first parameter
                        // that matches wins. A GSE whose address holds no such entry falls through
                        // to the "-1" return below.
                        if(curP.type == "MAC-Address")
                        {
                            p = curP;
                            break;
                        }
                    }
                    if (p == null)
                        return (-1).ToString(CultureInfo.InvariantCulture);
                    // A non-empty content value is returned as is, while empty content becomes the
                    // "not used" text.
                    return this.CheckIsNotUsed(p.Content.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public string GOOSE_ConfRev
        {
            get
            {
                if (m_gseCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_gseCtrl.confRev);
            }
        }

        #region ReportControl

        /// <summary>
        /// All ReportCtrl_* properties follow one pattern. With no report control found they return
        /// "-1", an empty attribute returns the "not used" text, and any other value is returned
        /// unchanged.
        /// </summary>
        public string ReportCtrl_TrgOps_dchg
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.TrgOps.dchg);
            }
        }

        public string ReportCtrl_TrgOps_dupd
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.TrgOps.dupd);
            }
        }

        public string ReportCtrl_TrgOps_qchg
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.TrgOps.qchg);
            }
        } 

        public string ReportCtrl_TrgOps_period
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.TrgOps.period);
            }
        }

        public string ReportCtrl_OptFields_seqNum
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.seqNum);
            }
        }

        public string ReportCtrl_OptFields_timeStamp
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.timeStamp);
            }
        }

        public string ReportCtrl_OptFields_dataSet
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.dataSet);
            }
        }

        public string ReportCtrl_OptFields_reasonCode
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.reasonCode);
            }
        }

        public string ReportCtrl_OptFields_dataRef
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.dataRef);
            }
        }
       
        public string ReportCtrl_OptFields_configRef
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.OptFields.configRef);
            }
        }

        public string ReportCtrl_Attributes_RptId
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.rptID);
            }
        }

        public string ReportCtrl_Attributes_ConfRev
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.confRev);
            }
        }

        public string ReportCtrl_Attributes_BufTime
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.bufTime);
            }
        }

        public string ReportCtrl_RptEnabled_max
        {
            get
            {
                // RptEnabled is a child element that may be missing even when the report control
                // exists, so it is checked on its own before max is read.
                if (m_ReportCtrl == null || m_ReportCtrl.RptEnabled == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.RptEnabled.max);
            }
        }

        public string ReportCtrl_IntgPd
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.intgPd);
            }
        }

        public string ReportCtrl_name
        {
            get
            {
                if (m_ReportCtrl == null)
                    return (-1).ToString(CultureInfo.InvariantCulture);
                else
                    return this.CheckIsNotUsed(m_ReportCtrl.name);
            }
        }

        #endregion

        /// <summary>
        /// These accessors return the stored objects directly, and the result is null whenever the
        /// lookup found nothing.
        /// </summary>
        public SclGSEControl GseCtrl
        {
            get
            {
                return m_gseCtrl;
            }
        }

        public SclDataSet DataSet
        { 
            get 
            { 
                return m_DataSet;
            } 
        }

        public SclGSE Gse
        {
            get
            {
                return m_Gse;
            }
        }

        #region private methods

        private void SetGseCtrl()
        {
            // The toolkit returns candidate GSE controls, and only one whose datSet is ordinally
            // equal to the data set name is accepted. If several match, the first one in list
            // order is kept. If none match, m_gseCtrl stays null.
            ArrayList gseCtrls = IEC61850Logic.SclToolkit.DataSetTools.FindMatchingGSEControls(m_DataSet);

            foreach (SclGSEControl gseCtrl in gseCtrls)
            {           
                if (string.Equals(gseCtrl.datSet, m_DataSet.name))
                {
                    m_gseCtrl = gseCtrl;        
                    break;
                }  
            }
            
        }

        private void SetGse()
        {
            // Unlike SetGseCtrl, this keeps the first entry of the returned list without checking
            // its name. An empty list leaves m_Gse null.
            ArrayList gses = IEC61850Logic.SclToolkit.DataSetTools.FindMatchingGSEs(m_DataSet);

            if(gses == null)
                throw new System.ArgumentNullException("gses", "SiemensDataSetProperties() - gses == null...");

            if(gses.Count > 0)
                m_Gse = gses[0] as SclGSE;
        }

        private void SetReportCtrl()
        {
            // The report controls are found by searching for containers that reference the data
            // set. They are then filtered by datSet, using the ordinal string == comparison, and
            // the first match wins.
            ArrayList reportCtrls = SclObjectFinder.GetReferencingContainersByType(m_DataSet, SclClassIdNet.SCLREPORTCONTROL);

            foreach (SclReportControl reportCtrl in reportCtrls)
            {
                if (reportCtrl.datSet == m_DataSet.name)
                {
                    m_ReportCtrl = reportCtrl;
                    break;
                }
            }

        }

        /// <summary>
        /// Maps an empty attribute value to the message-table entry "DefaultNameBase.NotUsed" and
        /// returns every other value unchanged. For example, "" becomes the localized text, while
        /// "5" stays "5".
        /// </summary>
        private string CheckIsNotUsed(string currentValue)
        {
            if (currentValue.Length == 0)
                return MessageTable.GetText("DefaultNameBase.NotUsed");
            else
                return currentValue;
        }
        
        #endregion
    }
}
