using System;
using System.Collections;
using System.IO;

using Siemens.Fenbelia.IEC61850Msg;

using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
  {
    /// <summary>
    /// if all Fcdas are initialized with "patText.SIEMENS-DEFAULT", old pattern 
    /// then execute these command to sort the FCDAs for the new pattern.
    /// </summary>
  [Serializable]
  public class UpdateBufReportApplications : CompositeCommand
    {
    /// <summary>
    /// Keys that keep the three kinds of LN references apart in the index table.
    /// </summary>
    private const string m_GroupRefLNBase = "RefLNBase";
    private const string m_GroupRefLN0 = "RefLN0";
    private const string m_GroupRefLN = "RefLN";

    public UpdateBufReportApplications()
      {
      this.m_IsUndoable = true;
      this.NameStringId = "Commands.UpdateBufReportApplications";
      }

    #region implementation of CompositeCommand
    /// <summary>
    /// Initialize this UpdateBufReportApplications command. 
    /// </summary>
    /// <returns><c>true</c> successful, <c>false</c> otherwise. </returns>
    public override bool Initialize()
      {
      return true;
      }

    /// <summary>
    /// Executes this UpdateBufReportApplications command. 
    /// </summary>
    /// <returns><c>true</c> successful, <c>false</c> otherwise. </returns>
    public override bool Execute()
    {
        // The stack is cleared first so that Redo, which calls Execute, builds a new set of sub
        // commands instead of adding to the old ones.
        m_commandStack.Clear();
        CheckForNewPattern();
        m_IsExecuted = true;
        return true;
    }

    /// <summary>
    /// Undoes this UpdateBufReportApplications command. 
    /// </summary>
    /// <returns><c>true</c> successful, <c>false</c> otherwise. </returns>
    public override bool Undo()
      {
          // Undo is left to the composite base, which undoes the sub commands collected on the
          // stack.
          return base.Undo();
      }
    
    /// <summary>
    /// Redoes this UpdateBufReportApplications command. 
    /// </summary>
    /// <returns><c>true</c> successful, <c>false</c> otherwise. </returns>
    public override bool Redo()
      {
      return this.Execute();
      }
    #endregion
 
    /// <summary>
    ///   Description : 
    ///      this method iterates through all ReportApplications,
    ///      collects all sclLn reference informations from thei all FCDAs,
    ///      deletes all FCDAs and allocations from the ReportApplication
    ///      and then executes the sort method to sort the FCDAs for the 
    ///      new pattern. After that executes it the CreateAllocations method
    ///      to create the missing logical nodes from the logNode Collection.
    /// </summary>
    public void CheckForNewPattern()
      {
      bool typePattern = true;//false - by Name patText.SIEMENS-DEFAULT, true - whith typ
      // Only when the pattern type can be read and is the type based one are the data sets sorted
      // again.
      bool succeeded = ReportApplicationBase.GetPatternType(out typePattern);
      if (succeeded)
        {
        if (typePattern)
          {
          // we must sort the Fcdas for new pattern
          // for this we Create new Ap for each ReportApplication and sort 
          // the FCDAs to the new apKey
          ArrayList allRepApp = ReportApplicationBase.GetApplications();
          this.SortAllFcdasNew(ref allRepApp);
          }
        }
      }

    private void SortAllFcdasNew(ref ArrayList allRepApp)
      {
        //copy allocs
        Allocation[] allocs;

        //Allocations for new place------------
        System.Collections.Hashtable lnListForAllocs;
        SclFile file;
        DeleteApplication cmdDeleteApp;
        foreach (ApplicationBase curApp in allRepApp)
        {
            // only use the Siemens Reports
            // by now they could be different exept FCDAs here...
            if (!(curApp.IsReport && curApp.IsSiemensApplication))
            {
                // Only report applications that IsSiemensApplication accepts are rebuilt; all
                // others are left unchanged.
                continue;
            }

            // we use CreateAllocations which is using AllocTools.AllSclAllocations
            // we need to keep those allocations so that they are recreated, (must not
            // be removed in DeleteApplication)
            allocs = AllocTools.GetAllocations(curApp);
            // A missing allocation list stops the whole run; applications already handled stay
            // changed and their commands remain on the stack.
            if (allocs == null)
            {
                this.ErrorMessage = "SortAllFcdasNew() ***  allAllocs == null ";
                return;
            }

            // save all Fcdas for sorting in a separate File.
            file = new SclFile();

            // save LNList to re-Create allocations after deleting with new references
            // in FCDA.
            lnListForAllocs = new System.Collections.Hashtable();
            // The FCDAs and their LN references are copied out before the delete, since deleting
            // the application removes them.
            SaveAllFCDAsForNewSorting(curApp, ref file, ref lnListForAllocs);

            // delete only themselves as FCDA...
            cmdDeleteApp = new DeleteApplication();
            cmdDeleteApp.DeletePrivates = false;
            // A failed delete is only logged; the command is still pushed and the allocations are
            // still created again.
            if (!cmdDeleteApp.Initialize(curApp) || !cmdDeleteApp.Execute())
            {
                string _loglineMsg = curApp.Name;
                System.Console.WriteLine("Rangierung.DeleteApplicationFailed - {0}", _loglineMsg);
            }
            m_commandStack.Push(cmdDeleteApp);

            // we got REAL allocations, re-Create them
            CreateAllocations(curApp, file, ref lnListForAllocs);
        }
      }
    /// <summary>
    /// recreate allocations with new FCDAs
    /// </summary>
    /// <param name="app">ApplicationBase</param>
    /// <param name="file">sclfile with saved fcdas and lnlist</param>
    /// <param name="lnListForAllocs">list with key and index</param>
    private void CreateAllocations(ApplicationBase app, SclFile file, 
                                   ref System.Collections.Hashtable lnListForAllocs)
      {
      // new to match with lnListForAllocs
      int lnIndex = 0;
      // lnIndex counts FCDAs in the order SaveAllFCDAsForNewSorting added them, which keys the
      // index table; the copied LN containers in the file are skipped by the type check.
      foreach (Scl curFcda in file.Children)
        {
        if (curFcda.GetType() == typeof(SclFCDA))
          {
            SclFCDA _curFcda = curFcda as SclFCDA;

            // first search SclIdStruct for each LN
            SclIdStructNet[] _idStructLNBaseForLog = GetPathForCurLN(ref lnListForAllocs, m_GroupRefLNBase, lnIndex);
            // The reference is looked up only when the copy has one, and the result from the
            // station data replaces the copied container in the separate file.
            if (_curFcda.RefLNBase !=null)
            {
                SclLNBase _lnBase = SclObjectFinder.ScdScl.Parent.GetChildByIdStructArray(_idStructLNBaseForLog) as SclLNBase;
                _curFcda.RefLNBase = _lnBase;
            }

            SclIdStructNet[] _idStructLN0ForLog = GetPathForCurLN(ref lnListForAllocs, m_GroupRefLN0, lnIndex);
            if (_curFcda.RefLN0 != null)
            {
                SclLN0 _lN0 = SclObjectFinder.ScdScl.Parent.GetChildByIdStructArray(_idStructLN0ForLog) as SclLN0;
                _curFcda.RefLN0 = _lN0;
            }

            SclIdStructNet[] _idStructLNForLog = GetPathForCurLN(ref lnListForAllocs, m_GroupRefLN, lnIndex);
            if (_curFcda.RefLN != null)
            {
                SclLN _ln = SclObjectFinder.ScdScl.Parent.GetChildByIdStructArray(_idStructLNForLog) as SclLN;
                _curFcda.RefLN = _ln;
            }

          ++lnIndex;
          CreateAllocationSource cmdExt = new CreateAllocationSource();
          if (!cmdExt.Initialize(app, _curFcda))
            {
            this.ErrorMessage = "CreateAllocations() *** CreateAllocationSourc.Initialize() = false...";
            System.Console.WriteLine("CreateAllocations() *** cas.Initialize() = false...");
            // On failure the loop stops, so the remaining FCDAs of this application get no
            // allocation.
            break;
            }
          if (cmdExt.Execute())
            {
            m_commandStack.Push(cmdExt);
            }
          else
            {
            this.ErrorMessage = "CreateAllocations() *** CreateAllocationSourc.Execute() = false... ";
            // A failed command is undone here and not pushed, so the composite undo does not touch
            // it again.
            cmdExt.Undo();
            break;
            }
          }
        }      
      }

    /// <summary>
    /// save sorting orders
    /// copy all FCDAs from dataset to file scl with all containers
    /// and fill a hashlist with all LN references (needed to recreate allocs)
    /// </summary>
    /// <param name="app">ApplicationBase</param>
    /// <param name="file">SclFile</param>
    /// <param name="lnListForAllocs">hashtable with index as key and idstructarray</param>
    private void SaveAllFCDAsForNewSorting(ApplicationBase app, ref SclFile file,
                                            ref System.Collections.Hashtable lnListForAllocs)
      {
      if (app == null || file == null || lnListForAllocs == null)
        {
        return;
        }

      foreach (SclDataSet curDataset in app.DataSets)
        {
        foreach (SclFCDA curFcda in curDataset.FCDAs)
          {
            // copy sclRef from CurFcda to save ref attributes, which was lost with fcda delete
          SclFCDA fcdaCopy = file.CreateSclContainer(SclClassIdNet.FCDA, -1) as SclFCDA;
          fcdaCopy.Copy(curFcda);


          if (curFcda.RefLNBase != null)
            {
            //save reference
            SclLNBase curLNBase = file.CreateSclContainer(SclClassIdNet.LNBase, -1) as SclLNBase;
            curLNBase.Copy(curFcda.RefLNBase);
            fcdaCopy.RefLNBase = curLNBase;
            }
          //fill lists
            FillTable(ref lnListForAllocs, m_GroupRefLNBase, curFcda.RefLNBase);

          if (curFcda.RefLN0!=null)
            {
            //save reference
            SclLN0 curLN0 = file.CreateSclContainer(SclClassIdNet.LN0, -1) as SclLN0;
            curLN0.Copy(curFcda.RefLN0);
            fcdaCopy.RefLN0 = curLN0;
            }
          //fill lists
            FillTable(ref lnListForAllocs, m_GroupRefLN0, curFcda.RefLN0);
          if (curFcda.RefLN != null)
            {
            //save reference
            SclLN curLN = file.CreateSclContainer(SclClassIdNet.LN, -1) as SclLN;
            curLN.Copy(curFcda.RefLN);
            fcdaCopy.RefLN = curLN;
            }
          //fill lists
            FillTable(ref lnListForAllocs, m_GroupRefLN, curFcda.RefLN);
          }
        }
      }

    /// <summary>
    /// add a new lns to list with a index to 
    /// map this ln with a new allocation index
    /// </summary>
    /// <param name="lnListForAllocs">a list with key and ln info</param>
    /// <param name="curKey">a index as key</param>
    /// <param name="lnCur">an LNBase Object</param>
    private void FillTable(ref System.Collections.Hashtable lnListForAllocs, string curKey, SclLNBase lnCur)
      {
        if (!lnListForAllocs.ContainsKey(curKey))
        {
            lnListForAllocs.Add(curKey, new System.Collections.Hashtable());
        }

        // The next index is the current count, so entries are numbered 0, 1, 2, ... in the order
        // they are added.
        int lastIndex = (lnListForAllocs[curKey] as System.Collections.Hashtable).Count;

        SclIdStructNet[] idStructArray = null;
        if (lnCur != null)
        {
            idStructArray = lnCur.IdStructArray;
        }
        (lnListForAllocs[curKey] as System.Collections.Hashtable).Add(lastIndex, idStructArray);
      }

    /// <summary>
    /// find whether key and index in list
    /// </summary>
    /// <param name="lnListForAllocs"></param>
    /// <param name="curKey"></param>
    /// <param name="curIndex"></param>
    /// <returns></returns>
    private SclIdStructNet[] GetPathForCurLN(ref System.Collections.Hashtable lnListForAllocs, string curKey, int curIndex)
      {
      SclIdStructNet[] retVal = null;

      if (lnListForAllocs.ContainsKey(curKey))
        {
        // Returns null when the group or the index is missing.
        retVal = (lnListForAllocs[curKey] as System.Collections.Hashtable)[curIndex] as SclIdStructNet[];
        }
      return retVal;
      }
    }
  }
