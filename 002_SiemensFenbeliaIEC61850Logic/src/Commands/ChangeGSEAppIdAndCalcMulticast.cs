using System;
using System.Collections;

using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SclCheck;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Siprotec.SclNET;
using Siemens.PTD.CommandHandling;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
    /// <summary>
    /// Repräsentiert einen Befehl zum Setzen der GSE-AppID und zum Neuberechnen der
    /// Multicast-Adressen
    /// </summary>
    [Serializable]
    public class ChangeGSEAppIdAndCalcMulticast : CompositeCommand
    {

        #region Constructor #####################################################################
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ChangeGSEAppIdAndCalcMulticast()
        {
            // -1 marks "not initialized" until Initialize copies the application's current id.
            m_oldGSEAppId = new GSEAppId(-1);
            m_newGSEAppId = new GSEAppId(-1);
            m_SubnetPath = null;
            m_ApplicationName = string.Empty;
            m_previousUpdateFlags = new Hashtable();
            NameStringId = "Commands.ChangeAppIdAndCalcMulticast";
            m_IsUndoable = true;
        }
        #endregion
        // Member #################################################################################
        private GSEAppId m_oldGSEAppId;
        private GSEAppId m_newGSEAppId;
        /// <summary>
        /// Stored as a path and not as an object reference, so the subnetwork can be found again
        /// after the SCL tree has changed.
        /// </summary>
        private SclIdStructNet[] m_SubnetPath;
        private string m_ApplicationName;
        private Hashtable m_previousUpdateFlags;

        /// <summary>
        /// Initialisiert anhand der übergebenen Parameter dieses Kommando
        /// </summary>
        /// <param name="app">GOOSE-Application</param>
        /// <param name="gseAppId">Neue GSE-AppId</param>
        /// <param name="recalcMulticast">true, wenn Multicast-Adressen neu berechnet werden sollen</param>
        /// <returns>true, bei Erfolg</returns>
        public bool Initialize(GooseApplicationBase app, GSEAppId gseAppId, bool recalcMulticast)
        {
            // recalcMulticast is not stored; the MAC addresses are only recalculated when the
            // application has AppIdMACAddrCoupling set.
            if (app == null || app.Subnetwork == null)
                return false;
            m_SubnetPath = app.Subnetwork.IdStructArray;
            m_ApplicationName = app.Name;
            m_oldGSEAppId = app.GSEAppId;
            m_newGSEAppId = gseAppId;
            return true;
        }

        #region Überschriebene Methoden #########################################################
        /// <summary>
        /// Führt die Operation zum Setzen der GSE-AppID durch
        /// </summary>
        /// <returns>true, bei Erfolg</returns>
        public override bool Execute()
        {
            SclSubNetwork subNetwork = null;
            if (m_SubnetPath != null)
                subNetwork = (SclObjectFinder.ResolveIdStructArray(m_SubnetPath) as SclSubNetwork);
            
            // A null subnetwork is passed on when no path is stored; the command fails if no
            // application can be found.
            GooseApplicationBase app = (ApplicationBase.GetApplicationByName(subNetwork, m_ApplicationName) as GooseApplicationBase);
            if (app == null)
                return false;

            ChangeNetworkPs.RaiseEventAllowed = false;
            ChangeSclItemProperty.RaiseEventAllowed = false;
            // The flags of all IEDs are saved before anything changes, so Undo can restore them as
            // a whole.
            m_previousUpdateFlags = ProjectFileManager.Instance.GetAllIEDNeedUpdateFlags();
            // AppId beim Goose setzen
            app.GSEAppId = m_newGSEAppId;
            // und die MAC-Addressen neu berechnen:
            bool successful = true;
            successful = ChangeAppIdsAndRecalcMulticast(app);

            ChangeNetworkPs.RaiseEventAllowed = true;
            ChangeSclItemProperty.RaiseEventAllowed = true;

            // On failure, commands that already ran stay on m_commandStack, and the SCL stays
            // partly changed.
            if (successful == false) 
                return false;
            
            BasicTools.RaiseItemChangedEvent(null);
            m_IsExecuted = true;
            return true;
        } // Execute

        /// <summary>
        /// Setzt diese Operation zurück
        /// </summary>
        /// <returns>true, bei Erfolg</returns>
        public override bool Undo()
        {
            SclSubNetwork subNetwork = null;
            if (m_SubnetPath != null)
                subNetwork = (SclObjectFinder.ResolveIdStructArray(m_SubnetPath) as SclSubNetwork);
            GooseApplicationBase app = (ApplicationBase.GetApplicationByName(subNetwork, m_ApplicationName) as GooseApplicationBase);
            if (app == null)
                return false;
            
            // AppId im Goose setzen
            app.GSEAppId = m_oldGSEAppId;
            // Multicast-Adressen zurücksetzen
            ChangeNetworkPs.RaiseEventAllowed = false;
            ChangeSclItemProperty.RaiseEventAllowed = false;
            bool successful = base.Undo();
            ChangeNetworkPs.RaiseEventAllowed = true;
            ChangeSclItemProperty.RaiseEventAllowed = true;
            if (successful == false) return false;
            // The flags are restored only if every sub-command was undone.
            ProjectFileManager.Instance.SetAllIEDNeedUpdateFlags(m_previousUpdateFlags);
            BasicTools.RaiseItemChangedEvent(null);
            m_IsExecuted = false;
            return true;
        } // Undo

        /// <summary>
        /// Führt diese Operation zum wiederherstellen der zuvor rückgängig gemachten aus
        /// </summary>
        /// <returns>true, bei Erfolg</returns>
        public override bool Redo()
        {
            return Execute();
        } // Redo
        #endregion

        #region MulticastTools ##################################################################
        /// <summary>
        /// Recalculates the MulticastAddresses and AppIds within the application.
        /// NOTE: There will be an own undo/redo command stack for the changes to multicast addresses within the application.
        ///       The undo and redo functions (of this command) will call the undo and redo functions for each network property change.
        /// </summary>
        /// <param name="app">The application whichs addresses to change.</param>
        /// <returns>True, success.</returns>
        private bool ChangeAppIdsAndRecalcMulticast(GooseApplicationBase app)
        {
            // Every control block gets the same APPID, taken from the hexadecimal form of the new
            // id.
            string poryToSet = m_newGSEAppId.GSEAppIdAsHexadecimalString;

            foreach (SclDataSet dataSet in app.DataSets)
            {
                ArrayList gseCtrlBlocks = null;
                gseCtrlBlocks = DataSetTools.FindMatchingGSEs(dataSet);

                // Die AppIDs werden geändert.
                foreach (SclGSE gseCtrlBlock in gseCtrlBlocks)
                {
                    if (gseCtrlBlock.Address == null)
                    {
                        if (gseCtrlBlock.CreateAddress(-1) == null)
                        {
                            // If the Address cannot be created, the remaining blocks of this data
                            // set are skipped, but the result stays true.
                            break;
                        }
                    }

                    ChangeNetworkPs cmd1 = new ChangeNetworkPs();
                    if (cmd1.Initialize(gseCtrlBlock.Address, poryToSet, "APPID") == false) return false;
                    if (cmd1.Execute() == false) return false;
                    // Commands run at once and are pushed here, so base.Undo can reverse them in
                    // the opposite order.
                    m_commandStack.Push(cmd1);
                    // Falls Kopplung, dann in gleicher Schleife die MAC-Adressen verstellen (für Verursacher von State-Changes)
                    if (app.AppIdMACAddrCoupling == true)
                    {
                        ChangeNetworkPs cmd10 = new ChangeNetworkPs();
                        // With coupling, each MAC address is first set to a placeholder, so the
                        // unique address calculation below does not find the old addresses as
                        // collisions.
                        if (cmd10.Initialize(gseCtrlBlock.Address, "tmp.del.", "MAC-Address") == false) return false;
                        if (cmd10.Execute() == false) return false;
                        m_commandStack.Push(cmd10);
                    }
                }

                // Die MAC-Adressen werden geändert
                if (app.AppIdMACAddrCoupling == true)
                {
                    // Erst müssen alle MAC-Adressen neu gerechnet sein, damit in zweitem Schritt korrekte Verdrahtungsinformationen ermittelt werden können.
                    foreach (SclGSE gseCtrlBlock in gseCtrlBlocks)
                    {
                        ChangeNetworkPs cmd2 = new ChangeNetworkPs();
                        // The third argument is always false here, since this code only runs when
                        // coupling is true.
                        string multiCastAdr = MulticastAddrTools.CreateUniqueMultiCastAdr(gseCtrlBlock, m_newGSEAppId, !app.AppIdMACAddrCoupling);
                        if (cmd2.Initialize(gseCtrlBlock.Address, multiCastAdr, "MAC-Address") == false) return false;
                        if (cmd2.Execute() == false) return false;
                        m_commandStack.Push(cmd2);
                    }
                }
                // The destination IEDs of each data set are flagged once its addresses are done,
                // including when coupling is off.
                SclExpert.SetDestinationIEDModifiedFlags(dataSet, app);
            }
            return true; // Nur bei Erfolg
        } // ChangeAppIdsAndRecalcMulticast

        #endregion

    } // public class ChangeGSEAppIdAndCalcMulticast

} // namespace Siemens.Fenbelia.IEC61850Logic.Commands
