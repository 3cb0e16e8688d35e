/*
 * Lets a property grid entry for an access point or connected access point open a modal dialog
 * showing the buffered report memory shares of the owning IED, then writes the result back.
 * EditValue drives the sequence. GetSclIED finds the IED and stores the property object and help
 * namespace in fields. StartDialog reads the IED's storage percentage privates into parallel
 * arrays and builds the dialog. After OK, ChangeMemUsageInfosForIed runs a command with the
 * dialog's table. SetApplicationName depends on the fields that GetSclIED sets, so GetSclIED has
 * to run first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;


namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Dieser Editor öffnet den Dialog, der die Konfiguration der Speicherbelegung
    /// für die gepufferten Meldelisten beinhaltet.
    /// </summary>
    public class DialogTextEditor : UITypeEditor
    {
        /// <summary>
        /// The switch is static, so one switch serves every editor instance. It gates each trace
        /// call in this class, including the key/value dump after the dialog.
        /// </summary>
        private static Siemens.PTD.TraceSwitch s_TraceSwitch
            = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Conf_DialogTextEditor", "Alle Traces die Klasse DialogTextEditor betreffend.");

        /// <summary>
        /// Fetched again from the provider on each EditValue call and used to show the dialog
        /// modally.
        /// </summary>
        System.Windows.Forms.Design.IWindowsFormsEditorService m_edSvc;     // Serivce, von dem der Dialog erzeugt wird
        /// <summary>
        /// Replaced on each StartDialog call; ChangeMemUsageInfosForIed reads its table after the
        /// dialog closes.
        /// </summary>
        private DlgBufReportMemoryUsage m_frmBufferedReportSettings;    // Der Dialog, der alle Daten für den Dialog in sich hält
        /// <summary>
        /// GetSclIED sets one of these depending on the instance type. SetApplicationName takes the
        /// access point from m_PropDataAP first and uses the connected one only when m_PropDataAP
        /// is null. Neither field is cleared between calls.
        /// </summary>
        NetzwerkFasSclAccessPoint m_PropDataAP;                 // Referenzen auf die Property-Objekte
        NetzwerkFasSclConnectedAP m_PropDataConAP;              // des Access Points bzw. Connected Access Points
        /// <summary>
        /// Copied from the property object in GetSclIED and passed to the dialog in StartDialog.
        /// </summary>
        string m_HelpProviderNamespace;
        #region Methods


        /// <summary>
        /// Der Konstruktor, der nix weiter macht.
        /// </summary>
        public DialogTextEditor()
        {
        }


        /// <summary>
        /// Standard-Methode für unsere eingenen Editoren.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal makes the property grid offer a button that calls EditValue instead of a
            // drop-down.
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }


        /// <summary>
        /// Standard-Methode für unsere eigenen Editoren, die die Entsprechenden Service-Clienten öffnen.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The incoming value is overwritten here, so every return path below gives back an
            // empty string. The edit reaches the IED only through the command in
            // ChangeMemUsageInfosForIed.
            value = string.Empty;

            if (context == null || context.Instance == null || provider == null)
                return value;

            m_edSvc = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) 
                        as System.Windows.Forms.Design.IWindowsFormsEditorService;

            if (m_edSvc == null)
            {
                Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, "TEB *** DialogTextEditor *** Objekte = null...");
                return value;
            }

            // Must run before StartDialog, because it fills m_PropDataAP or m_PropDataConAP and
            // m_HelpProviderNamespace, which SetApplicationName and the dialog setup read.
            Siemens.Siprotec.SclNET.SclIED ied = GetSclIED(context);
            if (ied == null)
            {
                return string.Empty;
            }

            bool bOK = StartDialog(ied);
            if (!bOK)
                return string.Empty;

            // Any result other than OK, such as Cancel, leaves the IED unchanged.
            if (m_edSvc.ShowDialog(m_frmBufferedReportSettings) != DialogResult.OK)
            {
                return string.Empty;
            }

            // The bool result is not checked, so a failed command shows up only in the trace
            // output.
            ChangeMemUsageInfosForIed(ied);

            return string.Empty;

        }


        /// <summary>
        /// Ermitteln der Instanz eines SclIEDs, damit hinterher der Wert im File abgespeichert wird.
        /// Nach dem Aufruf der Methode ist die Referenz auf die Member-Variablen zurückzuführen.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private Siemens.Siprotec.SclNET.SclIED GetSclIED(System.ComponentModel.ITypeDescriptorContext context)
        {

            if (context == null || context.Instance == null)
            {
                return null;
            }


            NetzwerkFasSclAccessPoint propDataAP = null;
            NetzwerkFasSclConnectedAP propDataConAP = null;
            Siemens.Siprotec.SclNET.SclIED ied = null;
            // The runtime type is compared exactly, so an instance of a class derived from either
            // property type goes to the error branch.
            Type type = context.Instance.GetType();
            Type type_AP = typeof(NetzwerkFasSclAccessPoint);
            Type type_ConAP = typeof(NetzwerkFasSclConnectedAP);

            if (type == type_ConAP)
            {
                propDataConAP = context.Instance as NetzwerkFasSclConnectedAP;
                if (propDataConAP == null)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, "TEB *** DialogTextEditor *** propDataConAP = null...");
                    return null;
                }

                m_PropDataConAP = propDataConAP;

                Siemens.Siprotec.SclNET.SclAccessPoint ap = null;
                // When ConnectedAP is null, the field and help namespace are still set but ied
                // stays null, and EditValue returns without showing the dialog.
                if (propDataConAP.ConnectedAP != null)
                {
                    ap = propDataConAP.ConnectedAP.RefAccessPoint;
                    ied = ap.Parent as Siemens.Siprotec.SclNET.SclIED;
                }

                m_HelpProviderNamespace = propDataConAP.GetHelpProviderNamespace();
            }
            else if (type == type_AP)
            {
                propDataAP = context.Instance as NetzwerkFasSclAccessPoint;
                if (propDataAP == null)
                {
                    Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, "TEB *** DialogTextEditor *** propDataAP = null...");
                    return null;
                }

                m_PropDataAP = propDataAP;

                ied = propDataAP.AccessPoint.Parent as Siemens.Siprotec.SclNET.SclIED;

                m_HelpProviderNamespace = propDataAP.GetHelpProviderNamespace();
            }
            else
            {
                Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, "TEB - DialogTextEditor: Der Typ stimmt nicht");
                return null;
            }

            return ied;
        }


        /// <summary>
        /// Hier wird der Dialog mit den Speicherwerten der gepufferten Meldelisten des IEDs erzeugt.
        /// </summary>
        /// <param name="ied"></param>
        /// <returns></returns>
        private bool StartDialog(Siemens.Siprotec.SclNET.SclIED ied)
        {
            if (ied == null)
                return false;

            int iCount = 0;
            // The first pass only counts matching privates so the three arrays can be sized. The
            // second pass fills them in the same order.
            foreach (Siemens.Siprotec.SclNET.SclPrivate item in ied.Privates)
            {
                if (item != null)
                {
                    if (item.type == "Siemens-BRCB-StoragePercentageMemoryForBuffer")
                        iCount++;
                }
            }

            string[] initBufNames = new string[iCount];
            int[] initBufAndMemValues = new int[iCount];
            string[] initAppNames = new string[iCount];

            // Die einzelnen Members setzen (für den Dialog)
            int i = 0;
            foreach (Siemens.Siprotec.SclNET.SclPrivate item in ied.Privates)
            {
                if (item != null)
                {
                    if (item.type == "Siemens-BRCB-StoragePercentageMemoryForBuffer")
                    {
                        // The parsed parts are used as the buffer name at index 0 and the
                        // percentage at index 1.
                        string[] sVals = Siemens.Fenbelia.IEC61850Logic.SclToolkit.PrivateTools.Parse(item, 2);

                        // A failed conversion, or any other exception here, leaves that slot with
                        // value 0 and a null name, because the name is assigned only after the
                        // conversion succeeds. Example: three privates whose second value is not a
                        // number give names [a, null, c] and values [x, 0, z].
                        try
                        {
                            initBufAndMemValues[i] = System.Convert.ToInt32(sVals[1], 
                                System.Globalization.CultureInfo.InvariantCulture);
                            initBufNames[i] = sVals[0];
                        }
                        catch (OverflowException)
                        {
                            Console.WriteLine("StartDialog() - Convert.ToInt32()/ Overflow ....");
                        }
                        catch
                        {
                            Console.WriteLine("StartDialog() - Convert.ToInt32() ....");
                        }

                        // SetApplicationName runs after both arrays are filled, because it matches
                        // by buffer name. Null names from failed parses are skipped there.
                        i++;
                    }
                }
            }

            SetApplicationName(initBufNames, ref initAppNames);

            // All three arrays hold iCount entries. A count of zero still creates the dialog, just
            // with no rows.
            m_frmBufferedReportSettings = new DlgBufReportMemoryUsage(iCount, initBufAndMemValues, initBufNames, 
                initAppNames, ied.name);

            if (m_frmBufferedReportSettings != null)
            {
                m_frmBufferedReportSettings.HelpProviderNamespace = m_HelpProviderNamespace;
            }
            
            return true;
        }

        /// <summary>
        /// Übernehmen der im Dialog eingestellten Speicherwerte in das IED.
        /// </summary>
        /// <param name="ied"></param>
        /// <returns></returns>
        private bool ChangeMemUsageInfosForIed(Siemens.Siprotec.SclNET.SclIED ied)
        {
            if (ied == null)
            {
                return false;
            }

            // Each entry is a DictionaryEntry. The loop below only traces keys and values before
            // the same list goes to the command.
            ArrayList lst = m_frmBufferedReportSettings.BuffNamesAndMemoryValuesTable;

            Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, "\t-KEY-\t-VALUE-");
            foreach (DictionaryEntry kvp in lst)
            {
                string str = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\t{0}:\t{1}", 
                    kvp.Key.ToString(), kvp.Value.ToString());
                Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, str);
            }

            Siemens.Fenbelia.IEC61850Logic.Commands.ChangeBufferedReportMemoryAllocation 
                cmdChangeBufRepMemory = new Siemens.Fenbelia.IEC61850Logic.Commands.ChangeBufferedReportMemoryAllocation();

            // Initialize must succeed before Execute; if it fails, nothing is handed to the
            // CommandManager.
            bool bOk = cmdChangeBufRepMemory.Initialize(lst, ied);

            if (!bOk)
            {
                Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceInfo, 
                    "TEB *** DialogTextEditor *** cmdChangeBufRepMemory.Initialize() ist fehlgeschlagen...");
                return false;
            }

            // Execution goes through the shared CommandManager instance rather than a direct call
            // on the command.
            bOk = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(
                cmdChangeBufRepMemory);

            if (!bOk)
            {
                Siemens.PTD.Trace.WriteLineIf(s_TraceSwitch.TraceError, 
                    "TEB *** DialogTextEditor *** CommandManager.Execute() ist fehlgeschlagen...");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ermitteln der in den einzelnen Buffered-Reports verwendeten Applikations-Funktionen, die 
        /// an den einzelnen Dataset hängen.
        /// </summary>
        /// <returns></returns>
        private Hashtable GetAllReportCtrls2ApplicationNames()
        {
            // Maps each report control to the name of the first non-third-party report application
            // whose data set leads to it. SetApplicationName looks up controls from LN0 in this
            // table.
            Hashtable dicAppName2ReportCtrls = new Hashtable();

            foreach (Siemens.Fenbelia.IEC61850Logic.SyskonObjects.ReportApplicationBase report 
                in Siemens.Fenbelia.IEC61850Logic.SyskonObjects.ReportApplicationBase.GetApplications())
            {
                // This is an exact type check, so only Report3rdPartyApplication itself is
                // skipped, not types derived from it.
                if (report.GetType() != typeof(Siemens.Fenbelia.IEC61850Logic.SyskonObjects.Report3rdPartyApplication))
                {
                    foreach (Siemens.Siprotec.SclNET.SclDataSet item in report.DataSets)
                    {
                        Siemens.Siprotec.SclNET.SclReportControl ctrl 
                            = Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.GetFirstReferencingContainerByType(
                            item, Siemens.Siprotec.SclNET.SclClassIdNet.ReportControl) as Siemens.Siprotec.SclNET.SclReportControl;

                        // Only the first data set leading to a report control is kept, and data
                        // sets that no report control references are skipped.
                        if (ctrl != null && !dicAppName2ReportCtrls.ContainsKey(ctrl))
                            dicAppName2ReportCtrls.Add(ctrl, report.Name);
                    }
                }
            }

            return dicAppName2ReportCtrls;
        }


        /// <summary>
        /// Ermitteln der Applikationsnamen (aus der sog. Reportapplication).
        /// </summary>
        /// <param name="InitBufNames"></param>
        /// <param name="InitAppNames"></param>
        private void SetApplicationName(string[] InitBufNames, ref string[] InitAppNames)
        {
            Hashtable AppName2ReportCtrls = GetAllReportCtrls2ApplicationNames();

            // Every slot starts with the "not used" text, so buffers that match no report control
            // keep it.
            for (int i = 0; i < InitAppNames.Length; i++)
                InitAppNames[i] = Siemens.Fenbelia.IEC61850Msg.MessageTable.GetText("DefaultNameBase.NotUsed");

            Siemens.Siprotec.SclNET.SclAccessPoint ap = null;
            if (m_PropDataAP != null)
                ap = m_PropDataAP.AccessPoint;
            else if (m_PropDataConAP != null)
                ap = m_PropDataConAP.ConnectedAP.RefAccessPoint;

            char[] c = new char[] { '\\' };
            int i_count = 0;

            // Logical devices come from the server of whichever access point was chosen above.
            Siemens.Siprotec.SclNET.SclLDevice[] ldevices = ap.Server.LDevices;

            foreach (string s in InitBufNames)
            {
                if (s == null)
                    continue;
                // The buffer name is split at backslashes. Part 0 must equal the logical device
                // inst and part 2 the report control Id. Example: A\B\C matches the device with
                // inst A, then the control with Id C.
                string[] sBufRptName = s.Split(c, 10);

                foreach (Siemens.Siprotec.SclNET.SclLDevice item in ldevices)
                {
                    if (item != null)
                    {
                        if (sBufRptName[0] == item.inst)
                        {
                            Siemens.Siprotec.SclNET.SclLN0 ln = item.LN0;

                            // This returns from the whole method, so all remaining names keep the
                            // default text.
                            if (ln == null)
                                return;

                            foreach (Siemens.Siprotec.SclNET.SclReportControl curCtlr in ln.ReportControls)
                            {
                                if (curCtlr.Id == sBufRptName[2])
                                {
                                    // If no application maps this control, the as-cast yields null
                                    // and the slot holds null instead of the default text.
                                    InitAppNames[i_count] = AppName2ReportCtrls[curCtlr] as string;
                                    break;
                                }
                            }

                            // i_count advances once for each logical device whose inst matches,
                            // whether or not a control was found, and not for skipped null names.
                            // It is the slot written in InitAppNames.
                            i_count++;
                        }
                    }
                }
            }
        }    

        #endregion Methods
    }
}
