/*
 * Defines the enum values passed through the COM layer: FLAGS2 packs text style, layout markers
 * and an indent level into one int, using the bit positions of the internal MASK2, while Align2,
 * Zooming2, PageOrientation2 and DataStreamType2 are plain numbered choices.
 */
namespace Siemens.Energy.Printing {
	using System;
	using System.Runtime.InteropServices;

	#region Simple Enums

	#region FLAGS2

	/// <summary>
	/// Flags are used to set different textmodes in the document.
	/// </summary>
	[Guid("C6E63CA4-BF0E-48cc-B624-F2E5F4ABBDFF")]
	[Flags]
	public enum FLAGS2 {
		BOLD = (int) MASK2.BOLD,
		UNDERLINE = (int) MASK2.UNDERLINE,
		BOLDUNDERLINE = BOLD | UNDERLINE,
		ADDDOUBLEPOINT = (int) MASK2.ADDDOUBLEPOINT,
		NEWPAGE = (int) MASK2.NEWPAGE,
		TEXT = (int) MASK2.TEXT,
		/// <summary>
		/// Combined styles are bitwise ORs, for example HEADER = 32768 | 16384 | 2048 = 51200.
		/// </summary>
		HEADER = BOLD | UNDERLINE | TEXT,
		PARAMETERHEADER = BOLD | PARAMETERTEXT,
		PARAMETERTEXT = (int) MASK2.PARAMETER,
		VALUEHEADER = BOLD | VALUETEXT,
		VALUETEXT = (int) MASK2.VALUE,
		LINE = (int) MASK2.LINE,
		INDENTINCREMENT = (int) MASK2.INDENTINCREMENT,
		INDENTDECREMENT = (int) MASK2.INDENTDECREMENT,
		/// <summary>
		/// Indent levels 1 to 15 fill the low four bits covered by MASK2.INDENT_MASK (15), just
		/// below INDENTINCREMENT (16) and INDENTDECREMENT (32).
		/// </summary>
		INDENTLEVEL1 = 1,
		INDENTLEVEL2 = 2,
		INDENTLEVEL3 = 3,
		INDENTLEVEL4 = 4,
		INDENTLEVEL5 = 5,
		INDENTLEVEL6 = 6,
		INDENTLEVEL7 = 7,
		INDENTLEVEL8 = 8,
		INDENTLEVEL9 = 9,
		INDENTLEVEL10 = 10,
		INDENTLEVEL11 = 11,
		INDENTLEVEL12 = 12,
		INDENTLEVEL13 = 13,
		INDENTLEVEL14 = 14,
		INDENTLEVEL15 = 15,
		/// <summary>
		/// These field values reuse 1, 2, 4 and 8, the same bits as INDENTLEVEL1, 2, 4 and 8, so
		/// the bits alone cannot tell them apart.
		/// </summary>
		CONSTFIELD = 1,
		DOUBLEHEIGHTFIELD = 2,
		MERGEFIELDVERT = 4,
		MERGEFIELDHORZ = 8,
		/// <summary>
		/// CENTERTEXT, LEFTTEXT and RIGHTTEXT carry exactly the TEXT, PARAMETER and VALUE bits.
		/// </summary>
		CENTERTEXT = TEXT,
		LEFTTEXT = PARAMETERTEXT,
		RIGHTTEXT = VALUETEXT,
		OMIT_EMPTY_COLS = (int) MASK2.OMIT_EMPTY_COLS_VALUE,
		}
	#endregion

	#region MASK2
	/// <summary>
	/// Mask is used to set different textmodes in the document.
	/// </summary>
	[Guid("8208AA96-1980-451b-A3CF-81C50510BD90")]
	[Flags]
	internal enum MASK2 {
		/// <summary>
		/// Style bits run down from the top of the low 16 bits: BOLD is 1 &lt;&lt; 15 = 32768, and
		/// LINE at 1 &lt;&lt; 8 = 256 is the lowest of them.
		/// </summary>
		BOLD = 1 << 15,
		UNDERLINE = 1 << 14,
		ADDDOUBLEPOINT = 1 << 13,
		NEWPAGE = 1 << 12,
		FONTMASK = BOLD | UNDERLINE,
		TEXT = 1 << 11,
		PARAMETER = 1 << 10,
		VALUE = 1 << 9,
		LINE = 1 << 8,
		INDENTINCREMENT = 1 << 4,
		INDENTDECREMENT = 1 << 5,
		UNUSED4 = 1 << 7,
		INDENT_MASK = (1 << 4) - 1,
		ILLEGAL = (1 << 14) | (1 << 8),
		OMIT_EMPTY_COLS_VALUE = 1 << 6,
		}
	#endregion
	#region Align2
	[Guid("E4453178-9440-4859-B3B0-3299E06D3BF7")]
	public enum Align2 {
		/// <summary>
		/// Horizontal and vertical members reuse 0 to 2, so a value such as 0 is both
		/// HorizontalLeft and VerticalNext and the number alone does not say which axis is meant.
		/// </summary>
		HorizontalLeft = 0,
		HorizontalCenter = 1,
		HorizontalRight = 2,
		VerticalNext = 0,
		VerticalTop = 1,
		VerticalCenter = 2,
		VerticalBottom = 3,
		}
	#endregion

	#region Zooming2

	[Guid("29B00BF4-A641-4c91-99FB-29BCA8C98B63")]
	public enum Zooming2 {
		FitIntoPage			= 0,
		FitIntoPagePropotional = 1,
		Paginate			= 2,
		ClippOnPage			= 3,
		}
	#endregion

	#region PageOrientation2

	[Guid("FB20D939-E5C5-4b98-BC55-A6255AA504B8")]
	public enum PageOrientation2 {
		Default					= 0,
		Landscape				= 1,
		Portrait				= 2,
		Current					= 3,
		}
	#endregion

	#region DataStreamType2

	[Guid("4ABA2A37-6791-4d0c-B5C2-8A983C8816B0")]
	public enum DataStreamType2 {
		Unknown							= 0,
		PrintLine						= 1,
		DefineGrid						= 2,
		SetGridValue					= 3,
		SetPrinterSettings				= 4,
		SetListOfImagesTitle			= 5,
		SetListOfTablesTitle			= 6,
		SetPageOfPagesFormat			= 7,
		SetCustomerLogo					= 8,

		AddNewPage						= 9,
		AddLine							= 10,
		AddIndex						= 11,
		AddHeading						= 12,
		AddText							= 13,
		AddParameter					= 14,
		AddImage						= 15,
		AddTreeNode						= 16,
		BeginBox						= 17,
		EndBox							= 18,

		AddGridRow						= 19,

		SetHeaderTextLeft				= 20,
		SetHeaderTextCenter				= 21,
		SetHeaderTextRight				= 22,

		SetFooterTextLeft				= 23,
		SetFooterTextCenter				= 24,
		SetFooterTextRight				= 25,
		AddIndexLevelMax				= 26,
		}
	#endregion

	#endregion
	}
