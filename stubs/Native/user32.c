/* Stand-in for the user32.dll calls of 006's Win32 class (SendMessage, DestroyIcon, GetCaretPos).
   Mono's windows have no Win32 window procedures to call, so SendMessage reaches the forms that
   the UI_Style stand-in keeps (ui_style.c); other windows get no message and the answer 0. */
#include <stdint.h>

intptr_t FormWndProc(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam);
int IsSkinnedForm(intptr_t hWnd);
int GdipDisposeImage(void *image);

typedef struct { int32_t x, y; } POINT;

intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
  return IsSkinnedForm(hWnd) ? FormWndProc(hWnd, msg, wParam, lParam) : 0;
}

/* Mono's Bitmap.GetHicon hands out a libgdiplus image as the icon handle. */
int DestroyIcon(void *hIcon)
{
  return hIcon != 0 && GdipDisposeImage(hIcon) == 0;
}

/* Mono keeps its caret to itself: no position is known, as when Windows has no caret. */
int GetCaretPos(POINT *point)
{
  point->x = point->y = 0;
  return 0;
}
