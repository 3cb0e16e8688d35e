/*
 * Wraps another application's GOOSE application so a property grid can show its name, a fixed
 * title and its AppId, and lets the user edit that AppId. The getters read from GooseAppBase held
 * by the base class. The AppId setter parses the input, checks it against the range from the
 * presets and against AppIds already used in the same subnetwork, and shows a message box and
 * stops at the first failure. Only a value that passes every check reaches a
 * ChangeGSEAppIdAndCalcMulticast command, which runs through the CommandManager.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.CommandHandling;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Rangierungsobjekt für eine fremde GOOSE-Anwendung.
	/// </summary>
	[DefaultProperty("Name")]
	public class RangierungFasGooseApplicationOthers : RangierungFasGooseBase
	{
		#region Konstruktoren
	
		//
		// Privater Konstruktor, der ein <code>RangierungFasGooseApplicationOthers</code>
		// ohne Argumente konstruiert
		//
		private RangierungFasGooseApplicationOthers()
		{
		}
	
		//
		// Öffentlichen Konstruktor, der ein neues 
		// <code>RangierungFasGooseApplicationOthers</code>-Objekt konstruiert
		//
		public RangierungFasGooseApplicationOthers(GooseApplicationBase app, bool isExpertenModus) : base(app, isExpertenModus )
		{
		}

		#endregion
		#region Eigenschaften
	
		//
		// Eigenschaft Name (read only): Anwendungsnamen in der
		// Rangierung anzeigen.
		//
		[
			Browsable(true),
			CategoryAttribute("General"),
			ReadOnly(true)
		]
		public string A_Name
		{
			get
			{
				// With no application attached, the grid shows an empty name.
				if (GooseAppBase == null)
					return string.Empty;

				return GooseAppBase.Name;
			}
		}

		//
		// Eigenschaft Bezeichner (read only): Bezeichnung der
		// Anwendung in der Rangierung anzeigen.
		//
		[
			CategoryAttribute("General"),
			Browsable(true),
			ReadOnly(false)
		]
		public string D_Bezeichner
		{
			get
			{
				// The title is the same for every instance, taken from the message table.
				return MessageTable.GetTitle ( "OtherGSEApplication" );
			}
		}
	

		//
		// Eigenschaft AppId: Appli-ID in der Rangierung anzeigen
		//
		[
			Browsable(true),
			CategoryAttribute("Parameters"),
			ReadOnly(false)
		]
		public string E_AppId
		{
			get
			{
				// A missing AppId, or an empty decimal string, is shown as "-1".
				if (GooseAppBase.GSEAppId == null ||
					(GooseAppBase.GSEAppId.GSEAppIdAsDecimalString != null && GooseAppBase.GSEAppId.GSEAppIdAsDecimalString.Length == 0) )
					return (-1).ToString(CultureInfo.InvariantCulture);
				if (m_IsExpertenModus)
				{
					// In expert mode the AppId becomes read-only each time the grid reads it.
					SetIsReadOnly(true, "E_AppId");
				}

				// Leading zeros are stripped, so "0042" shows as "42". Zero is returned as "0"
				// because trimming "0000" would leave an empty string.
				return (
					GooseAppBase.GSEAppId.GSEAppIdAsInt != 0 ?
						GooseAppBase.GSEAppId.GSEAppIdAsDecimalString.TrimStart('0')
						:
						"0");
			}
			set
			{
				// get allowed range for appIds from presettings
				int result = -1;
				int minAppId, maxAppId;
				// The allowed range is read before parsing so every error message can quote its
				// bounds.
				SubnetworkTools.GetAppIdRangeFromConfPresets(out minAppId, out maxAppId);

				try	// convert decimal string
				{
					result = int.Parse(value, CultureInfo.InvariantCulture);
				}
				catch (ArgumentNullException)	// null string
				{
					MessageBox.Show("Rangierung.AppIdInvalid",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, DefaultButton.Button1,
						minAppId.ToString(CultureInfo.InvariantCulture),  maxAppId.ToString(CultureInfo.InvariantCulture));
				}
				catch	// invalid value entered
				{
					// Catches format and overflow errors, so "abc" or "99999999999" show the
					// message and leave the AppId unchanged.
					MessageBox.Show("Rangierung.AppIdInvalid",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, DefaultButton.Button1,
						minAppId.ToString(CultureInfo.InvariantCulture),  maxAppId.ToString(CultureInfo.InvariantCulture));
					return;
				}

				// Both bounds are inclusive, so minAppId and maxAppId themselves are accepted.
				if (result > maxAppId || result < minAppId)	// check range of number
				{
					MessageBox.Show("Rangierung.AppIdInvalid",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, DefaultButton.Button1,
						minAppId.ToString(CultureInfo.InvariantCulture),  maxAppId.ToString(CultureInfo.InvariantCulture));
					return;
				}

				GSEAppId newAppId = new GSEAppId(result);
				
				// check, if AppId is already being used in subnetwork
				string sgToUser;
				// sgToUser names the user of the clashing AppId for the message.
				if (SubnetworkTools.IsGSEAppIdUsed(newAppId, GooseAppBase.Subnetwork, out sgToUser))
				{
					MessageBox.Show("Rangierung.DoubleAppId",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, DefaultButton.Button1,
						sgToUser);
					return;
				}
				
				Cursor prevCur = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;

				ChangeGSEAppIdAndCalcMulticast command = new ChangeGSEAppIdAndCalcMulticast();
				// The command runs only if Initialize succeeds.
				bool result2 = command.Initialize(GooseAppBase, newAppId, true);
				if (result2)
				{
					result2 = CommandManager.Instance.Execute(command);			
				}
				// The previous cursor comes back whether or not the command ran.
				Cursor.Current = prevCur;
				
			}
		}
		#endregion
	}
}
