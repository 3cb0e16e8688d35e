using System;
using System.Diagnostics;

using Siemens.Fenbelia.IEC61850Logic.Helpers;
using Siemens.Fenbelia.IEC61850Logic.ProjectFile;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using PTD = Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
   /// <summary>
   /// Kommando zur Erstellung eines SclExtRef. Fehlende Objekte (SclInputs, SclPrivate,...) werden
   /// automatisch mit erstellt.
   /// </summary>
   [Serializable]
   internal class CreateLConnectionDestination : PTD.CommandHandling.Command
   {
      #region Klassenvariablen
      /// <summary>
      /// Der Trace-Switch für diese Klasse
      /// </summary>
      private static readonly PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_CreateLConnectionDestination",
         "Traces vom Kommando CreateLConnectionDestination");
      #endregion

      #region Membervariablen
      /// <summary>
      /// Das Allocation Objekt des Quellobjekts
      /// </summary>
      AllocObject m_SourceObjPath = null;

      /// <summary>
      /// Das Allocation Objekt des Zielobjekts
      /// </summary>
      AllocObject m_DestObjPath = null;

      /// <summary>
      /// Die IdStruct des FCDG bzw. DatAttributs, in welchen/welches die Eingangsgrösse geschrieben wird.
      /// </summary>
      SclIdStructNet[] m_ExtRefPath = null;

      /// <summary>
      /// Wird das Eingangssignal erstmalig hinzugefügt, müssen auch Inputs und private-Objekt für das Layout
      /// erstellt werden. Wenn erforderlich, werden diese angelegt.
      /// </summary>
      SclIdStructNet[] m_InputsPath = null;
      /// <summary>
      /// private Objekt für das Layout (Plazierung im Link/Makrozeichnung in ext. Applikation)
      /// </summary>
      SclIdStructNet[] m_PrivatePath = null;

      /// <summary>
      /// The FCLN to store the IdStachtNet's
      /// </summary>
      SclIdStructNet[] m_CreatedClientLNPath = null;

      /// <summary>
      /// Enthält den Namen der Applikation
      /// </summary>
      private string m_ApplicationName = string.Empty;

      /// <summary>
      /// Application type (string)
      /// </summary>
      private string m_AppType = string.Empty;

      /// <summary>
      /// Subnet name
      /// </summary>
      private string m_SubnetName = string.Empty;

      /// <summary>
      /// Selects the report path in Execute, where an existing matching ExtRef may be reused and a
      /// client LN may be created.
      /// </summary>
      private bool m_IsReport = false;

      /// <summary>
      /// Whether client LNs are created for a report application; set by Initialize.
      /// </summary>
      private bool  m_CreateClientLns = false;

      /// <summary>
      /// Wird auf die Referenz des neu erstellten ExtRef gesetzt.
      /// </summary>
      [NonSerialized]
      private SclExtRef m_newExtRef = null;
      /// <summary>
      /// Wird auf Informationen über das Fehlschlagen von der Erzeugung des Client-LNs gesetzt.
      /// </summary>
      private CreateClientLNResult m_ClientLNError = null;
      /// <summary>
      /// Update flag of the client LN's IED as it was before Execute set it to true, so Undo can
      /// restore it rather than clear it.
      /// </summary>
      private bool m_PreviousSourceIedUpdateFlag = false;

      #endregion

      #region Eigenschaften
      /// <summary>
      /// Liefert den neu erstellten ExtRef.
      /// </summary>
      public SclExtRef NewExtRef
      {
         get { return m_newExtRef; }
      }

      /// <summary>
      /// Liefert Informationen über das Fehlschlagen der Erzeugung des Client-LNs.
      /// </summary>
      public CreateClientLNResult ClientLNError
      {
         get { return m_ClientLNError; }
      }
      #endregion

      #region Konstruktoren
      /// <summary>
      /// Der Standardkonstruktor.
      /// </summary>
      public CreateLConnectionDestination()
      {
         m_IsUndoable = true;
         NameStringId = "Commands.CreateLConnectionDestination";

         PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'CreateLConnectionDestination' wurde erstellt.", "CreateLConnectionDestination.CreateLConnectionDestination()");
      }
      #endregion

      #region Methoden

      internal bool Initialize(LConnection lConn, AllocObject destObj, ApplicationBase app)
      {
         return Initialize(lConn.FCDA, destObj, app);
      }

      /// <summary>
      /// Parameter auf Basis eines <see cref="SclFCDA"/> initialisieren.
      /// </summary>
      /// <param name="fcda">Gibt das <see cref="SclFCDA"/> zu initialisieren.</param>
      /// <param name="destObj">Gibt das Zielobjekt an.</param>
      /// <param name="app">Gibt die Applikation an.</param>
      /// <returns>Liefert <c>True</c> wenn die Initialisierung erfolgreich war.</returns>
      public bool Initialize(SclFCDA fcda, AllocObject destObj, ApplicationBase app)
      {
         if (fcda == null)
            return false;

         string AppName = string.Empty;
         string AppType = string.Empty;
         string subnetName = string.Empty;

         var isReport = false;
         if (app != null)
         {
            AppName = app.Name;
            AppType = app.AppType.ToString();
            if (app.Subnetwork != null)
               subnetName = app.Subnetwork.name;

            var reportApp = app as ReportApplicationBase;
            if (reportApp != null)
            {
               isReport = reportApp.DefaultClientBindingSetting;
            }
         }

         // The isReport parameter takes app.IsReport, while the DefaultClientBindingSetting read
         // above goes into createClientLns.
         return Initialize(SclObjectFinder.GetSourceAllocObject(fcda), destObj, AppName, subnetName, AppType, app != null && app.IsReport, isReport);
      }

      /// <summary>
      /// Parameter initialisieren
      /// </summary>
      /// <param name="sourceObj">Gibt das Quellobjekt abgelegt im <see cref="AllocObject"/> an.</param>
      /// <param name="destObj">Gibt das Zielobjekt abgelegt im <see cref="AllocObject"/> an</param>
      /// <param name="appName">Gibt die Anwendung an in die das Verbindungsobjekt eingetragen werden soll.</param>
      /// <param name="subnetName">Gibt das Netz an in welchem die Applikation definiert ist.</param>
      /// <param name="appType">Gibt den Typ der Anwendung an.</param>
      /// <param name="isReport">Gibt <c>True</c> an wenn es sich um eine Report-Verbindung handelt.</param>
      /// <param name="createClientLns">Gibt an ob bei einer Report-Anwendung die Client LN Knoten erzeugt werden sollen.</param>
      /// <returns>Liefert <c>True</c> bei erfolgreicher Initialisierung.</returns>
      public bool Initialize(AllocObject sourceObj, AllocObject destObj, string appName, string subnetName, string appType, bool isReport, bool createClientLns)
      {
         if (sourceObj == null || destObj == null)
         {
            PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "Das Kommando konnte nicht initialisiert werden, weil für die Parameter lConn und/oder destLn null übergeben wurde!", "CreateLConnectionDestination.Initialize()");
            return false;
         }
         // The alloc objects are kept as references, unlike the IdStruct paths kept for the
         // created SCL objects.
         m_SourceObjPath = sourceObj;
         m_DestObjPath = destObj;
         m_ApplicationName = appName;
         m_AppType = appType;
         m_SubnetName = subnetName;
         m_IsReport = isReport;
         m_CreateClientLns = createClientLns;

         return true;
      }

      /// <summary>
      /// Kommando ausführen.
      /// </summary>
      /// <returns></returns>
      public override bool Execute()
      {
         // Inside the report branch a Error result returns false before any ExtRef, Inputs or
         // Private is created.
         AllocObject sourceObj = m_SourceObjPath;
         AllocObject destObj = m_DestObjPath;
         if (sourceObj == null || destObj == null)
            return false;

         // The report check runs only when the source is an FCDA and the target has an LN;
         // otherwise the plain ExtRef path below is taken.
         if (m_IsReport && sourceObj.FCDA != null && destObj.LNBase != null)
         {
            switch (CheckAndCreateClientLN(sourceObj, destObj))
            {
               case ClientLNCheckResult.Error:
                  return false;
               // A matching ExtRef already carries this application's Private, so no second ExtRef
               // is made; m_ExtRefPath stays null and Undo then skips the ExtRef removal.
               case ClientLNCheckResult.SuccessAlreadyCreated:
                  return true;
               default:
                  break;
            }
         }
      
         // Inputs-Knoten holen oder erstellen
         var inputs = FindOrCreateInputs(destObj.LNBase, out m_InputsPath);
         if (inputs == null)
         {
            return false;
         }

         // Extref erstellen
         var newExtRef = CreateExtRefBySclObjects(inputs, sourceObj, destObj);
         if (newExtRef == null)
            return false;

         // Layout-Tag anlegen
         var privatese = SclObjectFinder.CreateCorrespondingApplicationPrivate(newExtRef, m_ApplicationName, m_SubnetName, m_AppType);
         if (privatese == null)
            return false;

         // Paths are stored instead of object references because the command is serializable and
         // the references in [NonSerialized] fields are lost.
         m_ExtRefPath = newExtRef.IdStructArray;
         m_PrivatePath = privatese.IdStructArray;

         this.m_newExtRef = newExtRef;

         m_IsExecuted = true;

         return true;
      }

      private enum ClientLNCheckResult
      {
         SuccessAlreadyCreated = 0,
         Success = 1,
         Error = 2
      }

      /// <summary>
      /// Returns Error if an equal ExtRef is already bound to a different application, or if client
      /// LN creation fails; m_ClientLNError then holds the reason.
      /// </summary>
      private ClientLNCheckResult CheckAndCreateClientLN(AllocObject sourceObj, AllocObject destObj)
      {
         bool existingExtRefFitsToApplication = false;
         // Existierende ExtRefs nach einem passenden prüfen
         var existingExtRef = this.FindExtRef(sourceObj, destObj);
         if (existingExtRef != null)
         {
            var privateForAppAndSubnet = SclObjectFinder.GetCorrespondingPrivateForExtRef(existingExtRef, m_ApplicationName, m_SubnetName);
            if (privateForAppAndSubnet != null)
            {
               existingExtRefFitsToApplication = true;
            }
            else
            {
               // Passing null for application and subnet finds a Private of any application on
               // that ExtRef.
               var privateForOtherApp = SclObjectFinder.GetCorrespondingPrivateForExtRef(existingExtRef, null, null);
               if (privateForOtherApp != null)
               {
                  // Element 1 of the parsed Private content is passed on as the other application
                  // in the error result.
                  var parsedPrivateForOtherApp = PrivateTools.Parse(privateForOtherApp, 4);
                  m_ClientLNError = new CreateClientLNResult(CreateClientLNResultCode.ClientLNUsedInOtherApp, destObj.LNBase, -1, null, null, parsedPrivateForOtherApp[1], TextHelper.CreateObjectPath(sourceObj.FCDA));
                  return ClientLNCheckResult.Error;
               }
            }
         }

         var clientLNCreationResult = m_CreateClientLns ? ClientLNHelper.CreateClientLnIfNecessary(m_ApplicationName, sourceObj.FCDA, destObj.LNBase) : null;
         if (clientLNCreationResult != null && !clientLNCreationResult.Success)
         {
            m_ClientLNError = clientLNCreationResult;
            return ClientLNCheckResult.Error;
         }

         // CreatedClientLN is null when no client LN was needed, and then the IED update flag is
         // left untouched.
         if (clientLNCreationResult != null && clientLNCreationResult.CreatedClientLN != null)
         {
            this.m_CreatedClientLNPath = clientLNCreationResult.CreatedClientLN.IdStructArray;

            var sourceIedName = clientLNCreationResult.CreatedClientLN.GetParentIedName();
            m_PreviousSourceIedUpdateFlag = ProjectFileManager.Instance.GetIedNeedUpdateFlag(sourceIedName);
            // The IED owning the new client LN has to be marked for update because its
            // configuration changed.
            ProjectFileManager.Instance.SetIedNeedUpdateFlag(sourceIedName, true);
         }

         if (existingExtRefFitsToApplication)
         {
            m_IsExecuted = true;
            return ClientLNCheckResult.SuccessAlreadyCreated;
         }

         return ClientLNCheckResult.Success;
      }

      /// <summary>
      /// An ExtRef matches only when source LN, DO name, computed internal address and DA name are
      /// all equal.
      /// </summary>
      private SclExtRef FindExtRef(AllocObject sourceObj, AllocObject destObj)
      {
         if (destObj == null || destObj.LNBase == null || destObj.LNBase.Inputs == null) return null;
         foreach (SclExtRef item in destObj.LNBase.Inputs.ExtRefs)
         {
            if (item.RefLNBase != sourceObj.LNBase)
               continue;
            if (item.doName != sourceObj.DoName)
               continue;
            var intAddr = TextHelper.CreateIntAdr(destObj);
            if (item.intAddr != intAddr)
               continue;
            if (item.daName != sourceObj.DaName)
               continue;
            return item;
         }
         return null;
      }

      /// <summary>
      /// Kommando wiederherstellen.
      /// </summary>
      /// <returns></returns>
      public override bool Undo()
      {
         // ExtRef
         SclExtRef newExtRef = SclObjectFinder.ResolveIdStructArray(m_ExtRefPath) as SclExtRef;
         // Order matters: the ExtRef is deleted first and its failure aborts Undo before anything
         // else is removed.
         if (newExtRef == null && m_ExtRefPath != null)
            return false;
         if (newExtRef != null && newExtRef.Parent.DeleteChild(newExtRef) != SclErrorNet.sclErrOK)
            return false;

         // Layout-Tag
         SclPrivate layoutPrivate = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
         // A failure to delete the layout Private is ignored, unlike failures for the ExtRef and
         // Inputs.
         if (layoutPrivate != null)
            layoutPrivate.Parent.DeleteChild(layoutPrivate);

         //Eventuell erstellte Inputs löschen
         SclInputs inputs = SclObjectFinder.ResolveIdStructArray(m_InputsPath) as SclInputs;
         // Resolves only if this command created the Inputs, because m_InputsPath is null
         // otherwise.
         if (inputs != null && inputs.Parent.DeleteChild(inputs) != SclErrorNet.sclErrOK)
            return false;

         // ClientLN
         if (m_CreatedClientLNPath != null)
         {
            var createdClientLN = SclObjectFinder.ResolveIdStructArray(m_CreatedClientLNPath) as SclClientLN;
            if (createdClientLN != null)
            {
               var parentIedName = createdClientLN.GetParentIedName();
               createdClientLN.Parent.DeleteChild(createdClientLN);
               m_CreatedClientLNPath = null;
               // Restores the IED update flag saved in Execute instead of clearing it, since the
               // IED may already have needed an update.
               ProjectFileManager.Instance.SetIedNeedUpdateFlag(parentIedName, m_PreviousSourceIedUpdateFlag);
            }
         }
         m_IsExecuted = false;
         return true;
      }

      /// <summary>
      /// Die Inputs des LN zurückgeben und falls notwendig erstellen.
      /// </summary>
      /// <param name="lnBase">LN</param>
      /// <param name="inputsPath">Gibt den Pfad zu den Inputs an</param>
      /// <returns></returns>
      private static SclInputs FindOrCreateInputs(SclLNBase lnBase, out SclIdStructNet[] inputsPath)
      {
         SclInputs inputs = null;
         inputsPath = null;

         if (lnBase == null)
            return null; 

         if (lnBase.Inputs != null)
            return lnBase.Inputs;

         // Index -1 is passed as the insert position for the new child, as in every other Create
         // call here.
         inputs = lnBase.CreateInputs(-1);
         if (inputs != null)
            inputsPath = inputs.IdStructArray;

         return inputs;
      }

      /// <summary>
      /// Erstellt ein SclExtRef-Objekt 
      /// </summary>
      /// <param name="inputs">Referenz auf das Inputs-Objekt des Zielobjekts</param>
      /// <param name="sourceObj">Referenz auf das alloc-Objekt des Quellobjekts</param>
      /// <param name="destObj">Referenz auf das alloc-Objekt des Zielobjekts</param>
      /// <returns></returns>
      public static SclExtRef CreateExtRefBySclObjects(SclInputs inputs, AllocObject sourceObj, AllocObject destObj)
      {
         if (inputs == null || sourceObj == null || destObj == null)
            return null;

         SclExtRef newExtRef = inputs.CreateExtRef(-1);
         if (newExtRef == null)
            return null;

         newExtRef.RefLNBase = sourceObj.LNBase;

         newExtRef.set_Value(SclNameIdNet.extrefDoName, sourceObj.DoName);

         //set intaddr of external signal to computed value
         string intAddr = TextHelper.CreateIntAdr(destObj);
         // An empty internal address leaves the attribute unset instead of writing an empty value.
         if (intAddr != string.Empty)
            newExtRef.set_Value(SclNameIdNet.extrefIntAddr, intAddr);

         //falls es sich beim Quellelement um ein DA handelt, den extref anpassen
         if (sourceObj.DaName != string.Empty)
            newExtRef.set_Value(SclNameIdNet.extrefDaName, sourceObj.DaName);

         return newExtRef;
      }
      #endregion
   }
}
