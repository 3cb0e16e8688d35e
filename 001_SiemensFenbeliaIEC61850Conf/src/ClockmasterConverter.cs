/*
 * Builds the dropdown choices for a clock-master property, with two behaviours chosen by m_device.
 * GetStandardValuesSupported sets m_device when the grid object is a NetzwerkFasSclConnectedAP,
 * and GetStandardValues reads it afterwards, so the supported check has to run first. In device
 * mode the list holds clock-master roles. Otherwise it holds the norm text of each clock access
 * point from ClockmasterTools.
 */
#region Using

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Siprotec.SclNET;

#endregion

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class ClockmasterConverter : StringConverter
    {

        /// <summary>
        /// Nothing in this class sets it back to false, so once a connected access point has been
        /// seen, this instance keeps building the device list.
        /// </summary>
        private bool m_device = false;

        public ClockmasterConverter()
        {
            // No args constructor
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Without a context there is no instance to inspect, so no dropdown is offered.
            if (context == null)
            {
                return false;
            }

            var connectedAp = context.Instance as NetzwerkFasSclConnectedAP;
            if (connectedAp != null)
            {
                m_device = true;

                if (connectedAp.ConnectedAP == null || connectedAp.ConnectedAP.RefAccessPoint == null)
                {
                    return false;
                }

                // A connected access point whose referenced access point is not a clock gets no
                // list at all.
                if (!AccessPointTools.IsClock(connectedAp.ConnectedAP.RefAccessPoint))
                {
                    return false; // if we do not ref an Access Point that is a Clock. we return false, cause the combobox cannot show a "No TimeServer" Entry.
                }
            }

            // Builds the list only to test whether it has entries. For example, zero or one clock
            // access point gives an empty list and false in either mode.
            return (CreateStandardValuesCollectionBase().Count > 0);
        }


        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var values = CreateStandardValuesCollectionBase();
            var returnValue = new StandardValuesCollection(values);

            return returnValue;
        }

        private ArrayList CreateStandardValuesCollectionBase()
        {
            if (m_device)
            {
                // we are handling a device!
                // we can return values for all cases.
                ArrayList clocks = ClockmasterTools.GetAllClockAccessPoints();
                var takeClockModePic = new ArrayList();

                // With three or more clocks all three entries appear, in the order no time server,
                // secondary, primary. With exactly two clocks only secondary and primary appear.
                if (clocks.Count > 2)
                {
                    takeClockModePic.Add(MessageTable.GetText("ConnectedAP.NoTimeServer"));
                }
                if (clocks.Count > 1)
                {
                    takeClockModePic.Add(MessageTable.GetText("ConnectedAP.SecondaryClockMaster"));
                }
                if (clocks.Count > 1)
                {
                    takeClockModePic.Add(MessageTable.GetText("ConnectedAP.PrimaryClockMaster"));
                }

                return takeClockModePic;
            }
            else // we are showing the substation - network page.
            {
                ArrayList clocks = ClockmasterTools.GetAllClockAccessPoints();
                var onlyTimeServer = new ArrayList();

                // Fewer than two clock access points yield an empty list.
                if (clocks.Count < 2)
                {
                    return onlyTimeServer;
                }

                foreach (SclAccessPoint clockAccessPoint in clocks)
                {
                    string timeClockOptionText = AccessPointTools.GetNormText(clockAccessPoint);
                    // Access points whose norm text is empty are left out of the list.
                    if (timeClockOptionText != string.Empty)
                    {
                        onlyTimeServer.Add(timeClockOptionText);
                    }
                }

                return onlyTimeServer;
            }
        }
    }
}
