namespace Siemens.Fenbelia.IEC61850Logic.SclToolkit
{
	#region Using directives

	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Collections.Generic;
	using Siemens.PTD;
	using Siemens.Siprotec.SclNET;
	using Siemens.Fenbelia.IEC61850Logic.Control;
	using Siemens.Fenbelia.IEC61850Logic.ConfPresets;

	#endregion

	/// <summary>
	/// Diese Klasse bietet Methoden für das Suchen von Objekten, z.B. GSE-Controls.
	/// In weiteren Klassen werden spezialisierte Methoden angeboten.
	/// </summary>
	public class SclObjectFinder
	{
		#region Cache Data Members

		private class IdentStringData
		{
			private string m_IdentString;
			private Hashtable m_Privates2ParsedContents = new Hashtable();

			public IdentStringData( string identString )
			{
				m_IdentString = identString;
			}

			public string IdentString
			{
				get { return m_IdentString; }
			}

			public Hashtable Privates2ParsedContents
			{
				get { return m_Privates2ParsedContents; }
			}

			/// <summary>
			/// The search goes through a Hashtable, so when more than one private matches, which
			/// one is returned does not follow document order.
			/// </summary>
			public SclPrivate GetMatchingPrivate( string appName, string subnetName )
			{
				// appName and subnetName can both also be null!
				foreach ( DictionaryEntry entry in m_Privates2ParsedContents )
				{
					string[] text = (string[]) entry.Value;
					if ( SclObjectFinder.CheckIdentity( text, appName, subnetName ) )
					{
						return (SclPrivate) entry.Key;
					}
				}
				return null;	// didn't find any private matching app name and subnet name
			}
		}

		private class InputsData
		{
			private Hashtable m_IdentStrings2IdentStringData = new Hashtable();

			public Hashtable IdentStrings2IdentStringData
			{
				get { return m_IdentStrings2IdentStringData; }
			}

			public SclPrivate GetMatchingPrivate( string identString, string appName, string subnetName )
			{
				// An ident string with no application private returns null without searching
				// further.
				if ( !this.IdentStrings2IdentStringData.ContainsKey( identString ) )
					return null;

				IdentStringData data = (IdentStringData) this.IdentStrings2IdentStringData[ identString ];
				return data.GetMatchingPrivate( appName, subnetName );
			}
		}

		private class ExtRefPrivateData
		{
			public void Clear()
			{
				this.m_Inputs2InputsData.Clear();
			}

			public InputsData GetInputsData( SclInputs inputs )
			{
				InputsData result = null;

				// The table is built lazily once per inputs section. Later changes to that
				// section's privates are not picked up until the cache is cleared.
				if ( !m_Inputs2InputsData.ContainsKey(inputs) )
				{
					result = BuildInputsData( inputs );
					m_Inputs2InputsData.Add( inputs, result );
				}
				else
					result = (SclObjectFinder.InputsData) m_Inputs2InputsData[ inputs ];

				return result;
			}
			
			private InputsData BuildInputsData( SclInputs inputs )
			{
				InputsData result = new InputsData();

				foreach ( SclPrivate currSclPrivate in inputs.Privates )
				{

					// Only application privates are indexed. Other private types in the inputs
					// section are ignored.
					if ( currSclPrivate.type != "Siemens-ExtRef-Application" )
						continue;
					
					// Content = extRef identstring + appname + subnetname + apptype
					string[] text = PrivateTools.Parse( currSclPrivate, 4 );	

					IdentStringData identStringData = null;
					if ( !result.IdentStrings2IdentStringData.ContainsKey( text[0] ) )
					{
						identStringData = new IdentStringData( text[0] );
						result.IdentStrings2IdentStringData.Add( text[0], identStringData );
					}
					else
						identStringData = (IdentStringData) result.IdentStrings2IdentStringData[ text[0] ];

					// Each private is a distinct key. Several privates with the same ident string
					// are kept side by side, and the first one that matches wins when the table is
					// enumerated.
					identStringData.Privates2ParsedContents.Add( currSclPrivate, text );
				}

				return result;
			}

			private Hashtable m_Inputs2InputsData = new Hashtable();
		}

		private static Hashtable s_Inputs2IdentStringsCache = new Hashtable();
		private static bool s_Inputs2IdentStringsCacheEnabled = false;

		private static Hashtable s_ExtRef2LnBaseCache = new Hashtable();
		private static bool s_ExtRef2LnBaseCacheEnabled = false;

		private static ExtRefPrivateData s_ExtRefPrivateDataCache = new ExtRefPrivateData();
		private static bool s_ExtRefPrivateDataCacheEnabled = false;

		#endregion

		// DATA MEMBERS

		/// <summary>
		/// Identifier-/NamePath separator used in SCL.
		/// </summary>
		private const char IdentStringSeparator = '/';

		// METHODS

        /// <summary>
        /// Protected constructor, only subclasses may inherit.<br />
        /// Because this is a helper class, no instances may exist.
        /// </summary>
        protected SclObjectFinder()
        {
        }

        /// <summary>
        /// SCD scl tree.
        /// </summary>
        public static SclSCL ScdScl
        {
            get
            {
                return SclFileManager.Instance.ScdRoot;
            }
        }


		#region Cache Delegates

		private static bool EnableInputs2IdentStringsCache
		{
			get
			{
				return s_Inputs2IdentStringsCacheEnabled;
			}
			set
			{
				s_Inputs2IdentStringsCacheEnabled = value;

				// Switching a cache off also empties it, so switching it on again starts from
				// fresh data instead of stale entries.
				if ( !s_Inputs2IdentStringsCacheEnabled )
					s_Inputs2IdentStringsCache.Clear();
			}
		}

		private static bool EnableExtRef2LnBaseCache
		{
			get
			{
				return s_ExtRef2LnBaseCacheEnabled;
			}
			set
			{
				s_ExtRef2LnBaseCacheEnabled = value;
				if ( !s_ExtRef2LnBaseCacheEnabled )
					s_ExtRef2LnBaseCache.Clear();
			}
		}
		
		private static bool EnableExtRefPrivateDataCache
		{
			get
			{
				return s_ExtRefPrivateDataCacheEnabled;
			}
			set
			{
				s_ExtRefPrivateDataCacheEnabled = value;
				if ( !s_ExtRefPrivateDataCacheEnabled )
					s_ExtRefPrivateDataCache.Clear();
			}
		}

		private static bool m_HeldCacheStatusExtRefPrivate = false;
		private static bool m_HeldCacheStatusInputs2IdentStrings = false;
		private static bool m_HeldCacheStatusExtRefLnBase = false;
		private static bool m_CachesOnHold = false;

		/// <summary>
		/// This records the current cache switches so that UnholdCaches can restore them. While
		/// held, EnableAllCaches ignores writes.
		/// </summary>
		public static void HoldCaches()
		{
			m_HeldCacheStatusExtRefPrivate = EnableExtRefPrivateDataCache;
			m_HeldCacheStatusInputs2IdentStrings = EnableInputs2IdentStringsCache;
			m_HeldCacheStatusExtRefLnBase = EnableExtRef2LnBaseCache;

			m_HeldCacheStatusExtRefPrivate = EnableExtRefPrivateDataCache;
			m_HeldCacheStatusInputs2IdentStrings = EnableInputs2IdentStringsCache;
			m_HeldCacheStatusExtRefLnBase = EnableExtRef2LnBaseCache;

			m_CachesOnHold = true;
		}

		public static void UnholdCaches()
		{
			// Without a preceding HoldCaches this call does nothing, and a second call after
			// restoring does nothing either.
			if ( m_CachesOnHold )
			{
				EnableExtRefPrivateDataCache = m_HeldCacheStatusExtRefPrivate;
				EnableInputs2IdentStringsCache = m_HeldCacheStatusInputs2IdentStrings;
				EnableExtRef2LnBaseCache= m_HeldCacheStatusExtRefLnBase;

				m_CachesOnHold = false;
			}
		}

		public static bool EnableAllCaches
		{
			get
			{
				// True only when all three caches are on.
				return EnableExtRef2LnBaseCache && EnableExtRefPrivateDataCache && EnableInputs2IdentStringsCache;
			}
			set
			{
				// While caches are on hold, setting this property has no effect, so the state
				// captured by HoldCaches survives.
				if ( !m_CachesOnHold )
				{
					EnableExtRef2LnBaseCache = value;
					EnableExtRefPrivateDataCache = value;
					EnableInputs2IdentStringsCache = value;
				}
			}
		}

		#endregion


		/// <summary>
		/// Returns all GSE-Control-Blocks in an associative map key = GSE-Control, value = AppId.
		/// </summary>
		/// <returns></returns>
		public static Hashtable GetAllGSEControls2GoIds()
		{
			Hashtable htResult = new Hashtable();

			if ( ScdScl.Communication == null )
				return htResult;

			foreach ( SclSubNetwork subnet in ScdScl.Communication.SubNetworks )
			{
				ArrayList theLNs = SclObjectFinder.GetAllLNs( subnet );
				foreach ( SclLNBase lnbase in theLNs )
				{
					SclLN0 ln0 = lnbase as SclLN0;
					if ( ln0 != null )
					{
						foreach ( SclGSEControl gseCtrl in ln0.GSEControls )
							htResult.Add( gseCtrl, gseCtrl.appID );
					}
				}
			}

			return htResult;
		}

		

		/// <summary>
		/// Returns the DOI-Element in SCL for a given DO (Both objects are needed!)
		/// </summary>
		/// <param name="DO"></param>
		/// <param name="lnbase"></param>
		/// <returns></returns>
		public static SclDOI GetDOI(SclDO DO, SclLNBase lnbase)
		{
			if ( DO == null || lnbase == null )
				return null;

			return lnbase.get_DOI(DO.name);
		}

		#region ConvertObject

		


		/// <summary>
		/// Returns the DO-Element in SCL for a given DO or DOI
		/// </summary>
		/// <param name="anyContainer"></param>
		/// <returns>null value if anyContainer=null or anyContainer is 
		/// neither of type SclDO nor of type SclDOI</returns>
		public static SclDO ConvertToDO(SclContainer anyContainer)
		{
			if (anyContainer == null)
				return null;

			if (anyContainer.ClassId == SclClassIdNet.SCL_CLASS_DO)
				return anyContainer as SclDO;

			if (anyContainer.ClassId == SclClassIdNet.SCL_CLASS_DOI)
				return ((SclDOI)anyContainer).DO;

			return null;
		}

		#endregion
		
        #region MetaTools


		/// <summary>
		/// Returns the substation
		/// </summary>
		/// <returns>The substation or null if count of substations != 1</returns>
		public static SclSubstation GetSubstation()
		{
			if (SclFileManager.Instance.ScdRoot == null)
				return null;

			// Anything other than exactly one substation yields null, because the result would
			// otherwise be ambiguous.
			if ( SclFileManager.Instance.ScdRoot.SubstationCount!=1 )
			{
				Trace.WriteLine("BasicTools.GetSubstation(): Anzahl der Substations ungleich eins!");
				return null;
			}

			return SclFileManager.Instance.ScdRoot.Substations[0];
		}

		/// <summary>
		/// Returns all LNs in a given access point
		/// </summary>
		/// <param name="ap"></param>
		/// <returns></returns>
		public static ArrayList GetAllLNs( SclAccessPoint ap )
		{
			ArrayList theLNs = new ArrayList();
			if ( ap == null )
				return theLNs;

			// A server with logical devices supplies their LNs. Otherwise the LNs held directly by
			// the access point are used.
			if (ap.Server != null && ap.Server.LDeviceCount > 0)
			{
				foreach (SclLDevice ld in ap.Server.LDevices)
					if (ld.LNBaseCount > 0)
						theLNs.AddRange(ld.LNBases);
			} 
			else
			{
				theLNs.AddRange(ap.LNs);
			}
			return theLNs;
		}


		/// <summary>
		/// Returns all LNs in a given subnetwork
		/// </summary>
		/// <param name="subnet"></param>
		/// <returns></returns>
		public static ArrayList GetAllLNs( SclSubNetwork subnet )
		{
			ArrayList theLNs = new ArrayList();
			if ( subnet == null )
				return theLNs;

			ArrayList theAPs = SubnetworkTools.GetAllAccessPoints( subnet );

			foreach( SclAccessPoint ap in theAPs )
				theLNs.AddRange( GetAllLNs( ap ) );

			return theLNs;
		}

		/// <summary>
		/// Returns the nearest ancestor of the given class, or null.
		/// </summary>
		public static SclContainer GetParent(SclContainer cont, SclClassIdNet classId)
		{
			if (cont == null)
				return null;
			return cont.get_Parent(classId) as SclContainer;
		}

		/// <summary>
		/// resolves from id struct array contained in SclIdStructNet-array to container; 
		/// range of searched structure array: from root to target container
		/// </summary>
		/// <param name="targetPath">identStructArray from root to container</param>
		/// <returns></returns>
		public static SclContainer ResolveIdStructArray(SclIdStructNet[] targetPath)
		{
			if (targetPath == null)
				return null;

			if (SclObjectFinder.ScdScl == null)
			{
				return null;
			}

			if (((Scl)SclObjectFinder.ScdScl).Parent == null)
			{
				return null;
			}

			// A path consisting only of the root ID resolves to the SCD root itself, without a
			// child lookup.
			if (targetPath.Length == 1 && targetPath[0].ClassId == SclClassIdNet.SCL_CLASS_ROOT)
			{
				return SclObjectFinder.ScdScl;
			}
			
			return ((Scl)SclObjectFinder.ScdScl).Parent.GetChildByIdStructArray(targetPath) as SclContainer;
		}

		/// <summary>
		/// Returns reference to communication section if available.
		/// </summary>
		/// <returns>SclCommunication or null</returns>
		public static SclCommunication GetCommunicationSection()
		{
			SclSCL theSCL = SclFileManager.Instance.ScdRoot;
			SclCommunication comm = null;

			if (theSCL != null)
			{
				if (theSCL.Communication != null)
					comm = theSCL.Communication;
				else
					Trace.WriteLine("Keine Communication Sektion vorhanden!");
			}

			return comm;
		}




		/// <summary>
		/// Determines the type-id of a fcda-object.
		/// </summary>
		/// <param name="fcda">the fcda</param>
		/// <returns></returns>
		public static SclValueIdNet GetCDC(SclFCDA fcda)
		{
			// Any missing link from the FCDA to the LN type gives UNDEFINED instead of an
			// exception.
			if (fcda == null || fcda.RefLNBase == null || fcda.RefLNBase.RefLNodeType == null)
				return SclValueIdNet.UNDEFINED;

			//get the source object referenced by the fcda
			AllocObject obj = SclObjectFinder.GetSourceAllocObject(fcda);
			if (obj == null)
				return SclValueIdNet.UNDEFINED;

			string cdc = SclObjectFinder.GetCDC(obj.DO);

			return SclLinkInfos.GetValueId(cdc);
		}

		public static string GetCDC(SclDO Do)
		{
			// A missing DO or DO type gives an empty CDC string.
			return (Do != null && Do.RefDOType != null) ? Do.RefDOType.cdc : string.Empty;
		}

		#endregion

		#region GetObject


		/// <summary>
		/// Returns bool if allocObject (DO/SDO/DA/BDA) exist in given LN-Type; provides DO/SDO/DA/BDA
		/// </summary>
		/// <param name="lnType"></param>
		/// <param name="name">example: DO.DA</param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool AllocObjectExists(SclLNodeType lnType, string name, ref AllocObject obj)
		{
			// Null or empty names are rejected here, so the recursion ends once a dotted name has
			// been used up.
			if (lnType == null || name == null || name == string.Empty)
				return false;

			// gewünschtes ergebnis in LN-Type versuchen zu finden.
			// Falsch wenn nicht gefunden
			SclDO Do = lnType.get_DO(name);
			if (Do != null)
			{
				// obj may be null when the caller only wants to know whether the path exists.
				if (obj != null)
					obj.DO = Do;
				return true;
			}

			//Prüfen, ob name noch ein Trennzeichen enthält.
			if (!SclObjectFinder.ContainsSeparator( name ) )
				return false;			//Name hat kein Trennzeichen mehr. Suche kann nicht erfolgreich sein.

			//Teile den Namen auf. Z.B. Vol.mag.f -> Vol, mag.f
			string nextName 	= SclObjectFinder.SplitByFirstSeparator( ref name );

			//Wird DO gefunden? Wenn nicht -> Fehler
			Do = lnType.get_DO( nextName );
			if ( Do != null )
			{
				if ( obj != null )
					obj.DO = Do;

				// SplitByFirstSeparator has already shortened name to the part after the first
				// dot.
				return AllocObjectExists( Do.RefDOType, name, ref obj );	//name wird im Aufruf gekürzt
			}
			
			return false;
		}


		/// <summary>
		/// Returns bool if allocObject (DA/SDO/BDA) exist in given DO-Type; provides DO/SDO/DA/BDA
		/// </summary>
		/// <param name="doType"></param>
		/// <param name="name">example: DO.DA</param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool AllocObjectExists( SclDOType doType, string name, ref AllocObject obj )
		{
			if ( doType == null || name == null || name == string.Empty )
				return false;

			// gewünschtes ergebnis bei DO versuchen zu finden.
			// falsch wenn nichts gefunden
			SclDA da = doType.get_DA( name );
			if ( da != null )
			{
				if ( obj != null )
					obj.DA = da;

				return true;
			}
			
			//Kein Trennzeichen da? Dann kann auch nur DA oder SDO gemeint sein und man muss es bevor namen.zusatz abgehandelt werden.
			if ( !SclObjectFinder.ContainsSeparator( name ) )
			{
				SclSDO sdo = doType.get_SDO( name );
				if ( sdo == null )
					return false;

				if ( obj != null )
					obj.AppendSDO( sdo );
				
				return true;
			}
			
			//Name ist zusammengesetzt. Aufteilen nach erstem Bezeichner-Teil
			string nextName = SclObjectFinder.SplitByFirstSeparator( ref name );
			
			//Da vorhanden?
			da = doType.get_DA( nextName );
			if ( da != null )
			{
				if ( obj != null )
					obj.DA = da;
				
				return AllocObjectExists( da.RefDAType, name, ref obj );
			}
			else
			{
				//SDO vorhanden
				SclSDO sdo = doType.get_SDO( nextName );
				if ( sdo == null )
					return false;

				if ( obj != null )
					obj.AppendSDO( sdo );

				return AllocObjectExists( sdo.RefDOType, name, ref obj );
			}
		}

		/// <summary>
		/// Returns bool if allocObject (DA/BDA/SDO) exist in given DA-Type; provides DO/SDO/DA/BDA
		/// </summary>
		/// <param name="daType"></param>
		/// <param name="name">example: DO.DA</param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool AllocObjectExists( SclDAType daType, string name, ref AllocObject obj )
		{
			if ( daType == null || name == null || name == string.Empty )
				return false;

			// Only BDAs exist below a DA type. Each matched level is appended to obj, so obj
			// records the full path walked.
			SclBDA bda = daType.get_BDA( name );
			if ( bda != null )
			{
				if ( obj != null )
					obj.AppendBDA( bda );

				return true;
			}

			if ( !SclObjectFinder.ContainsSeparator( name ) )
				return false;

			string nextName = SclObjectFinder.SplitByFirstSeparator( ref name );

			bda = daType.get_BDA( nextName );
			if ( bda == null )
				return false;

			if ( obj != null )
				obj.AppendBDA( bda );

			return AllocObjectExists( bda.RefDAType, name, ref obj );
		}


		/// <summary>
		/// Returns DAs in a DO. This takes the SDOs into account.
		/// </summary>
		/// <param name="Do">The DO in question.</param>
		/// <returns></returns>
		[Obsolete]
		public static SclDA[] GetDAs(SclDO Do)
		{

			if (Do == null || Do.RefDOType == null)
				return null;

			return SclObjectFinder.GetDAs(Do.RefDOType);
		}

		/// <summary>
		/// Returns all DAs in a DO type. This takes the SDOs into account.
		/// </summary>
		/// <param name="doType">The do type.</param>
		/// <returns></returns>
		[Obsolete]
		public static SclDA[] GetDAs(SclDOType doType)
		{
			ArrayList result = new ArrayList();

			if (doType.DACount > 0)
				return doType.DAs;

			if (doType.SDOCount > 0)
			{
				foreach (SclSDO sdo in doType.SDOs)
					if (sdo.RefDOType != null)
						result.AddRange(SclObjectFinder.GetDAs(sdo.RefDOType));
			}

			return (SclDA[])result.ToArray( typeof(SclDA) );

		}


		/// <summary>
		/// Returns if a DoType has a DA.
		/// </summary>
		/// <param name="Do"></param>
		/// <param name="doName"></param>
		/// <param name="daName"></param>
		/// <returns></returns>
		public static bool DaExists( SclDO Do, string doName, string daName )
		{
			// The DO must sit directly in an LN type, because the lookup starts at that type using
			// the full "DO.DA" name.
			if ( Do == null || !( Do.Parent is SclLNodeType ) )
				return false;

			string fullName = doName + "." + daName;

			AllocObject obj		= null;
			SclLNodeType lnType = (SclLNodeType) Do.Parent;
			return AllocObjectExists( lnType, fullName, ref obj );
		}




		/// <summary>
		/// Gets DO from full name, works with and without "DO.DA" or "DO.SDO.DA".
		/// </summary>
		/// <param name="lnType"></param>
		/// <param name="doName"></param>
		/// <returns></returns>
		public static SclDO GetDoByFullName(SclLNodeType lnType, string doName) 
		{
			if (lnType == null || doName == null || doName == string.Empty)
				return null;
			
			// teste ob zieldatum im lnodetype vorhanden
			if ( ContainsSeparator( doName ) )
				return lnType.get_DO(SplitByFirstSeparator(ref doName));
			
			return lnType.get_DO(doName);
		}


		/// <summary>
		/// Gets DA from full name, works with and without "DA" or "SDO.DA".
		/// </summary>
		/// <param name="Do"></param>
		/// <param name="daName"></param>
		/// <returns></returns>
		private static SclDA GetDaByFullName(SclDO Do, string daName)
		{
			if (Do == null || Do.RefDOType == null) 
				return null;
			
			return GetDaByFullName(Do.RefDOType, daName);
		}

		/// <summary>
		/// Gets DA from full name, works with and without "DA" or "SDO.DA".
		/// </summary>
		/// <param name="doType"></param>
		/// <param name="daName"></param>
		/// <returns></returns>
		private static SclDA GetDaByFullName(SclDOType doType, string daName)
		{
            // A null name is not caught here; get_DA receives it as is.
            if ( doType == null || daName == string.Empty ) 
                return null;

            // gewünschtes Ergebnis bei DOT versuchen zu finden.
            // Falsch wenn nichts gefunden
			SclDA da = doType.get_DA(daName);
            if (da!=null)
				return da;
			else 
			{
				// The unsplit name is kept so an SDO match recurses with only the tail after the
				// first dot. For an undotted name, the same name is tried as SDO and as DA.
				string nextName		= daName;		//Save name without cutting the upper level structure away for multiple use.

				if (SclObjectFinder.ContainsSeparator(daName))
					nextName		= SclObjectFinder.SplitByFirstSeparator(ref daName);

				//Prüfen ob dotyp SDOs oder DAs besitzt
				if ( doType.SDOCount==0 && doType.DACount==0 )
					return null;

				SclSDO sdo = doType.get_SDO(nextName);
				if (sdo != null)
					return GetDaByFullName(sdo.RefDOType, daName);	//Da kann Null sein!
				else
					return doType.get_DA(nextName);	//Da kann Null sein!
			}
		} 

		#endregion
		
        #region TypeTools


		private static bool ContainsSeparator( string text )
		{
			// Only '.' counts as a separator here. The '/' used in ident strings plays no part in
			// this.
			return (text != null && text != string.Empty && !(text.IndexOf(".")==-1));
		}
		private static string SplitByFirstSeparator( ref string textWithSeparator )
		{
			// Callers must check ContainsSeparator first, because with no dot the position is -1
			// and Substring would throw.
			int pos					= textWithSeparator.IndexOf(".");
			string firstContent		= textWithSeparator.Substring(0, pos);
			textWithSeparator		= textWithSeparator.Substring(pos+1);		//cut first part
			return firstContent;
		}


		#endregion


		/// <summary>
		/// Returns the LN, DO and DA referenced by the internal address of an ext-ref.
		/// </summary>
		/// <param name="extRef"></param>
		/// <param name="daMandatory"></param>
		/// <returns></returns>
		public static AllocObject GetContainerReferencedByIntAdr( SclExtRef extRef, bool daMandatory )
		{
			if ( extRef == null )
				return null;

			return GetAllocObjectReferencedByIntAdr( extRef, daMandatory );
		}

		/// <summary>
		/// Returns the LN, DO and DA referenced by the internal address of a private.
		/// </summary>
		/// <param name="priv"></param>
		/// <param name="daMandatory"></param>
		/// <returns></returns>
		public static AllocObject GetContainerReferencedByIntAdr( SclPrivate priv, bool daMandatory )
		{
			if ( priv == null )
				return null;

			return GetAllocObjectReferencedByIntAdr( priv, daMandatory );
		}

		/// <summary>
		/// Returns all containers of the given type that reference the given container.
		/// </summary>
		/// <param name="referencedContainer"></param>
		/// <param name="typeOfReferencingContainer"></param>
		/// <returns></returns>
		public static ArrayList GetReferencingContainersByType( SclContainer referencedContainer, SclClassIdNet typeOfReferencingContainer )
		{
			// Unlike the other lookups, this one throws on null instead of returning an empty
			// result.
			if ( referencedContainer == null )
				throw new ArgumentNullException( "referencedContainer", "null is not allowed for this parameter" );

			ArrayList referencingContainers = new ArrayList();
			// Each reference's Parent is the referencing element, so filtering is done on the
			// parent's class.
			foreach ( SclRef sclRef in referencedContainer.RefList )
				if ( sclRef.Parent.IsClass( typeOfReferencingContainer ) )
					referencingContainers.Add( sclRef.Parent );

			return referencingContainers;
		}

		/// <summary>
		/// Returns the first container of the given type that references the given container.
		/// </summary>
		/// <param name="referencedContainer"></param>
		/// <param name="typeOfReferencingContainer"></param>
		/// <returns></returns>
		public static SclContainer GetFirstReferencingContainerByType( SclContainer referencedContainer, SclClassIdNet typeOfReferencingContainer )
		{
			if ( referencedContainer == null )
				return null;

			ArrayList referencingContainers = GetReferencingContainersByType( referencedContainer, typeOfReferencingContainer );
			if ( referencingContainers.Count < 1 )
				return null;

			return referencingContainers[0] as SclContainer;
		}

		/// <summary>
		/// Returns the connected access point of the access point holding the given LN.
		/// </summary>
		/// <param name="lnBase"></param>
		/// <returns></returns>
		public static SclConnectedAP GetConnectedApForLn( SclLNBase lnBase )
		{
			if ( lnBase == null )
				return null;

			SclAccessPoint ap = lnBase.get_Parent( SclClassIdNet.SCL_CLASS_ACCESS_POINT ) as SclAccessPoint;
			if ( ap == null )
				return null;

			SclConnectedAP connectedAp = null;
			// If several connected-AP references exist, the last one in the reference list is the
			// one returned.
			foreach ( SclRef sclRef in ap.RefList )
				if ( sclRef.ClassId == SclClassIdNet.SCL_CLASS_REF_CONNECTED_AP )
					connectedAp = sclRef.Parent as SclConnectedAP;

			return connectedAp;
		}

		/// <summary>
		/// True when at least one ext-ref subscribes the given FCDA.
		/// </summary>
		/// <param name="fcda"></param>
		/// <param name="appName"></param>
		/// <param name="subnetName"></param>
		/// <returns></returns>
		public static bool HasSubscribedExtRefs( SclFCDA fcda, string appName, string subnetName )
		{
			ArrayList extRefs = GetSubscribedExtRefs( fcda, appName, subnetName, false, string.Empty );
			return extRefs.Count > 0;
		}

		/// <summary>
		/// Returns all ext-refs subscribing the given FCDA for the given application and subnetwork.
		/// </summary>
		/// <param name="fcda"></param>
		/// <param name="appName"></param>
		/// <param name="subnetName"></param>
		/// <param name="createDummyExtRefIfUnsubscribed">If true, a null entry is returned when nothing is subscribed.</param>
		/// <param name="extDaName">DA name used instead of the FCDA's DA name if not empty.</param>
		/// <returns></returns>
		public static ArrayList GetSubscribedExtRefs( SclFCDA fcda, string appName, string subnetName, bool createDummyExtRefIfUnsubscribed, string extDaName )
		{
			Hashtable subscribedExtRefs = new Hashtable();

			if ( fcda == null || fcda.RefLNBase == null )
				return new ArrayList( subscribedExtRefs.Values );

			string doName = fcda.doName;
			// An empty extDaName means the FCDA's own DA name is used.
			string daName = ( extDaName == string.Empty ) ? fcda.daName : extDaName;
			string fcName = fcda.fc;

			foreach ( SclRef sclRef in fcda.RefLNBase.RefList )
			{
				if ( sclRef.ClassId != SclClassIdNet.SCL_CLASS_REF_EXT_REF_LN )
					continue;

				SclExtRef extRef = sclRef.Parent as SclExtRef;
				if ( extRef == null )
					continue;

				// A dotted ext-ref DO name such as "A.B" is matched by prefix against the FCDA DO
				// name, so a subscription to a sub-data object still hits its parent DO. Undotted
				// names must match exactly.
				bool doMatches = ( extRef.doName.IndexOf( '.' ) != -1 ) ? extRef.doName.StartsWith( doName ) : extRef.doName == doName;
				if ( !doMatches )
					continue;

				if ( !DaFcValid( doName, daName, fcName, extRef ) )
					continue;

				if ( !ExtRefMatchesApplication( extRef, appName, subnetName ) )
					continue;

				SclLNBase lnBase = extRef.get_Parent( SclClassIdNet.SCL_CLASS_LN ) as SclLNBase;
				string lnPath = ( lnBase == null ) ? string.Empty : lnBase.IdNamePath;
				// The key combines the ident string with the subscribing LN path. Duplicate
				// ext-refs in the same LN are therefore returned once, while the same subscription
				// in different LNs is returned once per LN.
				string key = GetExtRefIdentString( extRef ) + lnPath;

				if ( !subscribedExtRefs.ContainsKey( key ) )
					subscribedExtRefs.Add( key, extRef );
			}

			// The caller asked for a placeholder, so the list gets one null entry instead of being
			// empty.
			if ( subscribedExtRefs.Count == 0 && createDummyExtRefIfUnsubscribed )
				subscribedExtRefs.Add( "NO EXT REF KEY", null );

			return new ArrayList( subscribedExtRefs.Values );
		}

		private static AllocObject GetAllocObjectReferencedByIntAdr( SclContainer extRefOrPrivate, bool daMandatory )
		{
			//Interne Adresse des Ext-Refs holen.
			//Die Adresse enthält LDevice, LN, DO, DA
			//Holen der entsprechenden Objekte aus dem SCL-Tree

			if ( !extRefOrPrivate.IsClass( SclClassIdNet.SCL_CLASS_EXT_REF ) && !extRefOrPrivate.IsClass( SclClassIdNet.SCL_CLASS_PRIVATE ) )
				return null;

			IntAdr intAdr = new IntAdr();
			intAdr.ExtractFrom( extRefOrPrivate );

			if ( !intAdr.IsValid )
				return null;

			// The LDevice in the internal address is looked up in the server of the access point
			// that contains the ext-ref or private, not in the IED the ext-ref points to.
			SclAccessPoint Ap = extRefOrPrivate.get_Parent( SclClassIdNet.SCL_CLASS_ACCESS_POINT ) as SclAccessPoint;
			if ( Ap == null || Ap.Server == null )
				return null;

			SclLDevice LDev = Ap.Server.get_ChildById( SclClassIdNet.SCL_CLASS_LDEVICE, intAdr.LDevice ) as SclLDevice;
			if ( LDev == null )
				return null;

			SclLNBase LN = LDev.get_ChildById( SclClassIdNet.SCL_CLASS_LN, intAdr.LN ) as SclLNBase;
			if ( LN == null || LN.RefLNodeType == null )
				return null;

			SclDO DO = LN.RefLNodeType.get_DO( intAdr.DO );
			if ( DO == null )
				return null;

			// The DA part may be dotted through SDOs. A missing DA is tolerated unless daMandatory
			// is set, in which case the result has a null DA.
			SclDA DA = SclObjectFinder.GetDaByFullName( DO, intAdr.DA );
			if ( DA == null && daMandatory==true )
				return null;

			return new AllocObject( LN, DO, DA, null );
		}

		/// <summary>
		/// Ermittelt ob ein ExtRef zu Indentifikation-Zwecken markiert ist,
		/// d.h. ob es mindestens so viele Privates mit seinem Ident-String
		/// wie gleichartige ExtRefs innerhalb einer Inputs-Section gibt.
		/// </summary>
		/// <param name="extRef"></param>
		/// <returns></returns>
		private static bool IsExtRefTaggedUnique( SclExtRef extRef )
		{
			if ( extRef == null )
				return true;

			SclInputs inputs = extRef.Parent as SclInputs;
			if ( inputs == null )
				return true;

			string identString = GetExtRefIdentString( extRef );
			//Kontext ExtRef-Spalten innerhalb einer Inputs-Section.
			int counterInputs = 0;
			SclLNBase refLnBase = extRef.RefLNBase;
			foreach ( SclExtRef currExtRef in inputs.ExtRefs )
			{
				// With the cache on, each ext-ref's referenced LN is resolved once and reused on
				// later calls. Entries stay until the cache is switched off.
				if ( s_ExtRef2LnBaseCacheEnabled )
				{
					SclLNBase lnBase = null;
					if ( !s_ExtRef2LnBaseCache.ContainsKey( currExtRef ) )
					{
						lnBase = currExtRef.RefLNBase;
						s_ExtRef2LnBaseCache.Add( currExtRef, currExtRef.RefLNBase );
					}
					else
						lnBase = (SclLNBase) s_ExtRef2LnBaseCache[ currExtRef ];

					if ( lnBase != refLnBase )
						continue;
				}
				else
				{
					if ( currExtRef.RefLNBase != refLnBase )
						continue;
				}

				// Ext-refs in the same section count as identical only when the LN, DO name, DA
				// name and internal address all match. These are the parts that make up the ident
				// string, apart from the device and LDevice names.
				if ( currExtRef.doName != extRef.doName )
					continue;

				if ( currExtRef.daName != extRef.daName )
					continue;

				if ( currExtRef.intAddr != extRef.intAddr )
					continue;
				
				counterInputs++;
			}

			int counterPrivates = 0;
			// The ident-string cache is read and filled only when both the preset option and the
			// runtime switch are on. When only one is on, every query parses the privates again
			// and stores nothing.
			bool cachingUsedByThisQuery = ConfPresetManager.Instance.Preset.CachePreset != null && ConfPresetManager.Instance.Preset.CachePreset.CacheSclObjectFinderInputs2IdentStrings && s_Inputs2IdentStringsCacheEnabled;
			if ( s_Inputs2IdentStringsCache.ContainsKey( inputs ) && cachingUsedByThisQuery != false )
			{
				ArrayList cachedStrings = (ArrayList) s_Inputs2IdentStringsCache[inputs];
				foreach ( string test in cachedStrings )
					if ( test == identString )
						counterPrivates++;
			}
			else
			{
				// Every private's first field is collected, whatever its type, so the cached list
				// matches what the uncached branch counts.
				ArrayList stringsInThisInputs = new ArrayList();
				foreach ( SclPrivate siemensPrivates in inputs.Privates )
				{
					string[] text	= PrivateTools.Parse( siemensPrivates, 4 );
					stringsInThisInputs.Add( text[0] );

					if ( text[0] == identString )
						counterPrivates++;
				}

				if ( cachingUsedByThisQuery )
					s_Inputs2IdentStringsCache.Add( inputs, stringsInThisInputs );
			}

			// An ext-ref counts as uniquely tagged when the private entries carrying its ident
			// string are at least as many as the identical ext-refs in the same inputs section.
			// For example, 2 identical ext-refs with 1 private gives false, and 2 with 2 gives
			// true.
			bool valid		= ( counterInputs <= counterPrivates );
			return valid;
		}

		/// <summary>
		/// Ermittelt ob es Applikationssubscriptionen gibt.
		/// Applikationen werden mit appname + subnetname in
		/// einem SCL-Privates markiert.
		/// </summary>
		/// <param name="extRef"></param>
		/// <param name="appName">Gesuchte Applikation</param>
		/// <param name="subnetName">Gesuchtes Subnetzwerk</param>
		/// <returns></returns>
		private static bool ExtRefMatchesApplication(SclExtRef extRef, string appName, string subnetName)
		{
			if (extRef == null)
				return false;

			// Two empty names mean no filter is applied. A null name, by contrast, means "any"
			// only in the subnet and identity checks below.
			if (appName == string.Empty && subnetName==string.Empty)
				return true;

            StringCollection encodedApp = SclObjectFinder.GetApplicationNameForExtRef( extRef );
            // A missing tag, or one that does not split into exactly three parts, is treated as
            // matching any application.
            if ( encodedApp == null || encodedApp.Count != 3 )
                return true;

			if ( encodedApp[ 0 ] != appName )
			{
				bool uniqueExtRef = IsExtRefTaggedUnique( extRef );

				// A foreign application name still counts as a match when the query gives a subnet
				// name and the ext-ref is not uniquely tagged. Here, not uniquely tagged means
				// there are fewer privates than identical ext-refs, so at least one copy has no
				// application tag of its own.
				return subnetName != null && !uniqueExtRef;
			}

			// A null subnet name skips the subnet comparison and falls through to the application
			// type check below.
			if ( subnetName != null )
			{
				if ( encodedApp[ 1 ] != subnetName )
					return !IsExtRefTaggedUnique( extRef );

				return true;
			}

			//Ohne subnetname in der Query ist es gültig,
			//solange DataSet 3rd-Party-compliant ist.
			//Die Framework-Abfrage als Applikation kommt
			//nicht auf die Idee, sein DataSet zu taggen,
			//daher Vereinbarung, dass 3rd-party-DataSet
			//selbst getaggt sein müssen.
			if ( encodedApp[ 2 ] == "GooseSiemensApplication" ||
				 encodedApp[ 2 ] == "Goose3rdPartyApplication" )
			{
				return true;
			}

			return !IsExtRefTaggedUnique( extRef );
		}


		private static bool DaFcValid( string doName, string daName, string fcName, SclExtRef extRef )
		{
			if ( fcName == string.Empty || extRef==null )
				return false;

			// An empty DA on either side means a whole-DO subscription or data set entry, which
			// matches any DA once the DO has matched. A non-empty FC is still required.
			if ( daName == string.Empty || extRef.daName==string.Empty )
				return true;

			string fcdaName = doName + "." + daName;
			string subscribedFCDAName = extRef.doName + "." + extRef.daName;
			return fcdaName == subscribedFCDAName;
		}


		private static ArrayList GetFCDAsInReferencedLN( SclExtRef extRef )
		{
			ArrayList fcdasInReferencedLN	= new ArrayList();

			if ( extRef == null || extRef.RefLNBase == null )
				return fcdasInReferencedLN;

			//Liste aller Datasets
			foreach ( SclDataSet dataset in extRef.RefLNBase.DataSets )
				fcdasInReferencedLN.AddRange( dataset.FCDAs );

			//Datasets im ln0 des LN sind auch valide!
            SclLDevice ld 			= extRef.RefLNBase.Parent as SclLDevice;
			if ( ld != null && ld.LN0 != null )
			{
				foreach ( SclDataSet dataset in ld.LN0.DataSets )
					fcdasInReferencedLN.AddRange( dataset.FCDAs );
			}

			return fcdasInReferencedLN;
		}

		private static ArrayList GetFCDAsReferencedByExtRef( SclExtRef extRef, ArrayList fcdasInReferencedLN )
		{
			ArrayList fcdasInSubscribedLN	= new ArrayList();

			//Liste aller Datasets durchsuchen, ob im subcribed LN
			//ein bestimmter FCDA mit Bezug zur Subscription im Datset vorhanden ist.
			foreach ( SclFCDA fcda in fcdasInReferencedLN )
			{
				// NS-008544: Da DO/DA-Bezeichnung der ExtRefs im Objektmodell der ZielLn immer die Abonierbar ist, wird die DO/DA-Bezeichnung des
				// FCDA-Objektes nicht verwendet, sondern die im SCL für die Abonierung verwendete (aus dem ExtRef-Element nehmen)
				string lnClass, lnInst, prefix, ldInst;

				#region NS-6041
				// Fehlt der ref-Path (lnClass, lnInst, prefix etc), dann wird im übergeordneten LN bzw. LDevice nach diesem Pfad gesucht
				lnClass = fcda.lnClass;
				lnInst = fcda.lnInst;
				prefix = fcda.prefix;
				ldInst = fcda.ldInst;
				// An FCDA with no LN reference path takes the LN class, instance and prefix from
				// the LN that encloses it. Only an SclLN has a prefix; LN0 keeps its empty prefix.
				if ( lnClass == string.Empty && prefix == string.Empty && lnInst == string.Empty )
				{
					SclLNBase lnBase = fcda.get_Parent( SclClassIdNet.SCL_CLASS_LN ) as SclLNBase;
					if ( lnBase != null )
					{
						lnClass = lnBase.lnClass;
						lnInst = lnBase.inst;

						SclLN ln = lnBase as SclLN;
						if ( ln != null )
							prefix = ln.prefix;
					}
				}

				// An empty ldInst is filled in from the enclosing logical device.
				if ( ldInst == string.Empty )
				{
					SclLDevice ld = fcda.get_Parent( SclClassIdNet.SCL_CLASS_LDEVICE ) as SclLDevice;
					if ( ld != null )
						ldInst = ld.inst;
				}
				#endregion

				//duplicate FCDAs: one with bei daName=XX, one with daName="" 
				if ( fcda.daName == string.Empty && fcda.daName != extRef.daName )
				{
					if ( fcda.doName == extRef.doName
						&& lnClass == extRef.lnClass
						&& prefix == extRef.prefix
						&& lnInst == extRef.lnInst
						&& ldInst == extRef.ldInst )
						fcdasInSubscribedLN.Add( fcda );
				}

				if ( fcda.daName == extRef.daName 
					&& fcda.doName == extRef.doName
					&& lnClass == extRef.lnClass
					&& prefix == extRef.prefix
					&& lnInst == extRef.lnInst
					&& ldInst == extRef.ldInst )
					fcdasInSubscribedLN.Add( fcda );
			}

			return fcdasInSubscribedLN;
		}

		/// <summary>
		/// True when a data set containing an FCDA subscribed by the ExtRef is sent by a GSE control block.
		/// </summary>
		/// <param name="extRef">The ExtRef in question.</param>
		/// <returns></returns>
		public static bool IsSentViaGOOSE( SclExtRef extRef )
		{
			if ( extRef == null )
				return false;

			ArrayList fcdasInReferencedLN	= GetFCDAsInReferencedLN( extRef );
			ArrayList fcdasInSubscribedLN	= GetFCDAsReferencedByExtRef( extRef, fcdasInReferencedLN );

			ArrayList dataSets		= new ArrayList();
			foreach (SclFCDA fcda in fcdasInSubscribedLN)
			{
				// Each data set is kept once even when several of its FCDAs match.
				SclDataSet dataSet = fcda.Parent as SclDataSet;
				if (dataSet != null && !dataSets.Contains(dataSet) )
					dataSets.Add(dataSet);
			}

			ArrayList controlBlockList	= new ArrayList();
			foreach (SclDataSet dataSet in dataSets)
				controlBlockList.AddRange( GetReferencingContainersByType( dataSet, SclClassIdNet.SCL_CLASS_GSE_CTRL ) );

			// Any GSE control block that references any of the matched data sets is enough.
			return controlBlockList.Count >= 1;
		}

		/// <summary>
		/// Erstellt eine Private-Sektion und gibt das Objekt zurück oder null im Fehlerfalle.
		/// </summary>
		/// <returns></returns>
		public static SclPrivate CreateCorrespondingApplicationPrivate( SclExtRef extRef, string appName, string subnetName, string appType )
		{
			if ( appName == string.Empty || extRef == null)
				return null;

			string identString		= GetExtRefIdentString( extRef );
			if ( identString == string.Empty )
				return null;

			SclInputs inputs		= extRef.Parent as SclInputs;
			if ( inputs == null )
				return null;

			// The argument -1 is passed to the library as given. The new private is appended to
			// the inputs section that owns the ext-ref.
			SclPrivate newPrivate	= inputs.CreatePrivate(-1);
			if ( newPrivate == null )
				return null;

			newPrivate.type			= "Siemens-ExtRef-Application";
			//<identstring>,<appname>,<subnetname>,<apptype>
			newPrivate.Content		= PrivateTools.ComposeContent( identString, appName, subnetName, appType );
			return newPrivate;
		}

		/// <summary>
		/// Erfragen ob ein Private zu einer Siemens-Application existiert.
		/// </summary>
		/// <param name="extRef"></param>
		/// <param name="appName"></param>
		/// <param name="subnetName"></param>
		/// <returns></returns>
		public static SclPrivate GetCorrespondingPrivateForExtRef( SclExtRef extRef, string appName, string subnetName )
		{
			if ( extRef == null )
				return null;

			string identString		= GetExtRefIdentString( extRef );
			if ( identString == string.Empty )
				return null;

			SclInputs inputs		= extRef.Parent as SclInputs;
			if ( inputs == null )
				return null;

			// When the cache is on, the first lookup for an inputs section parses all of its
			// application privates into a table keyed by ident string. Later lookups read that
			// table until the cache is switched off.
			if ( ConfPresetManager.Instance.Preset.CachePreset != null && ConfPresetManager.Instance.Preset.CachePreset.CacheSclObjectFinderExtRefPrivatesCache && s_ExtRefPrivateDataCacheEnabled )
			{
				InputsData data = s_ExtRefPrivateDataCache.GetInputsData( inputs );
				return data.GetMatchingPrivate( identString, appName, subnetName );
			}

			foreach ( SclPrivate currPrivates in inputs.Privates )
			{
				if ( currPrivates.type != "Siemens-ExtRef-Application" )
					continue;
				
				// Content = extRef identstring + appname + subnetname + apptype
				string[] text	= PrivateTools.Parse( currPrivates, 4 );	
				if ( text[0] != identString )
					continue;

				if ( SclObjectFinder.CheckIdentity( text, appName, subnetName ) )
					return currPrivates;
			}
			return null;
		}

		/// <summary>
		/// Helper
		/// </summary>
		/// <param name="text"></param>
		/// <param name="appName"></param>
		/// <param name="subnetName"></param>
		/// <returns></returns>
		static private bool CheckIdentity( string[] text, string appName, string subnetName )
		{
			bool valid	= true;
			// A null application or subnet name acts as a wildcard for that field. Both null
			// matches the first private that has the ident string.
			if ( appName != null && text[1] != appName ) valid=false;
			if ( subnetName != null && text[2] != subnetName ) valid=false;
			return valid;
		}

		/// <summary>
		/// Überprüft, ob zum übergebenen ExtRef Siemens-Applikationen 
		/// vorhanden sind (App-Name / Subnetzwerk-Name) und gibt einen 
		/// String-Array mit drei Elementen zurück, wobei an der 
		/// Position 0 der Applikationsname steht, der
		/// Positon 1 der Subnetzwerkname und
		/// der Position 2 der aus IEC61850 bekannte goose-App-Typ
		/// </summary>
		/// <param name="extRef"></param>
		/// <returns></returns>
		public static System.Collections.Specialized.StringCollection GetApplicationNameForExtRef( SclExtRef extRef )
		{
			StringCollection emptyCol	= new StringCollection();

			if ( extRef == null )
				return emptyCol;

			// Passing null for both names returns the first application private with this
			// ext-ref's ident string, whatever its application or subnet.
			SclPrivate getPrivate		= SclObjectFinder.GetCorrespondingPrivateForExtRef( extRef, null, null );
			if ( getPrivate == null )
				return emptyCol;

			string[] text				= PrivateTools.Parse( getPrivate, 4 );
			// The result holds the application name, subnet name and application type, taken from
			// content fields 1 to 3. Field 0 is the ident string.
			emptyCol.Add( text[1] );
			emptyCol.Add( text[2] );
			emptyCol.Add( text[3] );
			return emptyCol;
		}


		/// <summary>
		/// Used for private/ext ref alignment
		/// </summary>
		/// <param name="extRef"></param>
		/// <returns></returns>
		public static string GetExtRefIdentString( SclExtRef extRef )
		{
			if ( extRef == null )
				return string.Empty;

			System.Text.StringBuilder idString	= new System.Text.StringBuilder( 50 );

			// Layout: iedName/ldInst/prefix+lnClass+lnInst/doName[/daName][/intAddr]. For example,
			// "IED1", "LD0", "", "PTOC", "1", "Str", "general" and an empty intAddr give
			// "IED1/LD0/PTOC1/Str/general".
			idString.Append( extRef.iedName );		//Device
			idString.Append( IdentStringSeparator );			//Device
			idString.Append( extRef.ldInst );		//LDevice
			idString.Append( IdentStringSeparator );			//LDevice
			idString.Append( extRef.prefix );		//LN
			idString.Append( extRef.lnClass );
			idString.Append( extRef.lnInst );
			idString.Append( IdentStringSeparator );			//LN
			idString.Append( extRef.doName );		//DO
			string da				= extRef.daName;
			// The DA and address segments are left out when empty, so a DO-level ext-ref produces
			// no trailing separator.
			if ( da != string.Empty )
			{
				idString.Append( IdentStringSeparator );		//DO
				idString.Append( da );					//DA
			}
			string adr				= extRef.intAddr;
			if ( adr		 != string.Empty )
			{
				idString.Append( IdentStringSeparator );
				idString.Append( adr );
			}
			return idString.ToString();
		}


		/// <summary>
		/// Dieses Methode bestimmt anhand eines CDC-Werts den Namen der
		/// FC-Enumeration für in der Source bzw. source related LN
		/// Per convention auf den CDC, nicht auf die ZC.
		/// </summary>
		/// <param name="sourceDo"></param>
		/// <returns></returns>
		public static string GetSourceFcName( SclDO sourceDo )
		{

			if ( sourceDo == null )
				return string.Empty;

			string cdc = SclObjectFinder.GetCDC( sourceDo );

			switch ( SclLinkInfos.GetValueId( cdc ) )
			{
				// CDCs for measured, sampled and curve values map to the "MX" functional
				// constraint. Every other CDC, including an unknown or empty one, maps to "ST".
				case SclValueIdNet.SAV:
				case SclValueIdNet.MV:
				case SclValueIdNet.WYE:
				case SclValueIdNet.DEL:
				case SclValueIdNet.SAV_CRV:
					return "MX";
				default:
					return "ST";
			}
		}

		public static AllocObject GetSourceAllocObject(SclFCDA fcda)
		{
			if ( fcda == null )
				return null;

			//looks for DO in referenced LN
			AllocObject obj = new AllocObject();

			// Without a referenced LN, or with an empty DO name, an object carrying only what has
			// been set so far is returned instead of null.
			if (fcda.RefLNBase != null)
				obj.LNBase = fcda.RefLNBase;
			else
				return obj;

			if (fcda.doName == string.Empty)
				return obj;

			string fullName  = fcda.doName;
			if (fcda.daName != string.Empty)
				fullName = fullName + "." + fcda.daName;

			obj.FCDA = fcda;

			// On success obj holds the LN, the FCDA, the DO and any SDO, DA or BDA levels found.
			// If the path does not resolve, null is returned even though the LN was set.
			if (fcda.RefLNBase.RefLNodeType != null &&
				SclObjectFinder.AllocObjectExists( fcda.RefLNBase.RefLNodeType, fullName, ref obj ) == true)
				return obj;

			return null;
		}


		/// <summary>
		/// Returns the destination logical node, DO and DA referenced by a private or ext-ref
		/// </summary>
		/// <param name="destination"></param>
		/// <returns></returns>
		public static AllocObject GetDestinationAllocObject( SclContainer destination )
		{
			if ( destination == null )
				return null;

			SclLNBase lnBase		= destination.get_Parent( SclClassIdNet.SCL_CLASS_LN ) as SclLNBase;
			if ( lnBase == null )
				return null;
			
			AllocObject obj			= new AllocObject( lnBase, null, null, null );

			IntAdr addr				= new IntAdr( destination );

			SclServer server		= destination.get_Parent( SclClassIdNet.SCL_CLASS_SERVER ) as SclServer;
			if ( server == null )
				return obj;

			// An empty or unresolvable address returns an object holding just the LN that contains
			// the destination. Callers therefore get null only when there is no enclosing LN.
			if ( addr.IsEmpty )
				return obj;

			SclLDevice ldev			= server.get_LDevice( addr.LDevice );
			if ( ldev == null )
				return obj;

			SclLNBase ln			= ldev.get_LN( addr.LN );
			if ( ln == null )
				return obj;

			// The DO and DA are joined with a dot so the LN-type lookup resolves DO, SDO, DA and
			// BDA levels in one pass.
			string daName			= addr.DO + "." + addr.DA;

			if ( ln != null && ln.RefLNodeType != null && SclObjectFinder.AllocObjectExists( ln.RefLNodeType, daName, ref obj ) == true )
				return obj;

			// This is a fresh object, because the lookup may have partly filled obj before
			// failing.
			return new AllocObject( lnBase, null, null, null );
		}



		/// <summary>
		/// Returns the destination DA referenced by a private or ext-ref
		/// </summary>
		/// <param name="destinationElement"></param>
		/// <returns></returns>
		public static SclDA GetDestinationDA(SclContainer destinationElement)
		{
			if (destinationElement == null)
				return null;

			AllocObject obj = SclObjectFinder.GetDestinationAllocObject(destinationElement);
			if (obj == null || obj.DA == null)
				return null;

			return obj.DA;
		}



		/// <summary>
		/// Returns the destination logical node referenced by a private or ext-ref
		/// </summary>
		/// <param name="destinationElement"></param>
		/// <returns></returns>
		public static SclLNBase GetDestinationLNBase(SclContainer destinationElement)
		{
			if (destinationElement == null)
				return null;

			IntAdr intAdr = new IntAdr(destinationElement);

			// Without an internal address the destination is its own enclosing LN.
			if (intAdr.IsEmpty)
				return destinationElement.get_Parent(SclClassIdNet.SCL_CLASS_LN) as SclLNBase;

			SclServer parentServer = destinationElement.get_Parent(SclClassIdNet.SCL_CLASS_SERVER) as SclServer;
			SclLDevice parentLd = parentServer.get_LDevice(intAdr.LDevice);
			if (parentLd == null)
				return null;

			// "LLN0" is resolved through the LN0 property instead of the LN lookup.
			if (intAdr.LN == "LLN0")
				return parentLd.LN0;
			else
				return parentLd.get_LN(intAdr.LN);
		}


		#region NS-6041: SeqT Special Treatment

		/// <summary>
		/// Determines if an extRef is about an attribute called "seqT"
		/// and if it has an internal address. In that case the special treatment
		/// is necessary.
		/// </summary>
		/// <param name="extRef">The extRef in question.</param>
		/// <returns>True if the ExtRef is about an attribute called "seqT"
		/// and if it has an internal address.</returns>
		public static bool IsSeqTExtRefSpecialTreatmentNecessary( SclExtRef extRef )
		{
			// This applies only to a "seqT" attribute that also carries an internal address.
			return extRef != null && extRef.daName == "seqT" && extRef.intAddr != string.Empty;
		}

		#endregion


		/// <summary>
		/// Method to check whether SCD file (existing or imported) has been corrected by AppIdCorrector already
		/// </summary>
		/// <param name="oldFlag">if true, check for old, but still valid flag; otherwise check new one</param>
		/// <returns>true if correction is conducted already</returns>
		public static bool HasAppIdCorrectedFlag( bool oldFlag )
		{
			if ( ScdScl == null || ScdScl.Communication == null )
				return false;

			// AppIdCorrector was applied if the correction flag is among the communication section privates
			string appIdCorrectorCorrectedFlag = "Siemens-AppId-Correction_Fully";

			// Files marked by an earlier correction carry the older private type, which still
			// counts as corrected.
			if ( oldFlag )	// second check for old flag added due to compatibility concerns
				appIdCorrectorCorrectedFlag = "Siemens-AppId-Correction";

			SclPrivate correctedFlag = PrivateTools.GetPrivateByType( ScdScl.Communication.Privates, appIdCorrectorCorrectedFlag );
			return correctedFlag != null;
		}


		#region NS-8544: Helper methods to deal with report controls that ought to be located in SCD root Privates but are filled with random non-report stuff ("crap")

		/// <summary>
		/// Checks the report control that can be identified via ied name and path inside the SCD whether or not it can be treated as existing, i.e. is non-empty and buffered.
		/// </summary>
		/// <param name="iedName">Ied name in question.</param>
		/// <param name="reportPath">Path that identifies the report control.</param>
		/// <param name="returnTrueOnNonBufferedControls">If true, this method will return true if the ied in question has non-buffered report controls to circumvent the issue at hand to report-related missing data.</param>
		/// <returns>True if report control not found, it is not buffered and returnTrueOnNonBufferedControls is true, its DataSet doesn't exist, or its DataSet contains FCDAs.</returns>
		public static bool IsReportControlUsedAndNonEmpty( string iedName, string reportPath, bool returnTrueOnNonBufferedControls )
		{
			SclReportControl rpt = GetReportControlByPath( iedName, reportPath );
			// A missing report, a non-buffered report (when the flag allows it) and a missing data
			// set all return true early. Otherwise the result depends only on the FCDA count.
			if ( rpt == null )	// We can't say with certainty that the report control is unusable since it doesn't exist so we return true here.
				return true;

			if ( rpt.buffered != "true" && returnTrueOnNonBufferedControls != false )	// We can't say with certainty that the report control is unusable since it is not buffered so we return true here.
				return true;

			if ( rpt.RefDataSet == null )	// We can't say with certainty that the report control is unusable since its DataSet doesn't exist so we return true here.
				return true;

			return rpt.RefDataSet.FCDACount > 0;
		}

		/// <summary>
		/// Provides easy access to report controls that can be uniquely identified by ied name and path.
		/// </summary>
		/// <param name="iedName">The root device iedName.</param>
		/// <param name="reportPath">The path to the report control.</param>
		/// <returns>The report control identified by the parameters or null if it couldn't be found.</returns>
		public static SclReportControl GetReportControlByPath( string iedName, string reportPath )
		{
			SclIED ied = IEDTools.GetIEDByName( iedName );
			if ( ied == null )
				return null;

			// Example: "Multi_BFC/LLN0/Start"
			string[] reportBits = reportPath.Split( '/' );
			// The path must have exactly three parts, LDevice instance/LN name/report name. Any
			// other count gives null.
			if ( reportBits.Length != 3 )
			{
				return null;
			}

			return GetReportControlByPath( ied, reportBits );
		}

		private static SclReportControl GetReportControlByPath( SclIED ied, string[] path )
		{
			// The first match is returned, searching access points, then LDevices, then LNs in
			// document order.
			foreach ( SclAccessPoint ap in ied.AccessPoints )
			{
				if ( ap.Server == null )
				{
					continue;
				}

				SclReportControl rpt = GetReportControlByPath( ap.Server, path );
				if ( rpt != null )
					return rpt;
			}

			return null;
		}

		private static SclReportControl GetReportControlByPath( SclServer server, string[] path )
		{
			if ( server == null )
				return null;

			foreach ( SclLDevice ld in server.LDevices )
			{
				if ( ld.inst != path[0] )
				{
					continue;
				}

				SclReportControl rpt = GetReportControlByPath( ld, path );
				if ( rpt != null )
					return rpt;
			}

			return null;
		}

		/// <summary>
		/// Helper method that locates a report control within a logical device instance by its path.
		/// </summary>
		/// <param name="lDevice">The logical device to be searched.</param>
		/// <param name="path">The path to be searched for.</param>
		/// <returns>The report control identified by the path if found or null if not found.</returns>
		private static SclReportControl GetReportControlByPath( SclLDevice lDevice, string[ ] path )
		{
			if ( lDevice == null )
				return null;

			foreach ( SclLNBase lnBase in lDevice.LNBases )
			{
				if ( lnBase.IdName != path[ 1 ] )
				{
					continue;
				}

				foreach ( SclReportControl rpt in lnBase.ReportControls )
					if ( rpt.name == path[ 2 ] )
						return rpt;

			}

			return null;
		}

		#endregion
	}
}
