/*
 * Looks up GOOSE profiles from the preset collection held by ConfPresetManager and maps them to
 * localized UI texts. Every method walks the same GOOSEProfiles list in order and returns on the
 * first hit, so when two profiles share a name, or share all four values, the earlier one wins.
 * GetCurrentGOOSEProfile reads MinTime, MaxTime and the VLAN-ID and VLAN-PRIORITY address entries
 * of a GSE and matches them against the presets. GetUITextByProfileName turns the found profile's
 * name into display text.
 */
using Siemens.Fenbelia.IEC61850Msg;
using System.Collections.Specialized;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    public class GOOSEProfileTools
    {
        /// <summary>
        /// The private constructor means the class is never instantiated; it only offers static
        /// methods.
        /// </summary>
        private GOOSEProfileTools()
        {
        }

        /// <summary>
        /// Liefert den Text der UI der Liste der GOOSE-Profile aus Voreinstellungsdatei 
        /// </summary>
        /// <returns></returns>
        public static StringCollection GetAllProfileUITexts(string curProfile)
        {
            string key = MessageTable.GetText(@"ApplicationProfile.PriorityManuallyAjustableKey");
            StringCollection uiRetVal = new StringCollection();
            string text;
            foreach (GOOSEProfile p in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
            {
                text = GetUITextByProfileName(p.Name);
                // A profile whose resource key is not the manually adjustable one is always
                // listed. That one profile appears only when curProfile equals its resource key
                // and its looked-up text equals the localized key text; for example, curProfile
                // "PriorityManuallyAjustableKey" keeps it in the list, and any other curProfile
                // drops it.
                if ((p.RessourceKey == curProfile && text == key) || (p.RessourceKey != @"PriorityManuallyAjustableKey"))
                    uiRetVal.Add(text);
            }

            return uiRetVal;
        }

        public static string GetUITextByProfileName(string profileName)
        {
            string key = string.Empty;

            foreach (GOOSEProfile p in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
            {
                if (p.Name == profileName)
                {
                    // An empty or null resource key falls back to the raw profile name; otherwise
                    // the text comes from MessageTable under "ApplicationProfile." plus the key. A
                    // name that matches no profile yields an empty string.
                    key = p.RessourceKey;
                    // GOOSE ID not found, return property
                    if (key == null || key.Length == 0)
                        return p.Name;

                    return MessageTable.GetText(@"ApplicationProfile." + key);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Hohlt sich das aktuelle GOOSE-Profil aus der GOOSE-LogischerKnoten Verbindung
        /// </summary>
        /// <param name="gse"></param>
        /// <returns></returns>
        public static GOOSEProfile GetCurrentGOOSEProfile(SclGSE gse)
        {
            if ((gse == null) || (gse.MinTime == null) || (gse.MaxTime == null) || (gse.Address == null))
                return null;

            int maxTime = TextHelper.GetSafeIntFromString(gse.MaxTime.Content);
            int minTime = TextHelper.GetSafeIntFromString(gse.MinTime.Content);
            string vlanId = string.Empty;
            string vlanPrio = string.Empty;


            // Type names must match exactly, including case, and a later entry of the same type
            // overwrites an earlier one. A missing entry stays empty, so the GSE then matches only
            // presets whose VLAN value is empty.
            foreach (SclP p in gse.Address.Ps)
            {
                if (p.type == "VLAN-ID") vlanId = p.Content;
                if (p.type == "VLAN-PRIORITY") vlanPrio = p.Content;
            }

            foreach (GOOSEProfile p in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
            {
                if (p.MaxTime == maxTime && p.MinTime == minTime && p.VLANId == vlanId && p.VLANPriority == vlanPrio)
                    return p;
            }


            return null;
        }

        public static GOOSEProfile GetProfileByName(string name)
        {
            foreach (GOOSEProfile p in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
            {
                if (p.Name == name) return p;
            }

            return null;
        }
        public static GOOSEProfile GetProfileByProperties(int minTime, int maxTime, string vlanId, string vlanPrio)
        {
            foreach (GOOSEProfile p in ConfPresetManager.Instance.Preset.CommunicationPresets.GOOSEPreset.GOOSEProfiles)
            {
                if (p.MinTime == minTime && p.MaxTime == maxTime && p.VLANId == vlanId && p.VLANPriority == vlanPrio)
                    return p;
            }
            return null;
        }
    }
}
