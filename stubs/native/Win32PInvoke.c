/* Stand-in for Win32PInvoke.dll, the program's helper over the Windows GDI (raster operation, pen
 * lines and rectangles on an HDC): a plain stand-in for Windows. It draws nothing; every call answers
 * success, and SetROP2 answers the previous mode, R2_COPYPEN at first.
 */
#include <string.h>

static const char *modes[] = { "R2_BLACK", "R2_NOTMERGEPEN", "R2_MASKNOTPEN", "R2_NOTCOPYPEN", "R2_MASKPENNOT",
	"R2_NOT", "R2_XORPEN", "R2_NOTMASKPEN", "R2_MASKPEN", "R2_NOTXORPEN", "R2_NOP", "R2_MERGENOTPEN",
	"R2_COPYPEN", "R2_MERGEPENNOT", "R2_MERGEPEN", "R2_WHITE" };
static int mode = 13;

int SetROP2_Win32PInvoke(void *hdc, const char *fnDrawMode)
{
	int previous = mode;
	for (int i = 0; fnDrawMode != NULL && i < 16; i++)
		if (strcmp(fnDrawMode, modes[i]) == 0) mode = i + 1;
	return previous;
}

int Rectangle_Win32PInvoke(void *hdc, int ulCornerX, int ulCornerY, int lrCornerX, int lrCornerY,
	const char *penColor, const char *penStyle, int penWidth)
{
	return 1;
}

int LineTo_Win32PInvoke(void *hdc, int nXEnd, int nYEnd, const char *penColor, const char *penStyle, int penWidth)
{
	return 1;
}

int MoveToEx_Win32PInvoke(void *hdc, int X, int Y, const char *penColor, const char *penStyle, int penWidth)
{
	return 1;
}
