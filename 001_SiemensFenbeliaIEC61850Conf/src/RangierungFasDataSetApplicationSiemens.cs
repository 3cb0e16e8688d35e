/*
 * Presents one data set of a GOOSE or report application as a row object for a property grid. The
 * constructor wraps the data set in a properties object. Depending on the parent's type, it then
 * registers every property of the group that does not fit that parent with a false flag. Getters
 * read straight from the wrapper and fall back to the text "-1" when it is missing. Editable S_
 * setters validate the input and show a localized error message for each rejection. On success
 * they build a change command, which runs through the shared command manager singleton with
 * failures written only to the class trace.
 */
using System;
using System.Globalization;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using Syncfusion.Windows.Forms.Grid;

using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Siprotec.SclNET;

using Siemens.Fenbelia.IEC61850Logic.ConfPresets;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Hält und verwaltet die Werte der gruppierten (Zahnräder "S") und sonstigen (Zahnräder "R" & "Report") Zeilen (=Parameter) der 
    /// DataSets im Grid "Rangierung der Indications (FAS)".
    /// </summary>
    [DefaultProperty("S_DataSetName")]
    public class RangierungFasDataSetApplicationSiemens : GlobalizedObject
    {
        #region Definitionen
        /// <summary>
        /// Bezeichner für Traces, die konkret an die jeweilige Klassendefinition gebunden sind...
        /// </summary>
        static Siemens.PTD.TraceSwitch s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Logic_RangierungFasDataSetApplicationSiemens",
            "Alle Traces die Klasse RangierungFasDataSetApplicationSiemens betreffend.");
        #region private Variablen
        /// <summary>
        /// Data set application passed to the constructor; it supplies the subnetwork for the
        /// AppID/MAC coupling command and is handed to the command that changes names.
        /// </summary>
        private Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SiemensDataSetApplication m_app;
        /// <summary>
        /// Wrapper around app.DataSetObj that every getter and setter reads. It stays null only
        /// after the parameterless constructor, which is why each accessor checks it before
        /// anything else.
        /// </summary>
        private Siemens.Fenbelia.IEC61850Logic.SyskonObjects.SiemensDataSetProperties m_DataSetProperties;
        /// <summary>
        /// Parent when it is a report application, otherwise null; only ParentAppName reads it.
        /// </summary>
        private Siemens.Fenbelia.IEC61850Logic.SyskonObjects.ReportApplicationBase m_ReportApp;
        /// <summary>
        /// Parent when it is a GOOSE application, otherwise null; it supplies the subnetwork, the
        /// parent name and the AppID/MAC coupling flag checked by the MAC setter.
        /// </summary>
        private Siemens.Fenbelia.IEC61850Logic.SyskonObjects.GooseApplicationBase m_GooseApp;
        #endregion
        /// <summary>
        /// True when the parent is a GOOSE application; it decides which prefix the constructor
        /// registers. A parent of any other type, null included, is handled like a report parent.
        /// </summary>
        private bool m_IsParentGooseApp;
        #endregion
        #region Konstruktoren
        /// <summary>
        /// Standard-Konstruktor der RangierungFasDataSetApplicationSiemens-Klasse...
        /// </summary>
        public RangierungFasDataSetApplicationSiemens()
        {
        }

        /// <summary>
        /// Shows the data set of <paramref name="app"/> under its parent application: a GOOSE parent
        /// shows the grouped rows (S_), a report parent the report rows (R_).
        /// </summary>
        public RangierungFasDataSetApplicationSiemens(SiemensDataSetApplication app, object parent)
        {
            // app must not be null, because the next line reads its DataSetObj.
            m_app = app;
            m_DataSetProperties = new SiemensDataSetProperties(app.DataSetObj);
            // Both casts are tried on the same object. A parent that is neither type leaves both
            // fields null, so SubNetwork returns null and ParentAppName returns an empty string.
            m_GooseApp = parent as GooseApplicationBase;
            m_ReportApp = parent as ReportApplicationBase;
            m_IsParentGooseApp = (m_GooseApp != null);
            // Walks all public properties by reflection, so a property added later with the R_ or
            // S_ prefix joins its group without any change here.
            foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
            {
                // Passes false for each property of the group that does not fit the parent: R_ for
                // a GOOSE parent, S_ otherwise. S_DataSetName is never passed, so it is treated
                // like the rows of the parent's own group. Properties without either prefix are
                // left alone. Example: with a report parent, S_GSECtrlName is passed but
                // S_DataSetName and R_ReportCtrlBufRepName are not.
                if (property.Name != "S_DataSetName" && property.Name.StartsWith(m_IsParentGooseApp ? "R_" : "S_", StringComparison.Ordinal))
                    AddDynamicPropertyInList(false, property.Name);
            }
        }
        #endregion
        #region public properties
        #region S_... (Gruppierte Parameter)
        /// <summary>
        /// Lese- oder schreibt den Namen des Data-Sets in der SCD-Datei...
        /// </summary>
        [CategoryAttribute("General")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(false)]
        public string S_DataSetName
        {
            // Without a wrapper the text "-1" is returned, as for every other getter; the
            // invariant culture keeps that text the same under every locale.
            get
            {
                if (m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.NameDataSet;
            }
            set
            {
                // Without a wrapper there is no data set to rename, so the input is dropped
                // without a message.
                if (m_DataSetProperties == null) return;
                // The check gets the new name and the current data set element. Every result other
                // than Valid only shows a message and leaves the file unchanged, and a result
                // outside the listed cases does nothing at all.
                AcsiCheckResult result = PropertyValidator.CheckDataSetName(value, m_DataSetProperties.DataSet);
                switch (result)
                {
                    case AcsiCheckResult.Empty:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.DataSetEmpty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.InvalidCharacters:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.DataSetInvalidCharacters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.NotUnique:
                        // Only the uniqueness message gets the rejected name as a format argument,
                        // with the first button as its default.
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.DataSetNameNotUnique", MessageBoxButtons.OK, MessageBoxIcon.Error, Siemens.Fenbelia.IEC61850Msg.DefaultButton.Button1, value);
                        break;
                    case AcsiCheckResult.TooLong:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.DataSetNameTooLong", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.DoesNotStartWithLetter:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.DataSetDoesNotStartWithLetter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.Valid:
                        // A valid name goes through the public ExecuteCommand with the name as
                        // both value and text, position 1 and forced expansion. That command also
                        // receives the application, the data set, the parent's name and the
                        // subnetwork.
                        ExecuteCommand(m_DataSetProperties.DataSet, value, SclNameIdNet.name, value, 1, true);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Lese- oder schreibt den Namen der GSE-Control-Klausel in der SCD-Datei...
        /// </summary>
        [CategoryAttribute("General")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(false)]
        public string S_GSECtrlName
        {
            get
            {
                // Same "-1" fallback as the data set name; the GSE control name itself comes from
                // the wrapper.
                if (m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.NameGSECtrl;
            }
            set
            {
                // Renaming needs the wrapper, the GSE control element and the GSE element. If any
                // of the three is missing, the input is ignored without a message.
                if (m_DataSetProperties == null || m_DataSetProperties.GseCtrl == null || m_DataSetProperties.Gse == null) return;
                // Same mapping of result to message as for the data set name, but with the
                // GSE-control message keys.
                AcsiCheckResult result = PropertyValidator.CheckGSEControlName(value, m_DataSetProperties.GseCtrl);
                switch (result)
                {
                    case AcsiCheckResult.Empty:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.GSEControlNameEmpty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.InvalidCharacters:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.GSEControlNameInvalidCharacters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.NotUnique:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.GSEControlNameNotUnique", MessageBoxButtons.OK, MessageBoxIcon.Error, Siemens.Fenbelia.IEC61850Msg.DefaultButton.Button1, value);
                        break;
                    case AcsiCheckResult.TooLong:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.GSEControlNameTooLong", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.DoesNotStartWithLetter:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasDataSetApplicationSiemens.GSEControlNameDoesNotStartWithLetter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.Valid:
                        // Same command path as the data set name, applied to the GSE control
                        // element and with position 2 instead of 1.
                        ExecuteCommand(m_DataSetProperties.GseCtrl, value, SclNameIdNet.name, value, 2, true);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Lese- oder schreibt den Namen des GO-IDs in der SCD-Datei...
        /// </summary>
        [CategoryAttribute("Parameters")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(false)]
        public string S_GOIDGseCtrl
        {
            get
            {
                if (m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.GoIdGseCtrl;
            }
            set
            {
                // Only the wrapper is checked here. A missing GSE control element is caught later
                // by ExecuteUpdatingCommandPropertyInsideIED, which traces and returns.
                if (m_DataSetProperties == null) return;
                // Unlike the name checks, the ID check receives only the value, with no element
                // passed in.
                AcsiCheckResult result = PropertyValidator.CheckGoId(value);
                switch (result)
                {
                    case AcsiCheckResult.Empty:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidGoId.Empty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.InvalidCharacters:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidGoId.InvalidCharacters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.NotUnique:
                        {
                            // Collects the names of the data set applications that already use
                            // this ID and appends each, followed by the separator literal, to one
                            // string that becomes the single argument of the message.
                            StringCollection coll = PropertyValidator.GetSiemensDataSetApplicationNamesFromGoId(value);
                            string name = string.Empty;
                            foreach (string item in coll)
                            {
                                name += item + "\\n";
                            }
                            Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidGoId.NotUnique", MessageBoxButtons.OK, MessageBoxIcon.Error, name);
                        }
                        break;
                    case AcsiCheckResult.TooLong:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidGoId.LongerThan65", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.DoesNotStartWithLetter:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidGoId.DoesNotStartWithLetter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case AcsiCheckResult.Valid:
                        // A valid ID is written to the appID attribute of the GSE control element
                        // through the inside-IED change command, not through the command used for
                        // names.
                        ExecuteUpdatingCommandPropertyInsideIED(m_DataSetProperties.GseCtrl, value, SclNameIdNet.appID);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Lese- oder schreibt den Namen der MAC-Addresse in der SCD-Datei...
        /// </summary>
        [CategoryAttribute("Parameters")]
        [BrowsableAttribute(true)]
        [ReadOnlyAttribute(false)]
        public string S_MAC_Address
        {
            get
            {
                // Same "-1" fallback; the address text comes from the wrapper as it is.
                if (m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.MAC_Address;
            }
            set
            {
                // The address can only change on the GSE element of the data set, so without one
                // the input is dropped without a message.
                if (m_DataSetProperties == null || m_DataSetProperties.Gse == null) return;
                // InvalidFormat, InvalidStartOctets and NotUnique each show a message and stop;
                // only Valid changes anything.
                MacAddressCheckResult result = PropertyValidator.CheckMacAddress(value);
                switch (result)
                {
                    case MacAddressCheckResult.InvalidFormat:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidMACAddress.InvalidFormat", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case MacAddressCheckResult.InvalidStartOctets:
                        Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidMACAddress.InvalidStartOctets", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case MacAddressCheckResult.NotUnique:
                        {
                            // Same collection of names as for a duplicate GO ID, but looked up by
                            // MAC address.
                            StringCollection coll = PropertyValidator.GetSiemensDataSetApplicationNamesFromMac(value);
                            string name = string.Empty;
                            foreach (string item in coll)
                            {
                                name += item + "\\n";
                            }
                            Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidMACAddress.NotUnique", MessageBoxButtons.OK, MessageBoxIcon.Error, name);
                        }
                        break;
                    case MacAddressCheckResult.Valid:
                        // Only a GOOSE parent with AppID/MAC coupling switched on asks first.
                        // Report parents and uncoupled GOOSE parents go straight to the address
                        // change below.
                        if (m_GooseApp != null && m_GooseApp.AppIdMACAddrCoupling)
                        {
                            // Yes/No question whose default is the second button, No.
                            DialogResult dlgres = Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.MACChangeOnCouplingON", MessageBoxButtons.YesNo, MessageBoxIcon.Question, Siemens.Fenbelia.IEC61850Msg.DefaultButton.Button2);
                            // Yes runs the coupling command before the address is written. No
                            // skips it, but the address change below still runs.
                            if (dlgres == DialogResult.Yes)
                            {
                                ChangeAppIdMACCoupling cmd = new ChangeAppIdMACCoupling();
                                // Initialized with the application's subnetwork, the GOOSE parent
                                // and false. Failures in this block are only traced and do not
                                // stop the address change that follows.
                                if (cmd.Initialize(m_app.Subnetwork, m_GooseApp, false) == false)
                                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Initializing command for switching off AppId Mac coupling failed...");
                                if (CommandManager.Instance.Execute(cmd) == false)
                                    Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Executing command for switching off AppId Mac coupling failed...");
                            }
                        }
                        //Das ganze sollte auch in ChangeMACCoupleAppId kommen, aber dann müsste die Join Liste aufgelöst werden was eher unpracktisch ist.
                        ChangeNetworkPs cmd2 = new ChangeNetworkPs();
                        // Changes the value stored under the key "MAC-Address" in the GSE
                        // element's address; Gse was checked for null at the top of the setter.
                        if (cmd2.Initialize(m_DataSetProperties.Gse.Address, value, "MAC-Address") == false)
                        {
                            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Initializing command for changing MAC Address: failed...");
                            // A failed initialization ends the setter after the trace, and the
                            // user sees no message.
                            return;
                        }
                        // Runs through the same command manager as every other change in this
                        // class; a failure is traced only.
                        if (CommandManager.Instance.Execute(cmd2) == false)
                        {
                            Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Executing command for changing MAC Address: failed...");
                            return;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Lese- oder schreibt die GOOSE-Config-Rev  in der SCD-Datei...
        /// </summary>
        [CategoryAttribute("Parameters")]
        [ReadOnlyAttribute(false)]
        [BrowsableAttribute(true)]
        public string S_GOOSE_ConfRev
        {
            get
            {
                // Same "-1" fallback, but here -1 is formatted with the current culture instead of
                // the invariant one.
                if (this.m_DataSetProperties == null) return Convert.ToString(-1);
                else return this.m_DataSetProperties.GOOSE_ConfRev;
            }

            set
            {
                if (this.m_DataSetProperties == null)
                    return;

                // min and max start at 0 and are filled in by the validator's out parameters.
                int min = 0;
                int max = 0;
                int val = -1;
                // Called with -1 only to get the allowed range, so that the parse-error message
                // below can show min and max; its return value is ignored.
                ParameterValidator.IsConfRevValid(val, out min, out max);

                try
                {
                    // int.Parse uses the current culture and throws on null, empty, non-numeric or
                    // overflowing text. All of these are caught together and reported with the
                    // range message, for example for "12a".
                    val = int.Parse(value);
                }
                catch (Exception)
                {
                    Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidConfRev", MessageBoxButtons.OK, MessageBoxIcon.Error, min, max);
                    return;
                }
                // A number that parses but lies outside the range gets the same message; this call
                // also fills min and max again for it.
                if (!ParameterValidator.IsConfRevValid(val, out min, out max))
                {
                    Siemens.Fenbelia.IEC61850Msg.MessageBox.Show("RangierungFasGooseApplicationSiemens.InvalidConfRev", MessageBoxButtons.OK, MessageBoxIcon.Error, min, max);
                    return;
                }
                // The input string as typed, not the parsed int, is written to the confRev
                // attribute of the GSE control element. The helper first runs it through
                // CheckString.
                ExecuteUpdatingCommandPropertyInsideIED(this.m_DataSetProperties.GseCtrl, value, SclNameIdNet.confRev);
            }
        }
        /// <summary>
        /// Liest den Namen der Report-Ctrl-Buf-Rep in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("General")]
        public string R_ReportCtrlBufRepName
        {
            // All R_ properties have only getters and are marked read-only; no code in this class
            // writes report control values.
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                return m_DataSetProperties.ReportCtrl_name;
            }
        }
        /// <summary>
        /// Liest den ConfigRef des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_configRef
        {
            get
            {
                // Each OptFields row returns one option of the report control as the text the
                // wrapper holds, or "-1" without a wrapper.
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_configRef;
            }
        }
        /// <summary>
        /// Liest den DataRef des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_dataRef
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_dataRef;
            }
        }
        /// <summary>
        /// Liest den DataSet des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_dataSet
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_dataSet;
            }
        }
        /// <summary>
        /// Liest den ReasonCode des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_reasonCode
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_reasonCode;
            }
        }
        /// <summary>
        /// Liest den SeqNum des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_seqNum
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_seqNum;
            }
        }
        /// <summary>
        /// Liest den TimeStamp des Report-Ctrl-Optfields in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("OptFields")]
        public string R_ReportCtrlOptFields_timeStamp
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_OptFields_timeStamp;
            }
        }
        /// <summary>
        /// Liest den DCHG der Report-Ctrl-TrgOps in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("TrgOps")]
        public string R_ReportCtrlTrgOps_dchg
        {
            // Each TrgOps row returns one trigger option as text from the wrapper, with the same
            // "-1" fallback.
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_TrgOps_dchg;
            }
        }
        /// <summary>
        /// Liest den DUPD der Report-Ctrl-TrgOps in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("TrgOps")]
        public string R_ReportCtrlTrgOps_dupd
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_TrgOps_dupd;
            }
        }
        /// <summary>
        /// Liest den Period der Report-Ctrl-TrgOps in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("TrgOps")]
        public string R_ReportCtrlTrgOps_period
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_TrgOps_period;
            }
        }
        /// <summary>
        /// Liest den QCHG der Report-Ctrl-TrgOps in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("TrgOps")]
        public string R_ReportCtrlTrgOps_qchg
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_TrgOps_qchg;
            }
        }
        /// <summary>
        /// Liest den Report-Ctrl-Attributes-Buftime in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("Parameters")]
        public string R_ReportCtrlAttributes_BufTime
        {
            // The Parameters rows for reports return single report control values as text, again
            // "-1" when the wrapper is missing.
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_Attributes_BufTime;
            }
        }
        /// <summary>
        /// Liest den Report-Ctrl-Attributes-RptId in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("Parameters")]
        public string R_ReportCtrlAttributes_RptId
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_Attributes_RptId;
            }
        }
        /// <summary>
        /// Liest den Report-Ctrl-IntgPd in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("Parameters")]
        public string R_ReportCtrl_Parameters_IntgPd
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_IntgPd;
            }
        }
        /// <summary>
        /// Liest den Report-Ctrl-RptEnabled_max in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("Parameters")]
        public string R_ReportCtrl_Parameters_RptEnabled_max
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_RptEnabled_max;
            }
        }
        /// <summary>
        /// Liest den Report-Ctrl-Attributes-ConfRev in der SCD-Datei...
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [CategoryAttribute("Parameters")]
        public string R_ReportCtrlAttributes_ConfRev
        {
            get
            {
                if (this.m_DataSetProperties == null) return Convert.ToString(-1, CultureInfo.InvariantCulture);
                else return m_DataSetProperties.ReportCtrl_Attributes_ConfRev;
            }
        }
        #endregion
        #endregion
        #region private methods
        /// <summary>
        /// Shared write path for S_GOIDGseCtrl and S_GOOSE_ConfRev. It rejects a null element with
        /// a trace, passes the string through CheckString, then builds and runs a
        /// ChangeSclItemPropertyInsideIED command for the given attribute. Every failure is only
        /// traced: the caller gets no result and the user sees no message.
        /// </summary>
        private static void ExecuteUpdatingCommandPropertyInsideIED(SclContainer sclitem, string newvalue, SclNameIdNet nameid)
        {
            if (sclitem == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Übergabewert ist ungültig...");
                return;
            }

            // The command receives the string as returned by CheckString, not the raw input.
            newvalue = PropertyValidator.CheckString(newvalue);

            bool success = false;

            ChangeSclItemPropertyInsideIED cmd = new ChangeSclItemPropertyInsideIED();
            // Initialization gets the element, the processed value and the attribute id. If it
            // fails, the command is never executed.
            success = cmd.Initialize(sclitem, newvalue, nameid);
            if (!success)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Initialize ist fehlgeschlagen...");
                return;
            }

            // Execution goes through the command manager singleton, the same way every change in
            // this class does.
            success = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd);
            if (!success)
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Execute ist fehlgeschlagen...");
        }
        private static void ExecuteCommand(SclContainer sclitem, string newvalue, SclNameIdNet nameid)
        {
            if (sclitem == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Übergabewert ist ungültig...");
                return;
            }

            newvalue = PropertyValidator.CheckString(newvalue);

            bool success;
            ChangeSclItemProperty cmd = new ChangeSclItemProperty();
            success = cmd.Initialize(sclitem, newvalue, nameid);
            if (!success)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Initialize ist fehlgeschlagen...");
                return;
            }

            success = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd);
            if (!success)
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Execute ist fehlgeschlagen...");
        }

        /// <summary>
        /// Public command path used by the name setters. Besides the value and attribute id, the
        /// command gets a display text, a position, an expand flag, the application, its data set
        /// element, the parent's name and the subnetwork. It returns false when the item or the
        /// wrapper is missing, or when initialization fails.
        /// </summary>
        public bool ExecuteCommand(SclContainer sclitem, string newValue, SclNameIdNet NameId, string newText, int pos, bool forceExpand)
        {
            if ((sclitem == null) || (this.m_DataSetProperties == null))
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Übergabewerte sind ungültig...");
                return false;
            }

            // Both strings pass through CheckString before the command sees them.
            newValue = PropertyValidator.CheckString(newValue);
            newText = PropertyValidator.CheckString(newText);

            bool success;
            ChangeSclItemPropertyAndPrivate cmd = new ChangeSclItemPropertyAndPrivate();
            // For a report parent SubNetwork is null and ParentAppName is the report application's
            // name; for a GOOSE parent both come from that application.
            success = cmd.Initialize(sclitem, newValue, NameId, newText, pos, forceExpand, this.m_app, this.m_DataSetProperties.DataSet,
                this.ParentAppName, this.SubNetwork);
            if (!success)
            {
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Initialize (ChangeSclItemProperty) ist fehlgeschlagen...");
                return false;
            }

            // A failed execution is written to the trace; the return below does not depend on it.
            success = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd);
            if (!success)
                Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "RangierungFasDataSetApplicationSiemens::ExecuteCommand() : Kommando-Execute (ChangeSclItemProperty) ist fehlgeschlagen...");

            return true;
        }
        /// <summary>
        /// Hidden from the grid; returns the GOOSE parent's subnetwork, or null for a report parent
        /// or any other parent.
        /// </summary>
        [BrowsableAttribute(false)]
        [ReadOnlyAttribute(true)]
        private SclSubNetwork SubNetwork
        {
            get
            {
                if (this.m_GooseApp != null)
                {
                    return this.m_GooseApp.Subnetwork;
                }
                return null;
            }
        }

        /// <summary>
        /// Hidden from the grid; only the public ExecuteCommand reads it.
        /// </summary>
        [BrowsableAttribute(false)]
        [ReadOnlyAttribute(true)]
        private string ParentAppName
        {
            get
            {
                // The GOOSE parent's name wins, then the report parent's. A parent of neither type
                // yields an empty string.
                if (this.m_GooseApp != null)
                {
                    return this.m_GooseApp.Name;
                }
                if (this.m_ReportApp != null)
                {
                    return this.m_ReportApp.Name;
                }
                return string.Empty;
            }
        }
        #endregion
    }
} 
