/*
 * user32.c - stand-in for the Windows user32.dll functions the program
 * calls (SimpleForm through DllApi: GetSystemMenu, RemoveMenu).
 *
 * This is a SIMULATION: this desktop has no window system menu, so
 * GetSystemMenu answers none (NULL) and RemoveMenu fails harmlessly (0).
 *
 * Build: gcc -shared -fPIC -O2 -o libuser32.so user32.c -lpthread
 */
#include <stddef.h>

/* HMENU GetSystemMenu(HWND hWnd, BOOL bRevert) */
void *GetSystemMenu(void *hWnd, unsigned int bRevert)
{
    (void)hWnd;
    (void)bRevert;
    return NULL;
}

/* BOOL RemoveMenu(HMENU hMenu, UINT uPosition, UINT uFlags) */
unsigned int RemoveMenu(void *hMenu, unsigned int uPosition, unsigned int uFlags)
{
    (void)hMenu;
    (void)uPosition;
    (void)uFlags;
    return 0;
}
