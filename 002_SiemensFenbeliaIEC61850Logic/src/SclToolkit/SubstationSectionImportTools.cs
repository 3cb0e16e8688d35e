using System;
using System.Collections;
using System.Windows.Forms;
using Siemens.Siprotec.SclNET;
using Siemens.Siprotec.XmlParserNET;
using Siemens.PTD.CommandHandling;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.Control;

namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	/// <summary>
	/// Static helper for the substation section; all state is static, so one check result is shared
	/// by the whole process.
	/// </summary>
	public class SubstationSectionImportTools
	{

         /** Konstruktor **/
		private SubstationSectionImportTools()
		{
		}

        //-----------------------------
        // Statische Membervariablen
        //-----------------------------
        static bool m_IsSubstationSectionChecked = false;
        /// <summary>
        /// Set through IsSubstationSectionChanged; while true, CheckSubstationSection runs its full
        /// check even if a check already passed.
        /// </summary>
        static bool m_IsSubstationSectionChanged = false;
        /// <summary>
        /// Set to true at the start of every full check and to false only when the check finds no
        /// voltage levels and no LNodes left.
        /// </summary>
        static bool m_IsSubstationSectionNotEmptyAfterCheck = false;


        //-----------------------------
        // Statische Properties
        //-----------------------------
        static public bool IsSubstationSectionChanged
        {
            // Setting either true or false clears the checked flag, so any write forces the next
            // check to run.
            set
            {
                m_IsSubstationSectionChanged = value;
                m_IsSubstationSectionChecked = false;
            }
        }

        static public bool IsSubstationSectionNotEmptyAfterCheck
        {
            get
            {
                return m_IsSubstationSectionNotEmptyAfterCheck;
            }
        }

        /// <summary>
        /// Liest aus einem mitgegebenen IED den privaten Abschnitt "Siemens-IED-Substation" aus, parst diesen und holt
        /// daraus den Abschnitt "SubstationSection". Der letztere wird in den <see cref="QualityChecker.SclSubstationRoot">Substation-ROOT des Projekts</see> geholt
        /// und ist ab dann der Default-Substation-Abschnitt, egal, ob er der jetzt vorhandene ist oder nicht.
        /// Ist schon ein <see cref="QualityChecker.SclSubstationRoot">Substation-ROOT</see> vorhanden, so wird geprüft, ob der ggf. bereits vorhandene private Abschnitt sich
        /// unterscheidet. In diesem Fall wird der Inhalt des Abschnitts aktualisiert.
        /// </summary>
        /// <param name="ied">Das IED, das wird untersucht</param>
        /// <returns>true und "keine Fehlermeldung" oder false und Fehlermeldung</returns>
        public static bool ImportFromPrivateSubstationSection(SclIED ied)
        {
            if (ied == null)
                return false;

            // The private holds a serialized SCL document whose substation is merged into the
            // project below.
            SclPrivate privIED = PrivateTools.GetPrivateByType(ied.Privates, "Siemens-IED-Substation");

            // wenn dieses IED keinen privaten Inhalt hat, dann kann ich die Substation nicht holen
            if (privIED == null)
                return true; // keine Fehlermeldung

            SclFile sclSubst = new SclFile();
            // The content is parsed as SCD; only SclSCL children of the parsed file are used.
            sclSubst.ReadFromString(privIED.Content, FileFormatNet.Scd);

            // delete tested private
            privIED.Parent.DeleteChild(privIED);

            // The private is removed before merging, so a failed merge below still leaves it
            // deleted and it will not be read a second time.
            foreach (Scl item in sclSubst.Children)
            {
                SclSCL scl = item as SclSCL;
                if (scl == null)
                    continue;

                // Only a single substation is merged; documents with several substations are
                // skipped.
                if (scl.Substations.Length != 1) 
                    continue;

                // Assumes the project already has at least one substation; the merge always
                // targets the first one.
                SclSubstation substOld = SclObjectFinder.ScdScl.Substations[0];
                SclSubstation substNew = scl.Substations[0];
                SclVoltageLevel vltOld;

                // Voltage levels and bays are matched by Id, not by name; existing ones are kept
                // unchanged.
                foreach (SclVoltageLevel item2 in substNew.VoltageLevels)
                {
                    vltOld = substOld.get_ChildById(SclClassIdNet.SclVoltageLevel, item2.Id) as SclVoltageLevel;
                    if (vltOld == null)
                    {
                        vltOld = substOld.CreateVoltageLevel(-1);   
                        if (vltOld == null)
                            return false;
                        if (vltOld.Copy(item2) != SclErrorNet.SclErrOk)
                            return false;
                      
                        // Copied elements named TEMPLATE get a name that is unique among their
                        // siblings.
                        if (vltOld.name == "TEMPLATE")
                          vltOld.name = SclNaming.CreateUniqueChildName(substOld, SclClassIdNet.SclVoltageLevel);
                        // A new voltage level is copied whole, so its bays need no separate
                        // merge; the loop goes on with the next voltage level.
                        continue;
                    }

                    // Reached only when the voltage level already existed; each missing bay is
                    // created and copied from the imported one.
                    foreach (SclBay item3 in item2.Bays)
                    {
                        SclBay bayOld = vltOld.get_ChildById(SclClassIdNet.SclBay, item3.Id) as SclBay;
                        if (bayOld == null)
                        {
                            bayOld = vltOld.CreateBay(-1);
                            if (bayOld == null)
                                return false;
                            if (bayOld.Copy(item3) != SclErrorNet.SclErrOk)
                                return false;
                            if (bayOld.name == "TEMPLATE")
                                bayOld.name = SclNaming.CreateUniqueChildName(vltOld, SclClassIdNet.SclBay);
                        }
                    }

                }

            }

            return true;
        }

        /// <summary>
        /// Returns null for a null substation, the first parsed field of the first matching
        /// private, or an empty string if no private matches.
        /// </summary>
        public static string FindMatchingPrivateApplicationText(SclSubstation subst)
        {
            if (subst == null)
                return null;

            foreach (SclPrivate p in subst.Privates)
			{
                if (p.type == "Siemens-s7ManagerName")
                {
					// The private content is split into 11 fields; only the first one is returned.
					string sTypeCreatingFenbelia = PrivateTools.Parse(p, 11 )[0];
                            return sTypeCreatingFenbelia;
                }
			}
            return string.Empty;
        }

        /// <summary>
        /// Startet die Prüf- und Korrekturroutinen für den Abschnitt <see cref="QualityChecker.SclSubstationRoot">Substation</see> in den Konstruktions-Daten.
        /// </summary>
		public static bool CheckSubstationSection()
		{
            bool bResult = false;
            // Checks only the first substation; without a file manager, a root or a substation the
            // result is false.
            if ( SclFileManager.Instance != null && SclFileManager.Instance.ScdRoot != null && SclFileManager.Instance.ScdRoot.SubstationCount>0 )
			    bResult = CheckSubstationSection( SclFileManager.Instance.ScdRoot.Substations[0], SclFileManager.Instance.ScdRoot.IEDs );

			return bResult;
		}

        /// <summary>
        /// Startet die Prüf- und Korrekturroutinen für den übergebenen Abschnitt <code>subst</code>.
        /// </summary>
        /// <param name="subst">Der zu prüfende <see cref="QualityChecker.SclSubstationRoot">Substation</see> Abschnitt.</param>
        /// <param name="ieds">Die in dem SclFile, in den der Abschnitt gehört, vorhandene <see cref="Siemens.Siprotec.SclNET.SclIEDs">IED-Menge</see>.</param>
        /// <returns>
        /// <code>true</code>, wenn keine schwerwiegenden Fehler gefunden wurden oder notwendige Löschungen rechtzeitig verarbeitet oder weitere Aufrufe getätigt wurden.
        /// In allen anderen Fällen wird <code>false</code> zurückgeliefert.
        /// </returns>
		public static bool CheckSubstationSection(SclSubstation subst, SclIED[] ieds)
		{
			if(subst==null || ieds==null)
				return false;

            // Assumes non-empty until the check proves otherwise; early returns below keep this
            // true.
            m_IsSubstationSectionNotEmptyAfterCheck = true;

            // Skips the work when the last check passed and nothing has been reported as changed
            // since.
            if (m_IsSubstationSectionChecked && !m_IsSubstationSectionChanged)
            {
                Console.WriteLine("CheckSubstationSection() *** SubstationSection ist gültig, keine Prüfung ist notwendig\n");
                return true;
            }

            // A single empty voltage level with a single empty bay is left as it is and not marked
            // as checked.
            if (IsSubstationDummy(subst))
                 return true;

            // The parent SCL is completed before references are resolved against the IED list.
            subst.Parent.Complete();


            // Maps IED name to true when that IED is missing from the project, so each name is
            // looked up in the IED list only once.
            Hashtable dicIEDfound = new Hashtable();

            ArrayList allLNodes;
			string iedname;
			bool iedFound, found; 
			foreach(SclVoltageLevel vlev in subst.VoltageLevels)
			{
				foreach(SclBay bay in vlev.Bays)
				{
                   allLNodes = GetDescendants(bay, SclClassIdNet.SclLNode);
                   foreach (SclLNode lNode in allLNodes)
				   {
					    iedname = lNode.iedName;
						if(!dicIEDfound.Contains(iedname))
						{
							iedFound=false;
							foreach(SclIED ied in ieds)
								if(ied.name == iedname)
								{
									iedFound=true;
									break;
								}
							if(!iedFound)   // in der Substation referenziertes IED ist nicht projektiert
							{
								// Any failed delete ends the check with false and leaves the
								// section partly cleaned and not marked as checked.
								if(!DeleteOneItem(lNode))
  									return false;
								dicIEDfound.Add(iedname, true);
							}
							else
                                dicIEDfound.Add(iedname, false);
						}
						else
						{
							found = (bool)dicIEDfound[iedname];
							if(found)
								if(!DeleteOneItem(lNode))
  									return false;
						}
					}
					// Collected again after the deletions so that the emptiness test sees the
					// current state of the bay.
					ArrayList lnodes = GetDescendants(bay, SclClassIdNet.SclLNode);
					if(lnodes.Count==0)   // wenn ich jetzt keine Referenz mehr im Bay habe, dann löschen
						if(!DeleteOneItem(bay))
  							return false;
				}

				ArrayList lnodesVlevel = GetDescendants(vlev, SclClassIdNet.SclLNode);
				if(vlev.BayCount==0 && lnodesVlevel.Count==0)  // wenn ich jetzt keine Referenz mehr im Spannungslevel habe und keine Bays mehr da sind, dann löschen
  					if(!DeleteOneItem(vlev))
  						return false;
			}
			ArrayList lnodesSubst = GetDescendants(subst, SclClassIdNet.SclLNode);
			// When nothing is left, the substation is replaced through a command so that the
			// change goes through the command manager.
			if(subst.VoltageLevelCount==0 && lnodesSubst.Count==0)
			{
                m_IsSubstationSectionNotEmptyAfterCheck = false;

				ReplaceSubstation x = new ReplaceSubstation(); // delete substation in scd
                if (x != null)
                {
                    x.Initialize(null);
                    CommandManager.Instance.Execute(x);
                }
			}

			// Both flags are reset only after a full pass without a failed delete.
			m_IsSubstationSectionChecked = true;         
            m_IsSubstationSectionChanged = false;

            return true;
		}

        private static ArrayList GetDescendants(SclContainer startObject, SclClassIdNet type)
        {
            ArrayList ret = new ArrayList();
             GetDescendants(startObject, type, ref ret);
            return ret;
        }
		/// <summary>
		/// Depth-first search; matches inside matching containers are collected as well.
		/// </summary>
		private static void GetDescendants(SclContainer startObject, SclClassIdNet type, ref ArrayList descendants)
		{
			foreach(Scl sclItem in startObject.Children)
			{
				if(sclItem.ClassId==type)
					descendants.Add(sclItem);
				SclContainer con = sclItem as SclContainer;
				if(con!=null)
					GetDescendants(con, type, ref descendants);
			}
		}

		/// <summary>
		/// Deletes through a RemoveSclItem command; false if initialization or execution fails.
		/// </summary>
		private static bool DeleteOneItem(SclContainer sclItem)
		{
			RemoveSclItem c = new RemoveSclItem();
			if(c!=null)
				if(!c.Initialize(sclItem))
  					return false;
			if(!c.Execute())
				return false;
			return true;
		}

        /// <summary>
        /// Prüft, ob der Substation-Abschnitt ein Dummy-Abschnitt ist.
        /// </summary>
        /// <param name="subst">Der zu analysierende Substation-Abschnitt.</param>
        /// <returns>
        /// <code>true</code>, wenn der Substation-Abschnitt nur einen Substation und ein Voltage-Level enthält; ansonsten <code>false</code>.
        /// </returns>
        /// <remarks>
        /// Ist der Substation-Abschnitt ein Dummy-Abschnitt, dann ist eine Überprüfung auf Gültigkeit der enthaltenen Referenzen nicht notwendig.
        /// </remarks>
        private static bool IsSubstationDummy(SclSubstation subst)
        {
            // Only LNodes directly on the voltage level and on the bay are counted here, not
            // deeper ones.
            if (subst.VoltageLevelCount == 1 && subst.VoltageLevels[0].LNodeCount == 0
                && subst.VoltageLevels[0].BayCount == 1
                && subst.VoltageLevels[0].Bays[0].LNodeCount == 0)
                return true;

            return false;
        }

	 }


}
