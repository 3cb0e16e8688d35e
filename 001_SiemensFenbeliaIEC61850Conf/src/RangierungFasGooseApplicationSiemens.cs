/*
 * Presents a Siemens GOOSE application as a set of editable properties grouped by category
 * attributes, reading every value from the base class's GooseAppBase. Getters fall back to an
 * empty string, or to "-1" for the AppId, when no application or AppId is present. Setters check
 * their input, report problems through MessageBox with message-table keys, and never assign to the
 * application directly. Name, description and text changes are passed to ExecuteCommand with a
 * property name, while an AppId change builds a ChangeGSEAppIdAndCalcMulticast command and runs it
 * through CommandManager.Instance.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Syncfusion.Windows.Forms.Grid;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

namespace Siemens.Fenbelia.IEC61850Conf
{
    [DefaultPropertyAttribute("Name")]
    public class RangierungFasGooseApplicationSiemens : RangierungFasGooseBase
    {
        #region Constructor, instance variables

        /// <summary>
        /// Only reachable from inside this class, so outside code must supply an application to
        /// build an instance.
        /// </summary>
        private RangierungFasGooseApplicationSiemens() : base() { }

        /// <summary>
        /// Both arguments go straight to the base constructor; this class keeps no state of its
        /// own.
        /// </summary>
        public RangierungFasGooseApplicationSiemens(GooseApplicationBase app, bool isExpertenModus)
            : base(app, isExpertenModus)
        {
        }
        #endregion


        #region Properties

        [Category("General"),
         Browsable(true),
         ReadOnly(false)
        ]
        public String A_Name
        {
            get
            {
                // Without an application the grid shows an empty name rather than throwing.
                if (GooseAppBase == null) { return String.Empty; }

                return GooseAppBase.Name;
            }
            set
            {
                // Every setter needs both the application and its subnetwork; if either is missing
                // the edit is dropped without any message.
                if (GooseAppBase == null || GooseAppBase.Subnetwork == null) { return; }

                // Only a Valid result leads to a change; the two error results show a message and
                // leave the name as it was, and any other result falls to default and does
                // nothing.
                ApplicationNameCheckResult result = PropertyValidator.CheckApplicationName(GooseAppBase, value);

                switch (result)
                {
                    case ApplicationNameCheckResult.InvalidCharacters:
                        MessageBox.Show("Rangierung.AppNameInvalidChars", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        break;

                    case ApplicationNameCheckResult.NotUnique:
                        MessageBox.Show("Rangierung.NameNotUnique", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    case ApplicationNameCheckResult.Valid:
                        // The new name goes through ExecuteCommand with a property name instead of
                        // being assigned on the application.
                        ExecuteCommand(GooseAppBase, value, CBS_IEC61850Conf.PropertyName.Name);
                        
                        break;

                    default:
                        break;
                }
            }
        }


        [Category("General"),
         ReadOnly(false),
         Browsable(true)
        ]

        public String B_Description
        {
            get
            {
                if (GooseAppBase == null) { return String.Empty; }

                return GooseAppBase.Description;
            }
            set
            {
                if (GooseAppBase == null || GooseAppBase.Subnetwork == null) { return; }
                // Unlike the name, the description goes through no validation before the command
                // runs.
                ExecuteCommand(GooseAppBase, value, CBS_IEC61850Conf.PropertyName.Description);
            }
        }

        [Category("General"),
        Editor(typeof(TextBoxEditor), typeof(UITypeEditor))
        ]

        public String C_Text
        {
            get
            {
                if (GooseAppBase == null) { return String.Empty; }

                return GooseAppBase.Text;

            }
            set
            {
                if (GooseAppBase == null || GooseAppBase.Subnetwork == null) { return; }

                // The text is also passed on unchecked, here edited through TextBoxEditor.
                ExecuteCommand(GooseAppBase, value, CBS_IEC61850Conf.PropertyName.Text);
            }
        }

        [Category("General"),
         Browsable(true),
         ReadOnly(false)
        ]
        public String D_Bezeichner
        {
            get
            {
                // Has no setter; the value is a fixed title from the message table, the same for
                // every application.
                return MessageTable.GetTitle("SiemensGSEApplication");
            }
        }

        [Category("Parameters"),
         Browsable(true),
         ReadOnly(false)
        ]

        public String E_AppId
        {
            get
            {
                int appId;
                // A missing application or AppId is shown as "-1".
                if (GooseAppBase == null || GooseAppBase.GSEAppId == null)
                {
                    appId = -1;
                    return appId.ToString(CultureInfo.InvariantCulture);
                }

                string value = string.Empty;

                GooseSiemensApplication siemensApp = GooseAppBase as GooseSiemensApplication;
                // When the Siemens application reports differing AppIds across its GSEs, the
                // user-defined text is shown instead of a number, as it is for a stored AppId of
                // -1.
                if (siemensApp != null && !siemensApp.IsAppIdEqualInAllGSEs )
                {
                    value = MessageTable.GetText("ApplicationProfile.UserDefined");
                }
                else if (GooseAppBase.GSEAppId.GSEAppIdAsInt == -1)
                {
                    value = MessageTable.GetText("ApplicationProfile.UserDefined");
                }
                else if (GooseAppBase.GSEAppId.GSEAppIdAsInt == 0)
                {
                    // Zero gets its own branch because trimming leading zeros from an all-zero
                    // string would leave an empty string.
                    value = "0";
                }
                else
                {
                    // Leading zeros are dropped for display, so a decimal string such as "0042" is
                    // shown as "42".
                    value = GooseAppBase.GSEAppId.GSEAppIdAsDecimalString.TrimStart('0');
                }

                return value;
            }
            set
            {
                int app_id = -1;
                int max_app_id;
                int min_app_id;
                // The range is read before parsing so that each error message can quote the
                // minimum and maximum.
                SubnetworkTools.GetAppIdRangeFromConfPresets(out min_app_id, out max_app_id);
                try
                {
                    bool bOK = false;
                    // Only the success flag from this call is used; the number itself comes from
                    // the Int32.Parse that follows, using the invariant culture.
                    TextHelper.GetSafeIntFromString(value, out bOK);
                    if (!bOK)
                    {
                        MessageBox.Show("Rangierung.AppIdInvalid", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, min_app_id.ToString(CultureInfo.InvariantCulture), max_app_id.ToString(CultureInfo.InvariantCulture));
                        return;
                    }
                    app_id = Int32.Parse(value, CultureInfo.InvariantCulture);
                }
                catch (ArgumentNullException)
                {
                    MessageBox.Show("Rangierung.AppIdInvalid", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, min_app_id.ToString(CultureInfo.InvariantCulture), max_app_id.ToString(CultureInfo.InvariantCulture));
                    return;
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Rangierung.AppIdInvalid", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, min_app_id.ToString(CultureInfo.InvariantCulture), max_app_id.ToString(CultureInfo.InvariantCulture));
                    return;
                }
                catch
                {
                    // Any other parse failure ends with the same message as the cases above, so
                    // every rejected input gets identical feedback.
                    MessageBox.Show("Rangierung.AppIdInvalid", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, min_app_id.ToString(CultureInfo.InvariantCulture), max_app_id.ToString(CultureInfo.InvariantCulture));
                    return;
                }

                // Both bounds are inclusive: a value equal to the minimum or the maximum is
                // accepted.
                if (app_id > max_app_id || app_id < min_app_id)
                {
                    MessageBox.Show("Rangierung.AppIdInvalid", MessageBoxButtons.OK, MessageBoxIcon.Error, DefaultButton.Button1, min_app_id.ToString(CultureInfo.InvariantCulture), max_app_id.ToString(CultureInfo.InvariantCulture));
                    return;
                }

                GSEAppId gseAppId = new GSEAppId(app_id);
                String strSubnetwork;

                // An AppId already in use is rejected, and the message names the subnetwork
                // reported back in strSubnetwork.
                if (SubnetworkTools.IsGSEAppIdUsed(gseAppId, GooseAppBase.Subnetwork, out strSubnetwork))
                {
                    MessageBox.Show("Rangierung.DoubleAppId", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, DefaultButton.Button1, strSubnetwork);
                    return;
                }

                DialogResult dialogAnswer = DialogResult.Yes;

                String diffAppIdDevice;

                // If the GSEs of this application do not share one AppId, a Yes/No warning is
                // shown with No as the default button, so the change goes ahead only on an
                // explicit Yes.
                if (!SubnetworkTools.IsAppIdEqualInAllGSEs(out diffAppIdDevice, GooseAppBase.Name, GooseAppBase.Subnetwork))
                {
                    dialogAnswer = MessageBox.Show("RangierungFasGooseApplicationSiemens.AppIdTest", MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Warning, DefaultButton.Button2, app_id);
                }

                if (dialogAnswer != DialogResult.Yes) { return; }

                Cursor currentCursor = Cursor.Current;
                // The wait cursor covers the command's preparation and execution.
                Cursor.Current = Cursors.WaitCursor;

                ChangeGSEAppIdAndCalcMulticast changeAppIdCmd = new ChangeGSEAppIdAndCalcMulticast();
                //Set parameters in prepare step
                bool bOk = changeAppIdCmd.Initialize(GooseAppBase, gseAppId, true);
                // The command is executed only if Initialize succeeded; otherwise the AppId stays
                // unchanged.
                if (bOk)
                {
                    //Execute command
                    bOk = CommandManager.Instance.Execute(changeAppIdCmd);
                }

                // The previous cursor is restored whether or not the command ran or succeeded.
                Cursor.Current = currentCursor;
            }
        }

        #endregion

    }
}
