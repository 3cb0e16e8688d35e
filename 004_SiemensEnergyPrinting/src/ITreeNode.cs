/*
 * Tree node contract with a settable image, text and expanded state.
 */
using System;
using System.Drawing;

namespace Siemens.Energy.Printing
{
	public interface ITreeNode
	{
		Image Image { get; set; }
		String Text { get; set; }
		bool Expanded { get; set; }
		
	}
}
