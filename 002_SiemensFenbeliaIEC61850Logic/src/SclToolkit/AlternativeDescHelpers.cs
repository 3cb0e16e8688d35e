using System;
using System.Globalization;
using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
    /// <summary>
    /// This class contains helper functions to handle actual AlternativeDescriptions in SCD files.
    /// </summary>
    public class AlternativeDescHelpers
    {
        /// <summary>
        /// Only static members are exposed, so no instance is ever needed.
        /// </summary>
        private AlternativeDescHelpers() {}

        /// <summary>
        /// <para>Strip characters from H-item who, why, what which are not supported by WindowsCodePage WesternEurope.</para>
        /// </summary>
        /// <param name="scdRoot">root of the SCD</param>
        public static void StripHItemWhosWhatsWhys(SclSCL scdRoot)
        {
            // A missing header or history is a no-op rather than an error.
            if (scdRoot == null || scdRoot.Header == null || scdRoot.Header.History == null) return;

            foreach (SclHitem item in scdRoot.Header.History.Hitems)
            {
                string strippedWho = TextHelper.StripNonWindows1252ComaptibleChars(item.who);
                // A field is assigned only when stripping changed it, so untouched entries keep
                // their value object.
                if (item.who != strippedWho) item.who = strippedWho;
                string strippedWhy = TextHelper.StripNonWindows1252ComaptibleChars(item.why);
                if (item.why != strippedWhy) item.why = strippedWhy;
                string strippedWhat = TextHelper.StripNonWindows1252ComaptibleChars(item.what);
                if (item.what != strippedWhat) item.what = strippedWhat;
            }
        }

        /// <summary>
        /// <para>Returns, whether any swapping between Desc and Privates->AlternativeDesc is nessessary to
        /// fulfil Siemens SIP specific exports. The SCD file will be checked by itself, but will not be changed.</para>
        /// </summary>
        /// <param name="scdRoot">root of the SCD</param>
        /// <returns>SCD (from root) needs to be swapped?</returns>
        public static bool IsSipTextExportSwapRequired(SclSCL scdRoot)
        {
            return IsSwapRequired(scdRoot, true);
        }

        /// <summary>
        /// <para>Change all Desc and all Privates->AlternativeDesc fields to fulfil Siemens SIP specific export.</para>
        /// </summary>
        /// <param name="scdRoot">root of the SCD</param>
        public static void SwapSipTextExport(SclSCL scdRoot)
        {
            SwapAllDescsAndPrivateTexts(scdRoot, true);
        }

        /// <summary>
        /// <para>Check whether it is necessary to swap Desc and Private(AlternativeDesc)</para>
        /// </summary>
        /// <param name="scdRoot">root of the SCD</param>
        /// <param name="directionAlternative">true = check for positive swap</param>
        private static bool IsSwapRequired(SclSCL scdRoot, bool directionAlternative)
        {
            // Every IED is checked only until the first one that needs swapping.
            foreach (SclIED ied in scdRoot.IEDs) if (IsSwapRequired(ied, directionAlternative)) return true;
            return false;
        }

        private static void SwapAllDescsAndPrivateTexts(SclContainer root, bool directionAlternative)
        {
            // Children are visited only when the parent returns true; an IED that needs no swap
            // returns false, so its whole subtree is left untouched.
            if (SwapDescAndPrivateText(root, directionAlternative))
            {
                foreach (Scl child in root.Children)
                {
                    SclContainer containerChild = child as SclContainer;
                    if (containerChild != null) SwapAllDescsAndPrivateTexts(containerChild, directionAlternative);
                }
            }
        }
        private static bool SwapDescAndPrivateText(SclContainer element, bool directionAlternative)
        {
            // Only IEDs decide whether a subtree is swapped; the flag is set before texts change,
            // so the IED is marked even when it has no Desc of its own.
            if (element.ClassId == SclClassIdNet.IED)
            {
                SclIED ied = (SclIED) element;
                if (!IsSwapRequired(ied, directionAlternative)) return false;
                SetSwapFlag(ied, directionAlternative);
            }

            Scl desc = element.get_ChildByNameId(SclNameIdNet.DESC);
            // A missing Desc is not a stop condition, so true still lets the recursion reach the
            // children.
            if (desc==null) return true; // no text swap necessary

            SclPrivate[] privates = null;
            switch (element.ClassId)
            {
                case SclClassIdNet.BASE_LD :
                    SclLDevice lDevice = (SclLDevice)element;
                    privates = lDevice.Privates;
                    break;
                case SclClassIdNet.BASE_LN :
                case SclClassIdNet.LN :
                case SclClassIdNet.LNSET :
                    SclLNBase lnBase = (SclLNBase)element;
                    privates = lnBase.Privates;
                    break;
                case SclClassIdNet.DO :
                    SclDO dO = (SclDO)element;
                    privates = dO.Privates;
                    break;
                case SclClassIdNet.DOI :
                    SclDOI dActualOrSubstitutedDO = (SclDOI)element;
                    privates = dActualOrSubstitutedDO.Privates;
                    break;
                case SclClassIdNet.IED :
                    SclIED ied = (SclIED) element;
                    privates = ied.Privates;
                    break;
                default:
                    // True here keeps descending into element types whose privates are not read.
                    return true; // other elements are no operable SclElements
            }
            if (privates == null)
            {
                // A missing private is only logged, and the walk goes on for the children.
                System.Console.WriteLine("Alternative Text not available at Element: " + element.IdNamePath);
                return true;
            }
            SclPrivate alternativeDesc = PrivateTools.GetPrivateByType(privates, "Siemens-AlternativeDesc");
            if (alternativeDesc == null)
            {
                System.Console.WriteLine("Alternative Text not available at Element: " + element.IdNamePath);
                return true;
            }
            // Both branches swap Desc and the private text; only the forward direction may drop
            // the private instead of storing the old text.
            if (directionAlternative)
            {
                string tempText = desc.Value;
                desc.Value = alternativeDesc.Content;
                // With no export preset, the original text is kept in the private by default;
                // otherwise the alternative private is removed and the original text is lost.
                if (ConfPresetManager.Instance.Preset.ExportPreset == null || ConfPresetManager.Instance.Preset.ExportPreset.AddOriginalDescriptions)
                    alternativeDesc.Content = tempText;
                else
                    alternativeDesc.Parent.DeleteChild(alternativeDesc);
            } else
            {
                string tempText = desc.Value;
                desc.Value = alternativeDesc.Content;
                alternativeDesc.Content = tempText;
            }
            return true;
        }

        /// <summary>
        /// <para>Returns, whether an IED needs AlternativeDesc swapping.</para>
        /// <para>The IED will be checked by itself, but will not be changed.</para>
        /// </summary>
        /// <param name="ied">The SclIED to check</param>
        /// <param name="directionAlternative">true = check for positive swap</param>
        /// <returns>Whether an IED needs AlternativeDesc swapping</returns>
        private static bool IsSwapRequired(SclIED ied, bool directionAlternative)
        {
            if (!IEDTools.IsSip4Device(ied)) return false;
            // In the forward direction the decision rests only on the language; the export flag is
            // read only for the reverse check.
            if (directionAlternative && !IsMultiByteLanguage(ied)) return false;
            if (directionAlternative) return true;

            // The reverse swap is wanted only on IEDs that an earlier forward swap marked.
            bool exportFlagSet =
                (null != PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IEDAlternativeDescExport"));
            return exportFlagSet;
        }

        /// <summary>
        /// <para>Mark IED as swapped by private (IED types only).</para>
        /// <para>Append the ICDLanguage to the Privates of the IED</para>
        /// </summary>
        /// <param name="ied">the IED</param>
        /// <param name="directionAlternative">true = positive swap</param>
        private static void SetSwapFlag(SclIED ied, bool directionAlternative)
        {
            if (directionAlternative)
            {
                SclPrivate swapMark = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IEDAlternativeDescExport");
                if (swapMark == null)
                {
                    // An existing mark is reused, so repeated swaps leave a single mark per IED.
                    swapMark = ied.CreatePrivate(-1);
                    swapMark.type = "Siemens-IEDAlternativeDescExport";
                }
                SclPrivate iEDlanguage = GetIEDLanguagePrivate(ied);
                if (iEDlanguage != null)
                {
                    // The original language moves into the swap mark before the IED is declared
                    // en-US, so the reverse step has the value to restore. For example, zh-CN ends
                    // up in the mark and en-US in the language private.
                    swapMark.Content = iEDlanguage.Content;
                    iEDlanguage.Content = "en-US";
                }
            }
            else
            {
                SclPrivate swapMark = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IEDAlternativeDescExport");
                if (swapMark != null) swapMark.Parent.DeleteChild(swapMark);
            }
        }

        /// <summary>
        /// <para>Searches the Siemens-ICD-Language Private First in Privates of the IED then at Privates of SCL (if only one IED is available).</para>
        /// </summary>
        /// <param name="ied">the IED</param>
        /// <returns>a Siemens-ICD-Langauge tag or null</returns>
        private static SclPrivate GetIEDLanguagePrivate(SclIED ied)
        {
            SclPrivate result = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-ICD-Language");
            if (result == null)
            {
                // The fallback to the SCL-level private applies only when the file holds exactly
                // one IED; otherwise that private could belong to any device.
                SclSCL scd = (SclSCL)ied.Parent;
                if (scd.IEDCount == 1) result = PrivateTools.GetPrivateByType(scd.Privates, "Siemens-ICD-Language");
            }
            return result;
        }

        /// <summary>
        /// <para>Checks whether the SclIED has descriptions with multibyte chars by Language == zh-CN or ru-RU</para>
        /// </summary>
        /// <param name="ied">the SclIED</param>
        private static bool IsMultiByteLanguage(SclIED ied)
        {
            SclPrivate language = GetIEDLanguagePrivate(ied);
            if (language == null) return false;
            string lang = language.Content;
            // The comparison ignores case, so "ZH-cn" counts as well; any other language, or a
            // missing language private, means no forward swap.
            return (lang.ToUpper(CultureInfo.InvariantCulture) == "zh-CN".ToUpper(CultureInfo.InvariantCulture) ||
                    lang.ToUpper(CultureInfo.InvariantCulture) == "ru-RU".ToUpper(CultureInfo.InvariantCulture));
        }
    }
}
