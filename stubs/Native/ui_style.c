/* Stand-in for the native UI_Style.dll behind 006's Wrapper.cs: the colour and font tables, the
   fonts it hands out (the system's sans-serif face, found through fontconfig), and the window
   skinning. Under Mono the controls paint themselves, so skinning only keeps each form's window
   procedure, through which the form's messages pass (see FormWndProc and user32.c). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RGB(r, g, b) ((uint32_t)(r) | ((uint32_t)(g) << 8) | ((uint32_t)(b) << 16))
#define COUNT(a) ((int)(sizeof(a) / sizeof((a)[0])))
#define WMU_ONLINE 3527
#define WMU_OFFLINE 3528

typedef intptr_t (*WndProc)(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam);

/* The few fontconfig calls used, declared here so only the runtime library (libfontconfig.so.1,
   which libgdiplus needs anyway) is required, not its headers. */
typedef struct _FcPattern FcPattern;
typedef unsigned char FcChar8;
enum { FcMatchPattern = 0, FcResultMatch = 0, FC_WEIGHT_REGULAR = 80, FC_SLANT_ROMAN = 0 };
FcPattern *FcNameParse(const FcChar8 *name);
int FcPatternAddInteger(FcPattern *p, const char *object, int i);
int FcConfigSubstitute(void *config, FcPattern *p, int kind);
void FcDefaultSubstitute(FcPattern *pattern);
FcPattern *FcFontMatch(void *config, FcPattern *p, int *result);
int FcPatternGetString(const FcPattern *p, const char *object, int n, FcChar8 **s);
void FcPatternDestroy(FcPattern *p);

static const struct { const char *name; uint32_t rgb; } s_Colors[] = {
  { "COL_WHITE", RGB(255, 255, 255) },          { "COL_FONT", RGB(0, 0, 0) },
  { "COLOR_FONT", RGB(0, 0, 0) },               { "COL_FONT_DISABLED", RGB(140, 140, 140) },
  { "COL_FONT_ERROR", RGB(192, 0, 0) },         { "COL_FONT_DEFAULT_INPUT", RGB(90, 90, 90) },
  { "COL_FONT_MENU_ENTRIES", RGB(0, 0, 0) },    { "COL_FONT_MENU_ENTRIES_DISABLED", RGB(150, 150, 150) },
  { "COL_DEFAULT", RGB(238, 240, 243) },        { "COL_DIALOG", RGB(230, 233, 238) },
  { "COL_DIALOG_DARK", RGB(201, 207, 216) },    { "COL_DIALOG_HEADER", RGB(60, 90, 130) },
  { "COL_DIALOG_HEADER_INACTIVE", RGB(138, 154, 176) },
  { "COL_APP_HEADER", RGB(30, 60, 100) },       { "COL_APP_HEADER_INACTIVE", RGB(122, 135, 153) },
  { "COL_ONLINE", RGB(224, 112, 0) },           { "COL_OFFLINE", RGB(30, 60, 100) },
  { "COL_BTN", RGB(225, 229, 235) },            { "COL_BTN_OVER", RGB(204, 224, 245) },
  { "COL_BTN_DOWN", RGB(168, 200, 235) },       { "COL_ERROR", RGB(210, 60, 60) },
  { "COL_RO", RGB(237, 237, 237) },             { "COL_HIGHLIGHT", RGB(60, 125, 200) },
  { "COL_FOCUS_HOVER", RGB(204, 224, 245) },    { "COL_HYPERLINK", RGB(0, 80, 180) },
  { "COL_DATESELECT", RGB(60, 125, 200) },      { "COL_LOGO", RGB(0, 153, 153) },
  { "COL_PRODUCT_NAME", RGB(30, 60, 100) },     { "COL_MENU", RGB(0, 0, 0) },
  { "COL_MENU_BACKGROUND", RGB(248, 249, 251) },{ "COL_MENU_BAR_DOWN", RGB(168, 200, 235) },
  { "COL_MENU_BORDER", RGB(130, 140, 155) },    { "COL_MENU_DOT_LIGHT", RGB(160, 170, 185) },
  { "COL_MENU_SEPARATOR", RGB(200, 205, 212) }, { "COL_TAB_ACTIVE", RGB(255, 255, 255) },
  { "COL_TAB_INACTIVE", RGB(215, 220, 228) },   { "COL_PALETTE_HEADER", RGB(200, 210, 225) },
  { "COL_PALETTE_FONT_TITLE", RGB(0, 51, 102) },
  { "COL_PALETTE_FONT_TITLE_OVER", RGB(0, 102, 204) },
  { "COL_EX_LIST_HEADER", RGB(220, 227, 236) }, { "COL_EX_LIST_ITEM_BACKGROUND", RGB(246, 247, 249) },
  { "COL_FOLDER_BAR", RGB(215, 220, 228) },     { "COL_GRID_BODY", RGB(255, 255, 255) },
  { "COL_GRID_BORDER", RGB(190, 196, 205) },    { "COL_GRID_HEADER", RGB(225, 229, 235) },
  { "COL_GRID_HEADER_OVER", RGB(204, 224, 245) },
  { "COL_GRID_HEADER_SELECT", RGB(168, 200, 235) },
  { "COL_GRID_CELL_EDIT", RGB(255, 255, 225) }, { "COL_GRID_READONLY", RGB(237, 237, 237) },
  { "COL_GRID_SELECT", RGB(60, 125, 200) },     { "COL_GRID_FONT_ROW_HEADER", RGB(60, 60, 60) },
  { "COL_GRID_WARNING_INPUT", RGB(255, 235, 150) },
  { "COL_ROLLOUT_WARNING", RGB(255, 200, 90) }, { "COL_PROGRESS_BACKGROUND", RGB(225, 229, 235) },
  { "COL_PROGRESS_BAR", RGB(0, 153, 153) },
};

/* Pixel height, weight (400 normal, 700 bold). */
static const struct { const char *name; int height; int weight; } s_Fonts[] = {
  { "FNT_DEFAULT", 12, 400 }, { "FNT_MENU", 12, 400 }, { "FNT_FOCUS_FONTBAR", 12, 700 },
  { "FNT_LOGO", 20, 700 },    { "FNT_PRODUCT_NAME", 16, 700 },
};

/* Same layout as Win32.LOGFONT in 006 (LOGFONTW). */
typedef struct {
  int32_t lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
  uint8_t lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
  uint16_t lfFaceName[32];
} LOGFONTW;

/* Index of the colour name; -1 when unknown. */
int GetColorId(const char *colorName)
{
  int i;
  for (i = 0; colorName != NULL && i < COUNT(s_Colors); i++)
    if (strcmp(colorName, s_Colors[i].name) == 0)
      return i;
  return -1;
}

/* COLORREF of the colour; an unknown id gives black. */
uint64_t GetColor(int colorId)
{
  return (colorId >= 0 && colorId < COUNT(s_Colors)) ? s_Colors[colorId].rgb : 0;
}

int GetFontId(const char *fontName)
{
  int i;
  for (i = 0; fontName != NULL && i < COUNT(s_Fonts); i++)
    if (strcmp(fontName, s_Fonts[i].name) == 0)
      return i;
  return -1;
}

/* The face: its family name. */
static char s_Family[64];

static void FindFace(void)
{
  static int s_Done;
  int res;
  FcChar8 *str;
  FcPattern *pat, *match;
  if (s_Done)
    return;
  s_Done = 1;
  pat = FcNameParse((const FcChar8 *)"sans-serif");
  FcPatternAddInteger(pat, "weight", FC_WEIGHT_REGULAR);
  FcPatternAddInteger(pat, "slant", FC_SLANT_ROMAN);
  FcConfigSubstitute(NULL, pat, FcMatchPattern);
  FcDefaultSubstitute(pat);
  match = FcFontMatch(NULL, pat, &res);
  if (match != NULL) {
    if (FcPatternGetString(match, "family", 0, &str) == FcResultMatch)
      snprintf(s_Family, sizeof(s_Family), "%s", (const char *)str);
    FcPatternDestroy(match);
  }
  FcPatternDestroy(pat);
}

/* Fills the font's description; bDotInch asks for the height in points (96 dpi) instead of pixels. */
void GetFontDesc(int fontId, LOGFONTW *lf, int bDotInch)
{
  int i;
  memset(lf, 0, sizeof(*lf));
  if (fontId < 0 || fontId >= COUNT(s_Fonts))
    return;
  FindFace();
  lf->lfHeight = bDotInch ? (s_Fonts[fontId].height * 72 + 48) / 96 : s_Fonts[fontId].height;
  lf->lfWeight = s_Fonts[fontId].weight;
  for (i = 0; i < 31 && s_Family[i] != 0; i++)
    lf->lfFaceName[i] = (unsigned char)s_Family[i];
}

/* The font files the library embeds: none here, as the face GetFontDesc names is installed and
   006 takes it from the installed fonts (libgdiplus measures and draws private fonts wrongly). */
void *CreateFontResource(int nIndex, int32_t *lSize)
{
  *lSize = 0;
  return NULL;
}

void CleanFontResource(void *ip)
{
  free(ip);
}

/* Skinned forms: handle and window procedure. */
static struct Form { intptr_t hWnd; WndProc proc; } *s_Forms;
static int s_FormCount;

static struct Form *FindForm(intptr_t hWnd)
{
  int i;
  for (i = 0; i < s_FormCount; i++)
    if (s_Forms[i].hWnd == hWnd)
      return &s_Forms[i];
  return NULL;
}

void InitializeForm(intptr_t hWnd, WndProc windowproc, int minmaxbutton, int sysmenu)
{
  struct Form *form = FindForm(hWnd);
  if (form == NULL) {
    struct Form *forms = realloc(s_Forms, (s_FormCount + 1) * sizeof(*forms));
    if (forms == NULL)
      return;
    s_Forms = forms;
    form = &s_Forms[s_FormCount++];
  }
  form->hWnd = hWnd;
  form->proc = windowproc;
}

void UnInitializeForm(intptr_t hWnd)
{
  struct Form *form = FindForm(hWnd);
  if (form != NULL)
    *form = s_Forms[--s_FormCount];
}

/* A skinned form's window procedure. The skin takes the online/offline messages (on Windows it
   draws the caption in that look; under Mono the window manager draws the caption), everything
   else goes to the form's own procedure. */
intptr_t FormWndProc(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
  struct Form *form = FindForm(hWnd);
  if (form == NULL)
    return 0;
  if (msg == WMU_ONLINE || msg == WMU_OFFLINE)
    return 1;
  return form->proc(hWnd, msg, wParam, lParam);
}

int IsSkinnedForm(intptr_t hWnd)
{
  return FindForm(hWnd) != NULL;
}

/* Controls: under Mono WinForms draws them itself, so there is nothing to subclass. */
void InitializeButton(intptr_t hWnd) {}
void UnInitializeButton(intptr_t hWnd) {}
void InitializeTreeView(intptr_t hWnd) {}
void UnInitializeTreeView(intptr_t hWnd) {}
void InitializeStatic(intptr_t hWnd) {}
void UnInitializeStatic(intptr_t hWnd) {}
void InitializeTabControl(intptr_t hWnd) {}
void UnInitializeTabControl(intptr_t hWnd) {}
void InitializeComboBox(intptr_t hWnd) {}
void UnInitializeComboBox(intptr_t hWnd) {}
void InitializeSeqBannerControl(intptr_t hWnd) {}
void UnInitializeSeqBannerControl(intptr_t hWnd) {}
void InitializeListBox(intptr_t hWnd) {}
void UnInitializeListBox(intptr_t hWnd) {}
void InitializeListView(intptr_t hWnd) {}
void UnInitializeListView(intptr_t hWnd) {}
