using System;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Factory to build printable objects from the indivual application.
	/// </summary>
	interface IPrintableObjectFactory
	{
		/// <summary>
		/// Factory that finds printable objects of one application after Init has been called for a
		/// project.
		/// </summary>
		String ConfigurationDataType { get;}
		String ProjectId { get; }
		bool Init (String projectID);
		/// <summary>
		/// Looks up a printable object by the same Id that IPrintableObject exposes.
		/// </summary>
		IPrintableObject FindObject(String Id);
		IPrintableObject[] RootObjects { get; }		
	}
}
