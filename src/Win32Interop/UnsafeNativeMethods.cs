using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Lorvolin.CA.OutlookIntegrationCommon.Win32Interop
{
    /// <summary>
    /// The Windows window functions that the add-in uses to find and place Outlook's windows.
    /// </summary>
    internal static class UnsafeNativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "FindWindowExW", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindowW(string className, string windowName);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool MoveWindow(IntPtr handle, int x, int y, int width, int height, [MarshalAs(UnmanagedType.Bool)] bool repaint);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr handle, out RECT rect);

        /// <summary>
        /// Returns the window's rectangle in screen coordinates, or an empty one when it cannot be read.
        /// </summary>
        internal static Rectangle GetWindowRectange(IntPtr handle)
        {
            RECT rect;
            if (GetWindowRect(handle, out rect))
            {
                return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
            return Rectangle.Empty;
        }
    }
}
