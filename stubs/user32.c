/* Stand-in for Windows' user32.dll (OS host): the window functions that the add-in declares with
 * [DllImport("user32.dll")], so that they resolve under Mono. There are no native Office windows
 * here: no window is found, no rectangle is read and no window is moved. */
#include <stdint.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

intptr_t FindWindowW(const uint16_t *className, const uint16_t *windowName)
{
    return 0;
}

intptr_t FindWindowExW(intptr_t parent, intptr_t childAfter, const uint16_t *className, const uint16_t *windowName)
{
    return 0;
}

int32_t GetWindowRect(intptr_t window, RECT *rect)
{
    rect->left = rect->top = rect->right = rect->bottom = 0;
    return 0;
}

int32_t MoveWindow(intptr_t window, int32_t x, int32_t y, int32_t width, int32_t height, int32_t repaint)
{
    return 0;
}
