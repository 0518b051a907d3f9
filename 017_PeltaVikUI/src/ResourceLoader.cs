/*
 * Loads icons and images embedded as manifest resources and turns icons into bitmaps. GetIcon and
 * GetImage try the given name, then the name with the assembly name in front, then the name under
 * an "Icons" or "Images" folder, and return null if none of these exists. When an image resource
 * turns out to be an icon, GetImage reads it again as a 16×16 icon and passes it to ConvertIcon.
 * ConvertIcon keeps an icon's per-pixel alpha when the icon's colour bitmap is 32-bit and has
 * partly transparent pixels; in every other case it falls back to Icon.ToBitmap.
 */
using
System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PeltaVik.UI
{
	/// <summary>
	/// This class is used to extract resources embedded in the assembly.
	/// </summary>
	public class ResourceLoader
	{
		[DllImport("gdi32.dll", SetLastError = true)]
		private static extern bool DeleteObject(IntPtr hObject);
		[DllImport("user32.dll")]
		private static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

		public struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		public static Bitmap ConvertIcon(Icon icon)
		{
			if (null != icon)
			{
				ICONINFO ii = new ICONINFO();
				// The handles this call returns are deleted right after the colour bitmap is built
				// from hbmColor.
				GetIconInfo(icon.Handle, out ii);
				Bitmap bmp = Bitmap.FromHbitmap(ii.hbmColor);
				DeleteObject(ii.hbmColor);
				DeleteObject(ii.hbmMask);

				// The pixel scan below reads 4 bytes per pixel, so colour bitmaps under 32 bits
				// per pixel skip it.
				if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
				{
					return icon.ToBitmap();
				}

				Rectangle r = 	new Rectangle(0, 0, bmp.Width, bmp.Height);
				BitmapData bmpData = bmp.LockBits(r, ImageLockMode.ReadOnly, bmp.PixelFormat);

				bool hasAlpha = false;
				for (int y = 0; y < bmpData.Height; y++)
				{
					for (int x = 0; x < bmpData.Width; x++)
					{
						// Each pixel starts at Stride*y + 4*x bytes into the locked data; for
						// example, on a 16-pixel-wide bitmap with a stride of 64, pixel (3,2)
						// starts at byte 140.
						Color pixel = Color.FromArgb(Marshal.ReadInt32(bmpData.Scan0, bmpData.Stride * y + 4 * x));
						// Only alpha values from 1 to 254 count; a bitmap whose pixels are all
						// fully opaque or fully transparent is treated as having no alpha.
						if (pixel.A > 0 && pixel.A < 255)
						{
							hasAlpha = true;
							break;
						}
					}
					if (hasAlpha)
					{
						break;
					}
				}

				if (hasAlpha)
				{
					// The inner bitmap reads the locked pixel memory in place, so the outer copy
					// has to be made before UnlockBits.
					Bitmap ret = new Bitmap(new Bitmap(bmpData.Width, bmpData.Height, bmpData.Stride, PixelFormat.Format32bppArgb, bmpData.Scan0));
					bmp.UnlockBits(bmpData);
					bmp = ret;
				}
				else
				{
					bmp.UnlockBits(bmpData);
					bmp = new Bitmap(icon.ToBitmap());
				}
				return bmp;
			}
			return null;
		}

		public static Icon GetIcon(string resourceName)
		{
			// GetCallingAssembly is called here rather than in the three-argument overload, so the
			// assembly searched is the one that called this overload.
			Assembly a = Assembly.GetCallingAssembly();
			return GetIcon(resourceName, -1, a);
		}

		public static Icon GetIcon(string resourceName, int size)
		{
			Assembly a = Assembly.GetCallingAssembly();
			return GetIcon(resourceName, size, a);
		}

		public static Icon GetIcon(string resourceName, int size, Assembly assembly)
		{
			if (null == assembly)
				assembly = Assembly.GetCallingAssembly();
			Stream s = assembly.GetManifestResourceStream(resourceName);
			if (null == s)
			{
				// For example, an assembly named PeltaVik.UI asked for "Open.ico" tries
				// "Open.ico", then "PeltaVik.UI.Open.ico", then "PeltaVik.UI.Icons.Open.ico".
				s = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName);
				if (null == s)
				{
					s = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Icons." + resourceName);
					if (null == s)
					{
						return null;
					}
				}
			}

			Icon newIcon = null;
			try
			{
				// A size of zero or less loads the icon at its default size; a positive size asks
				// for a square icon of size×size.
				if (size > 0)
				{
					newIcon = new Icon(s, size, size);
				}
				else
				{
					newIcon = new Icon(s);
				}
			}
			finally
			{
				if (null != s)
					s.Close();
			}

			return newIcon;
		}

		public static Image GetImage(string resourceName)
		{
			Assembly a = Assembly.GetCallingAssembly();
			return GetImage(resourceName, a);
		}

		public static Image GetImage(string resourceName, Assembly assembly)
		{
			if (null == assembly)
				assembly = Assembly.GetCallingAssembly();
			Stream s = assembly.GetManifestResourceStream(resourceName);
			if (null == s)
			{
				s = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName);
				if (null == s)
				{
					s = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Images." + resourceName);
					if (null == s)
					{
						return null;
					}
				}
			}

			Image img = null;
			try
			{
				img = Image.FromStream(s);
				// The format check is a comparison of format GUIDs; only icon data goes through
				// the conversion, and its stream is closed afterwards.
				if (ImageFormat.Icon.Guid == img.RawFormat.Guid)
				{
					// Image.FromStream has already moved the stream position, so it is rewound
					// before the icon is read.
					s.Seek(0, SeekOrigin.Begin);
					Icon icon = new Icon(s, 16, 16);
					img = ConvertIcon(icon);
				}
				else
				{
					// The image reads from the stream for its lifetime, so the stream stays open.
					s = null;
				}
			}
			finally
			{
				if (null != s)
					s.Close();
			}
			return img;

		}
	}
}
