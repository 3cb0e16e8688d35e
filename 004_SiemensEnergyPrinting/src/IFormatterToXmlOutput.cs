/*
 * File formatter that receives an XSL style sheet file name through InitXslStyleSheet.
 */
using System;

namespace Siemens.Energy.Printing
{			
	public interface IFormatterToXmlOutput: IFormatterToFile
	{
		void InitXslStyleSheet(String xslStyleSheetFileName);
	}

}
