/*
 * Switches the coupling property of a goose application on or off as one undoable composite
 * command. Initialize first queues a property change. Only when switching on does it also queue a
 * command that recalculates the GSE AppId and multicast address from the application's current
 * GSEAppId. Execute and Undo hand the queue to the base class.
 */
namespace Siemens.Fenbelia.IEC61850Logic.Commands {
    using Siemens.Fenbelia.IEC61850Logic.Helpers;
    using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
    using Siemens.PTD.CommandHandling;
    using Siemens.Siprotec.SclNET;
    using System;

    [Serializable]
    public class ChangeAppIdMACCoupling : CompositeCommand
    {
        private Siemens.PTD.TraceSwitch s_traceSwitch;
        private System.Collections.ArrayList m_resultInfos;
        /// <summary>
        /// Returns a typed array copy of m_resultInfos, which is an empty array when nothing was
        /// added.
        /// </summary>
        public AutoAddressMacResultInfo[] ResultInfos
        {
            get
            {
                return m_resultInfos.ToArray(
                    typeof(AutoAddressMacResultInfo)) as AutoAddressMacResultInfo[];
            }
        }

        public ChangeAppIdMACCoupling()
        {
            s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Logic_DoAutoAddressMAC",
                "Alle Traces im Zusammenhang mit dem Kommando DoAutoAddressMAC");
            NameStringId = "Commands.ChangeAppIdMACCoupling"; // command name resource key
            m_IsUndoable = true;
            m_resultInfos = new System.Collections.ArrayList();
        }

        public bool Initialize(
            SclSubNetwork subnet, GooseApplicationBase application, bool switchOn)
        {
            ChangeGooseApplicationProperty propertyChanger = new ChangeGooseApplicationProperty();
            // The flag is stored as its string form, True or False, under
            // Constants.CouplingProperty. A failed initialize queues nothing.
            if (!propertyChanger.Initialize(subnet, application.Name, switchOn.ToString(), Constants.CouplingProperty))
                return false;
            EnqueueCommand(propertyChanger);

            if (switchOn)
            {
                ChangeGSEAppIdAndCalcMulticast changeGSEAppIdAndCalcMulticast =
                    new ChangeGSEAppIdAndCalcMulticast();
                if (!changeGSEAppIdAndCalcMulticast.Initialize(
                    application, application.GSEAppId, true))
                    return false;
                EnqueueCommand(changeGSEAppIdAndCalcMulticast);
            }

            return true;
        }

        public override bool Execute() { return base.Execute(); }

        public override bool Undo() { return base.Undo(); }

        /// <summary>
        /// Redo runs the queued commands again through Execute.
        /// </summary>
        public override bool Redo() { return this.Execute(); }
    }
}
