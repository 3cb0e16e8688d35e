/*
 * Supplies a property-grid dropdown of the localized true and false flag texts, in that order. It
 * overrides no conversion methods, so values pass through the StringConverter base unchanged.
 */
#region Using

using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Msg;

#endregion

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class BufferedFlagConverter : StringConverter
    {
        public const string FlagStateTrue = "FlagStateTrue";
        public const string FlagStateFalse = "FlagStateFalse";
        public const string FlagStateMixed = "FlagStateMixed";

        public BufferedFlagConverter()
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list holds only the true and false texts, which are looked up again on each
            // call.
            string[] values = new string[2];

            values[0] = MessageTable.GetText(FlagStateTrue);
            values[1] = MessageTable.GetText(FlagStateFalse);
            return new StandardValuesCollection(values);
        }
    }
}
