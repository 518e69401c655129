/* Stand-in for Windows' user32: a desktop with the default colour scheme, answering the two calls
   that the list-view colour callback makes. */

#define COLOR_WINDOW 5
#define LVM_GETBKCOLOR 0x1000

unsigned int GetSysColor(int index)
{
    return index == COLOR_WINDOW ? 0xFFFFFF : 0;
}

int SendMessageA(void *window, unsigned int message, unsigned int wParam, int lParam)
{
    return message == LVM_GETBKCOLOR ? (int)GetSysColor(COLOR_WINDOW) : 0;
}
