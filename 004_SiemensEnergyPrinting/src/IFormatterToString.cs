/*
 * Formatter contract: PrintToString takes an IDocument and returns a string.
 */
namespace Siemens.Energy.Printing
{		
	public interface IFormatterToString: IFormatter
	{		 	
		string PrintToString(IDocument documentData);
	}
	
}
