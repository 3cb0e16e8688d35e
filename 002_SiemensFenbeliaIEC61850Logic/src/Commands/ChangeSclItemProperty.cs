/*
 * Changes one property of an SCL item as an undoable command and marks the item's data set as
 * modified. Initialize stores the item's id path, the new value and the property id; for
 * ItemMinTime it also creates the child element if it is missing. Execute resolves the item, picks
 * a branch by property id, keeps the old value and writes the new one. It then sets the data set's
 * modified flag after remembering its earlier state. Undo writes the old value back and clears the
 * flag only if it was clear before, and both raise an item-changed event unless the static switch
 * is off.
 */
using System;

using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Command to change some properties of an SclItem 
    /// e.g. goCBRef of GSE_CONTROL
    /// </summary>
    [Serializable]
    public class ChangeSclItemProperty : Command
    {
        /// <summary>
        /// Path used by Execute; the path taken after the change is kept in m_changedItemPath and
        /// used by Undo.
        /// </summary>
        private SclIdStructNet[] m_unchangedItemPath = null;
        private SclIdStructNet[] m_changedItemPath = null;
        private string m_oldValue = string.Empty;
        private string m_newValue = string.Empty;
        /// <summary>
        /// Selects the branch in Execute and Undo. ItemMinTime, MinTime, MaxTime, Voltage and
        /// BitRate have their own child types, and any other id goes to a value child or an
        /// attribute.
        /// </summary>
        private SclNameIdNet m_PropertyNameId = 0;
        /// <summary>
        /// Modified flag of the item's data set before Execute, so that Undo can leave an already
        /// set flag alone.
        /// </summary>
        private bool m_PreviousDataSetModifiedFlag;

        public ChangeSclItemProperty()
        {
            this.m_IsUndoable = true;
        }

        /// <summary>
        /// Gets or sets a value that indicates wether the RaiseItemChanged event is raised.
        /// In the Executable and Undos part if set to true.
        /// </summary>
        public static bool RaiseEventAllowed
        {
            get { return m_raiseEventAllowed; }
            set { m_raiseEventAllowed = value; }
        }

        public bool Initialize(SclContainer item, string newValue, SclNameIdNet NameId)
        {
            if (item == null)
            {
                return false;
            }
            m_unchangedItemPath = ((Scl)item).IdStructArray;
            m_newValue = newValue;
            m_PropertyNameId = NameId;
            NameStringId = "Commands.ChangeSclItemProperty";
            
            // if itemMin/MaxTime does not exists, create it (just for MinTime)
            if (NameId == SclNameIdNet.eNameId_ItemMinTime)
            {
                // The child is created here, during Initialize, so that the ItemMinTime branch of
                // Execute finds a text child to write.
                if (item.get_ChildByNameId(SclNameIdNet.eNameId_ItemMinTime) == null)
                {
                    item.CreateSclContainer(SclClassIdNet.eType_ItemMinTime, -1);
                }
            }

            return true;
        }

        public override bool Execute()
        {
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_unchangedItemPath);
            if (item == null)
            {
                return false;
            }

            /**
             * 
             * 
             *  !!! ATTENTION !!!
             * by changing every kind of time/voltage/bitrate property again, because of the fixed unit and multiplier
             * 
             * 
             **/

            if (m_PropertyNameId == SclNameIdNet.eNameId_ItemMinTime)
            {
                // For ItemMinTime only the text content changes; if the child is not an SclText
                // nothing is written and m_oldValue keeps its earlier value.
                SclText text = item.get_ChildByNameId(m_PropertyNameId) as SclText;

                if (text != null)
                {
                    m_oldValue = text.Content;
                    text.Content = m_newValue;
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_MinTime)
            {
                SclMinTime minTime = item.get_ChildByNameId(m_PropertyNameId) as SclMinTime;

                if (minTime != null)
                {
                    m_oldValue = minTime.Content;
                    minTime.Content = m_newValue;
                    // Unit and multiplier are written on every change, so a content of "20" always
                    // reads as 20 milliseconds, whatever they were before.
                    minTime.unit = "s";
                    minTime.multiplier = "m"; // milli
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_MaxTime)
            {
                SclMaxTime maxTime = item.get_ChildByNameId(m_PropertyNameId) as SclMaxTime;

                if (maxTime != null)
                {
                    // store old value
                    m_oldValue = maxTime.Content;

                    // set new value
                    maxTime.Content = m_newValue;
                    maxTime.unit = "s";
                    maxTime.multiplier = "m";                    
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_Voltage)
            {
                SclVoltage voltage = item.get_ChildByNameId(m_PropertyNameId) as SclVoltage;

                if (voltage != null)
                {
                    m_oldValue = voltage.Content;
                    voltage.Content = m_newValue;
                    // Voltage gets only the unit, and an existing multiplier is left as it is.
                    voltage.unit = "V";
                }

            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_BitRate)
            {
                SclBitRate bitrate = item.get_ChildByNameId(m_PropertyNameId) as SclBitRate;

                if (bitrate != null)
                {
                    m_oldValue = bitrate.Content;
                    bitrate.Content = m_newValue;
                    // The bit rate is set to megabits per second, so a content of "100" means 100
                    // Mb/s.
                    bitrate.unit = "b/s";
                    bitrate.multiplier = "M";
                }
            }
            else
            {
                // For any other property id a value child is preferred; the attribute branch is
                // used only when the child with that name id is not an SclValue.
                SclValue val = item.get_ChildByNameId(m_PropertyNameId) as SclValue;
                if (val != null)
                {
                    m_oldValue = val.Value;
                    val.Value = m_newValue;
                }
                else
                {
                    // When no child value exists, the value is written as an attribute. Undo
                    // writes the previous attribute value back.
                    m_oldValue = item.get_Value(m_PropertyNameId);
                    item.set_Value(m_PropertyNameId, m_newValue);
                }
            }

            // Only data sets, report controls and GSE controls lead to a data set; for other items
            // no flag is touched.
            SclDataSet itemDataSet = GetItemDataSet(item);
            if (itemDataSet != null)
            {
                // The earlier flag is read before it is set; otherwise Undo could not tell whether
                // this command was the one that set it.
                m_PreviousDataSetModifiedFlag = DataSetTools.HasModifiedFlag(itemDataSet);
                DataSetTools.SetModifiedFlag(itemDataSet);
            }

            if (RaiseEventAllowed)
                BasicTools.RaiseItemChangedEvent(item);
            // The path is taken again after the change, and Undo resolves this path instead of the
            // one from Initialize.
            m_changedItemPath = ((Scl)item).IdStructArray;

            m_IsExecuted = true;
            return true;
        }
            
        public override bool Undo()
        {
            // m_changedItemPath is set only by Execute, so Undo needs a prior successful Execute
            // to resolve the item.
            SclContainer item = SclObjectFinder.ResolveIdStructArray(m_changedItemPath);
            if (item == null)
            {
                return false;
            }

            if (m_PropertyNameId == SclNameIdNet.eNameId_ItemMinTime)
            {
                SclText text = item.get_ChildByNameId(m_PropertyNameId) as SclText;

                if (text != null)
                {
                    text.Content = m_oldValue;
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_MinTime)
            {
                SclMinTime text = item.get_ChildByNameId(m_PropertyNameId) as SclMinTime;

                if (text != null)
                {
                    text.Content = m_oldValue;
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_MaxTime)
            {
                 SclMaxTime text = item.get_ChildByNameId(m_PropertyNameId) as SclMaxTime;

                if (text != null)
                {
                    text.Content = m_oldValue;
                }

            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_Voltage)
            {
                SclVoltage voltage = item.get_ChildByNameId(m_PropertyNameId) as SclVoltage;

                if (voltage != null)
                {
                    voltage.Content = m_oldValue;
                }
            }
            else if (m_PropertyNameId == SclNameIdNet.eNameId_BitRate)
            {
                SclBitRate bitrate = item.get_ChildByNameId(m_PropertyNameId) as SclBitRate;

                if (bitrate != null)
                {
                    bitrate.Content = m_oldValue;
                }
            }
            else
            {
                SclValue val = item.get_ChildByNameId(m_PropertyNameId) as SclValue;
                if (val != null)
                {
                    val.Value = m_oldValue;
                }
                else
                {
                    // With no value child, the attribute gets back the value read in Execute's
                    // attribute branch.
                    item.set_Value(m_PropertyNameId, m_oldValue);
                }
            }

            SclDataSet itemDataSet = GetItemDataSet(item);
            // Example: if the flag was false before Execute, Execute sets it and Undo clears it;
            // if it was already true, Undo leaves it set.
            if (itemDataSet != null && !m_PreviousDataSetModifiedFlag)
                DataSetTools.UnsetModifiedFlag(itemDataSet);

            if (RaiseEventAllowed)
                BasicTools.RaiseItemChangedEvent(item);

            m_IsExecuted = false;

            return true;
        }

        private SclDataSet GetItemDataSet(Scl item)
        {
            SclDataSet dataSet = null;
            // Returns the item itself for a DataSet, the referenced data set for a ReportControl
            // or GSEControl, and null for every other class.
            switch (item.ClassId)
            {
                case SclClassIdNet.eType_DataSet:
                    dataSet = (SclDataSet)item;
                    break;
                case SclClassIdNet.eType_ReportControl:
                    dataSet = ((SclReportControl)item).RefDataSet;
                    break;
                case SclClassIdNet.eType_GSEControl:
                    dataSet = ((SclGSEControl)item).RefDataSet;
                    break;
            }
            
            return dataSet;
        }

        /// <summary>
        /// Shared by all instances, so switching it off suppresses the event for every
        /// ChangeSclItemProperty until it is switched on again.
        /// </summary>
        static private bool m_raiseEventAllowed = true;
    }
}
