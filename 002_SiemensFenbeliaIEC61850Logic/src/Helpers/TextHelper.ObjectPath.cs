using System.Text;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers {
	public abstract partial class TextHelper {

		/// <summary>Creates the object path for the given LN and DO or DA.</summary>
		/// <param name="lnBase">The referenced LN or LN0.</param>
		/// <param name="obj">The referenced DO or DA, null for the LN itself.</param>
		/// <returns>"IEDName/APName/LDinst/prefixlnClasslnInst[/name]", empty if the LN has no access point.</returns>
		public static string CreateObjectPath ( SclLNBase lnBase, SclContainer obj )
		{
			if ( lnBase == null )
				return string.Empty;

			SclAccessPoint ap = AccessPointTools.GetParentAccessPoint(lnBase);
			if ( ap == null )
				return string.Empty;

			StringBuilder path = new StringBuilder();
			path.Append(((SclIED)ap.Parent).name).Append('/').Append(ap.name);

			SclLDevice lDevice = lnBase.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;
			if ( lDevice != null )
				path.Append('/').Append(lDevice.inst);
			path.Append('/').Append(lnBase.Id);

			if ( obj is SclDO )
				path.Append('/').Append(((SclDO)obj).name);
			else if ( obj is SclDA )
				path.Append('/').Append(((SclDA)obj).name);

			return path.ToString();
		}
	}
}
