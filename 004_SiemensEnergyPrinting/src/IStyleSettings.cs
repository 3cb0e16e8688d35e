/*
 * Style contract grouping a font family, per-element font sizes and FontStyle values, header and
 * footer line widths, colors, two images, check box size, a maximum heading level and tab
 * settings. Every member has a getter and setter except ReplacementString4Tabs, which is
 * read-only.
 */
using System;
using System.Drawing;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Interface Styles.
	/// </summary>
	public interface IStyleSettings
	{
		string FontFamily { get; set; }
		float FontSizeHeaderFooter { get; set; }
		float FontSizeHeadingNumber { get; set; }
		float FontSizeHeadingText { get; set; }
		float FontSizeIndexTitle { get; set; }
		float FontSizeIndexElement { get; set; }
		float FontSizeTable { get; set; }
		float FontSizeImage { get; set; }
		float FontSizeText { get; set; }
		float FontSizeTree { get; set; }
		/// <summary>
		/// FontStyle is a System.Drawing flags enum, so values such as Bold and Underline can be
		/// combined.
		/// </summary>
		FontStyle FontStyleError { get; set; }
		FontStyle FontStyleHeaderFooter { get; set; }
		FontStyle FontStyleHeadingNumber { get; set; }
		FontStyle FontStyleHeadingText { get; set; }
		FontStyle FontStyleIndexTitle { get; set; }
		FontStyle FontStyleIndexElement { get; set; }
		FontStyle FontStyleTableTitle { get; set; }
		FontStyle FontStyleTableHeader { get; set; }
		FontStyle FontStyleTable { get; set; }
		FontStyle FontStyleImage { get; set; }
		FontStyle FontStyleText { get; set; }
		FontStyle FontStyleTree { get; set; }
		int FooterLineWidth { get; set; }
		int HeaderLineWidth { get; set; }
		Image SiemensLogo { get; set; }
		Image FooterArrow { get; set; }
		Color HeaderBackGound { get; set; }
		float TabStopWidth { get; set; }
		System.Drawing.SizeF CheckBoxSize { get; set; }
		Int32 MaxHeadingLevel { get; set; }
		Color ColorBoxLines { get; set; }
		Color ColorCheckBox { get; set; }
		int NumberOfCharactersperTab4Indentation { get; set; } 
		/// <summary>
		/// The only member without a setter, so callers can read it but not assign it.
		/// </summary>
		String ReplacementString4Tabs { get; }
	}
}
