/*
 * Adds icons and bitmaps, passed in directly or loaded by resource name through ResourceLoader, to
 * a Windows Forms ImageList. The resource-name overloads pick a default assembly from their
 * caller, load the item, forward it to the icon or bitmap overload and then dispose it. Bitmaps
 * are copied, sized to the list's ImageSize, flipped, copied into a 32-bit DIB section and added
 * through the list's native handle with no mask.
 */
#region using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion

namespace PeltaVik.UI
{
    /// <summary>
    /// Summary description for CImageListEx.
    /// </summary>
    public class ImageListEx
    {
        /// <summary>
        /// Sequential layout mirrors BITMAPINFOHEADER (biSize 40 covers the eleven header fields)
        /// followed by one int for the colour table; as a class it is passed to CreateDIBSection by
        /// reference through LPStruct marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class BITMAPINFO
        {
            public int biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public int biCompression;
            public int biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public int biClrUsed;
            public int biClrImportant;
            public int colors;
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, [In, MarshalAs(UnmanagedType.LPStruct)] BITMAPINFO pbmi, uint iUsage, out IntPtr ppvBits, IntPtr hSection, uint dwOffset);

        [DllImport("user32.dll")]
        private static extern IntPtr DestroyIcon(IntPtr hIcon);

        [DllImport("comctl32.dll")]
        private static extern bool ImageList_Add(IntPtr hImageList, IntPtr hBitmap, IntPtr hMask);

        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeTypeShouldBePortable", MessageId = "0")]
        [DllImport("kernel32.dll")]
        private static extern bool RtlMoveMemory(IntPtr dest, IntPtr source, int dwcount);

        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeTypeShouldBePortable", MessageId = "2")]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeTypeShouldBePortable", MessageId = "3")]
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeTypeShouldBePortable", MessageId = "1")]
        [SuppressMessage("Microsoft.Interoperability", "CA1414:MarkBooleanPInvokeArgumentsWithMarshalAs")]
        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        private const uint SHGFI_LARGEICON = 0x000000000;

        private const uint SHGFI_SMALLICON = 0x000000001;

        private const uint SHGFI_OPENICON = 0x000000002;

        private const uint SHGFI_SHELLICONSIZE = 0x000000004;

        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;

        private const uint SHGFI_ICON = 0x000000100;

        private const uint SHGFI_TYPENAME = 0x000000400;

        private const uint SHGFI_LINKOVERLAY = 0x000008000;

        private const uint SHGFI_SELECTED = 0x000010000;

        /// <summary>
        /// Layout for SHGetFileInfo results, with the display name held inline up to 260 characters
        /// and the type name up to 80.
        /// </summary>
        private struct SHFILEINFO
        {
            public readonly IntPtr hIcon;
            public readonly IntPtr iIcon;
            public readonly uint dwAttributes;

            [SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible", MessageId = "2"), SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible", MessageId = "1"), MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public readonly string szDisplayName;

            [SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible"), SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible", MessageId = "1"), SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible", MessageId = "2"), MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public readonly string szTypeName;
        }

        public static void AddIcon(System.Drawing.Icon icon, System.Windows.Forms.ImageList imageList)
        {
            if (icon != null)
            {
                // A null imageList skips the add; the added icon is a new Icon object wrapping the
                // same handle as the argument, so the argument must still be alive when this runs.
                imageList?
                    .Images.Add(System.Drawing.Icon.FromHandle(icon.Handle));
            }
        }

        public static void AddIcon(string resourceName, System.Windows.Forms.ImageList imageList)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            // The calling assembly is taken here so resource lookups default to the code that
            // called this overload; -1 goes in as the size where the three-argument overload
            // forwards the caller's value.
            AddIcon(resourceName, imageList, -1, assembly);
        }

        public static void AddIcon(string resourceName, System.Windows.Forms.ImageList imageList, int size)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            AddIcon(resourceName, imageList, size, assembly);
        }

        public static void AddIcon(string resourceName, System.Windows.Forms.ImageList imageList, int size, System.Reflection.Assembly assembly)
        {
            // A null assembly falls back to the assembly that called this overload.
            if (assembly == null)
                assembly = System.Reflection.Assembly.GetCallingAssembly();

            System.Drawing.Icon icon = ResourceLoader.GetIcon(resourceName, size, assembly);
            AddIcon(icon, imageList);
            // Disposal comes only after AddIcon has used the handle; a null icon from
            // ResourceLoader makes both calls do nothing.
            icon?.Dispose();
        }

        public static void AddImage(System.Drawing.Bitmap bitmap, System.Windows.Forms.ImageList imageList)
        {
            if (bitmap != null && imageList != null)
            {
                // Either branch makes a new bitmap, so the RotateFlip below never alters the
                // caller's bitmap; a size mismatch, for example 32x32 into a 16x16 list, is scaled
                // to 16x16.
                if (bitmap.Size != imageList.ImageSize)
                    bitmap = new System.Drawing.Bitmap(bitmap, imageList.ImageSize.Width, imageList.ImageSize.Height);
                else
                    bitmap = new System.Drawing.Bitmap(bitmap);

                // Rotate180FlipX amounts to a vertical flip: the DIB has a positive biHeight and
                // so stores rows bottom-up, while LockBits hands rows top-down, so the flip makes
                // the copied image come out upright.
                bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

                // biBitCount 0x20 is 32 bits per pixel, matching the Format32bppArgb lock below;
                // biCompression stays 0, meaning uncompressed RGB.
                BITMAPINFO bitmapInfo = new BITMAPINFO()
                {
                    biSize = 40,
                    biBitCount = 0x00000020,
                    biPlanes = 1,
                    biWidth = bitmap.Width,
                    biHeight = bitmap.Height
                };

                IntPtr hbitmap;
                IntPtr pBits;
                // A zero hdc and usage 0 (DIB_RGB_COLORS) create the section, and pBits receives
                // the address of its pixel memory.
                hbitmap = CreateDIBSection(IntPtr.Zero, bitmapInfo, 0, out pBits, IntPtr.Zero, 0);
                System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // At 32 bits per pixel each row is width*4 bytes with no padding, so Height*Stride
                // matches the DIB size; a 16x16 image copies 16*64 = 1024 bytes.
                RtlMoveMemory(pBits, bitmapData.Scan0, bitmap.Height * bitmapData.Stride);
                bitmap.UnlockBits(bitmapData);
                // No mask bitmap is passed; the per-pixel alpha bytes are part of the copied
                // 32-bit data.
                ImageList_Add(imageList.Handle, hbitmap, IntPtr.Zero);
            }
        }

        public static void AddImage(string resourceName, System.Windows.Forms.ImageList imageList)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            // Taken here so the default is the assembly that called this overload.
            AddImage(resourceName, imageList, assembly);
        }

        public static void AddImage(string resourceName, System.Windows.Forms.ImageList imageList, System.Reflection.Assembly assembly)
        {
            if (assembly == null)
                assembly = System.Reflection.Assembly.GetCallingAssembly();

            System.Drawing.Image image = ResourceLoader.GetImage(resourceName, assembly);

            // Only Bitmap results are added; any other Image type is skipped but still disposed
            // below.
            if (image is System.Drawing.Bitmap)
                AddImage(image as System.Drawing.Bitmap, imageList);

            // The loaded image can be disposed because AddImage(Bitmap, ...) works on its own
            // copy.
            image?.Dispose();
        }
    }
}
