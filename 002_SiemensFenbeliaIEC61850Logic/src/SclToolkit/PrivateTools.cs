using System;
using System.Collections;
using System.Text;

using Siemens.Siprotec.SclNET;
using Siemens.PTD;



namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// class to assist in the parsing of private elements
	/// </summary>
	public class PrivateTools
	{
		#region class constants

		/// <summary>
		/// seperator character to separate the substrings within the private content
		/// </summary>
		public const string PrivateContentSeparator = "|";

		// names of implemented Siemens-extension-private types
		public const string SiemensApplicationIntAdr = "Siemens-Application-IntAdr";
		public const string SiemensLNDependency = "Siemens-LN-Dependency";
		public const string SiemensExtRefApplication = "Siemens-ExtRef-Application";
        public const string SiemensDAGroups = "Siemens-DA-Groups";
		public const string SiemensApplicationGSEControl = "Siemens-Application-GSEControl";
		public const string SiemensApplicationReportControl = "Siemens-Application-ReportControl";
		public const string SiemensApplication = "Siemens-Application";
		public const string SiemensAppIdRange = "Siemens-AppId-Range";
		public const string SiemensAppIdCorrection_Old = "Siemens-AppId-Correction";
		public const string SiemensAppIdCorrection = "Siemens-AppId-Correction_Fully";
		public const string SiemensSubnetworkDescription = "Siemens-Subnetwork-Description";
		public const string SiemensStandardGateway = "Siemens-Standard-Gateway";
		public const string SiemensDefaultSubnetMask = "Siemens-Default-Subnet-Mask";
		public const string StartAddressForAutoAddressing = "Siemens-Start-Address";
		public const string SiemensIedId = "Siemens-IED-Id";
		public const string SiemensS7ManagerName = "Siemens-s7ManagerName";
		public const string SiemensDOIDir = "Siemens-Dir";
		public const string SiemensDOIDirTx = "Tx";
		public const string SiemensDOIDirRx = "Rx";
		public const string SiemensIEDCommunication = "Siemens-IED-Communication";
		public const string SiemensIEDSubstation = "Siemens-IED-Substation";
		public const string SiemensDataSetModified = "Siemens-DataSetModified";
		// start ICD-Import
		public const string SiemensICDLanguage = "Siemens-ICD-Language";
		public const string SiemensIEDAlternateDescExport = "Siemens-IEDAlternativeDescExport";
		// end ICD-Import
		public const string SiemensBRCBStoragePercentageMemoryForBuffer = "Siemens-BRCB-StoragePercentageMemoryForBuffer";
		public const string SiemensEnableAutomaticMemoryAllocation = "Siemens-EnableAutomaticMemoryAllocation";
		public const string SiemensIsSiprotec5IED = "Siemens-IsSiprotec5IED";
		public const string SiemensTimezoneBias = "Siemens-TimezoneBias";
		public const string SiemensDaylightTimeBias = "Siemens-DaylightTimeBias";
		public const string SiemensDaylightTimeTransition = "Siemens-DaylightTimeTransition";
		public const string SiemensStandardTimeTransition = "Siemens-StandardTimeTransition";
		public const int TimeTransistionPropCount = 4;
		public const int TimeTransitionMonthIndex = 0;
		public const int TimeTransitionWeekIndex = 1;
		public const int TimeTransitionWeekdayIndex = 2;
		public const int TimeTransitionTimeIndex = 3;

		// start IEC61850
		public const string SiemensControlBlockStorage = "Siemens-ControlBlockStorage";
		// start IEC61850
		public const string SiemensPredefinedControlBlock = "Siemens-PredefinedControlBlock";
		// start IEC61850
		public const string SiemensSNTP = "Siemens-SNTP";
		// start IEC61850
		public const string SiemensCIDMainIED = "Siemens-CID-MainIED";
		public const string SiemensMACAutoAddressingStartAddress = "Siemens-MACAutoAddressing-StartAddress";
		public const string ApplicationFlagLinearMACAddresses = "LinearMACAddresses";
		// end IEC61850
		public const string SiemensAlternativeDesc = "Siemens-AlternativeDesc";

		/// <summary>
		/// Expected number of "|"-separated fields for each kind of private; used as the count
		/// argument of Parse.
		/// </summary>
		public const int PrivateSubApplicationPropCount = 11;
		public const int PrivateSubReportApplicationPropCount = 4;
		public const int ApplicationGseControlPropCount = 4;
		public const int ApplicationReportControlPropCount = 4;
		public const int PrivateApplicationInAdrPropCount = 4;
		public const int ExtRefApplicationPropCount = 4;

		#endregion class constants

		private PrivateTools()
		{
		}

		#region basic private functions

		/// <summary>
		/// function to split a private content string into several substrings
		/// </summary>
		/// <param name="content">the string to be split</param>
		/// <returns>array with the substrings</returns>
		public static string[] Split(string content)
		{
			// Empty fields stay in the result: "a||b" gives three substrings and "" gives one
			// empty string. A null content throws.
			return content.Split(PrivateContentSeparator.ToCharArray());
		}


		/// <summary>
		/// function to parse a private with respect to the number of expected substrings
		/// </summary>
		/// <param name="priv">the private to be parsed</param>
		/// <param name="count">the number of expected substrings within the private</param>
		/// <returns>array with the substrings, filled up with empty strings to the expected count</returns>
		public static string[] Parse(SclPrivate priv, int count)
		{
			// Only pads the result and never trims it. Example: "a" with count 3 gives
			// {"a","",""}, while "a|b|c|d" with count 2 keeps all four.
			ArrayList parsedPrivate = new ArrayList(PrivateTools.Split(priv.Content));

			if (parsedPrivate.Count < count)
			{
				while (parsedPrivate.Count < count)
					parsedPrivate.Add(string.Empty);

				Trace.WriteLine("Beim Parsen eines Private-Elements vom Typ '" + priv.type + "' wurden weniger Substrings zurückgegeben als erwartet. Es wurden Dummy-Strings erzeugt.");
			}

			return (string[])parsedPrivate.ToArray(typeof(string));
		}


		/// <summary>
		/// function to parse a private with respect to the number of expected substrings
		/// </summary>
		/// <param name="content">the content of the private to be parsed</param>
		/// <param name="count">the number of expected substrings within the private</param>
		/// <returns>array with the substrings, filled up with empty strings to the expected count</returns>
		public static string[] ParseContent(string content, int count)
		{
			// Same as Parse but takes raw content, so callers may index up to count-1 without a
			// range check.
			ArrayList parsedPrivate = new ArrayList(PrivateTools.Split(content));

			if (parsedPrivate.Count < count)
			{
				while (parsedPrivate.Count < count)
					parsedPrivate.Add(string.Empty);

				Trace.WriteLine(string.Format("Beim Parsen eines Private-Contents wurden weniger Substrings zurückgegeben als erwartet. Es wurden Dummy-Strings erzeugt."));
			}

			return (string[])parsedPrivate.ToArray(typeof(string));
		}


		/// <summary>
		/// function to compose a private content string from substrings
		/// </summary>
		/// <param name="fields">array with the substrings (the order of the array equals the order
		///		within the private content</param>
		/// <returns>the composed private content string</returns>
		public static string ComposeContent(params string[] fields)
		{
			// Each field is followed by the separator and the last separator is removed: {"a","b"}
			// gives "a|b". An empty array throws, since the length would become negative.
			StringBuilder sb = new StringBuilder();

			foreach (string field in fields)
				sb.Append(field + PrivateContentSeparator);

			sb.Remove(sb.Length - PrivateContentSeparator.Length, PrivateContentSeparator.Length);

			return sb.ToString();
		}


		/// <summary>
		/// sets a new Content string in aSclPrivate
		/// </summary>
		/// <param name="priv">private to be edited</param>
		/// <param name="pos">index of private substring</param>
		/// <param name="NewValue">new string for setting to private</param>
		/// <returns>old index value</returns>
		public static string ChangeContent(SclPrivate priv, int pos, string NewValue)
		{
			// Parse pads up to pos+1 fields, so pos may lie beyond the current field count; the
			// added fields are written back empty. Example: "a" with pos 2 and "x" gives "a||x".
			string[] content = Parse(priv, pos + 1);

			string oldContent = content[pos];
			content[pos] = NewValue;

			priv.Content = ComposeContent(content);

			return oldContent;
		}

		#endregion basic private functions

		#region complex private functions

		/// <summary>
		/// searches and retreives the private with specific type from an array of privates
		/// </summary>
		/// <param name="privates">the array of privates to be searched</param>
		/// <param name="privType">the type indentifier of the searched private</param>
		/// <returns>the private when found, otherwise <c>null</c></returns>
		public static SclPrivate GetPrivateByType(SclPrivate[] privates, string privType)
		{
			// An empty type name returns null; a null privType throws.
			if (privates == null || (privates != null && privType.Length == 0))
				return null;

			// Returns the first match only; later privates of the same type are ignored.
			foreach (SclPrivate priv in privates)
				if (priv.type == privType)
					return priv;

			return null;
		}



		/// <summary>
		/// is called by a function that searches and retreives the private with specific type from an array of privates
		/// </summary>
		/// <param name="privates">the array of privates to be searched</param>
		/// <param name="privType">the type indentifier of the searched private</param>
		/// <returns>the content of the private when found, otherwise an empty string</returns>
		public static string GetPrivateContentByType(SclPrivate[] privates, string privType)
		{
			if (privates == null || (privates != null && privType.Length == 0))
				return string.Empty;

			foreach (SclPrivate priv in privates)
				if (priv.type == privType)
					return priv.Content;

			return string.Empty;
		}


		/// <summary>
		/// is called by a function that searches and retreives the private with specific type from an array of privates
		/// </summary>
		/// <param name="privates">the array of privates to be searched</param>
		/// <param name="privType">the type indentifier of the searched private</param>
		/// <param name="index">index of text element, in which value is read ("|"-separated text)</param>
		/// <returns>the text element when found, otherwise an empty string</returns>
		public static string GetPrivateContentByTypeIndex(SclPrivate[] privates, string privType, int index)
		{
			if (privates == null || (privates != null && privType.Length == 0) || index < 0)
				return string.Empty;

			foreach (SclPrivate priv in privates)
				if (priv.type == privType)
					return Parse(priv, index + 1)[index];

			return string.Empty;
		}


		/// <summary>
		/// is called by a function that searches and retreives the private with specific type from an array of privates
		/// </summary>
		/// <param name="parent">the parent to search in for the equivalent Private.</param>
		/// <param name="equivalent">the Private to be matched.</param>
		/// <returns>the private when found, otherwise <c>null</c></returns>
		public static SclPrivate GetEquivalentPrivate(SclContainer parent, SclPrivate equivalent)
		{
			if (parent == null || equivalent == null)
				return null;

			foreach (Scl scl in parent.Children)
			{
				SclPrivate priv = scl as SclPrivate;
				if (priv != null)
				{
					// Buffer-memory privates count as equivalent when their first field matches,
					// whatever the rest holds. All other types must match in both type and full
					// content.
					if ((priv.type == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer) 
						&& (equivalent.type == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer) 
						&& PrivateTools.Parse(priv, 2)[0] == PrivateTools.Parse(equivalent, 2)[0])
						return priv;
					else if ((priv.type == equivalent.type) && (priv.Content == equivalent.Content))
						return priv;
				}
			}

			return null;
		}
		#endregion complex private functions
	}
}
