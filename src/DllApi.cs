/*
 * Declares the user32 functions GetSystemMenu and RemoveMenu for a window's system menu, passing
 * every integer argument as uint.
 */
using System;
using System.Runtime.InteropServices;


namespace I0R700Link
{
    class DllApi
    {
        // ******************************************************************
        // システムメニューの制御
        // ******************************************************************
        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, uint bRevert);

        [DllImport("user32.dll")]
        public static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);
    }
}
