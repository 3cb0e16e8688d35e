/*
 * PDF item that also exposes an integer ID and generation number.
 */
using System;

namespace Siemens.Energy.Printing.PDF
{
	interface IPDFObject: IPDFItem
	{
		// Defining interface members.
		#region User Code
		Int32 ID	{ get; }
		
		Int32 GenerationNumber { get;}

		#endregion
	}
}
