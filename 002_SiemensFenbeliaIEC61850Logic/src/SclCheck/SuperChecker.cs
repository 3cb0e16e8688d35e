/*
 * Runs consistency checks over a loaded SCL model and reports what it finds as console text.
 * CheckDataSets matches the data sets attached to applications against every data set found under
 * the IEDs of the SCD, and flags empty ones, repeated FCDA targets, doubles and leftovers.
 * CheckControlBlocks walks the communication subnetworks to check GSE entries and the GSEControls
 * they point to. CheckControlBlockPrivates and CheckClockmasterFlags inspect private entries on
 * connected access points. All members are static and read shared state through SclObjectFinder
 * and ApplicationBase, so the model must be loaded before any of them runs. The bool checks start
 * at true and turn false only on findings they treat as errors; other findings just print.
 */
using System;
using System.Collections;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.SclCheck
{
	/// <summary>
	/// Summary description for SuperChecker.
	/// </summary>
	public class SuperChecker
	{
        protected SuperChecker()
		{
		}

        public static bool CheckDataSets()
        {
            // Used as a pool: each data set met under an application is removed from it. A data
            // set missing from the pool was already removed for an earlier application, or was
            // never under an IED. Whatever is left at the end is not referenced by any
            // application.
            ArrayList allDataSets = GetDataSetsByIED();
			// Taken before any removal, for the closing summary line.
			int dsCount = allDataSets.Count;

            bool bResult = true;

			foreach(ApplicationBase app in ApplicationBase.GetApplications())		
			{
                foreach (SclDataSet ds in app.DataSets)
				{
					SclLDevice ld = ds.get_Parent( SclClassIdNet.SclLDevice ) as SclLDevice;
					SclAccessPoint ap = ds.get_Parent( SclClassIdNet.SclAccessPoint ) as SclAccessPoint;
					SclIED ied = ds.get_Parent( SclClassIdNet.SclIED) as SclIED;
					// Data sets not attached to both an access point and an IED are skipped
					// entirely, so they are neither checked nor taken out of the pool.
					if(ap == null || ied == null)
						continue; // das DataSet ist irgendwie nicht vollständig eingehängt!

					string ldInst = ld==null? "<no LDevice>": ld.inst;

                    // An empty data set fails the check, but processing continues; its FCDA loop
                    // simply does nothing.
                    if (ds.FCDACount == 0)
                    {
                        Console.WriteLine("SuperChecker bemängelt: Leeres DataSet '{0}' in '{1}/{2}/{3}/{4}'!", ds.name, ied.name, ap.name, ldInst, ds.Parent.Id);
                        bResult = false;
                    }

			        ArrayList dataAttributes = new ArrayList();
                    foreach (SclFCDA fcda in ds.FCDAs)
					{
						// Joins the seven FCDA fields with dots: daName "stVal", doName "Pos", fc
						// "ST", ldInst "CTRL", prefix "Q0", lnClass "XCBR", lnInst "1" gives
						// "stVal.Pos.ST.CTRL.Q0.XCBR.1".
						string rdRef = fcda.daName + "." + fcda.doName + "." + fcda.fc + "." + fcda.ldInst + "." + fcda.prefix + "." + fcda.lnClass + "." + fcda.lnInst;
						// A repeated key only prints a warning and leaves bResult unchanged.
						if(dataAttributes.Contains(rdRef))
                        {
							Console.WriteLine("SuperChecker warnt: DataSet DataSet '{1}/{2}/{3}/{4}/{5}' referenziert in mehreren FCDAs dasselbe DA:{6}.", app.Name, ied.name, ap.name, ldInst, ds.Parent.Id, ds.name, rdRef);
						}
                        else
                        {
							dataAttributes.Add(rdRef);
						}					
					}

					if(allDataSets.Contains(ds))
						allDataSets.Remove(ds);
					else
                    {
						Console.WriteLine("SuperChecker warnt: DataSet '{1}/{2}/{3}/{4}/{5}' ist mehrfach referenziert.", app.Name, ied.name, ap.name, ldInst, ds.Parent.Id, ds.name);
                        bResult = false;
                    }
                }
			}
			// Anything still in the pool was found under an IED but not under any application.
			if(allDataSets.Count>0)
            {
				Console.WriteLine("SuperChecker bemängelt: {0} nicht-referenzierte DataSets gefunden!", allDataSets.Count);
                bResult = false;
            }

			Console.WriteLine("SuperChecker sagt: {0} DataSets geprüft...", dsCount);

            return bResult;
        }

		/// <summary>
		/// For each access point, collects the names of its GSEControls and ReportControls, then
		/// checks the Siemens privates of the connected access point that refers to it against
		/// those names. It only prints and returns nothing.
		/// </summary>
		public static void CheckControlBlockPrivates()
		{
			foreach(SclIED ied in SclObjectFinder.ScdScl.IEDs)
			{
				foreach( SclAccessPoint ap in ied.AccessPoints)
				{
					// Fresh lists for each access point, so names are matched only within the same
					// access point.
					ArrayList GSEControls = new ArrayList();	
					ArrayList ReportControls = new ArrayList();	
					
					if(ap.Server!=null)
					{
						foreach( SclLDevice ld in ap.Server.LDevices)
						{
							if(ld.LN0 != null)
							{
								foreach(SclGSEControl ctrl in ld.LN0.GSEControls)
									GSEControls.Add(ctrl.name);
							}
							foreach(SclLNBase lnB in ld.LNBases)
							{
								foreach(SclReportControl ctrl in lnB.ReportControls)
									ReportControls.Add(ctrl.name);
							}
						}
					}
					else
					{
						// Without a server, ReportControls come from the access point's own LNs,
						// and no GSEControls are collected.
						foreach(SclLN ln in ap.LNs)
						{
							foreach(SclReportControl ctrl in ln.ReportControls)
								ReportControls.Add(ctrl.name);
						}
					}

                    // kein Test, ob die Controls verarbeitet sind, weil es einen speziellen Check dafür gibt.
                    //try to resolve ConnectedAPs	
					SclConnectedAP cap = SclObjectFinder.GetFirstReferencingContainerByType( ap, SclClassIdNet.SclConnectedAP ) as SclConnectedAP;
					// An access point that no connected access point refers to has no privates to
					// check.
					if( cap==null )
						continue;

					foreach(SclPrivate p in cap.Privates)
					{
						if(p.type=="Siemens-Application-ReportControl")
						{
							// The content is parsed into four fields; the ReportControl name is
							// read from index 3 here, and the GSEControl name from index 2 below.
							string[] retvals = PrivateTools.Parse(p,4);
							if(!ReportControls.Contains(retvals[3]))
								System.Console.WriteLine( "SuperChecker bemängelt: Private gefunden, das auf ein nicht existierendes ReportControl verweist: ConnAP: " + cap.iedName + p.IdNamePath + "content: " + p.Content );
						}

						if(p.type=="Siemens-Application-GSEControl")
						{
							string[] retvals = PrivateTools.Parse(p,4);
							if(!GSEControls.Contains(retvals[2]))
								System.Console.WriteLine( "SuperChecker bemängelt: Private gefunden, das auf ein nicht existierendes GSEControl verweist: ConnAP: " + cap.iedName + p.IdNamePath + "content: " + p.Content );
						}

					}
				}
			}

		}


        public static bool CheckControlBlocks()
        {
            SclCommunication comm = SclObjectFinder.GetCommunicationSection();
            // Without a communication section the check fails at once and prints nothing.
            if (comm == null)
                return false;

            bool bResult = true;

            // Counts every GSE visited, for the summary line.
            int i = 0;

			// Holds each referenced GSEControl object once; a second GSE pointing at the same
			// control fails the check.
			ArrayList gseControls = new ArrayList();
            foreach (SclSubNetwork subNw in comm.SubNetworks)
			{
                foreach(SclConnectedAP ap in subNw.ConnectedAPs)
				{
                    string apAlias = ap.iedName + "/" + ap.apName;

					foreach(SclGSE gse in ap.GSEs)
					{
						i++;
						SclP p = AccessPointTools.FindP(gse, "APPID");
						// A missing APPID, or one GSEAppId cannot turn into a hexadecimal string,
						// is printed but does not change bResult.
						if(p==null)
                        {
                            if (gse.Address == null)
                                Console.WriteLine("SuperChecker bemängelt: gse ohne Address Section gefunden" + gse.IdNamePath);
							System.Console.WriteLine("SuperChecker bemängelt: GSE ohne APPID gefunden: " + gse.IdNamePath);
						}
                        else
                        {
                            GSEAppId appid = new GSEAppId(p.Content);
                            if (appid.GSEAppIdAsHexadecimalString == string.Empty)                 
                                System.Console.WriteLine("SuperChecker bemängelt: GSE mit ungültiger APPID gefunden: " + p.Content + " at:" + gse.IdNamePath);
                        }

                        if (gse.RefGSEControl == null)
                        {
                            Console.WriteLine("SuperChecker bemängelt: GSE ohne Referenz auf das GSEControl gefunden ({0}/{1})!", subNw.name, apAlias);
                            bResult = false;
                        }
                        else if (gseControls.Contains(gse.RefGSEControl))
                        {
                            Console.WriteLine("SuperChecker bemängelt: GSEControl '{0}/{1}/{2}' mehrfach referenziert!", subNw.name, apAlias, gse.RefGSEControl.name);
                            bResult = false;
                        }
                        else
                        {
                            gseControls.Add(gse.RefGSEControl);
                        }
                    }					
				}
			}


            // GoIDs in den GSEControl-Blöcken durchsuchen
            ArrayList allGoIDs = new ArrayList();
            // The appID of each GSEControl, called GoID in the messages, must be unique among the
            // controls gathered above. Controls that no GSE references are not part of this check.
            foreach (SclGSEControl ctrl in gseControls)
            {
                if (allGoIDs.Contains(ctrl.appID))
                {
                    Console.WriteLine("SuperChecker bemängelt: GoID=\"" + ctrl.appID + "\" (appId im GSEControl) ist nicht eindeutig.");
                    bResult = false;
                }
                else
                {
                    allGoIDs.Add(ctrl.appID);
                }
            }


            Console.WriteLine("SuperChecker sagt: {0} GSEs und {1} GSEControls geprüft.", i, gseControls.Count);

            return bResult;
        }

        /// <summary>
        /// Gathers data sets from every LNBase under each LDevice of an access point's server, and
        /// from the access point's own LNs. Returns an empty list when no SCD is loaded or it has
        /// no IEDs.
        /// </summary>
        private static ArrayList GetDataSetsByIED()
        {            
            ArrayList allDataSets = new ArrayList();

            if (SclObjectFinder.ScdScl == null || SclObjectFinder.ScdScl.IEDCount == 0)
                    return allDataSets;

            foreach(SclIED ied in SclObjectFinder.ScdScl.IEDs)
			{
				foreach(SclAccessPoint ap in ied.AccessPoints)
				{
					if(ap.Server!=null)
					{
						foreach(SclLDevice ld in ap.Server.LDevices)
						{
							foreach(SclLNBase lnB in ld.LNBases)
								allDataSets.AddRange(lnB.DataSets);
						}
					}
					foreach(SclLNBase lnB in ap.LNs)
						allDataSets.AddRange(lnB.DataSets);
				}
			}
            return allDataSets;
        }

		public static bool CheckClockmasterFlags()
		{
			// A missing SCD or communication section fails the check without output.
			if(SclObjectFinder.ScdScl == null)
				return false;
			if(SclObjectFinder.ScdScl.Communication == null)
				return false;

			SclConnectedAP primaryTimeserver = null;                     
			SclConnectedAP secondaryTimeserver = null;                     
            bool bResult = true;
			foreach(SclSubNetwork subNw in SclObjectFinder.ScdScl.Communication.SubNetworks)
			{
				foreach(SclConnectedAP ap in subNw.ConnectedAPs)
				{
					foreach(SclPrivate p in ap.Privates)
					{
						// Only privates of this type are considered; any content other than the
						// two values tested below is ignored.
						if(p.type != "Siemens-SNTP")
							continue;

						if(p.Content == "0") // 0 = PRIMARY
							if(primaryTimeserver!=null)
                            {
                                System.Console.WriteLine("CheckTimesserverFlags:SuperChecker panics! More than one \"primary\" Flag found");
                                bResult = false;
                            }
							else
								primaryTimeserver = ap;                     
						if(p.Content == "1") // 1 = SECONDARY
							if(secondaryTimeserver!=null)
                            {
                                System.Console.WriteLine("CheckTimesserverFlags:SuperChecker panics! More than one \"secondary\" Flag found");
                                bResult = false;
                            }
							else
								secondaryTimeserver = ap;                     
					}
				}
			}

			// The primary server must link to an access point whose clock attribute is the string
			// "true". Having no primary at all is only reported as information.
			if(primaryTimeserver!=null)
			{
				if(primaryTimeserver.RefAccessPoint == null)
                {
					System.Console.WriteLine("CheckTimesserverFlags:SuperChecker panics! Primary Timeserver is not linked to AccessPoint");
                    bResult = false;
                }
				else if(primaryTimeserver.RefAccessPoint.clock != "true")
                {
					System.Console.WriteLine("CheckTimesserverFlags:SuperChecker panics! Panic! primary Timeserver has no clock flag");
                    bResult = false;
                }
			}
			else
            {
				System.Console.WriteLine("CheckTimeserverFlags: SuperChecker says: Info: No Primary Timeserver Flag");
                if (secondaryTimeserver != null)
                    System.Console.WriteLine("CheckTimeserverFlag: SuperChecker warns: Second Timeserver Flag found without First Timeserver Flag");
            }
            // Problems with the secondary server are printed but leave bResult unchanged, unlike
            // problems with the primary.
            if (secondaryTimeserver != null)
            {
                if (secondaryTimeserver.RefAccessPoint == null)
                    System.Console.WriteLine("CheckTimesserverFlags: SuperChecker panics! Secondary Timeserver is not linked to AccessPoint");
                else if (secondaryTimeserver.RefAccessPoint.clock != "true")
                    System.Console.WriteLine("CheckTimeserverFlags: SuperChecker panics! Secondary Timeserver has no clock flag");
            }
            else
                System.Console.WriteLine("CheckTimeserverFlags: SuperChecker says: Info: No Secondary Timeserver Flag found");

            return bResult;
		}
	}
}
