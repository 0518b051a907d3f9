using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace PeltaVik.Imaging
{
  /// <summary>
  /// Saves a picture of a window as it shows on the screen.
  /// </summary>
  public static class ScreenCap
  {
    /// <summary>
    /// Captures the window of <paramref name="handle"/> and saves it in the user's pictures folder as
    /// "<paramref name="name"/> yyyyMMdd-HHmmss.ext", the extension following <paramref name="format"/>.
    /// </summary>
    /// <param name="handle">The handle of a window of this program.</param>
    /// <param name="name">The start of the file name, telling what took the picture.</param>
    /// <param name="format">The image format of the file.</param>
    /// <param name="resolution">The resolution (dots per inch) written in the file; empty keeps the screen's.</param>
    /// <param name="quality">The encoder quality; encoders without that parameter ignore it.</param>
    /// <param name="colorDepth">The encoder color depth in bits; encoders without that parameter ignore it.</param>
    /// <returns>The path of the file written.</returns>
    public static string CaptureWindowAsFile(IntPtr handle, string name, ImageFormat format, SizeF resolution, int quality, int colorDepth)
    {
      Control control = Control.FromHandle(handle);
      if (control == null)
        throw new ArgumentException("The handle is not a window of this program.", "handle");

      // A top-level window's Bounds are on the screen already; a child's are on its parent.
      Rectangle bounds = (control.Parent == null) ? control.Bounds : control.Parent.RectangleToScreen(control.Bounds);

      string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
      if (string.IsNullOrEmpty(folder))
        folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
      Directory.CreateDirectory(folder);

      ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == format.Guid);
      if (codec == null)
        throw new ArgumentException("No encoder writes this image format.", "format");
      string extension = codec.FilenameExtension.Split(';')[0].TrimStart('*').ToLowerInvariant();
      string path = Path.Combine(folder, string.Format("{0} {1:yyyyMMdd-HHmmss}{2}", name, DateTime.Now, extension));

      using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
        }

        if (!resolution.IsEmpty)
          bitmap.SetResolution(resolution.Width, resolution.Height);

        using (EncoderParameters parameters = new EncoderParameters(2))
        {
          parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
          parameters.Param[1] = new EncoderParameter(Encoder.ColorDepth, colorDepth);
          bitmap.Save(path, codec, parameters);
        }
      }

      return path;
    }
  }
}
