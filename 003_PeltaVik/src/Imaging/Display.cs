/*
 * Returns the screen's colour depth as colour planes times bits per pixel, read from the desktop
 * device context, unless the Display.TestBPP app setting holds a nonzero override.
 */
using System;
using System.Configuration;
using PeltaVik.Windows;

namespace PeltaVik.Imaging
{
  /// <summary>
  /// Summary description for Display.
  /// </summary>
  public class Display
  {
    private const int PLANES   = 14;
    private const int BITSPIXEL = 12;

    public static int GetDisplayBPP()
    {
      if (null != ConfigurationManager.AppSettings.Get("Display.TestBPP"))
      {
        // Convert.ToInt32 throws on a non-numeric setting. A value of zero means no override.
        var iSetting = Convert.ToInt32(ConfigurationManager.AppSettings["Display.TestBPP"]);
        if (0 != iSetting)
        {
            return iSetting;
        }
      }

      var colorPlanes     = 0;
      var bitsPerPixel    = 0;
        var screenDc = IntPtr.Zero;
      try
      {
        screenDc = Win32Api.GetDC(IntPtr.Zero);
        colorPlanes     = Win32Api.GetDeviceCaps(screenDc, PLANES);
        bitsPerPixel    = Win32Api.GetDeviceCaps(screenDc, BITSPIXEL);
      }
      catch
      {
        // If a Win32 call throws, the result falls back to 1 × 8 = 8.
        colorPlanes = 1;
        bitsPerPixel = 8;
      }
      finally
      {
        if (IntPtr.Zero != screenDc)
        {
          try
          {
            Win32Api.ReleaseDC(IntPtr.Zero, screenDc);
          }
          catch { }
        }
      }

      // Example: 1 plane and 32 bits per pixel give 32.
      return (colorPlanes * bitsPerPixel);
    }
  }
}
