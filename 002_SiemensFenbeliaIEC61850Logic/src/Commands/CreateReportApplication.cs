/*
 * Adds a new report application as an undoable command, stored as a Private of type
 * "Siemens-Application" in the communication section. Execute builds the Private's content from a
 * generated name, three empty fields and "False". It keeps the Private's id path for Undo and
 * raises a child-count event on the substation. Undo deletes the Private and raises the same event
 * with the flag true. Redo simply runs Execute again, so it creates a new Private with a freshly
 * computed name.
 */
using System;
using System.Collections.Specialized;
using System.Threading;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Siprotec.SclNET;
using PTD = Siemens.PTD;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
   [Serializable]
   public class CreateReportApplication : PTD.CommandHandling.Command
   {
      #region Membervariablen
      private SclIdStructNet[] m_PrivatePath = null;
      #endregion

      #region Konstruktoren
      public CreateReportApplication()
      {
         m_IsUndoable = true;
      }
      #endregion

      #region Überschriebene Commands
      /// <summary>
      /// Überschriebene Initialisierung, da Report-Anwendung neue Anwendung ist, kann diese auch aus dem Tree heraus direkt aufgerufen werden.
      /// </summary>
      /// <returns></returns>
      public override bool Initialize()
      {
         NameStringId = "Commands.CreateReportApplication";
         return true;
      }

      public override bool Execute()
      {
         SclCommunication comm = SclObjectFinder.GetCommunicationSection();
         var helper = new AddFilledPrivate();
         if (comm == null)
            return false;

         SclPrivate newAppPrivate = comm.CreatePrivate(-1);
         if (newAppPrivate == null)
            return false;

         newAppPrivate.type = "Siemens-Application";

         newAppPrivate.Content = PrivateTools.ComposeContent(CreateUniqueApplicationName(),
                                                             string.Empty, string.Empty, string.Empty,
                                                             false.ToString());

         this.m_IsExecuted = true;
         this.m_PrivatePath = newAppPrivate.IdStructArray;

         BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(SclObjectFinder.GetSubstation(), ApplicationType.ReportSiemensApplication, false));
         return true;
      }

      public override bool Undo()
      {
         SclPrivate appPrivate = SclObjectFinder.ResolveIdStructArray(m_PrivatePath) as SclPrivate;
         if (appPrivate == null)
            return false;
         if (appPrivate.Parent.DeleteChild(appPrivate) != SclErrorNet.sclErrOK)
            return false;

         m_IsExecuted = false;

         BasicTools.RaiseChildCountChangedEvent(new ChildCountChangedEventArgs(SclObjectFinder.GetSubstation(), ApplicationType.ReportSiemensApplication, true));
         return true;
      }

      public override bool Redo()
      {
         return Execute();
      }
      #endregion

      /// <summary>
      /// Picks the smallest positive number not yet used after the default base name. Names of
      /// existing "Siemens-Application" Privates are compared case-insensitively by upper-casing,
      /// and the rest of each matching name is collected as text. Example: with Report-App1 and
      /// REPORT-APP3 present, the suffixes are "1" and "3", so the loop stops at 2 and returns
      /// Report-App2. A suffix such as "01" is not equal to "1" and does not block 1.
      /// </summary>
      private string CreateUniqueApplicationName()
      {
         StringCollection usedNamesNumber = new StringCollection();
         string DefaultName = string.Empty;
         // BUG 194790 DE-EN Grundsätzlich in Deutsch-Siprotec muss der deutsche Text ("Report-App") verwendet werden. Im Englisch-Siprotec der Englische Text
         // Wenn chinesisch-Siprotec wird auch "Report-App" verwendet. Das gleiche gilt russisch "Report-App"
         if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || Thread.CurrentThread.CurrentUICulture.Name == "ru-RU")
            DefaultName = MessageTable.GetTextEnUS("DefaultNameBase.ReportApplication");
         else
            DefaultName = MessageTable.GetText("DefaultNameBase.ReportApplication");
         // Upper-casing is used for the comparison only; the returned name keeps the original case
         // of the base.
         string defaultNameBase = DefaultName.ToUpper();

         SclCommunication comm = SclObjectFinder.GetCommunicationSection();
         // Without a communication section the name is empty; Execute has already returned false
         // in that case.
         if (comm == null)
            return string.Empty;
         foreach (SclPrivate Private in comm.Privates)
         {
            if (Private.type == "Siemens-Application")
            {
               string name = PrivateTools.Parse(Private, 1)[0];
               if (name.ToUpper().StartsWith(defaultNameBase))
                  usedNamesNumber.Add(name.Substring(DefaultName.Length));
            }
         }

         int number = 1;
         while (usedNamesNumber.Contains(number.ToString()))
            number++;

         return DefaultName + number.ToString();
      }
   }
}
