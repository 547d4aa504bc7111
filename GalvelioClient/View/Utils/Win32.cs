/*
 * Declares the user32 functions that map a client point to screen coordinates and move a window.
 */
using System;
using System.Runtime.InteropServices;

namespace GalvelioClient.View.Utils
{
    public class Win32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            /// <summary>
            /// The fraction is dropped toward zero: (10.7, -2.9) becomes (10, -2).
            /// </summary>
            public POINT(System.Windows.Point point)
            {
                X = (int)point.X;
                Y = (int)point.Y;
            }
        }

        [DllImport("user32.dll")]
        public static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
    }
}
