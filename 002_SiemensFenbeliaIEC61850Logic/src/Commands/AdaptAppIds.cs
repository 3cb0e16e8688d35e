using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Globalization;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
	/// <summary>
	/// Command for changing the AppIds for a given subnetwork
	/// </summary>
	[Serializable()]
	public class AdaptAppIds : CompositeCommand
	{
		#region "Variablen"

		private static TraceSwitch s_traceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_AdaptAppIds", "All Traces from Command AdaptAppIds");			

		private bool m_GOOSEDevicesMustBeUpdated;

		private Hashtable m_previousUpdateFlags;

		private int m_CountOfCorrectedPrivates;

		/// <summary>
		/// This table is static, so all command instances share it. Initialize clears it, so only
		/// the latest initialization's content is visible.
		/// </summary>
		private static Hashtable m_WrongAppIds = new Hashtable();

		#endregion

		#region "Properties 

		public int NumberOfAppIdsToBeChanged
		{
			get 
			{
				// Each corrected AppId enqueues two commands, one for the network P and one for
				// the private, but the counter rises only once. One more command is the final
				// marker private. For example, 3 wrong AppIds give 7 commands, and 7 - 1 - 3 = 3.
				return (m_commands.Count - 1 - m_CountOfCorrectedPrivates);
			}
		}

		public bool GOOSEDevicesMustBeUpdated
		{
			get 
			{
				return m_GOOSEDevicesMustBeUpdated;
			}
		}

		public Hashtable WrongAppIds
		{
			get 
			{
				return m_WrongAppIds;
			}
		}
		#endregion

		#region "Methoden"

		public AdaptAppIds()
		{
			m_GOOSEDevicesMustBeUpdated = false;
			m_previousUpdateFlags = null;
			m_CountOfCorrectedPrivates = 0;
			NameStringId = "Commands.AdaptAppIds";
			m_IsUndoable = true;
		}

		/// <summary>
		/// Initializes the private commands and takes over the inner structures
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			if (SclObjectFinder.ScdScl == null|| SclObjectFinder.ScdScl.Communication == null) return false;
			// The table is cleared so that values from an earlier run on another file do not
			// remain.
			m_WrongAppIds.Clear();

			#region "First check whether the scd-file has already been checked for wrong appids and was corrected"
			bool wasFirstCorrection = SclObjectFinder.HasAppIdCorrectedFlag(true);
			#endregion
			
			#region "Check scd-file for wrong appids"

			Trace.WriteLineIf(s_traceSwitch.TraceInfo, "Checking Communication Section for AppIds that were converted wrongly by IEC2MAP");
			
			// This is evaluated once for the whole station before scanning, because one
			// third-party publisher changes the handling for every device.
			bool stationContainsThirdPartyGooseDevice = StationContains3rdPartyGOOSEDevice();

			foreach (SclSubNetwork subnet in SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				#region "Private from SubNetwork"
				SclPrivate[] privInSubnet = subnet.Privates;
				#endregion
				foreach (SclConnectedAP connAp in subnet.ConnectedAPs)
				{	
					#region "Private from ConnectedAp"
					SclPrivate[] privInConnAp = connAp.Privates;
					#endregion
					
					#region "Check for wrong AppIds in this ConnectedAp"
					ArrayList appIdPs;
					ArrayList convertedAppIds;
					// Is a GOOSE-Publisher?
					if (IsPublishingGOOSEWithWrongAppId(wasFirstCorrection, privInSubnet, privInConnAp, connAp, out appIdPs, out convertedAppIds))
					{	
						for (int i = 0; i < appIdPs.Count; i++)
						{	
							SclP appIdP = appIdPs[i] as SclP;
							string convertedAppId = convertedAppIds[i] as string;
							Trace.WriteLineIf(s_traceSwitch.TraceInfo, "IED " + connAp.iedName + " publishes AppId: " + appIdP.Content + " that was converted to " + convertedAppId + " by IEC2MAP.dll");
						}	
						if (stationContainsThirdPartyGooseDevice)
						{
							#region "Station already contains Devices with AppId = 0000, so we can't correct anything"
							// Any corrections already queued are discarded and the user must
							// reload all devices instead. The break only leaves the connected AP
							// loop of the current subnet.
							this.m_GOOSEDevicesMustBeUpdated = true;
							this.m_commands.Clear();
							break;
							#endregion
						}	
						else if (!((appIdPs == null)||
							(convertedAppIds == null)||
							(appIdPs.Count != convertedAppIds.Count)))
						{
							#region "Create Commands for each wrong AppId in onnectedAp"
							for (int i = 0; i < appIdPs.Count; i++)
							{	
								#region "Change SclNetP"
								SclP appIdP = appIdPs[i] as SclP;
								string convertedAppId = convertedAppIds[i] as string;
								ChangeNetworkPs changeNetworkPs = new ChangeNetworkPs();

								// The P's parent is the Address section, which holds the APPID
								// entry to rewrite.
								if (!changeNetworkPs.Initialize(appIdP.Parent, convertedAppId, "APPID"))
								{
									Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not initialize ChangeNetworkPs Command for Adapting AppId");
									return false;
								}
								EnqueueCommand(changeNetworkPs);
								#endregion
								
								#region "Change SclPrivate"
								SclPrivate privForChange = null;
								// The private is found through the GSE's ldInst and cbName, then
								// through the GUID stored in the connected AP private.
								GetCorrespondigPrivateForCorrection(privInSubnet, privInConnAp, appIdP, out privForChange);
								
								ChangePrivateContent changePrivContent = new ChangePrivateContent();
								if (!changePrivContent.Initialize(privForChange, convertedAppId, 2))
								{
									Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not initialize ChangePrivateContent Command for Adapting AppId");
									return false;
								}
								EnqueueCommand(changePrivContent);
								#endregion
								m_CountOfCorrectedPrivates++;
							}
							#endregion
						}
					}
					#endregion
				}
			}
			#endregion

			#region "Change private section, so next scd file won't be incorrectly checked again...No matter whether station contains 3rd party GOOSE Devices or not"
			// The marker is queued after all corrections and even when nothing was wrong. This way
			// a later check of the same file runs in the "already corrected" mode.
			AddFilledPrivate appIdCorrectionFullyDone = new AddFilledPrivate();
			if (!appIdCorrectionFullyDone.Initialize(SclObjectFinder.ScdScl.Communication, "Siemens-AppId-Correction_Fully", 
				bool.TrueString.ToLower(CultureInfo.InvariantCulture), true))
			{
				Trace.WriteLineIf(s_traceSwitch.TraceError, "Could not initialize AddFilledPrivate Command", "AppId Adaption");
				return false;
			}

			EnqueueCommand(appIdCorrectionFullyDone);
			#endregion
			
			return true;
		}

		/// <summary>
		/// Executes the commands
		/// </summary>
		/// <returns></returns>
		public override bool Execute()
		{
			// The update flags are snapshotted only after the child commands have succeeded. The
			// snapshot is the state before everything was set to true, and Undo uses it.
			bool succeeded = base.Execute();
			if (m_GOOSEDevicesMustBeUpdated)
			{
				if (succeeded)
				{
					m_previousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
					SetAllUpdateFlags();
				}
			}

			foreach (string iedname in m_WrongAppIds.Keys)
			{
				string appId = m_WrongAppIds[iedname] as string;
				string message = string.Format(CultureInfo.InvariantCulture, "WRONG APPID = {0} in der APP = {1}", appId, iedname);
				Trace.WriteLineIf(s_traceSwitch.TraceInfo, message);
			}
			
			return succeeded;
		}

		/// <summary>
		/// Undoes the command
		/// </summary>
		/// <returns></returns>
		public override bool Undo()
		{
			bool succeeded = base.Undo();
			// This is null when Execute never set the flags, and then the flags are left
			// unchanged.
			if (m_previousUpdateFlags != null)
				ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_previousUpdateFlags);

			return succeeded;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="privInSubnet"></param>
		/// <param name="privInConnAp"></param>
		/// <param name="connAP">ConnectedAP</param>
		/// <param name="appIds">SclPos, whose content must be corrected</param>
		/// <param name="convertedAppIds"></param>
		/// <returns></returns>
		private static bool IsPublishingGOOSEWithWrongAppId(bool wasFirstCorrection, SclPrivate[] allPrivInSubnet, SclPrivate[] allPrivInConnAp, SclConnectedAP connAP, 
			out ArrayList appIdPs, out ArrayList convertedAppIds)
		{
			convertedAppIds = new ArrayList();
			appIdPs = new ArrayList();

			#region "Retrieve all APPIDs in GSE-Sections"
			ArrayList appIdsFoundInGse = new ArrayList();
			// In the second-correction mode, the list can hold only some of the GSE APPIDs; see
			// CheckForWrongAppIdsInGse.
			if (!CheckForWrongAppIdsInGse(wasFirstCorrection, allPrivInSubnet, allPrivInConnAp, connAP, ref appIdsFoundInGse))
				return false;
			#endregion

			#region "Check APPIDs in GSE-Sections for Conversion Error"
			bool wrongAppIdFound = false;
			foreach (SclP appIdP in appIdsFoundInGse)
			{
				string convertedAppId = string.Empty;
				if (HasWrongAppId(appIdP, out convertedAppId))
				{
					convertedAppIds.Add(convertedAppId);
					appIdPs.Add(appIdP);
					wrongAppIdFound = true;
				}
			}
			#endregion
			return wrongAppIdFound;
		}


		/// <summary>
		/// Checks whether the given rsm-association has an AppId that was converted wrongly by IEC2MAP (i.e. values between 0001 and 0009)
		/// </summary>
		/// <param name="allPrivInSubnet">All Privates within IEC61850 Subnetwork-Area</param>
		/// <param name="allPrivInConnAp">All Privates within IEC61850 ConnectedAP-Area</param> 
		/// <param name="gse">The gse containing the APPID</param>
		/// <param name="appIdP">the appId - the parent can be retrieved from there</param>
		/// <param name="convertedAppId">The converted AppId</param>
		/// <remarks>
		/// The method ReproduceIEC2MapAppIdConversionError is used to convert the appId
		/// </remarks>
		private static bool HasWrongAppId(bool wasFirstCorrection, SclPrivate[] allPrivInSubnet, SclPrivate[] allPrivInConnAp, SclGSE gse, 
			out SclP appId, out string convertedAppId)
		{
			appId = null;
			convertedAppId = string.Empty;

			#region "Check for wrong APPID"
			if (gse.Address == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceWarning, "GSE without Address Section found: " + gse.NameId, "SCL Error");
				return false;
			}

			foreach (SclP p in gse.Address.Ps)
			{
				if (p.type != "APPID") { continue; }

                appId = p;
				// Schleife notwendig, da Default-GSE-Kontrollblöcke nicht immer als erstes auftauchen!
				convertedAppId = ReproduceIEC2MapAppIdConversionError(p.Content);
				// Values from 0001 to 0009 map onto themselves and are not reported. Any value
				// that does not equal its own reproduced form is reported.
				if (convertedAppId != p.Content)
				{
					return true;
				}
			}
			#endregion
			return false;
		}

		/// <summary>
		/// Checks whether the given rsm-association has an AppId that was converted wrongly by IEC2MAP (i.e. values between 0001 and 0009)
		/// </summary>
		/// <param name="allPrivInSubnet">All Privates within IEC61850 Subnetwork-Area</param>
		/// <param name="allPrivInConnAp">All Privates within IEC61850 ConnectedAP-Area</param> 
		/// <param name="gse">The gse containing the APPID</param>
		/// <param name="appIdP">the appId - the parent can be retrieved from there</param>
		/// <param name="convertedAppId">The converted AppId</param>
		/// <remarks>
		/// The method ReproduceIEC2MapAppIdConversionError is used to convert the appId
		/// </remarks>
		private static bool HasWrongAppId(SclP appId, out string convertedAppId)
		{
			convertedAppId = string.Empty;
			if (appId == null) return false;
			convertedAppId = ReproduceIEC2MapAppIdConversionError(appId.Content);
			if (convertedAppId != appId.Content)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Checks whether the station contains a device, that is goose capable and got an original 0000 AppId from IEC2Map
		/// If it does contain only those devices (it can't be checked whether it contains also siemens devices), it is not clear whether the app id is really wrong or not because it can't be determined
		/// in a safe way whether a given goose publisher is siemens or not.
		/// A given u-Dat (as reference data) for this goose publisher couldn't then be updated safely.
		/// In this specific case the user is then asked to update all physical devices. 
		/// </summary>
		/// <param name="scd"></param>
		/// <returns></returns>
		private static bool StationContains3rdPartyGOOSEDevice()
		{
			if (SclObjectFinder.ScdScl == null|| 
				SclObjectFinder.ScdScl.Communication == null) return false;

			
			foreach (SclSubNetwork subnet in SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				foreach (SclConnectedAP connAP in subnet.ConnectedAPs)
				{
					if (Is3rdPartyGooseDevice(connAP)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks whether the device publishing via the given connAP is 3rd Party GOOSE Device (but doesn't check whether it is IEC61850 Capable - just checks whether the device is a siemens device or not).
		/// </summary>
		/// <param name="connAP"></param>
		/// <returns></returns>
		private static bool Is3rdPartyGooseDevice(SclConnectedAP connAP)
		{
			if (connAP == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceWarning, "ConnectedAP is null", "SysKon Error");
				return false;
			}
			SclIED iEDOfConnAP = null;
			if (connAP.RefAccessPoint == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceWarning, "GSE without valid RefAccessPoint found: " + connAP.IdName, "SCL Error");
				return false;
			}

			iEDOfConnAP = connAP.RefAccessPoint.Parent(SclClassIdNet.SclIED) as SclIED;
			if (iEDOfConnAP == null)
			{
				Trace.WriteLineIf(s_traceSwitch.TraceWarning, "Unable to retrieve IED for connAP: " + connAP.IdName, "SCL Error");
				return false;
			}

			if (IEDTools.IsSiemensDevice(iEDOfConnAP) == true)
			{
				return false;
			}
			else 
			{
				if (IEDTools.IsGooseCapable(iEDOfConnAP, true) || IEDTools.IsGooseCapable(iEDOfConnAP, false))
				{
					Trace.WriteLineIf(s_traceSwitch.TraceInfo, "GOOSE Capable 3rd Party Device Found", "AppId Check");
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Reproduces the IEC2MAP-Error of converting Siemens Appid values (e.g. 1804-151 to a wrong AppId-Value, i.e. 1804)
		/// </summary>
		/// <param name="appId">AppId of IEC61850-Section</param>
		private static string ReproduceIEC2MapAppIdConversionError(string appId)
		{
			string convertedAppId = appId;
			// The AppId is cut at the first non-digit character. For example, "1804-151" becomes
			// "1804".
			Match match = Regex.Match(appId, "\\D", RegexOptions.Compiled); 
			if (match != null && match.Success == true)
				convertedAppId = appId.Substring(0, match.Index);
			
			int appIdValue = 0;
			try
			{
				// The remaining digits are read as decimal. Empty text, a value that is too large
				// or unparsable text leaves 0 in place, so the result is "0000".
				appIdValue = int.Parse(convertedAppId, NumberStyles.Integer);
			}
			catch
			{

			}
			// The decimal value is written as four uppercase hex digits. For example, 1804 gives
			// "070C" and 10 gives "000A". A lowercase APPID therefore never compares equal.
			string convertedAppIdHex = appIdValue.ToString("X4", CultureInfo.InvariantCulture);
			return convertedAppIdHex;
		}

		private static void SetAllUpdateFlags()
		{
			Hashtable needUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
			StringCollection iedNames = new StringCollection();
			// The keys are copied first because setting a Hashtable value while its Keys are being
			// enumerated makes the enumeration throw.
			foreach (string iedName in needUpdateFlags.Keys) iedNames.Add(iedName);

			foreach (string iedName in iedNames) needUpdateFlags[iedName] = true;

			ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(needUpdateFlags);
		}


		/// <summary>
		/// Gets Correcponding Private of given privAssoc (which is the private of the gsecontrol)
		/// </summary>
		/// <param name="allPrivInSubnet">All Privates within IEC61850 Subnetwork-Area</param>
		/// <param name="allPrivInConnAp">All Privates within IEC61850 ConnectedAP-Area</param> 
		/// <param name="privForChange">The corresponding private for the given scl (retrieved from the privAssocs by the cbName)</param>
		/// <param name="privAssoc">The Private-Association for given SclNet-Association</param>
		private static void GetCorrespondigPrivateForCorrection(SclPrivate[] allPrivInSubnet, SclPrivate[] allPrivInConnAp, SclP appIdP, out SclPrivate privForChange)
		{
			privForChange = null;
			
			#region "Retrieve cbName"
			SclGSE gseControl = appIdP.Parent(SclClassIdNet.SclGSE) as SclGSE;
			if (gseControl == null) return;
			// ldInst and cbName together identify the control block in the connected AP private.
			string cbName = gseControl.cbName;
			string ldInst = gseControl.ldInst;
			#endregion

			#region "Retrieve cbName of r and m message in private section of SclConnectedAP"
			string guidToChange = string.Empty;
			foreach (SclPrivate priv in allPrivInConnAp)
			{
				if (priv.type == "Siemens-Application-GSEControl")
				{
					// Field 0 holds the GUID, and fields 1 and 2 hold ldInst and cbName. The first
					// matching private wins.
					string[] contents = PrivateTools.ParseContent(priv.Content, 4);
					if (contents[1] == ldInst && contents[2] == cbName)
					{
						guidToChange = contents[0];
						break;
					}
				}
			}
			#endregion
	
			#region "Retrieve correspond private in private section of SclSubnetwork"
			// If no GSEControl private matched, guidToChange stays empty. In that case, an
			// application private whose GUID field is empty would be the one returned.
			foreach (SclPrivate priv in allPrivInSubnet)
			{
				if (priv.type == "Siemens-Application")
				{
					string[] contents = PrivateTools.ParseContent(priv.Content, PrivateTools.PrivateSubApplicationPropCount);
					if (contents[0] == guidToChange)
					{
						privForChange = priv;
						break;
					}
				}
			}
			#endregion
		}


		/// <summary>
		/// Checks whether there are APPIDs in GSE-Sections with subject to correction taking into account whether this is the first correction or not
		/// </summary>
		/// <param name="wasFirstCorrection">Was the first correction already made, i.e. is this the second correction? (then, FIRST Error-AppIds must not be corrected)</param>
		/// <param name="allPrivInSubnet">Private in Subnetwork (to check for guid to be corrected)</param>
		/// <param name="allPrivInConnAp">Private in ConnAP (to check for guid to be corrected)</param>
		/// <param name="connAP">ConnectedAP</param>
		/// <returns></returns>
		private static bool CheckForWrongAppIdsInGse(bool wasFirstCorrection, SclPrivate[] allPrivInSubnet, SclPrivate[] allPrivInConnAp, SclConnectedAP connAP, ref ArrayList wrongAppIds)
		{
			if (connAP == null) return false;
			if(wrongAppIds == null) wrongAppIds = new ArrayList();

			// In the second-correction mode, a connected AP with exactly one GSE is never treated
			// as wrong.
			if (wasFirstCorrection && connAP.GSEs.Length == 1) return false;

			#region "First find 'wrong' values between 0001 and 0009 first"
			ArrayList conversionErrors = new ArrayList();
			foreach (SclGSE gse in connAP.GSEs)
			{
				if (gse.Address == null || gse.Address.Ps == null) { continue; }

				foreach (SclP p in gse.Address.Ps)
				{
					if (p.type != "APPID") { continue; }

					// The content is parsed as hex, and an empty, non-hex or too large APPID is
					// taken as 0.
					int convertedAppIdValue = 0;
					try
					{
						convertedAppIdValue = System.Convert.ToInt32(p.Content, 16);
					}
					catch
					{
						convertedAppIdValue = 0;
					}
					
					// In the second-correction mode, values of 9 or less fall through both
					// branches and are ignored.
					if (convertedAppIdValue > 9 && wasFirstCorrection != false)//First m- and r-messages hae alo been corrected
					{
						//Check whether those values have been coreccted in the first correction or not
						SclPrivate privForChange = null;
						GetCorrespondigPrivateForCorrection(allPrivInSubnet, allPrivInConnAp, p, out privForChange);
						if (privForChange == null) { continue; }
						string[] contents = PrivateTools.ParseContent(privForChange.Content, PrivateTools.PrivateSubApplicationPropCount);
						
						//Checks whether it is still incorrect, i.e. the guid is still containing an invalid guid (Error-AppIds are written with <null>-string in the guid bit).
						//Apart from this, IEC61850 Errors can also be checked here, because FENBELIA doesn't support double publishing (i.e. one device publishing the same device but differing structure of content under the same GoCBName)
						if (contents[9] != null && contents[9].Length == 0)
						{
							//Add only wrong AppIds as described above.
							conversionErrors.Add(p);
						}
					}
					else if (!wasFirstCorrection)//First m- and r-messages are still socalled Error-AppIds (between 0001 and 0009)
					{
						//Add all.
						conversionErrors.Add(p);
					}
				}
			}
			#endregion
			
			#region "Fill up return value"
			// The second-correction mode needs at least two candidates because the first one is
			// dropped below. For example, 3 found gives 2 returned, while the first-correction
			// mode returns all.
			if ((conversionErrors.Count > 1 && wasFirstCorrection != false) || 
				(conversionErrors.Count > 0 && !wasFirstCorrection))
			{
				int firstIndexToCheck = 0;
				// If this is the first time, 
				// we must ignore the first error, because
				// the first is r-message and the default must not be converted, 
				// because there is no correspondent guid that can be found.
				if (wasFirstCorrection)
					firstIndexToCheck = 1;
				for (int i = firstIndexToCheck; i < conversionErrors.Count; i++)
					wrongAppIds.Add(conversionErrors[i]);

				return true;
			}
			#endregion
			return false;
		}

		#endregion
	}
}
