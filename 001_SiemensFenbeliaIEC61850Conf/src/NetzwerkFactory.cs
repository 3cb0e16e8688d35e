using System;
using System.Windows.Forms;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Factory zum Erzeugen der SclPropertyObjects aus den SclObjects
	/// </summary>
	public class NetzwerkFactory
	{
		//to prevent, that no foo NetzwerkFactory object is created
		private NetzwerkFactory()
		{}

		/// <summary>
		/// Entsprechend der SclKlasse des übergebenen object2fas, wird das jeweils geforderte
		/// SC.. Objekt generiert.
		/// </summary>
		/// <param name="object2fas"></param>
		/// <returns></returns>
		public static Object CreateFassade(Object object2fas, String helpProviderNamespace, Boolean isExpertenModus)

		{
			// The runtime type name, not the static type, picks the wrapper, so a subclass or
			// renamed SCL type falls through to the default and is returned unwrapped.
			switch (object2fas.GetType().Name)
			{
				case "SclSubNetwork":
					{
						return new NetzwerkFasSclSubNetwork((SclContainer)object2fas);
					}
				case "SclConnectedAP":
					{
						return new NetzwerkFasSclConnectedAP((SclContainer)object2fas, helpProviderNamespace);
					}
				case "SclSubstation":
					{
						return new TopFasSclSubStation((SclContainer)object2fas, isExpertenModus);
					}
				case "SclAccessPoint":
					{
						return new NetzwerkFasSclAccessPoint((SclContainer)object2fas, helpProviderNamespace);
					}
				case "DisconnectedAccessPoints":
					{
						return new NetzwerkFasDefaultSubNetwork(object2fas);
					}
			}
			// Unknown objects are handed back as they are, so callers must cope with receiving
			// either a wrapper or the raw object.
			return object2fas;
		}

	}//class NetzwerkFactory
}//namespace Siemens.Fenbelia.IEC61850Conf
