/*
 * Extension methods that turn GDI+ Icon and Bitmap objects into WPF ImageSource values. Each
 * creates a GDI HBITMAP, builds a BitmapSource from it, then frees the handle with DeleteObject
 * and throws Win32Exception if freeing fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace RENRINIXCommon
{
    /// <summary>
    /// SOURCE: http://stackoverflow.com/questions/1118496/how-to-convert-an-image-to-an-imagesource
    /// </summary>
    public static class IconUtilities
    {
        /// <summary>
        /// SetLastError lets the parameterless Win32Exception constructor pick up the error code
        /// left by a failed DeleteObject call.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        public static ImageSource ToImageSource(this Icon icon)
        {
            IntPtr hBitmap;
            // The temporary Bitmap is disposed right after GetHbitmap; the HBITMAP is a separate
            // GDI object and stays valid until DeleteObject.
            using (Bitmap bmap = icon.ToBitmap())
                hBitmap = bmap.GetHbitmap();

            ImageSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }
            return imageSource;
        }

        /// <summary>
        /// The caller keeps ownership of bmap; it is not disposed here.
        /// </summary>
        public static ImageSource ToImageSource(this Bitmap bmap)
        {
            IntPtr hBitmap = bmap.GetHbitmap();

            ImageSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }
            return imageSource;
        }
    }
}
