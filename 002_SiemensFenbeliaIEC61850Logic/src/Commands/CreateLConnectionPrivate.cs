using System;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;
using PTD = Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
   /// <summary>
   /// Kommando zur Erstellung des LNBase Private für die Ziehnung der Makrozeichnung auf der Client Seite.
   /// </summary>
   [Serializable]
   internal class CreateLConnectionPrivate: PTD.CommandHandling.Command
   {
      #region Membervariablen
      /// <summary>
      /// Name der Applikation.
      /// </summary>
      private string m_ApplicationName = string.Empty;
      /// <summary>
      /// Applikationstyp.
      /// </summary>
      private string m_ApplicationTypeName = string.Empty;
      /// <summary>
      /// LN-Basis.
      /// </summary>
      private SclIdStructNet[] m_LnBasePath = null;
      /// <summary>
      /// <c>Private</c> Element.
      /// </summary>
      private SclIdStructNet[] m_PrivatePath = null;
      /// <summary>
      /// Wird auf die Referenz des Private gesetzt.
      /// </summary>
      [NonSerialized]
      private SclPrivate m_Private = null;

      private string m_IntAdr = string.Empty;
      /// <summary>
      /// Subnet name
      /// </summary>
      private string m_SubnetName = string.Empty;
      #endregion

      #region Eigenschaften
      /// <summary>
      /// Liefert das neu erstellte <c>Private</c> Element.
      /// </summary>
      public SclPrivate NewPrivate
      {
         get { return m_Private; }
      }
      #endregion

      #region Konstruktoren
      /// <summary>
      /// Standardkonstruktor
      /// </summary>
      public CreateLConnectionPrivate()
      {
         m_IsUndoable = true;
         NameStringId = "Commands.CreateLConnectionPrivate";
      }
      #endregion

      #region Methoden

      /// <summary>
      /// Initialisierung des Kommandos.
      /// </summary>
      /// <param name="destObj">LN für das <c>Private</c> Element.</param>
      /// <param name="application">Applikation bzw. Teilanwendung.</param>
      /// <returns>Ist dieser <c>true</c> konnte das Kommando erfolgreich initialisiert werden.</returns>
      public bool Initialize(AllocObject destObj, ApplicationBase application)
      {
         if (destObj == null || destObj.LNBase == null || application == null)
            return false;
         // The internal address is computed from the alloc object now and stored as text for
         // Execute.
         return Initialize(destObj.LNBase, Helpers.TextHelper.CreateIntAdr(destObj), application);
      }

      public bool Initialize(SclLNBase lnBase, string IntAdr, ApplicationBase application)
      {
         if (lnBase == null || application == null)
            return false;

         m_ApplicationName = application.Name;
         m_ApplicationTypeName = application.AppType.ToString();
         if (application.Subnetwork != null)
            m_SubnetName = application.Subnetwork.name;
         m_IntAdr = IntAdr;
         // Only the LN path is kept, so Execute re-resolves the LN in the current project tree.
         m_LnBasePath = lnBase.IdStructArray;

         return true;
      }

      /// <summary>
      /// Erstellt das komplette <c>Private</c> Objekt XML konform.
      /// </summary>
      /// <returns>Liefert <c>True</c> wenn alles erfolgreich erstellt werden konnte.</returns>
      public override bool Execute()
      {
         SclLNBase lnBase = SclObjectFinder.ResolveIdStructArray(m_LnBasePath) as SclLNBase;
         if (lnBase == null)
            return false;

         SclPrivate tmpPrivate = lnBase.CreatePrivate(-1);
         if (tmpPrivate == null)
            return false;

         // This type string marks the Private as layout data for one application and internal
         // address.
         tmpPrivate.type = "Siemens-Application-IntAdr";
         // Content order is application name, internal address, type name, subnet; readers parsing
         // this Private depend on that order.
         tmpPrivate.Content = PrivateTools.ComposeContent(this.m_ApplicationName, m_IntAdr, this.m_ApplicationTypeName, m_SubnetName);

         this.m_PrivatePath = tmpPrivate.IdStructArray;
         this.m_Private     = tmpPrivate;

         m_IsExecuted = true;

         return true;
      }

      /// <summary>
      /// Kommando wiederherstellen.
      /// </summary>
      /// <returns>Liefert <c>True</c> wenn wiederholen erfolgreich.</returns>
      public override bool Undo()
      {
         SclPrivate pr = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
         // Fails if the Private can no longer be resolved or deleted, leaving the command marked
         // executed.
         if (pr == null || pr.Parent.DeleteChild(pr) != SclErrorNet.sclErrOK)
            return false;

         m_IsExecuted = false;
         return true;
      }
      #endregion

   }
}
