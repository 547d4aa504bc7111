/*
 * Captures a rectangle of the screen, or the whole primary screen, into a WPF BitmapSource with
 * the mouse cursor drawn in. setDpiFactor stores the display DPI in static fields, which
 * CopyScreen uses to turn the primary screen size from device-independent units into pixels.
 * Captures beyond the limits in determineResolution are downscaled with ResizeImage before
 * conversion. The GDI bitmap handle made for the conversion is released through DeleteObject in a
 * finally block.
 */
using System;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;

using VellaLix.Module.CTX;
using VellaLix.Utils.Common;

using System.Windows;

using System.Drawing;
using log4net;
using VellaLix.Utils.Cdp;

using System.Runtime.InteropServices;
using System.Reflection;

namespace VellaLix.Module.CTX
{
    class ScreenCapture
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ScreenCapture).Name);

        private const int DEFAULT_WIDTH = 1920;
        private const int DEFAULT_HEIGHT = 1080;

        /// <summary>
        /// Physical pixels per device-independent unit; 1.0 until setDpiFactor runs.
        /// </summary>
        private static double thisDpiWidthFactor = 1.0;
        private static double thisDpiHeightFactor = 1.0;

        /// <summary>
        /// Frees the GDI bitmap handle created by Bitmap.GetHbitmap, which the garbage collector
        /// does not release.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool DeleteObject(IntPtr hObject);

        public static void setDpiFactor()
        {
            // Reads non-public static SystemParameters properties through reflection; a DPI of 144
            // gives a factor of 144 / 96 = 1.5.
            PropertyInfo dpiXProperty = typeof(SystemParameters).GetProperty("DpiX", BindingFlags.NonPublic | BindingFlags.Static);
            PropertyInfo dpiYProperty = typeof(SystemParameters).GetProperty("Dpi", BindingFlags.NonPublic | BindingFlags.Static);
            int dpiX = (int)dpiXProperty.GetValue(null, null);
            int dpiY = (int)dpiYProperty.GetValue(null, null);

            thisDpiWidthFactor = dpiX * 1.0 / 96.0;
            thisDpiHeightFactor = dpiY * 1.0 / 96.0;

            log.Info("windows dpi factor is "+thisDpiWidthFactor+" "+thisDpiHeightFactor);
        }

        public static BitmapSource CopyScreen(System.Drawing.Rectangle rect)
        {
            // These are device-independent units; a width of 1280 at factor 1.5 becomes 1920
            // pixels.
            double sys_width = SystemParameters.PrimaryScreenWidth;
            double sys_height = SystemParameters.PrimaryScreenHeight;

            double x, y;
            // A zero width or height stands for the full primary screen size, while the copy still
            // starts at rect.Left and rect.Top.
            if (rect.Width == 0)
                x = thisDpiWidthFactor * sys_width;
            else
                x = rect.Width;

            if (rect.Height == 0)
                y = thisDpiHeightFactor * sys_height;
            else
                y = rect.Height;

            using (Bitmap b = new System.Drawing.Bitmap((int)x, (int)y,
                                System.Drawing.Imaging.PixelFormat.Format32bppRgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(b))
                {
                    graphics.CopyFromScreen(rect.Left, rect.Top, 0, 0, b.Size);

                    //绘制鼠标
                    User32.CURSORINFO pci;
                    pci.cbSize = Marshal.SizeOf(typeof(User32.CURSORINFO));
                    // The cursor's screen position is offset by the rectangle origin, since the
                    // bitmap starts there.
                    if (User32.GetCursorInfo(out pci))
                    {
                        if (pci.flags == User32.CURSOR_SHOWING)
                        {
                            // The HDC taken from the Graphics must be released before the Graphics
                            // is used again.
                            User32.DrawIcon(graphics.GetHdc(), pci.ptScreenPos.x - rect.Left, pci.ptScreenPos.y - rect.Top, pci.hCursor);
                            graphics.ReleaseHdc();
                        }
                    }

                    // The downscale target is worked out from the captured size.
                    BitmapResolution reso = determineResolution((int)x, (int)y);

                    // b2 is either the capture itself, disposed by the using block, or a resized
                    // copy disposed by the finally below.
                    Bitmap b2 = b;
                    bool bNeedDispose = false;
                    if (reso != null)
                    {
                        b2 = ResizeImage(b, reso.Width, reso.Height);
                        bNeedDispose = true;
                    }

                    try
                    {
                        // ResizeImage returns null on failure, and the frame is then reported as
                        // not captured.
                        if (b2 == null)
                        {
                            return null;
                        }

                        IntPtr hBitmap = b2.GetHbitmap();
                        try
                        {
                            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                hBitmap,
                                IntPtr.Zero,
                                System.Windows.Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                        finally
                        {
                            // Runs whether or not the conversion succeeds, so the handle is freed
                            // on both paths.
                            DeleteObject(hBitmap);
                        }
                    }
                    finally
                    {
                        if (bNeedDispose)
                        {
                            b2.Dispose();
                        }
                    }
                }
            }
        }

        private class BitmapResolution
        {
            private int width;
            private int height;
            public int Width
            {
                get { return width; }
                set { width = value; }
            }
            public int Height
            {
                get { return height; }
                set { height = value; }
            }
        };

        // A capture larger than 1080p is scaled down to 1080p; a smaller one keeps its size.
        private static BitmapResolution determineResolution(int sys_width, int sys_height)
        {
            BitmapResolution resolution = new BitmapResolution();

            // Null means no resize. A capture is kept only if its area is at most 1920 * 1080 and
            // it fits within 2880 by 1620; 2560 by 720 has an area of 1843200 and is kept.
            if (sys_width * sys_height <= DEFAULT_WIDTH * DEFAULT_HEIGHT
                && sys_width <= 2880 && sys_height <= 1620)
            {
                return null;
            }

            // Cross-multiplied aspect test that is true when the capture is no wider than 16:9, so
            // the height is fixed at 1080; 2560 by 1600 becomes 1728 by 1080. A wider capture
            // fixes the width instead, so 3840 by 1080 becomes 1920 by 540; integer division
            // truncates.
            if (sys_width * DEFAULT_HEIGHT <= sys_height * DEFAULT_WIDTH)
            {
                resolution.Height = DEFAULT_HEIGHT;
                resolution.Width = sys_width * DEFAULT_HEIGHT / sys_height;
            }
            else
            {
                resolution.Width = DEFAULT_WIDTH;
                resolution.Height = sys_height * DEFAULT_WIDTH / sys_width;
            }

            return resolution;
        }

        /// <summary>
        /// Draws the whole source into a new bitmap of the given size with bicubic interpolation;
        /// any exception yields null.
        /// </summary>
        private static Bitmap ResizeImage(Bitmap bmp, int newW, int newH)
        {
            try
            {
                Bitmap b = new Bitmap(newW, newH);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
                // 插值算法的质量
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality; ;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newW, newH),
                 new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.GraphicsUnit.Pixel);
                g.Dispose();
                return b;
            }
            catch
            {
                return null;
            }
        }
    }
}
