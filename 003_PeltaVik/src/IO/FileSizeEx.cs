namespace PeltaVik.IO
{
  /// <summary>
  /// Summary description for FileSizeEx.
  /// </summary>
  public class FileSizeEx
  {
        #region methods (8)

        #region public methods (8)

        /// <summary>
        /// Converts Exabytes to a string.
        /// </summary>
        /// <param name="size">exabytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertExabyteToString(double size)
        {
          return (ConvertExabyteToString(size, true));
        }

        /// <summary>
        /// Converts Exabytes to a string.
        /// </summary>
        /// <param name="size">exabytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertExabyteToString(double size, bool autoAdjust)
        {
          // EB is the top unit, so it only steps down. For example, 0.5 EB becomes 512 PB.
          if (autoAdjust && size < 1)
          {
            return (ConvertPetabyteToString(size * 1024));
          }
          return (string.Format("{0:#,##0.00} EB", size));
        }

        /// <summary>
        /// Converts gigabytes to a string.
        /// </summary>
        /// <param name="size">gigabytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertGigabyteToString(double size)
        {
          return (ConvertGigabyteToString(size, true));
        }

        /// <summary>
        /// Converts gigabytes to a string.
        /// </summary>
        /// <param name="size">gigabytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertGigabyteToString(double size, bool autoAdjust)
        {
          // Each unit hands off to its neighbour with a factor of 1024 until the value is in the
          // range [1, 1024). For example, 2048 GB becomes 2.00 TB and 0.5 GB becomes 512.00 MB.
          if (autoAdjust)
          {
            if (size < 1)
            {
              return (ConvertMegabyteToString(size * 1024));
            }
            if (size >= 1024)
            {
              return (ConvertTerabyteToString(size / 1024));
            }
          }
          return (string.Format("{0:#,##0.00} GB", size));
        }

        /// <summary>
        /// Converts kilobytes to a string.
        /// </summary>
        /// <param name="size">kilobytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertKilobyteToString(double size)
        {
          return (ConvertKilobyteToString(size, true));
        }

        /// <summary>
        /// Converts kilobytes to a string.
        /// </summary>
        /// <param name="size">Kilobytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertKilobyteToString(double size, bool autoAdjust)
        {
          // KB is the lowest unit reached, so values below 1 stay in KB, for example "0.50 KB".
          // There is no conversion down to bytes.
          if (autoAdjust && size >= 1024)
          {
            return (ConvertMegabyteToString(size / 1024));
          }
          // Two decimals with thousands separators, using the current culture, for example
          // "1,023.00 KB".
          return (string.Format("{0:#,##0.00} KB", size));
        }

        /// <summary>
        /// Converts megabytes to a string.
        /// </summary>
        /// <param name="size">megabytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertMegabyteToString(double size)
        {
          return (ConvertMegabyteToString(size, true));
        }

        /// <summary>
        /// Converts megabytes to a string.
        /// </summary>
        /// <param name="size">megabytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertMegabyteToString(double size, bool autoAdjust)
        {
          // Auto-adjusting recursion always calls the single-argument overloads, which also
          // auto-adjust. A value of 0 falls through to KB as "0.00 KB".
          if (autoAdjust)
          {
            if (size < 1)
            {
              return (ConvertKilobyteToString(size * 1024));
            }
            if (size >= 1024)
            {
              return (ConvertGigabyteToString(size / 1024));
            }
          }
          return (string.Format("{0:#,##0.00} MB", size));
        }

        /// <summary>
        /// Converts petabytes to a string.
        /// </summary>
        /// <param name="size">petabytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertPetabyteToString(double size)
        {
          return (ConvertPetabyteToString(size, true));
        }

        /// <summary>
        /// Converts petabytes to a string.
        /// </summary>
        /// <param name="size">petabytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertPetabyteToString(double size, bool autoAdjust)
        {
          // A very large value walks up to EB and then stops, for example 1048576 PB becomes
          // 1,024.00 EB.
          if (autoAdjust)
          {
            if (size < 1)
            {
              return (ConvertTerabyteToString(size * 1024));
            }
            if (size >= 1024)
            {
              return (ConvertExabyteToString(size / 1024));
            }
          }
          return (string.Format("{0:#,##0.00} PB", size));
        }

        /// <summary>
        /// Converts terabytes to a string.
        /// </summary>
        /// <param name="size">terabytes</param>
        /// <returns>formatted string</returns>
        public static string ConvertTerabyteToString(double size)
        {
          return (ConvertTerabyteToString(size, true));
        }

        /// <summary>
        /// Converts terabytes to a string.
        /// </summary>
        /// <param name="size">terabytes</param>
        /// <param name="autoAdjust">if true allows output formatting class to choose Bytes/KB/MB/GB/TB/PB/EB automatically</param>
        /// <returns>formatted string</returns>
        public static string ConvertTerabyteToString(double size, bool autoAdjust)
        {
          // With autoAdjust false the value is printed in TB as given, whatever its size.
          if (autoAdjust)
          {
            if (size < 1)
            {
              return (ConvertGigabyteToString(size * 1024));
            }
            if (size >= 1024)
            {
              return (ConvertPetabyteToString(size / 1024));
            }
          }
          return (string.Format("{0:#,##0.00} TB", size));
        }

        #endregion methods

        #endregion methods
  }
}
