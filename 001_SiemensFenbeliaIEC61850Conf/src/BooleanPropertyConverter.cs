/*
 * Converts between bool values and the localized texts that MessageTable returns for the
 * "FlagStateTrue" and "FlagStateFalse" keys, so that a property grid can show a two-item dropdown.
 * GetStandardValues lists both texts. ConvertFrom maps a chosen text back to a bool, and ConvertTo
 * turns a bool into its text. Any other input falls through to StringConverter.
 */
#region Using

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Siprotec.SclNET;

#endregion

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class BooleanPropertyConverter : StringConverter
    {
        public const string StateTrue = "FlagStateTrue";
        public const string StateFalse = "FlagStateFalse";

        public BooleanPropertyConverter()
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid offer the list from GetStandardValues as a dropdown.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {

            string[] values = new string[2];
            values[0] = MessageTable.GetText(StateTrue);
            values[1] = MessageTable.GetText(StateFalse);

            return new StandardValuesCollection(values);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                           object value)
        {
            string sValue = value as string;
            if (sValue != null)
            {
                // This is an exact, case-sensitive comparison with the current localized text, so
                // a string that matches neither entry goes to the base converter.
                if (sValue.Equals(MessageTable.GetText(StateTrue)))
                {
                    return true;
                }
                if (sValue.Equals(MessageTable.GetText(StateFalse)))
                {
                    return false;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {

            bool flag = false;
            bool isConvertableType = false;

            if (value != null)
            {
                try
                {
                    // Unboxing anything that is not a boxed bool throws, so a boxed int 1, for
                    // example, leaves isConvertableType false.
                    flag = (bool)value;
                    isConvertableType = true;
                }
                catch (InvalidCastException)
                {
                    // Don't do anything since isConvertableType is already false.
                }
            }

            // Only bool-to-string conversion is handled here; every other destination type goes to
            // the base converter.
            if (isConvertableType && (destinationType == typeof(string)))
            {

                if (flag)
                {
                    return MessageTable.GetText(StateTrue);
                }
                return MessageTable.GetText(StateFalse);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}
