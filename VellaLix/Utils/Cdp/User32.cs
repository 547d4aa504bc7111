/*
 * Declares the user32 calls GetCursorInfo and DrawIcon. The structs use sequential layout to match
 * the native CURSORINFO and POINT, so the out parameter is filled in place.
 */
using System;
using System.Runtime.InteropServices;

namespace VellaLix.Utils.Cdp
{
    public class User32
    {
        /// <summary>
        /// Bit in CURSORINFO.flags that is set while the cursor is shown.
        /// </summary>
        public const int CURSOR_SHOWING = 0x00000001;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            /// <summary>
            /// Must be set to the size of CURSORINFO before calling GetCursorInfo, or the call
            /// fails.
            /// </summary>
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }

        [DllImport("user32.dll")]
        public static extern bool GetCursorInfo(out CURSORINFO pci);

        [DllImport("user32.dll")]
        public static extern bool DrawIcon(IntPtr hDC, int X, int Y, IntPtr hIcon);
    }
}
