/*
 * Adds an FCDA to a data set as an undoable command. The FCDA is either built from the source
 * object's LN, functional constraint, DO and DA names or copied from an existing FCDA. Initialize
 * stores the data set as an id path together with one of those two inputs. Execute resolves the
 * path, creates the FCDA and marks the data set modified. Undo resolves the stored FCDA path and
 * deletes the FCDA again. Execute and Undo reach model objects only through the stored id paths.
 */
using System;
using System.Diagnostics;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Siprotec.SclNET;
using PTD = Siemens.PTD;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
{
   [Serializable]
   internal class CreateLConnectionSource : PTD.CommandHandling.Command
   {
      #region Klassenvariablen
      /// <summary>
      /// Der Trace-Switch für diese Klasse
      /// </summary>
      private static readonly PTD.TraceSwitch s_traceSwitch = new PTD.TraceSwitch("FENBELIA_IEC61850Logic_CreateLConnectionSource",
         "Traces vom Kommando CreateLConnectionSource");
      #endregion

      #region Membervariablen
      /// <summary>
      /// Das AllocObjekt des Quellobjekts.
      /// </summary>
      AllocObject m_SourceObject = null;

      /// <summary>
      /// Pfad des <see cref="DataSet"/>.
      /// </summary>
      SclIdStructNet[] m_DataSetPath = null;
      /// <summary>
      /// Pfad des <see cref="FCDA"/>.
      /// </summary>
      SclIdStructNet[] m_FcdaPath = null;

      /// <summary>
      /// Für den Undo dieses Kommandos wird festgehalten ob die Modified Flag des DataSet bereits gesetzt ist
      /// </summary>
      private bool m_DataSetModifiedFlagHasBeenSet = false;

      /// <summary>
      /// Wird auf die Referenz des neu erstellen FCDA's gesetzt
      /// </summary>
      [NonSerialized]
      private SclFCDA m_newFCDA = null;
      #endregion

      #region Eigenschaften
      /// <summary>
      /// Liefert das neu erstellte FCDA.
      /// </summary>
      public SclFCDA NewFCDA
      {
         get { return m_newFCDA; }
      }
      #endregion

      #region Konstruktoren
      /// <summary>
      /// Standardkonstruktor
      /// </summary>
      public CreateLConnectionSource()
      {
         NameStringId = "Commands.CreateLConnectionSource_OLD";
         m_IsUndoable = true;

         PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'CreateLConnectionSource' wurde erstellt.", "CreateLConnectionSource.CreateLConnectionSource()");
      }
      #endregion

      #region Methoden
      public bool Initialize(SclDataSet dataSet, AllocObject sourceObj)
      {
         if (dataSet == null || sourceObj == null)
            return false;

         m_DataSetPath = dataSet.IdStructArray;
         m_SourceObject = sourceObj;

         PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'CreateLConnectionSource' wurde erfolgreich intialisiert.", "CreateLConnectionSource.Initialize()");
         return true;
      }

      /// <summary>
      /// This is the copy variant. The given FCDA becomes the template for Execute, and
      /// m_SourceObject is cleared so that Execute takes the CreateFcdaBySclFcda branch. m_FcdaPath
      /// is set here, but Execute overwrites it with the path of the copy.
      /// </summary>
      public bool Initialize(SclDataSet dataSet, SclFCDA fcda)
      {
         if (dataSet == null || fcda == null)
            return false;

         m_DataSetPath = dataSet.IdStructArray;
         m_SourceObject = null;
         m_newFCDA = fcda;
         m_FcdaPath = fcda.IdStructArray;

         PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Das Kommando 'CreateLConnectionSource' wurde erfolgreich intialisiert.", "CreateLConnectionSource.Initialize()");


         return true;
      }

      public override bool Execute()
      {
         SclDataSet dataSet = SclObjectFinder.ResolveIdStructArray(m_DataSetPath) as SclDataSet;
         // This reads as dataSet == null || (both inputs null), because && binds tighter than ||.
         // One of the two Initialize overloads must therefore have succeeded before Execute can
         // run.
         if (dataSet == null || m_SourceObject == null && m_newFCDA == null)
            return false;

         SclFCDA  newFcda = null;

         // A non-null m_newFCDA selects copying. After a successful Execute it holds the created
         // FCDA, so a later Execute would copy that FCDA.
         if (m_newFCDA == null)
            newFcda = CreateFcdaBySclObjects(dataSet, m_SourceObject);
         else
            newFcda = CreateFcdaBySclFcda(dataSet);

         if (newFcda == null)
         {
            PTD.Trace.WriteLineIf(s_traceSwitch.TraceError, "FCDA konnte nicht erstellt werden!", "CreateLConnectionSource.Execute()");
            return false;
         }
         // The return value of SetModifiedFlag is kept so that Undo resets the data set's flag
         // only when this call reported setting it.
         m_DataSetModifiedFlagHasBeenSet = DataSetTools.SetModifiedFlag(dataSet);

         m_FcdaPath = newFcda.IdStructArray;
         m_newFCDA  = newFcda;
         m_IsExecuted = true;

         return true;
      }

      public override bool Undo()
      {
         SclFCDA newFcda = SclObjectFinder.ResolveIdStructArray(m_FcdaPath) as SclFCDA;
         if (newFcda == null)
            return false;

         //modified-flag des Datensatzes zurücksetzen 
         if (m_DataSetModifiedFlagHasBeenSet)
            DataSetTools.UnsetModifiedFlag(newFcda.Parent as SclDataSet);

         // The flag is reset before the deletion because newFcda.Parent is the only route to the
         // data set here. Undo fails when the FCDA path no longer resolves or DeleteChild reports
         // an error.
         if (newFcda.Parent.DeleteChild(newFcda) != SclErrorNet.sclErrOK)
            return false;

         m_IsExecuted = false;
         return true;
      }

      public static SclFCDA CreateFcdaBySclObjects(SclDataSet dataSet, AllocObject sourceObj)
      {
         if (dataSet == null || sourceObj == null)
            return null;

         SclFCDA newFcda = dataSet.CreateFCDA(-1);
         if (newFcda == null)
            return null;
         SclLN refLN = sourceObj.LNBase as SclLN;

         newFcda.RefLNBase = sourceObj.LNBase;
         newFcda.fc = sourceObj.FcName;

         // DO and DA names are written only when the source object has a DO or DA. A source that
         // is only an LN yields an FCDA that holds just the LN reference and the fc.
         if (sourceObj.DO != null)
            newFcda.doName = sourceObj.DoName;
         if (sourceObj.DA != null)
            newFcda.daName = sourceObj.DaName;

         return newFcda;
      }

      private SclFCDA CreateFcdaBySclFcda(SclDataSet dataSet)
      {
         if (dataSet == null)
            return null;

         SclFCDA newFcda = dataSet.CreateFCDA(-1);
         if (newFcda == null)
            return null;
         // After Copy, the LN references are assigned explicitly from the template. Each one is
         // set only when the template's reference is non-null.
         newFcda.Copy(m_newFCDA);

         if (m_newFCDA.RefLNBase != null)
            newFcda.RefLNBase = m_newFCDA.RefLNBase;
         if (m_newFCDA.RefLN != null)
            newFcda.RefLN = m_newFCDA.RefLN;
         if (m_newFCDA.RefLN0 != null)
            newFcda.RefLN0 = m_newFCDA.RefLN0;

         return newFcda;
      }
      #endregion
   }
}
