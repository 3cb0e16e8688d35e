using System;
using System.Collections;
using System.Globalization;
using System.Text;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Helpers {
	/// <summary>
	/// Compose and zerlege Siprotec text and SCL object path texts.
	/// </summary>
	public abstract partial class TextHelper {
		#region constants

		/// <summary>The separator to build internal addresses.
		/// </summary>
		public const String IntAdrSeparator = "/";

		/// <summary>The separator which is used to separate
		/// the Ied name and the report control name.
		/// </summary>
		public const string IedPrivateBufRepSeparator = "\\";

		/// <summary>The separator used for the GUI.</summary>
		public const String GUISeparator = "/";

		/// <summary>
		/// Placeholder shown in a display text in place of a missing access point, logical device,
		/// LN or DO description, so every level still takes one slot between separators.
		/// </summary>
		public const string GUIEmptySiprotexText = " - ";

		/// <summary>The string representation for the IEC Boolean value 'true'.</summary>
		public const string iecTrueString = "true";

		/// <summary>The string representation for the IEC Boolean value 'false'.</summary>
		public const string iecFalseString = "false";

		/// <summary>
		/// Character range bounds: Basic Latin is U+0000 to U+007F.
		/// </summary>
		public const char  UC_BASIC_LATIN_START = '\u0000';
		public const char  UC_BASIC_LATIN_END = '\u007F' ;

		/// <summary>
		/// Latin-1 Supplement is U+0080 to U+00FF; together with Basic Latin it is the whole range
		/// that IsWindows1252Compatible(char) accepts.
		/// </summary>
		public const char  UC_LATIN_1_SUPP_START = '\u0080';
		public const char  UC_LATIN_1_SUPP_END = '\u00FF';

		#endregion
		#region private constants

		/// <summary>
		/// Language text files are named from these parts plus a lower-cased language code, e.g.
		/// "en-En" gives "sip4_tda_en-en.xml".
		/// </summary>
		private const String SipTextFileBaseName = "sip4_tda_";

		private const String SipTextFileExtension = ".xml";

		/// <summary>
		/// Used when the ICD header gives no language, and when a null or empty code is passed to
		/// GetSclSipTextInstance.
		/// </summary>
		private const String DefaultLanguageCode = "en-En";

		#endregion

		#region private members

		/// <summary>
		/// Cache of loaded text files, keyed by the language code exactly as passed in, so "en-En"
		/// and "en-en" are separate keys that load the same file. Failed loads are never stored, so
		/// a missing file is tried again on each call.
		/// </summary>
		private static Hashtable m_sclSipTextInstances = new Hashtable();

		#endregion
		#region public methods

		/// <summary>
		/// Keeps the length of the input: each character outside U+0000 to U+00FF becomes one '?',
		/// e.g. "a€b" gives "a?b".
		/// </summary>
		public static string StripNonWindows1252ComaptibleChars ( string unicodeStr)
		{
			StringBuilder compatibleStr = new StringBuilder(unicodeStr.Length);
			char curChar;

			foreach ( char curChar_in in unicodeStr )
			{
				curChar = curChar_in;

				if ( TextHelper.IsWindows1252Compatible(curChar) )
					compatibleStr.Append(curChar);
				else
					compatibleStr.Append('?');

			}// foreach ( char curChar in unicodeStr )

			return compatibleStr.ToString();
		}// public static string StripNonWindows1252ComaptibleChars ( string str )

		/// <summary>
		/// An empty string returns true.
		/// </summary>
		public static bool IsWindows1252Compatible ( string unicodeStr )
		{
			foreach ( char curChar in unicodeStr )
			{
				if ( !TextHelper.IsWindows1252Compatible(curChar) )
					return false;
			}

			return true;
		}// public static bool IsWindows1252Compatible ( string unicodeStr )

		/// <summary>
		/// Accepts exactly U+0000 to U+00FF. A char is never below U+0000, so only the upper bound
		/// can reject a character.
		/// </summary>
		public static bool IsWindows1252Compatible ( char unicodeChar )
		{
			if (  unicodeChar < '\u0000' ||  unicodeChar > '\u00FF' )
				return false;
			else
				return true;
		}// public static bool IsWindows1252Compatible ( char unicodeChar )

		/// <summary>Creates the internal address with the available
		///          address elements. Only the DataAttribute is obligatory
		///          for creating an non empty internal address.
		/// </summary>
		/// <param name="destObj">The destination object.</param>
		/// <returns>The internal address.</returns>
		public static string CreateIntAdr ( AllocObject destObj )
		{
			// The LN must sit directly under an LDevice, because its Parent is cast to SclLDevice
			// below. Any other case gives an empty address.
			if ( destObj == null
					|| destObj.LNBase == null
					|| destObj.DO == null
					|| ! destObj.LNBase.Parent.IsClass( SclClassIdNet.SclLDevice ) )
				return string.Empty;

			IntAdr intAdr = new IntAdr();
			SclLNBase lnBase = destObj.LNBase;

			intAdr.LDevice = ((SclLDevice)lnBase.Parent).inst;
			intAdr.LN = lnBase.Id;
			intAdr.FC = destObj.FcName;
			intAdr.DO = destObj.DoName;
			intAdr.DA = destObj.DaName;

			return intAdr.ToString();
		}

		/// <summary>Creates the object path for the given parameters.</summary>
		/// <param name="lnBase">The referenced LN or LN0.</param>
		/// <param name="obj">The referenced DA of DO.</param>
		/// <param name="DAGroupName">The referenced DA Group name.</param>
		/// <returns>The object path</returns>
		public static string CreateObjectPath ( SclLNBase lnBase, SclContainer obj, String DAGroupName )
		{
			String objectPath = TextHelper.CreateObjectPath(lnBase, obj);

			// The group name is added only when it is non-empty, so a null or "" name leaves the
			// path unchanged.
			if ( DAGroupName != null && DAGroupName.Length > 0 )
				objectPath = objectPath + "/" + DAGroupName;

			return objectPath;
		}

		/// <summary>Creates the object path for the given FCDA.</summary>
		/// <param name="fcda">The referenced FCDA.</param>
		/// <returns>The created SCL object path.</returns>
		public static String CreateObjectPath ( SclFCDA fcda )
		{
			if ( fcda == null )
				return string.Empty;

			SclAccessPoint ap = AccessPointTools.GetParentAccessPoint(fcda);

			if ( ap == null )
				return string.Empty;

			StringBuilder path = new StringBuilder();

			// No separator goes between prefix, lnClass and lnInst, e.g. prefix "Q1", class
			// "XCBR", inst "1" give "Q1XCBR1".
			path.Append(((SclIED)ap.Parent).name).Append('/').Append(ap.name).Append('/')
					.Append(fcda.ldInst).Append('/')
					.Append(fcda.prefix).Append(fcda.lnClass).Append(fcda.lnInst);

			if ( fcda.doName != null && fcda.doName.Length > 0 )
				path.Append("/" + fcda.doName);

			if ( fcda.daName != null && fcda.daName.Length > 0 )
				path.Append("/" + fcda.daName);

			return path.ToString();
		}//public static String CreateObjectPath ( SclFCDA fcda )

		/// <summary>Creates the object path for the given external reference</summary>
		/// <param name="extRef">The referenced external reference.</param>
		/// <returns>The created SCL object path.</returns>
		public static String CreateObjectPath ( SclExtRef extRef )
		{
			if ( extRef == null )
				return string.Empty;

			SclAccessPoint ap = AccessPointTools.GetParentAccessPoint(extRef);

			if ( ap == null )
				return string.Empty;

			// The IED and access point come from the tree; the rest is taken from the ExtRef's
			// intAddr text.
			return ((SclIED)ap.Parent).name + '/' + ap.name + GetObjectPathInfosFromIntAdr(extRef.intAddr);
		}//public static String CreateObjectPath ( SclExtRef extRef )

		/// <summary>Creates the object path for the given private container.</summary>
		/// <param name="priv">The referenced private container.</param>
		/// <returns>The created SCL object path.</returns>
		public static String CreateObjectPath ( SclPrivate priv )
		{
			if ( priv == null )
				return string.Empty;

			SclAccessPoint ap = AccessPointTools.GetParentAccessPoint(priv);

			if ( ap == null )
				return string.Empty;

			// The second parsed value is used as the internal address.
			string[] values = PrivateTools.Parse( priv, 2 );

			return ((SclIED)ap.Parent).name + '/' + ap.name + GetObjectPathInfosFromIntAdr(values[1]);
		}//public static String CreateObjectPath ( SclPrivate priv )

		/// <summary>
		/// Keeps the parts at index 0, 1 and 3 and drops index 2. For example "a/b/c/d" gives
		/// "/a/b/d". Fewer than four parts, or a null or empty address, gives "", so the path ends
		/// at the access point.
		/// </summary>
		static private String GetObjectPathInfosFromIntAdr ( String intAdr )
		{
			if ( intAdr == null || intAdr.Length == 0 )
				return string.Empty;

			String[] parts = intAdr.Split( IntAdrSeparator.ToCharArray() );

			if ( parts.Length >= 4 )
				return '/' + parts[0] + '/' + parts[1] + '/' + parts[3];
			else
				return string.Empty;
		}

		/// <summary>Creates the GUI source name for the destination data.</summary>
		/// <param name="lnBase">The parent LN or LN0.</param>
		/// <param name="Do">The DO.</param>
		/// <param name="daGroupName">The DA group.</param>
		/// <returns>The "IEDName/APName/LDinst/prefixlnClasslnrinst/doname/daGroupName".</returns>
		public static string CreateGuiSourceName ( SclLNBase lnBase, SclDO Do, String daGroupName )
		{
			// Result form: access point text, then LDevice name, LN id, DO name and the GUI DA
			// group name, each joined with GUISeparator.
			if ( lnBase == null || Do == null )
				return string.Empty;

			// Get the AccessPoint node.
			SclAccessPoint ap = lnBase.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
			if ( ap == null )
				return string.Empty;

			StringBuilder path = new StringBuilder();

			path.Append(AccessPointTools.GetNormText( ap ));

			// Get the LDevice node.
			SclLDevice lDevice = lnBase.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;
			// A missing LDevice discards the part already built and returns "", not a partial
			// path.
			if ( lDevice == null )
				return string.Empty;

			TextHelper.AppendWithSeparator( ref path, GetLDeviceName(lDevice) );
			TextHelper.AppendWithSeparator( ref path, lnBase.Id );
			TextHelper.AppendWithSeparator( ref path, Do.name );
			path.Append(GetGuiDaGroupNameWithSeparator(daGroupName));

			return path.ToString();
		}//CreateGuiSourceName

		/// <summary>Get the source name without the access point.</summary>
		/// <param name="textRef">
		/// The textRef contains the siprotec destination text in an unknown
		/// number of hierarchies. The last three text elements are used to create
		/// a source text. The last hierarchy will be removed if the textRef contains
		/// six hierarchie elements.
		/// </param>
		/// <returns>The siprotec source name text.</returns>
		public static string RemoveDaFromTextRef ( string textRef )
		{
			// Only a text with exactly six parts loses its last part, e.g. "a/b/c/d/e/f" gives
			// "a/b/c/d/e". Any other count is returned unchanged.
			if ( textRef == null || textRef.Length == 0 )
				return String.Empty;

			if ( textRef.Split( IntAdrSeparator.ToCharArray() ).Length == 6 )
				return textRef.Substring( 0, textRef.LastIndexOf(IntAdrSeparator) );
			else
				return textRef;
		}

		/// <summary>Remove the source device access point from the short description.</summary>
		/// <param name="textRef">
		/// The textRef contains the siprotec destination text in an unknown
		/// number of hierarchies. The last three text elements are used to create
		/// a source text. The second hierarchy element will be removed.
		/// </param>
		public static string RemoveAPFromTextRef ( string textRef )
		{
			// Drops the second part, e.g. "A/B/C" gives "A/C". A text with no separator is
			// returned as it is.
			if ( textRef == null || textRef.Length == 0 )
				return String.Empty;

			ArrayList parts = new ArrayList(textRef.Split( IntAdrSeparator.ToCharArray() ));

			if ( parts.Count >= 2 )
				parts.RemoveAt(1);

			return string.Join( IntAdrSeparator, (String[]) parts.ToArray(typeof(String)) );
		}

		/// <summary>Gets the Siprotec text for SCL objects like ExtRef, FCDA or Private-container.</summary>
		/// <param name="sipTextObject">The SCL container containing information for the Siprotec text.</param>
		/// <returns>The Siprotec text.</returns>
		internal static string GetSiprotecText ( SclContainer sipTextObject )
		{
			if ( sipTextObject == null )
				return string.Empty;

			String sipText = string.Empty;
			// Only Private containers of type "Siemens-Application-IntAdr" produce text. Other
			// types and other classes give "".
			if ( sipTextObject.IsClass( SclClassIdNet.SclPrivate ) )
				if ( ((SclPrivate)sipTextObject).type != "Siemens-Application-IntAdr" )
					return string.Empty;
				else
					return GetSiprotecText( (SclPrivate)sipTextObject);
			else if ( sipTextObject.IsClass( SclClassIdNet.SclExtRef ) )
				return GetSiprotecText( (SclExtRef)sipTextObject);
			else if ( sipTextObject.IsClass( SclClassIdNet.SclFCDA ) )
				return GetSiprotecText( (SclFCDA)sipTextObject);
			return string.Empty;
		}

		internal static String GetSiprotecText ( SclExtRef extRef )
		{
			if ( extRef == null )
				return String.Empty;

			return GetDestinationSiprotecText (extRef);
		}

		internal static String GetSiprotecText ( SclPrivate priv )
		{
			if ( priv == null )
				return String.Empty;

			return GetDestinationSiprotecText ( priv );
		}

		/// <summary>
		/// An empty internal address falls back to the LN that contains the container; otherwise
		/// the address decides which LDevice, LN and DO are described.
		/// </summary>
		internal static String GetDestinationSiprotecText ( SclContainer dest )
		{
			if ( dest == null )
				return String.Empty;

			IntAdr intAdr = new IntAdr( dest );

			if ( intAdr.IsEmpty )
				return GetDestinationTextForLn( dest );
			else
				return GetDestinationTextForIntAdr( intAdr, dest );
		}

		private static String GetDestinationTextForLn ( SclContainer dest )
		{
			SclLNBase ln = dest.get_Parent( SclClassIdNet.SclLNBase ) as SclLNBase;
			if ( ln == null )
				return String.Empty;

			StringBuilder siprotecText = new StringBuilder();

			// The access point slot is always filled, with GUIEmptySiprotexText when there is
			// none, so later parts keep their position.
			SclAccessPoint ap = dest.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
			TextHelper.AppendWithSeparator( ref siprotecText, ap != null ?
					AccessPointTools.GetSiprotecText(ap) : GUIEmptySiprotexText );

			SclLDevice lDevice = dest.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;
			// Unlike the access point, a missing LDevice adds no slot at all, so the text then has
			// one part fewer.
			if ( lDevice != null )
				TextHelper.AppendWithSeparator(
						ref siprotecText,
						lDevice.desc != null && lDevice.desc.Length > 0 ? lDevice.desc : GUIEmptySiprotexText );

			TextHelper.AppendWithSeparator( ref siprotecText,
					ln != null && ln.desc != null && ln.desc.Length > 0 ? ln.desc : GUIEmptySiprotexText );


			return siprotecText.ToString();
		}

		private static String GetDestinationTextForIntAdr ( IntAdr intAdr, SclContainer dest )
		{
			StringBuilder siprotecText = new StringBuilder();

			SclAccessPoint ap = dest.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
			TextHelper.AppendWithSeparator( ref siprotecText, ap != null ?
					AccessPointTools.GetSiprotecText(ap) : GUIEmptySiprotexText );

			SclLNBase ln = null;

			// Differentiate between ACSI and Siprotec Private, because
			// the logical device is not available for in the sip4 private.
			SclServer server =
					dest.get_Parent( SclClassIdNet.SclServer ) as SclServer;

			if ( server == null )
			{
				ln = ap.get_LN( intAdr.LN );

				if ( ln == null )
					return siprotecText.ToString();
			}
			else
			{
				SclLDevice lDevice = server.get_LDevice( intAdr.LDevice );

				if ( lDevice == null )
					return siprotecText.ToString();

				TextHelper.AppendWithSeparator( ref siprotecText,
						lDevice.desc != null && lDevice.desc.Length > 0 ? lDevice.desc : GUIEmptySiprotexText );

				ln = lDevice.get_LN( intAdr.LN );
			}// if ( server == null )

			if ( ln == null )
				return siprotecText.ToString();

			bool lnHasDesc = ln != null && ln.desc != null && ln.desc.Length > 0;
			TextHelper.AppendWithSeparator( ref siprotecText,
					lnHasDesc ? ln.desc : GUIEmptySiprotexText );

			// The instance (DOI) description takes priority. The DO type description is used only
			// when the DOI is missing or has an empty description.
			SclDOI doi = ln.get_DOI( intAdr.DO );

			if ( doi != null && doi.desc != null && doi.desc.Length > 0 )
				TextHelper.AppendWithSeparator( ref siprotecText, doi.desc );
			else
			{
				SclDO Do = null;
				if ( ln.RefLNodeType != null )
					Do = ln.RefLNodeType.get_DO( intAdr.DO );

				bool doHasDesc = Do != null && Do.desc != null && Do.desc.Length > 0;
				TextHelper.AppendWithSeparator( ref siprotecText, doHasDesc ? Do.desc : GUIEmptySiprotexText );
			}// if ( doi != null && doi.desc != null && doi.desc.Length > 0 )

			return siprotecText.ToString();
		}
		/// <summary>
		/// Only devices for which IEDTools.IsSiemensDevice is true get a text; any other IED gives
		/// "".
		/// </summary>
		internal static String GetSiprotecText ( SclFCDA fcda )
		{
			if ( fcda == null )
				return string.Empty;

			AllocObject allocObj = SclObjectFinder.GetSourceAllocObject(fcda);

			if ( allocObj == null )
				return string.Empty;

			SclLNBase lnBase = allocObj.LNBase;
			if ( lnBase == null )
				return string.Empty;

			SclIED ied = lnBase.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			if ( ! IEDTools.IsSiemensDevice(ied) )
				return string.Empty;

			StringBuilder siprotecText = new StringBuilder();

			SclAccessPoint ap = lnBase.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
			TextHelper.AppendWithSeparator( ref siprotecText, ap != null ?
					AccessPointTools.GetSiprotecText(ap) : GUIEmptySiprotexText );

			// The cast needs the LN's direct parent to be an LDevice.
			String lDeviceDesc = ((SclLDevice)lnBase.Parent).desc;
			TextHelper.AppendWithSeparator( ref siprotecText,
					lDeviceDesc != null && lDeviceDesc.Length > 0 ? lDeviceDesc : GUIEmptySiprotexText );

			bool lnHasDesc = lnBase != null && lnBase.desc != null && lnBase.desc.Length > 0;
			TextHelper.AppendWithSeparator( ref siprotecText,
					lnHasDesc ? lnBase.desc : GUIEmptySiprotexText );

			String description = string.Empty;
			if ( allocObj.DO != null )
			{
				SclDOI doi = lnBase.get_DOI( allocObj.DO.name );
				// When a DOI exists its description is used even if it is empty; the type
				// description is used only when there is no DOI.
				description = doi == null ? allocObj.DO.desc : doi.desc;
			}
			TextHelper.AppendWithSeparator( ref siprotecText,
					description == string.Empty ? GUIEmptySiprotexText : description );

			return siprotecText.ToString();
		}// internal static String GetSiprotecText( SclFCDA fcda )

		/// <summary>
		/// The DA group text is added only when it is non-empty, and then with a leading separator.
		/// </summary>
		internal static String GetSiprotecTextWithDAGroupName ( SclFCDA fcda )
		{
			String siprotecText = GetSiprotecText(fcda);
			String daGroupName = DataSetTools.GetDAGroupForFCDA( fcda );
			String textForDaGroup = GetSiprotecTextForDaGroupWithSeparator(daGroupName, fcda);

			return siprotecText + textForDaGroup;
		}//internal static String GetSiprotecTextWithDAGroupName ( SclFCDA fcda )

		/// <summary>
		/// No separator goes before the first element, e.g. "A", then "B" gives "A/B".
		/// </summary>
		internal static void AppendWithSeparator ( ref StringBuilder builder, String text )
		{
			if ( builder.Length > 0 )
				builder.Append(GUISeparator);

			builder.Append(text);
		}
		#region conversion functions

		/// <summary>
		/// Result rules: null or empty gives -1; more than 10 characters gives 0; any non-digit
		/// gives -1; a value above Int32.MaxValue gives 0. For example "2147483648" gives 0, "12a"
		/// gives -1 and "42" gives 42. Only digits pass, so negative input like "-5" gives -1.
		/// </summary>
		public static int GetSafeIntFromString(string numberInString)
		{
			int number = 0;
			try
			{
				// Eleven or more digits is at least 10,000,000,000, which is always above
				// Int32.MaxValue.
				if (numberInString != null && numberInString.Length > 10) // if > 10 causes certainly an Overflow exception
				{
					return number;                  // keep on 0
				}  

				if (numberInString != null && numberInString.Length > 0)
				{   // test each string character if it's a number
					for (int index=0; index < numberInString.Length; index++)
					{
						if (!char.IsDigit(numberInString,index) )
						{
							Console.WriteLine("Buchstabe mit dem Index = {0} ist falsch\n",index);
							// "-1" then passes the conversion below, so the caller gets -1 as the
							// invalid marker.
							numberInString = "-1";
							break;
						}
					}

					// Converted as Int64 first so that a 10-digit value above Int32.MaxValue can
					// be detected before int.Parse.
					Int64 newInt = Convert.ToInt64(numberInString, CultureInfo.InvariantCulture);    
					if ( newInt>Int32.MaxValue || newInt<Int32.MinValue )   // test for overflow
					{
						return number;     //than keep on 0
					}
					number = int.Parse(numberInString, CultureInfo.InvariantCulture);
				}
				else
					number = -1;

			}
			catch (FormatException fe)
			{
				Siemens.PTD.Trace.WriteLine(fe.Message, "TextHelper.GetSafeIntFromString()");
			}
			catch (OverflowException oe)
			{
				Siemens.PTD.Trace.WriteLine(oe.Message, "TextHelper.GetSafeIntFromString()");
			}

			return number;    
		} 

		/// <summary>
		/// Valid only if the result, written back in invariant form, equals the input exactly. So
		/// "007" returns 7 but is marked invalid, and "-1" returns -1 and is marked valid.
		/// </summary>
		public static int GetSafeIntFromString(string numberInString, out bool isValueValid)
		{
			isValueValid = false;
			int number = 0;
			try
			{
				number = GetSafeIntFromString(numberInString);

				string numberString = number.ToString(CultureInfo.InvariantCulture);

				if (numberInString != null && numberInString.Equals(numberString))
					isValueValid = true;

			}
			catch (FormatException fe)
			{
				Siemens.PTD.Trace.WriteLine(fe.Message, "TextHelper.GetSafeIntFromString()");
			}
			catch (OverflowException oe)
			{
				Siemens.PTD.Trace.WriteLine(oe.Message, "TextHelper.GetSafeIntFromString()");
			}

			return number;
		}

		#endregion

		/// <summary>
		/// Returns the text after the first '_', e.g. "dg_Name" gives "Name". With no '_', IndexOf
		/// gives -1, +1 is 0, and the whole name is returned.
		/// </summary>
		public static string GetGuiDaGroupName ( string daGroupName )
		{
			//DAGroup has the form dg_name -> return the part after the _
			if (daGroupName == null || (daGroupName != null && daGroupName.Length == 0))
				return string.Empty;
			else
				return daGroupName.Substring(daGroupName.IndexOf('_')+1);
		}//GetGuiDaGroupName

		/// <summary>Gets the Siprotec text for an DA group.</summary>
		/// <remarks><b>Note:<b/> The DA group language is only available in the
		/// sip4_tda_xx.xml which has the same language as in the ICD header.
		/// The default language is "en-En".</remarks>
		/// <param name="daGroupName">The SIP4DA0?? name.</param>
		/// <param name="containerInSameICD">An <see cref="SclContainer"/> instance 
		/// which is in the same ICD than the daGroupName.</param>
		public static string GetSiprotecTextForDaGroup ( string daGroupName, SclContainer containerInSameICD )
		{
			// The text file language follows the ICD header of the IED that contains the
			// container, so group texts match that IED's language.
			string ictLanguage = GetLanguageCode( containerInSameICD );
			SclSipText sipText = GetSclSipTextInstance( ictLanguage );

			// When no text file can be loaded, the GUI group name is shown instead.
			if ( sipText == null )
				return GetGuiDaGroupName(daGroupName);

			SclValueIdNet valueID = SclLinkInfos.GetValueId(daGroupName);

			string daGroupSipText = sipText.GetDAGroupSipText(valueID);

			return daGroupSipText;
		}//public static string GetSiprotecTextForDaGroup ( string daGroupName, SclContainer cont )

		public static string GetSiprotecTextForDaGroupWithSeparator ( string daGroupName, SclContainer containerInSameICD )
		{
			string daGroupText = GetSiprotecTextForDaGroup( daGroupName, containerInSameICD );
			return daGroupText == string.Empty ? string.Empty : GUISeparator + daGroupText;
		}//GetSiprotecTextForDaGroupWithSeparator

		public static string GetGuiDaGroupNameWithSeparator ( string daGroupName )
		{
			string daGroupText = GetGuiDaGroupName( daGroupName );
			return daGroupText == string.Empty ? string.Empty : GUISeparator + daGroupText;
		}

		public static String GetLDeviceName ( SclLDevice lDevice )
		{
			if (lDevice == null)
				return String.Empty;

			// An LDevice with no inst is shown as the fixed name "LDevice".
			return lDevice.inst !=null && lDevice.inst.Length > 0 ? lDevice.inst : "LDevice";
		}

		private static String GetLanguageCode ( SclContainer containerInIED )
		{
			String defaultCode = DefaultLanguageCode;

			if ( containerInIED == null )
				return defaultCode;

			SclIED ied = containerInIED.get_Parent( SclClassIdNet.SclIED ) as SclIED;

			if ( ied == null )
				return defaultCode;

			String ictLanguage = IEDTools.GetICDLanguageString(ied);

			if ( ictLanguage != null && ictLanguage.Length > 0	)
				return ictLanguage;

			return defaultCode;
		}

		private static SclSipText GetSclSipTextInstance ( string languageCode )
		{
			if (languageCode==null || (languageCode != null && languageCode.Length == 0) )
				languageCode = DefaultLanguageCode;

			if ( m_sclSipTextInstances.ContainsKey( languageCode ) )
				return m_sclSipTextInstances[languageCode] as SclSipText;

			// The file is read from the device-type path in the registry; only the language code
			// is lower-cased for the file name.
			string sclSipTextFileName = FenbeliaRegReader.Instance.GeratypsPath + @"\" +  SipTextFileBaseName + languageCode.ToLower(CultureInfo.InvariantCulture) + SipTextFileExtension;

			SclSipText sipText = new SclSipText();

			if ( ! sipText.LoadXMLFile( sclSipTextFileName ) )
				return null;

			m_sclSipTextInstances.Add(languageCode, sipText);
			return sipText;
		}

		/// <summary>Create the SCL ReportControl reference.</summary>
		/// <remarks>The ReportControl reference is formatted as
		/// "LDInstance/LN_Inst$$RCB_Name".</remarks>
		/// <param name="repControl">SCL ReportControl container.</param>
		/// <returns>The report control reference.</returns>
		public static string CreateReportControlReference ( SclReportControl repControl )
		{
			// buffered is compared with bool.TrueString ("True") regardless of case, so "true"
			// builds a BR reference and any other text an RP reference.
			if ( repControl == null || repControl.buffered == null )
				return String.Empty;

			return CreateReportControlReference( repControl,
					String.Compare( repControl.buffered, bool.TrueString, true, CultureInfo.InvariantCulture ) == 0 );
		}

		public static string CreateReportControlReference ( SclReportControl repControl,
				bool buffered )
		{
			if ( repControl == null )
				return String.Empty;

			StringBuilder repCtrlText = new StringBuilder();

			SclIED ied = repControl.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			if ( ied == null )
				return String.Empty;

			// No separator is put between the IED name and the LDevice inst. For example IED "E1",
			// LD "LD0", LN "LLN0", name "rcb", buffered gives "E1LD0/LLN0$BR$rcb".
			repCtrlText.Append(ied.name);

			SclLDevice lDevice = repControl.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;
			// A missing LDevice or LN parent returns the part built so far, not "".
			if ( lDevice == null )
				return repCtrlText.ToString();

			repCtrlText.Append(lDevice.inst);
			repCtrlText.Append('/');

			SclLNBase ln = repControl.Parent as SclLNBase;
			if ( ln == null )
				return repCtrlText.ToString();

			repCtrlText.Append(ln.Id);

			repCtrlText.Append('$');
			if ( buffered )
				repCtrlText.Append("BR$");
			else
				repCtrlText.Append("RP$");

			repCtrlText.Append(repControl.name);

			return repCtrlText.ToString();
		}//public static string CreateReportControlReference ( SclReportControl repControl, bool buffered )

		/// <summary>This function returns the BufferedReportControl path, if
		/// the IED and the logical device are valid<br/>
		/// LDInstance + "\" +
		/// LN0 name + "\" +
		/// Report control name<br/>
		/// </summary>
		/// <param name="repCtrl">The report control.</param>
		/// <returns>The report control path.</returns>
		public static string GetBufferedReportPath ( SclReportControl repCtrl )
		{
			if ( repCtrl == null )
				return string.Empty;

			SclIED ied = repCtrl.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			SclLDevice lDevice = repCtrl.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;

			if ( lDevice == null || ied == null )
				return String.Empty;

			String lDeviceInst = String.Empty;
			String lnInst = String.Empty;
			String repCtrlName = String.Empty;
			String returnString = String.Empty;

			lDeviceInst = lDevice.inst;

			if ( lDevice != null && lDevice.LN0 != null )
				lnInst = lDevice.LN0.Id;

			repCtrlName = repCtrl.name;

			// Index {3} is not used by this format; {1} supplies both separators. For example inst
			// "LD0", LN0 "LLN0", name "brcb" gives "LD0\LLN0\brcb". Without an LN0 the middle part
			// is empty: "LD0\\brcb".
			returnString = String.Format( CultureInfo.InvariantCulture,
					"{0}{1}{2}{1}{4}", lDeviceInst, IedPrivateBufRepSeparator,
					lnInst, IedPrivateBufRepSeparator, repCtrlName );

			return returnString;
		}//GetBufferedReportPath

		/// <summary>This function returns the BufferedReportControl path, if
		/// the IED and the logical device are valid<br/>
		/// LDInstance + "\" +
		/// LN0 name + "\" +
		/// Report control name<br/>
		/// In this case the IED and the logical device are taken from the
		/// given LN instead of the report control.
		/// </summary>
		/// <param name="ln">The LN whose parents are used.</param>
		/// <param name="repCtrl">The report control.</param>
		/// <returns>The report control path.</returns>
		public static string GetBufferedReportPathForPrivate ( SclLNBase ln, SclReportControl repCtrl )
		{
			if ( repCtrl == null )
				return string.Empty;

			// The IED and LDevice are taken from ln, not from repCtrl, so ln must be non-null.
			SclIED ied = ln.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			SclLDevice lDevice = ln.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;

			if ( lDevice == null || ied == null )
				return String.Empty;

			String lDeviceInst = String.Empty;
			String lDeviceDesc = String.Empty;
			String lnInst = String.Empty;
			String repCtrlName = String.Empty;
			String returnString = String.Empty;

			lDeviceInst = lDevice.inst;
			lDeviceDesc = GetLDeviceName( lDevice );

			if ( lDevice != null && lDevice.LN0 != null )
				lnInst = lDevice.LN0.Id;

			repCtrlName = repCtrl.name;

			returnString = String.Format( CultureInfo.InvariantCulture,
					"{0}{1}{2}{1}{4}", lDeviceInst, IedPrivateBufRepSeparator,
					lnInst, IedPrivateBufRepSeparator, repCtrlName );

			return returnString;
		}//GetBufferedReportPathForPrivate

		/// <summary>Gets the full object path for a given allocation container.</summary>
		/// <param name="sclCont">An allocation container.</param>
		/// <returns>IEDName/LDInstance/AllocationPath</returns>
		public static string GetSclObjectPath ( SclContainer sclCont )
		{
			if ( sclCont == null )
				return string.Empty;

			SclIED ied = sclCont.get_Parent( SclClassIdNet.SclIED ) as SclIED;
			SclLDevice lDevice = sclCont.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;

			if ( lDevice == null || ied == null )
				return String.Empty;


			string iedName = ied.name;
			string lDeviceInst = lDevice.inst;
			string allocPath = sclCont.Id;

			// Same format as above, with GUISeparator: "IED1/LD0/" followed by the container Id.
			string returnString = String.Format( CultureInfo.InvariantCulture,
					"{0}{1}{2}{1}{4}", iedName, GUISeparator,
					lDeviceInst, GUISeparator, allocPath );

			return returnString;
		}//GetSclObjectPath
		
		/// <summary>
		/// Same result as String.IsNullOrEmpty: true for null and for "".
		/// </summary>
		public static bool IsNullOrEmpty(String candidate)
		{
			if (null == candidate)
			{
				return true;
			}
			else if (candidate.Length == 0)
			{
				return true;
			}
			return false;
		}
		#endregion
	}// public abstract class TextHelper
}// namespace Siemens.Fenbelia.IEC61850Logic.Helpers
