using System;
using System.Collections;
using System.Collections.Specialized;

using Siemens.PTD;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Logic.Helpers;

namespace Siemens.Fenbelia.IEC61850Logic.Merging
{
	/// <summary>
	/// The virtual SCD: a copy of the station taken before updated IEDs are removed and
	/// re-imported. The merge reads the old state from it and looks up the equivalent elements
	/// of the real (original) SCD: elements with an id by their id path, elements without one
	/// by their parent and their identifying attributes.
	/// </summary>
	class VirtualScd
	{
		public static readonly VirtualScd Instance = new VirtualScd();

		private SclFile m_virtFile = null;
		private SclSCL m_scdScl = null;

		private static TraceSwitch s_TraceSwitch = new TraceSwitch("FENBELIA_IEC61850Logic_VirtualScd", "All traces concerning the virtual SCD of the Merging");

		private VirtualScd()
		{
		}

		/// <summary>
		/// Root of the virtual SCD, null until Create succeeded.
		/// </summary>
		public SclSCL ScdSCL
		{
			get { return m_scdScl; }
		}

		/// <summary>
		/// Copies the current SCD into a new virtual SCD file.
		/// </summary>
		public bool Create()
		{
			m_scdScl = null;
			if (SclObjectFinder.ScdScl == null)
				return false;

			m_virtFile = new SclFile();
			SclSCL scl = m_virtFile.CreateSclContainer(SclClassIdNet.SCL, -1) as SclSCL;
			if (scl == null || scl.Copy(SclObjectFinder.ScdScl) != SclErrorNet.Success)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not copy the SCD into the virtual SCD", "VirtualScd.Create");
				return false;
			}
			m_virtFile.Complete();
			m_scdScl = scl;
			return true;
		}

		/// <summary>
		/// Creates a copy of the virtual element under the given parent of the real SCD.
		/// </summary>
		public SclContainer CreateAndCopyFromVirtModel(SclContainer realParent, SclContainer virtElement)
		{
			if (realParent == null || virtElement == null)
				return null;

			SclContainer copy = realParent.CreateSclContainer(virtElement.ClassId, -1);
			if (copy == null)
				return null;
			if (copy.Copy(virtElement) != SclErrorNet.Success)
			{
				Trace.WriteLineIf(s_TraceSwitch.TraceError, "Could not copy " + virtElement.IdNamePath, "VirtualScd.CreateAndCopyFromVirtModel");
				realParent.DeleteChild(copy);
				return null;
			}
			return copy;
		}

		/// <summary>
		/// Equivalent element of the real SCD: connected access points by IED and access point
		/// name, all others by their id path.
		/// </summary>
		public SclContainer FindEquivalentInOrigScd(SclContainer virtElement)
		{
			if (virtElement == null)
				return null;
			if (virtElement.IsClass(SclClassIdNet.ConnectedAP))
				return new NoIdSclElementObj(virtElement).FindContainer();
			return SclObjectFinder.ResolveIdStructArray(virtElement.IdStructArray);
		}

		/// <summary>
		/// Equivalent element of the virtual SCD for an element of the real SCD.
		/// </summary>
		public SclContainer FindEquivalentInVirtScd(SclExtRef realExtRef)
		{
			if (realExtRef == null || realExtRef.Parent == null || m_virtFile == null)
				return null;
			SclContainer virtParent = m_virtFile.GetChildByIdStructArray(realExtRef.Parent.IdStructArray) as SclContainer;
			return FindExtRef(virtParent, realExtRef);
		}

		public SclFCDA FindEquivalentFCDAInOrigScd(SclFCDA virtFCDA)
		{
			if (virtFCDA == null)
				return null;
			SclDataSet realDataSet = FindEquivalentInOrigScd(virtFCDA.Parent) as SclDataSet;
			if (realDataSet == null)
				return null;
			foreach (SclFCDA fcda in realDataSet.FCDAs)
			{
				if (fcda.ldInst == virtFCDA.ldInst && fcda.prefix == virtFCDA.prefix &&
					fcda.lnClass == virtFCDA.lnClass && fcda.lnInst == virtFCDA.lnInst &&
					fcda.doName == virtFCDA.doName && fcda.daName == virtFCDA.daName && fcda.fc == virtFCDA.fc)
					return fcda;
			}
			return null;
		}

		public SclExtRef FindEquivalentExtRefInOrigScd(SclExtRef virtExtRef)
		{
			if (virtExtRef == null)
				return null;
			return FindExtRef(FindEquivalentInOrigScd(virtExtRef.Parent), virtExtRef);
		}

		public SclPrivate FindEquivalentPrivateInOrigScl(SclPrivate virtPrivate)
		{
			if (virtPrivate == null)
				return null;
			return PrivateTools.GetEquivalentPrivate(FindEquivalentInOrigScd(virtPrivate.Parent), virtPrivate);
		}

		public SclGSE FindEquivalentGSEInOrigScd(SclGSE virtGSE)
		{
			if (virtGSE == null)
				return null;
			SclConnectedAP realConnAP = FindEquivalentInOrigScd(virtGSE.Parent) as SclConnectedAP;
			if (realConnAP == null)
				return null;
			foreach (SclGSE gse in realConnAP.GSEs)
			{
				if (gse.ldInst == virtGSE.ldInst && gse.cbName == virtGSE.cbName)
					return gse;
			}
			return null;
		}

		public SclSMV FindEquivalentSMVInOrigScd(SclSMV virtSMV)
		{
			if (virtSMV == null)
				return null;
			SclConnectedAP realConnAP = FindEquivalentInOrigScd(virtSMV.Parent) as SclConnectedAP;
			if (realConnAP == null)
				return null;
			SclContainer realControl = virtSMV.RefSampledValueControl == null ? null : FindEquivalentInOrigScd(virtSMV.RefSampledValueControl);
			foreach (SclSMV smv in realConnAP.SMVs)
			{
				if (smv.cbName == virtSMV.cbName && (realControl == null || smv.RefSampledValueControl == realControl))
					return smv;
			}
			return null;
		}

		/// <summary>
		/// IEDName entry of the real SCD that names the same IED at the equivalent parent.
		/// </summary>
		public SclIEDName FindEquivalentIEDNameInOrigScd(SclIEDName virtIEDName)
		{
			if (virtIEDName == null || virtIEDName.RefIED == null)
				return null;
			SclContainer realParent = FindEquivalentInOrigScd(virtIEDName.Parent);
			if (realParent == null)
				return null;
			foreach (Scl child in realParent.Children)
			{
				SclIEDName iedName = child as SclIEDName;
				if (iedName != null && iedName.RefIED != null && iedName.RefIED.name == virtIEDName.RefIED.name)
					return iedName;
			}
			return null;
		}

		/// <summary>
		/// IEDName entries at the equivalent parent of the real SCD that no longer resolve to an
		/// IED; null if that parent does not exist.
		/// </summary>
		public ArrayList FindInvalidNamesAtOrigParent(SclIEDName virtIEDName)
		{
			if (virtIEDName == null)
				return null;
			SclContainer realParent = FindEquivalentInOrigScd(virtIEDName.Parent);
			if (realParent == null)
				return null;
			ArrayList invalidNames = new ArrayList();
			foreach (Scl child in realParent.Children)
			{
				SclIEDName iedName = child as SclIEDName;
				if (iedName == null)
					continue;
				iedName.Complete();
				if (iedName.RefIED == null)
					invalidNames.Add(iedName);
			}
			return invalidNames;
		}

		/// <summary>
		/// Applications (ApplicationInfo) the element of the virtual SCD belonged to.
		/// </summary>
		public ArrayList GetVirtApplicationInfos(SclContainer virtElement)
		{
			return ApplicationBase.GetApplicationInfos(virtElement);
		}

		/// <summary>
		/// Siprotec text of the element of the virtual SCD (empty collection if it has none).
		/// </summary>
		public StringCollection GetVirtSiprotecText(SclContainer virtElement)
		{
			StringCollection texts = new StringCollection();
			string text = TextHelper.GetSiprotecText(virtElement);
			if (text != null && text.Length > 0)
				texts.Add(text);
			return texts;
		}

		private static SclExtRef FindExtRef(SclContainer inputs, SclExtRef equivalent)
		{
			SclInputs theInputs = inputs as SclInputs;
			if (theInputs == null)
				return null;
			foreach (SclExtRef extRef in theInputs.ExtRefs)
			{
				if (extRef.iedName == equivalent.iedName && extRef.ldInst == equivalent.ldInst &&
					extRef.prefix == equivalent.prefix && extRef.lnClass == equivalent.lnClass &&
					extRef.lnInst == equivalent.lnInst && extRef.doName == equivalent.doName &&
					extRef.daName == equivalent.daName && extRef.intAddr == equivalent.intAddr)
					return extRef;
			}
			return null;
		}
	}
}
