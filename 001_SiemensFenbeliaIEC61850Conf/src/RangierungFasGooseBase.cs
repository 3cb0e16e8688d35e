/*
 * Exposes the GOOSE settings of one GooseApplicationBase as editable properties for a property
 * grid, and turns each accepted edit into a command run through CommandManager.Instance. Text
 * entered for times, VLAN ID and VLAN priority is parsed and checked by ParameterValidator; bad
 * input shows a localized message box and changes nothing. A valid time or VLAN edit builds a
 * GOOSEProfile that carries only the changed value, names it after the preset whose four values
 * match the result (or else the manually adjustable text), and passes it to ChangeGOOSEProfile.
 * VLAN IDs are held in hexadecimal on the application and shown in decimal.
 */
namespace Siemens.Fenbelia.IEC61850Conf
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using Siemens.Fenbelia.IEC61850Logic.Commands;
    using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
    using Siemens.Fenbelia.IEC61850Logic.Helpers;
    using Siemens.Fenbelia.IEC61850Logic.SclCheck;
    using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
    using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
    using Siemens.Fenbelia.IEC61850Msg;
    using Siemens.PTD;
    using Siemens.PTD.CommandHandling;
    using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;

    /// <summary>
    /// Wraps one GOOSE application for display; every getter and setter reads from or writes to
    /// m_app rather than keeping its own copy of the values.
    /// </summary>
    [DefaultProperty("Name")]
    public class RangierungFasGooseBase : GlobalizedObject
    {
        /// <summary>
        /// Application whose values are shown and changed; it stays null only when the
        /// parameterless constructor is used.
        /// </summary>
        private GooseApplicationBase m_app;
        /// <summary>
        /// When false, the time and VLAN getters mark their own property read-only each time they
        /// are read.
        /// </summary>
        internal bool m_IsExpertenModus;

        /// <summary>
        /// Leaves m_app null; E_Profile then returns the user-defined text.
        /// </summary>
        public RangierungFasGooseBase()
        {
        }

        public RangierungFasGooseBase(GooseApplicationBase app, bool isExpertenModus)
        {
            this.m_app = app;
            this.m_IsExpertenModus = isExpertenModus;
            // The expert flag decides which dynamic-property entries are registered: expert mode
            // adds entries for both E_Profile and A_AppIdMacCoupling, normal mode adds one for
            // A_AppIdMacCoupling only.
            if (this.m_IsExpertenModus)
            {
                base.AddDynamicPropertyInList(false, "E_Profile");
                base.AddDynamicPropertyInList(true, "A_AppIdMacCoupling");
            }
            else
            {
                base.AddDynamicPropertyInList(false, "A_AppIdMacCoupling");
            }
        }

        [ReadOnly(false), TypeConverter(typeof(ProfileConverter)), CategoryAttribute("Parameters"), Browsable(true)]
        public string E_Profile
        {
            get
            {
                // A null application or an empty profile text both map to the localized
                // user-defined label; a null ProfileUIText falls through and is returned as null.
                if ((this.m_app == null) || ((((this.m_app.ProfileUIText != null) && (this.m_app.ProfileUIText != null)) && (this.m_app.ProfileUIText.Length == 0))))
                {
                    return MessageTable.GetText("ApplicationProfile.UserDefined", new object[0]);
                }
                return this.m_app.ProfileUIText;
            }
            set
            {
                // The chosen display text is matched against the UI text of each preset profile,
                // and the first match is applied; text that matches no preset leaves the
                // application unchanged and shows no message.
                foreach (GOOSEProfile profile in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
                {
                    if (GOOSEProfileTools.GetUITextByProfileName(profile.Name) == value)
                    {
                        ChangeGOOSEProfile command = new ChangeGOOSEProfile();
                        command.Initialize(this.m_app, profile);
                        CommandManager.Instance.Execute(command);
                        return;
                    }
                }
            }
        }

        [CategoryAttribute("Parameters"), ReadOnly(false), Browsable(true)]
        public string F_MinTime
        {
            get
            {
                if (!this.m_IsExpertenModus)
                {
                    base.SetIsReadOnly(true, "F_MinTime");
                }
                // A missing profile name yields "-1" instead of the stored value; the same rule
                // holds in the other time and VLAN getters.
                if (this.m_app.ProfileName == null)
                {
                    return "-1";
                }
                return this.m_app.MinTime.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                bool flag;
                int valueTime = TextHelper.GetSafeIntFromString(value, out flag);
                // MinTime is checked against the current MaxTime, so the accepted range moves with
                // that value.
                if (flag && ParameterValidator.IsMinTimeValid(valueTime, this.m_app.MaxTime))
                {
                    this.ChangeTimeProperty(valueTime, true);
                    return;
                }
                int minTimeMin = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MinTimeMin;        
                // The message gives the allowed range as the preset lower bound MinTimeMin up to
                // the application's current MaxTime.
                MessageBox.Show("Rangierung.MinTimeInvalid", MessageBoxButtons.OK, MessageBoxIcon.Hand, new object[] { minTimeMin, this.m_app.MaxTime });
            }
        }

        [CategoryAttribute("Parameters"), ReadOnly(false), Browsable(true)]
        public string G_MaxTime
        {
            get
            {
                if (!this.m_IsExpertenModus)
                {
                    base.SetIsReadOnly(true, "G_MaxTime");
                }
                if (this.m_app.ProfileName == null)
                {
                    return "-1";
                }
                return this.m_app.MaxTime.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                bool flag;
                int valueTime = TextHelper.GetSafeIntFromString(value, out flag);
                // Validity is computed before the parse flag is checked, because the error branch
                // below needs it to choose between the two messages.
                bool isValid = ParameterValidator.IsMaxTimeValid(valueTime, this.m_app.MinTime);
                if (flag && isValid)
                {
                    this.ChangeTimeProperty(valueTime, false);
                }
                else
                {
                    int maxTimeMax = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MaxTimeMax;                  
                    int maxTimeMin = ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.MaxTimeMin;               
                    string msgText;
                    int minTime;
                    // The bound message applies when the entry is at or below the preset
                    // MaxTimeMin and the current MinTime is also below it, so MaxTimeMin is the
                    // real lower limit. Example: if MaxTimeMin were 1000 and MinTime 10, entering
                    // 500 reports the range 1000 to MaxTimeMax; with MinTime 2000 the normal
                    // message reports 2000 to MaxTimeMax.
                    if (((!isValid && (valueTime <= maxTimeMin)) && (this.m_app.MinTime < maxTimeMin)))
                    {
                        minTime = maxTimeMin;
                        msgText = "Rangierung.MaxTimeInvalidBound";
                    }
                    else
                    {
                        minTime = this.m_app.MinTime;
                        msgText = "Rangierung.MaxTimeInvalid";
                    }
                    MessageBox.Show(msgText, MessageBoxButtons.OK, MessageBoxIcon.Hand, new object[] { minTime, maxTimeMax });
                }
            }
        }

        [CategoryAttribute("Parameters"), Browsable(true), ReadOnly(false)]
        public string H_VLANId
        {
            get
            {
                if (!this.m_IsExpertenModus)
                {
                    base.SetIsReadOnly(true, "H_VLANId");
                }
                if (this.m_app.ProfileName == null)
                {
                    return "-1";
                }
                string vlanIdAsHex = this.m_app.VLANId;
                // An empty or missing stored ID is shown as 0, and it becomes read-only unless the
                // application is a Siemens application.
                if ((vlanIdAsHex == null) || ((vlanIdAsHex != null) && (vlanIdAsHex.Length == 0)))
                {
                    vlanIdAsHex = "0";
                    if (!this.m_app.IsSiemensApplication)
                    {
                        base.SetIsReadOnly(true, "H_VLANId");
                    }
                }
                // Stored hex is shown in decimal, e.g. "064" becomes "100".
                string str2 = ConvertVlanIdInDec(vlanIdAsHex);
                return str2;
            }
            set
            {
                // Decimal input is turned into hex first, so text with any non-digit character
                // (including a sign) yields an empty string and is rejected below.
                string idAsHex = ConvertVlanIdInHex(value);
                if ((idAsHex == null) || (((idAsHex != null) && (idAsHex.Length == 0)) || !ParameterValidator.IsVLANIdValid(idAsHex)))
                {
                    MessageBox.Show("Rangierung.VLANInvalid", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    this.ChangeVlanProperty(idAsHex, false);
                }
            }
        }

        [Browsable(true), ReadOnly(false), CategoryAttribute("Parameters")]
        public string I_VLANPriority
        {
            get
            {
                if (!this.m_IsExpertenModus)
                {
                    base.SetIsReadOnly(true, "I_VLANPriority");
                }
                if (this.m_app.ProfileName == null)
                {
                    return "-1";
                }
                return this.m_app.VLANPriority;
            }
            set
            {
                bool flag;
                int prio = TextHelper.GetSafeIntFromString(value, out flag);
                // Both the raw text and the parsed number go to the validator; on success the
                // original text, not the parsed number, is stored.
                if (((!flag || !ParameterValidator.IsVLANPriorityValid(value, prio))))
                {
                    MessageBox.Show("Rangierung.VLANPriorityInvalid", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    this.ChangeVlanProperty(value, true);
                }
            }
        }

        [ReadOnly(false), TypeConverter(typeof(BooleanPropertyConverter)), Browsable(true), CategoryAttribute("C_SIEMENS-Parameter")]
        public bool A_AppIdMacCoupling
        {
            get
            {
                return this.m_app.AppIdMACAddrCoupling;
            }
            set
            {
                ChangeAppIdMACCoupling command = new ChangeAppIdMACCoupling();
                // A failed initialization or execution is only written to the trace; the user sees
                // no message.
                if (!command.Initialize(this.m_app.Subnetwork, this.m_app, value))
                {
                    Trace.WriteLine("Command initialization for changing the coupling between AppId and multicast addresses failed!");
                }
                else if (!CommandManager.Instance.Execute(command))
                {
                    Trace.WriteLine("Command execution for changing the coupling between AppId and multicast addresses failed!");
                }
            }
        }

        /// <summary>
        /// Returns false without creating a command when the application or its subnetwork is
        /// missing; otherwise the sanitized value is applied at the given position, and the result
        /// is true only when initialization and execution both succeed.
        /// </summary>
        public bool ExecuteCommand(GooseApplicationBase application, string newvalue, int position)
        {
            if ((application == null) || (application.Subnetwork == null))
            {
                return false;
            }
            newvalue = PropertyValidator.CheckString(newvalue);
            ChangeGooseApplicationProperty command = new ChangeGooseApplicationProperty();
            bool isOK = command.Initialize(application.Subnetwork, application.Name, newvalue, position);
            if (isOK)
            {
                isOK = CommandManager.Instance.Execute(command);
            }
            return isOK;
        }

        /// <summary>
        /// Applies a profile built by the change methods; the results of Initialize and Execute are
        /// ignored here.
        /// </summary>
        private void ExecuteCommand(GOOSEProfile profile)
        {
            ChangeGOOSEProfile command = new ChangeGOOSEProfile();
            command.Initialize(this.m_app, profile);
            CommandManager.Instance.Execute(command);
        }

        [ReadOnly(true), Browsable(false)]
        public GooseApplicationBase GooseAppBase
        {
            get
            {
                return this.m_app;
            }
        }

        /// <summary>
        /// Starts every edited profile with the manually adjustable name; the callers then set the
        /// changed value, its property type and the final name.
        /// </summary>
        private static GOOSEProfile SetUserDefinedProfile()
        {
            return new GOOSEProfile { Name  = MessageTable.GetText("ApplicationProfile.PriorityManuallyAjustableAsString", new object[0]) };
        }

        /// <summary>
        /// Looks up a preset whose min time, max time, VLAN ID and priority all equal the given
        /// values, so an edit that happens to reproduce a preset is named after that preset.
        /// </summary>
        private static string CheckUserDefinedProfile(string minTimeStr, string maxTimeStr, string vlanId, string vlanPrio)
        {
            int maxTimeAsDec = TextHelper.GetSafeIntFromString(maxTimeStr);
            int minTimeAsDec = TextHelper.GetSafeIntFromString(minTimeStr);
            GOOSEProfile p = GOOSEProfileTools.GetProfileByProperties(minTimeAsDec, maxTimeAsDec, vlanId, vlanPrio);
            string name = (p != null) ? p.Name : MessageTable.GetText("ApplicationProfile.PriorityManuallyAjustableAsString", new object[0]);
            return name;
        }

        private void ChangeTimeProperty(int valueTime, bool isMinTime)
        {
            GOOSEProfile profile = SetUserDefinedProfile();
            // Only the edited time and a PropertyType telling which field changed are set on the
            // profile; the name is worked out from the new value combined with the current values
            // of the other three.
            if (isMinTime)
            {
                profile.MinTime = valueTime;
                profile.PropertyType = ProfilePropertyType.MinTime;
                // The other values are taken from this object's getters, in display form (decimal
                // times); the VLAN ID goes back to the hex form the presets hold.
                profile.Name = CheckUserDefinedProfile(valueTime.ToString(CultureInfo.InvariantCulture), this.G_MaxTime, ConvertVlanIdInHex(this.H_VLANId), this.I_VLANPriority);
            }
            else
            {
                profile.MaxTime = valueTime;
                profile.PropertyType = ProfilePropertyType.MaxTime;
                // Reading the getters here can also mark properties read-only in normal mode, and
                // a missing profile name passes "-1", which ConvertVlanIdInHex turns into an empty
                // string.
                profile.Name = CheckUserDefinedProfile(this.F_MinTime, valueTime.ToString(CultureInfo.InvariantCulture), ConvertVlanIdInHex(this.H_VLANId), this.I_VLANPriority);
            }
            this.ExecuteCommand(profile);
        }

        private void ChangeVlanProperty(string valueVlan, bool isPrio)
        {
            GOOSEProfile profile = SetUserDefinedProfile();
            // Priority edits keep the current times and VLAN ID for the preset lookup and replace
            // only the priority.
            if (isPrio)
            {
                profile.VLANPriority = valueVlan;
                profile.PropertyType = ProfilePropertyType.VLANPriority;
                profile.Name = CheckUserDefinedProfile(this.F_MinTime, this.G_MaxTime, ConvertVlanIdInHex(this.H_VLANId), valueVlan);
            }
            else
            {
                profile.VLANId = valueVlan;
                profile.PropertyType = ProfilePropertyType.VLANId;
                // The lookup receives the VLAN ID in hex, the form the presets hold, as in the
                // other calls.
                profile.Name = CheckUserDefinedProfile(this.F_MinTime, this.G_MaxTime, valueVlan, this.I_VLANPriority);
            }
            this.ExecuteCommand(profile);
        }

        /// <summary>
        /// Every character must be a digit before parsing; a failure returns an empty string, which
        /// callers treat as invalid.
        /// </summary>
        private static string ConvertVlanIdInHex(string valueIdAsDec)
        {
                for (int i = 0; i < valueIdAsDec.Length; i++)
                {
                    bool isDigit = char.IsDigit(valueIdAsDec, i);
                    if (!isDigit)
                    {
                        Console.WriteLine("ConvertVlanIdInHex() *** Buchstabe mit dem Index = {0} ist falsch\n", i);
                        return string.Empty;
                    }
                }
            bool flag;
            TextHelper.GetSafeIntFromString(valueIdAsDec, out flag);
            if (flag)
            {
                int result = Convert.ToInt32(valueIdAsDec, 10);
                // Formats as uppercase hex padded to at least three digits: 100 becomes "064",
                // 4095 becomes "FFF", and 5000 becomes "1388".
                string vlanIdAsHex = $"{result:X3}";
                return vlanIdAsHex;
            }
            return string.Empty;
        }

        private static string ConvertVlanIdInDec(string vlanIdAsHex)
        {
            // Parses base 16, so "0" gives "0" and "FFF" gives "4095"; text that is not
            // hexadecimal makes Convert.ToInt32 throw a FormatException.
            int result = Convert.ToInt32(vlanIdAsHex, 0x10);
            string vlanIdAsDec = $"{result}";
            return vlanIdAsDec;
        }
    }
}
