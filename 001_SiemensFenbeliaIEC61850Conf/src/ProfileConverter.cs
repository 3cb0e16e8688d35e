using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Conf
{
    public class ProfileConverter : StringConverter
    {
        public ProfileConverter() : base() { }

        /// <summary>
        /// Indicates this converter provides a list of
        /// standard values
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string profileName = string.Empty;
            // The exact type is compared, so subclasses of RangierungFasGooseApplicationSiemens
            // get the list built with an empty profile name.
            if (context != null && context.Instance != null && context.Instance.GetType() == typeof(RangierungFasGooseApplicationSiemens))
            {
                RangierungFasGooseApplicationSiemens gooseItem = context.Instance as RangierungFasGooseApplicationSiemens;
                if (gooseItem != null && gooseItem.GooseAppBase != null)
                    profileName = gooseItem.GooseAppBase.ProfileName;
            }
            // The current profile name is passed along so the returned list can take it into
            // account; with no GOOSE item it is empty.
            return new StandardValuesCollection(GOOSEProfileTools.GetAllProfileUITexts(profileName));
        }

        /// <summary>
        /// Indicates the list is provided by GetStandardValues,
        /// rather than a raw/IntelliSense edit-box (like HTML
        /// code editor inside VS.NET )
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Only the listed profile texts can be chosen; typed values outside the list are
            // rejected by the grid.
            return true;
        }
    }
}
