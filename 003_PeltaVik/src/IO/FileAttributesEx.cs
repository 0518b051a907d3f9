/*
 * Gets and sets a file's read-only attribute on disk by masking the ReadOnly bit in the flags from
 * File.GetAttributes.
 */
using System.IO;
using PeltaVik.Windows;

namespace PeltaVik.IO
{
  /// <summary>
  /// Summary description for FileAttributesEx.
  /// </summary>
  public class FileAttributesEx
  {
    #region construction (1) 

    public FileAttributesEx() { }

    #endregion construction 

      #region methods (2)

      /// <summary>
      /// Ensures file read-only state.
      /// </summary>
      /// <param name="fileName">file name</param>
      /// <param name="readOnly">requested read-only state</param>
      /// <returns>boolean indicating read-only state was changed.</returns>
      public static bool SetReadOnly(string fileName, bool readOnly)
      {
          var changed = false;
          var attributes = File.GetAttributes(fileName);
          // Only a mismatch between the request and the current flag changes anything. Asking for
          // read-only on a file that is already read-only leaves the attributes alone and returns
          // false.
          if (true == readOnly && 0 == (FileAttributes.ReadOnly & attributes))
          {
              attributes |= FileAttributes.ReadOnly;
              changed = true;
          }
          else if (false == readOnly && 0 != (FileAttributes.ReadOnly & attributes))
          {
              // Clears just the ReadOnly bit and keeps the other flags, such as Hidden or Archive.
              attributes &= ~FileAttributes.ReadOnly;
              changed = true;
          }

          if (changed)
          {
              // The file is written only when the flag actually changes.
              File.SetAttributes(fileName, attributes);
          }

          return changed;
      }

      public static bool GetReadOnly(string fileName)
      {
          var attributes = File.GetAttributes(fileName);
          return (0 != (FileAttributes.ReadOnly & attributes));
      }

      #endregion methods
  }
}
