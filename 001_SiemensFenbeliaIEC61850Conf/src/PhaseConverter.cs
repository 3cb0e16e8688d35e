using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Provides the list of phase values for the property grid.
    /// </summary>
    public class PhaseConverter : StringConverter
    {
        /// <summary>
        /// Indicates this converter provides a list of
        /// standard values
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        /// <summary>
        /// Indicates the list is provided by GetStandardValues,
        /// rather than a raw/IntelliSense edit-box (like HTML
        /// code editor inside VS.NET )
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection
            GetStandardValues( ITypeDescriptorContext context )
        {
            // Fixed list of six entries; "(none)" is an ordinary string value, not a null.
            string[] phaselist = new string[ 6 ];

            phaselist[ 0 ] = "A";
            phaselist[ 1 ] = "B";
            phaselist[ 2 ] = "C";
            phaselist[ 3 ] = "N";
            phaselist[ 4 ] = "all";
            phaselist[ 5 ] = "(none)";
            return new StandardValuesCollection( phaselist );
        }

        /// <summary>
        /// Indicates that values outside the list of
        /// standard values can be entered as well
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
        {
            // Free text is still allowed, so a value outside this list can be typed in and kept.
            return false;
        }
    }
}
