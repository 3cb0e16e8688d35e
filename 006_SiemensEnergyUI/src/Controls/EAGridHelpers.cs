/*
 * Holds the shared grid colours, one brush and a font. The static constructor fills them once from
 * theme ids through Wrapper, before any member is first used. The fields are public and writable,
 * so a change is seen by every user. The protected constructor means the type is used only through
 * its static members or through subclasses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.UI.Controls
{
public class EAGridHelpers
{

	public static Color ColorBody;
	public static Color ColorBorder;
	public static Color ColorHeader;
	public static Color ColorHeaderSelect;
	public static Color ColorHeaderOver;
	public static Color ColorTextColHeader;
	public static Color ColorTextRowHeader;
	public static Color ColorTextCell;
	public static Color ColorTextCellDis;
	public static Color ColorTextSelect;
	public static Color ColorCellEdit;
	public static Color ColorReadOnly;
	public static Color ColorSelect;
	public static Color ColorMarker;
	public static Color ColorMarkerText;
	public static Color ColorErrorNew;
	public static Color ColorErrorNewText;
	public static Color ColorError;
	public static Color ColorErrorText;
	
	public static Brush BrushTextRowHeader;
	
	public static Font GridFont;


	protected EAGridHelpers()
	{
	}
	
	
	//Static Constructor
	static EAGridHelpers()
	{
	   // Colors

		ColorBody = (Color) Wrapper.GetColor("COL_GRID_BODY");
		ColorBorder = (Color) Wrapper.GetColor("COL_GRID_BORDER");
		ColorHeader = (Color) Wrapper.GetColor("COL_GRID_HEADER");
		ColorHeaderSelect = (Color) Wrapper.GetColor("COL_GRID_HEADER_SELECT");
		ColorHeaderOver = (Color) Wrapper.GetColor("COL_GRID_HEADER_OVER");		
		ColorCellEdit = (Color) Wrapper.GetColor("COL_GRID_CELL_EDIT");		
		ColorReadOnly = (Color) Wrapper.GetColor("COL_GRID_READONLY");		
		ColorSelect = (Color) Wrapper.GetColor("COL_GRID_SELECT");
		// Column-header text and cell text share the same font colour id.
		ColorTextColHeader = (Color) Wrapper.GetColor("COL_FONT");
		ColorTextRowHeader = (Color) Wrapper.GetColor("COL_GRID_FONT_ROW_HEADER");
		ColorTextCell = (Color) Wrapper.GetColor("COL_FONT");
		ColorTextSelect = (Color) Wrapper.GetColor("COL_WHITE");
		ColorTextCellDis = (Color) Wrapper.GetColor("COL_FONT_DISABLED");
		// The marker colour is fixed rather than read from the theme.
		ColorMarker = Color.Purple;
		ColorMarkerText = (Color) Wrapper.GetColor("COL_FONT");
		ColorErrorNew = (Color) Wrapper.GetColor("COL_ROLLOUT_WARNING");
		ColorErrorNewText = (Color) Wrapper.GetColor("COL_FONT");
		ColorError = (Color) Wrapper.GetColor("COL_ERROR");
		ColorErrorText = (Color) Wrapper.GetColor("COL_WHITE");

		// Brushes

		BrushTextRowHeader = (Brush) Wrapper.GetBrush(Wrapper.GetColorId("COL_GRID_FONT_ROW_HEADER"), Wrapper.BrushType.SolidBrush, System.Drawing.Drawing2D.HatchStyle.Horizontal);

		// Fonts
		
		GridFont = Wrapper.GetFont(Wrapper.GetFontId("FNT_DEFAULT"));
	}
} 
}
