/*
 * Snapshots the Private elements of the current SCD tree and puts them back after the tree has
 * been replaced or updated. SavePrivates walks the tree and stores detached copies, owned by an
 * in-memory SclFile, along with the id path of each original parent. RestorePrivates must run
 * after that save, because it reads the stored copies. It resolves each parent again, recreates
 * copies that are missing, and then adjusts BRCB buffer-memory privates by comparing the virtual
 * SCD with the new SCD root, IED by IED. RestorePrivatesRest does the same comparison for
 * control-block-storage privates and deletes the unmatched ones.
 */
using System;
using System.Collections;

using Siemens.Siprotec.SclNET;
using Siemens.PTD;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.Control;


namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// Saves and restores the private of an SCD file
	/// </summary>
	class PrivateGuardian
	{
		#region SINGLETON
		protected PrivateGuardian()
        {
        }
		/// <summary>
		/// Single shared instance, so the saved copies and lookup tables persist between the save
		/// call and the restore calls.
		/// </summary>
		public static readonly PrivateGuardian Instance = new PrivateGuardian();
		#endregion
		#region ATTRIBUTES
		/// <summary>
		/// The TraceSwitch for the IED-Merge.
		/// </summary>
		private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_PrivateGuardian", "All traces concerning the Merging");
		#endregion
		#region Members

		/// <summary>
		/// Maps each saved copy (the key) to the SclIdStructNet[] id path of its original parent
		/// (the value).
		/// </summary>
		private Hashtable m_privateContainer = new Hashtable();

		/// <summary>
		/// Owns the saved copies, so they stay valid while the real SCD tree is rebuilt.
		/// </summary>
		private SclFile m_virtFile = new SclFile();

		/// <summary>
		/// Private types that are saved but never written back by RestorePrivates.
		/// </summary>
		private ArrayList m_excludePrivateTypes = new ArrayList(new string[] {"Siemens-ICD-Language", "Siemens-IEDAlternativeDescExport", "Siemens-AlternativeDesc" });
		/// <summary>
		/// Maps a saved copy to a NoIdSclElementObj for parents whose class is listed in
		/// m_noIdElemTypes; such parents are found again with FindContainer instead of by id path.
		/// </summary>
		private Hashtable m_noIdElems = new Hashtable();
		private ArrayList m_noIdElemTypes = new ArrayList(new SclClassIdNet [] { SclClassIdNet.SclLN0 });
		#endregion

		#region public Interface

		/// <summary>
		/// Saves the private parsing rescordsive
		/// </summary>
		public bool SavePrivates()
		{
			if(m_privateContainer == null)
				return false;

			if(SclObjectFinder.ScdScl == null)
				return false;

			// Walks the whole tree from the SCL root; a creation or copy failure stops the walk,
			// but the method still returns true.
			AddPrivatesRecursive(SclObjectFinder.ScdScl);			
			return true;
		}

		/// <summary>
		/// Restores the saved private
		/// </summary>
		public bool RestorePrivates() 
		{
			if(m_privateContainer == null)
				return false;

			if(SclObjectFinder.ScdScl == null)
				return false;

			SclFile sclFile = SclObjectFinder.ScdScl.Parent as SclFile;
			if(sclFile == null)
				return false;

			Hashtable bufferPrivatesOrig = new Hashtable();
			Hashtable bufferPrivatesNew = new Hashtable();
			// Builds per-IED-name lists of BRCB memory privates: the original lists come from
			// VirtualScd and the new lists from SclFileManager's root.
			GetAllBufMemoryPrivates(ref bufferPrivatesOrig, ref bufferPrivatesNew, PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer);

			foreach(SclPrivate priv in m_privateContainer.Keys)
			{
				SclIdStructNet[] idStructArray = m_privateContainer[priv] as SclIdStructNet[];
				if(idStructArray == null)
					continue;

				SclContainer scl = null;
				// LN0 parents are located through the stored element object rather than through
				// the id path.
				if(m_noIdElems.ContainsKey(priv))
				{
					NoIdSclElementObj noIdElem = m_noIdElems[priv] as NoIdSclElementObj;
					if(noIdElem != null)
						scl = noIdElem.FindContainer();
				}
				else
					scl = SclObjectFinder.ResolveIdStructArray(idStructArray);

				if(scl == null)
				{
					Trace.WriteLineIf(s_TraceSwitch.TraceWarning, "Private Element cannot be restored, because the parent isn't available after IED update", "RestorePrivates");
					continue;
				}

				if(m_excludePrivateTypes.Contains(priv.type))
					continue;

				// BRCB memory privates are matched on their first content field only; every other
				// type needs both type and content to be equal.
				SclPrivate tempPriv = PrivateTools.GetEquivalentPrivate(scl, priv);
				if(tempPriv == null)
				{
					// A BRCB memory private that no longer has an equivalent is dropped, not
					// recreated.
					if(priv.type == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer)
						continue;

					// A creation or copy failure returns false at once, and the copies not yet
					// visited stay unrestored.
					tempPriv = scl.CreateSclContainer(SclClassIdNet.SclPrivate, -1)	as SclPrivate;
					if(tempPriv == null)
					{
						Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not create new SclPrivate", "RestorePrivates");
						return false;
					}
					if(((Scl)tempPriv).Copy(priv) != SclErrorNet.OK)
					{
						Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not copy Private content", "RestorePrivates");
						return false;
					}
				}
				else if(tempPriv != null && priv.type == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer && priv.Content != tempPriv.Content)
				{
					// The saved content overwrites the differing content only when the IED's name
					// appears in both the original and the new buffer tables.
					SclIED parentIed = tempPriv.get_Parent(SclClassIdNet.SclIED) as SclIED;
					if(parentIed != null && bufferPrivatesOrig.ContainsKey(parentIed.name) && bufferPrivatesNew.ContainsKey(parentIed.name))
					tempPriv.Content = priv.Content;					
				}
			}
			// Runs after the copies are restored, so entries added here are checked against the
			// original lists.
			EditPrivates(bufferPrivatesOrig, bufferPrivatesNew, PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer);
			return true;
		}

		/// <summary>
		/// Only reconciles control-block-storage privates; these are never saved by
		/// AddPrivatesRecursive, so no stored copies are involved.
		/// </summary>
		public bool RestorePrivatesRest()
		{
			if(m_privateContainer == null)
				return false;

			if(SclObjectFinder.ScdScl == null)
				return false;

			SclFile sclFile = SclObjectFinder.ScdScl.Parent as SclFile;
			if(sclFile == null)
				return false;

			Hashtable bufferPrivatesOrig = new Hashtable();
			Hashtable bufferPrivatesNew = new Hashtable();
			GetAllBufMemoryPrivates(ref bufferPrivatesOrig, ref bufferPrivatesNew, PrivateTools.SiemensControlBlockStorage);

			EditPrivates(bufferPrivatesOrig, bufferPrivatesNew, PrivateTools.SiemensControlBlockStorage);

			return true;
		}

	
		#endregion
		#region Private Helper

		private bool AddPrivatesRecursive(SclContainer parent)
		{
			if (parent == null)
				return false;

			foreach (Scl scl in parent.Children)
			{
				if(scl.IsClass(SclClassIdNet.SclPrivate))
				{					
					// Control-block-storage and LN-dependency privates are left out of the
					// snapshot.
					if(((SclPrivate)scl).type == PrivateTools.SiemensControlBlockStorage)
						continue;
					if(((SclPrivate)scl).type == PrivateTools.SiemensLNDependency)
						continue;

					SclPrivate priv = m_virtFile.CreateSclContainer(SclClassIdNet.SclPrivate, -1) as SclPrivate;
					if(priv == null)
					{
						Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error creating Private in virtual SCD-File", "PrivateGuardian.AddPrivatesRecursive");
						return false;
					}
					if(priv.Copy(scl) != SclErrorNet.OK)
					{
						Trace.WriteLineIf(s_TraceSwitch.TraceError, "Error copying Private in virtual SCD-File", "PrivateGuardian.AddPrivatesRecursive");
						return false;
					}
					if(!m_privateContainer.ContainsKey(parent.IdStructArray))
					{
						// The copy, not the original, becomes the key, because the original may be
						// destroyed by the update.
						m_privateContainer.Add(priv, parent.IdStructArray);

                        if (m_noIdElemTypes.Contains(parent.ClassId) && !m_noIdElems.ContainsKey(priv))
                            m_noIdElems.Add(priv, new NoIdSclElementObj(parent));
					}
				}
				else
				{
					// Only non-private containers are descended into, and a failure in a subtree
					// is passed straight up.
					if(scl is SclContainer)
					{
						if (!AddPrivatesRecursive(scl as SclContainer))
							return false;
					}
				}	
			}
			return true;
		}

		/// <summary>
		/// Both tables are keyed by IED name and hold ArrayLists of privates of the requested type.
		/// </summary>
		private bool  GetAllBufMemoryPrivates(ref Hashtable bufPrivatesOrig, ref Hashtable bufPrivatesNew, string privateType)
		{
			if(bufPrivatesOrig == null || bufPrivatesNew == null)
				return false;

			if(VirtualScd.Instance.ScdSCL == null)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Virtual Scd-File is not present", "GetAllBufMemoryPrivates");
				return false;
			}

			if(SclFileManager.Instance.ScdRoot == null)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "New Scd-File is not present", "GetAllBufMemoryPrivates");
				return false;
			}

			foreach(SclIED ied1 in VirtualScd.Instance.ScdSCL.IEDs)
				SaveAllBufMemoryPrivates(ied1, ref bufPrivatesOrig, privateType);

			foreach(SclIED ied2 in SclFileManager.Instance.ScdRoot.IEDs)
				SaveAllBufMemoryPrivates(ied2, ref bufPrivatesNew, privateType);

			return true;
		}


		private void SaveAllBufMemoryPrivates(SclIED ied, ref Hashtable bufPrivates, string privateType)
		{
			if(ied == null || bufPrivates == null)
				return;

			// Each IED gets a list even when it has no matching privates; IEDs with the same name
			// share one list.
			if(!bufPrivates.ContainsKey(ied.name))
				bufPrivates.Add(ied.name, new ArrayList());

			SclPrivate[] privateList = null;

			// Control-block storage is read from the LN0 of every LDevice of every access-point
			// server; BRCB memory privates are read from the IED-level Privates.
			if(privateType == PrivateTools.SiemensControlBlockStorage)
			{
				ArrayList iec61850PrivatesCollection = new ArrayList(); 

				foreach(SclAccessPoint accessPoint in ied.AccessPoints)
				{
					if (accessPoint != null && accessPoint.Server != null)
					{
						foreach (SclLDevice lDevice in accessPoint.Server.LDevices)
						{
							foreach (SclPrivate iec61850Private in lDevice.LN0.Privates)
							{
								iec61850PrivatesCollection.Add(iec61850Private);
							}
						}
					}
				}

				privateList = (SclPrivate[])iec61850PrivatesCollection.ToArray(typeof(SclPrivate));
			}
			else if(privateType == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer)
				privateList = ied.Privates;

			
			foreach(SclPrivate priv in privateList)
			{
				if(priv.type == privateType)
					(bufPrivates[ied.name] as ArrayList).Add(priv);
			}
		}



		/// <summary>
		/// Content is "key|value". When no original private has the same key, the value is reset to
		/// "0": new "B1|40" against originals "B2|30" becomes "B1|0". ParseContent pads the result
		/// to two fields, so index 1 always exists, and any extra fields are kept when the content
		/// is composed again.
		/// </summary>
		private void CheckNewMemoryPrivates(SclPrivate privNew, ArrayList bufListOrig)
		{
			if(privNew == null || bufListOrig == null)
				return;

			bool reset = true;
			string [] privNewSubStrings = PrivateTools.ParseContent(privNew.Content, 2);

			foreach(SclPrivate privOld in bufListOrig)
			{
				string [] privOldSubStrings = PrivateTools.ParseContent(privOld.Content, 2);
				if(privNewSubStrings[0] == privOldSubStrings[0])
				{
					reset = false;
					break;
				}			
			}
			if(reset)
			{
				privNewSubStrings[1] = "0";
				string privateContent = PrivateTools.ComposeContent(privNewSubStrings);
				privNew.Content = privateContent;
			}
		}



		/// <summary>
		/// Compares only against original privates whose LDevice has the same inst. The new private
		/// is deleted when such originals exist but none of them has the same first field and the
		/// same IED name. When no original with that inst exists at all, the new private is kept.
		/// </summary>
		private void CheckCtrlBlockPrivateForUse(SclPrivate privNew, ArrayList bufListOrig)
		{
			if(privNew == null || bufListOrig == null)
				return;

			bool isPrivateUsedInIED = false;
			bool privatesFoundInSameLDevice = false;

			foreach(SclPrivate privOld in bufListOrig)
			{
				SclIED parentIedOld = privOld.get_Parent(SclClassIdNet.SclIED) as SclIED;
				SclLN0 lN0Old = privOld.get_Parent(SclClassIdNet.SclLN0) as SclLN0;
				SclLDevice lDeviceOld = lN0Old.get_Parent(SclClassIdNet.SclLDevice) as SclLDevice;
				
				SclIED parentIedNew = privNew.get_Parent(SclClassIdNet.SclIED) as SclIED;
				SclLN0 lN0New = privNew.get_Parent(SclClassIdNet.SclLN0) as SclLN0;
				SclLDevice lDeviceNew = lN0New.get_Parent(SclClassIdNet.SclLDevice)	as SclLDevice;

			    if(lDeviceNew.inst != lDeviceOld.inst)
				    continue;

			    privatesFoundInSameLDevice = true;
				string[] pOld = PrivateTools.ParseContent(privOld.Content, 2);
				string[] pNew = PrivateTools.ParseContent(privNew.Content, 2);

				if(pOld != null && pOld.Length > 0 && pNew != null && pNew.Length > 0 && 
					pOld[0] == pNew[0] && parentIedOld.name == parentIedNew.name && 
					lDeviceOld.inst == lDeviceNew.inst)
				{
					isPrivateUsedInIED = true;
					break;
				}				
			}

			if(!isPrivateUsedInIED)
			{   
				if(privatesFoundInSameLDevice)
					privNew.Parent.DeleteChild(privNew);
			}			
		}



		/// <summary>
		/// Handles only IED names found in both tables.
		/// </summary>
		private void EditPrivates(Hashtable bufPrivatesOrig, Hashtable bufPrivatesNew, string privType)
		{
			if(bufPrivatesOrig == null || bufPrivatesNew == null)
				return;

			foreach(string iedName in bufPrivatesNew.Keys)
			{
				ArrayList bufListNew = bufPrivatesNew[iedName] as ArrayList;
				if(bufListNew == null)
					continue;
				if(bufPrivatesOrig.ContainsKey(iedName))
				{
					ArrayList bufListOrig = bufPrivatesOrig[iedName] as ArrayList;
					if(bufListOrig == null)
						continue;
					// For BRCB memory, the check runs only when the IED gained entries, for
					// example 3 new against 2 original; control-block storage is always checked.
					if((bufPrivatesNew[iedName] as ArrayList).Count > bufListOrig.Count || privType == PrivateTools.SiemensControlBlockStorage)
					{
						foreach(SclPrivate priv in bufListNew)
						{
							if(priv.type == privType)
							{
								if(privType == PrivateTools.SiemensBRCBStoragePercentageMemoryForBuffer)
									CheckNewMemoryPrivates(priv, bufListOrig);
								else if(privType == PrivateTools.SiemensControlBlockStorage)
									CheckCtrlBlockPrivateForUse(priv, bufListOrig);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the quoted value after rptID=". The last character is dropped before splitting
		/// on quotes: for ` rptID="R1"/` the substring is `rptID="R1"`, the split gives "rptID=",
		/// "R1", "", and the method returns "R1". A match at index 0 or no match yields an empty
		/// string.
		/// </summary>
		private string GetContentPart(string baseString)
		{
			string strSearch = "rptID=\"";
			int index = baseString.IndexOf(strSearch);
			if(index <= 0)
				return string.Empty;

			string contentPart = baseString.Substring(index, baseString.Length - index - 1);
			if (contentPart == null || (contentPart != null && contentPart.Length == 0))
				return string.Empty;

			string strSplit = @"""";
			char []separator = strSplit.ToCharArray();
			string []splittedStrings = null;
			
			splittedStrings = contentPart.Split(separator,100); 
			if(splittedStrings != null && splittedStrings.Length > 0)		
				return splittedStrings[1];
			else
				return string.Empty;
		}
		#endregion
	}
}
