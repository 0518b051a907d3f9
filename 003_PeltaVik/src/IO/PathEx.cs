/*
 * Static helpers for path strings: they add, trim and normalise directory separators, check
 * characters against the platform's invalid lists, and test whether one directory lies inside
 * another. Most comparisons first append a trailing separator through AppendDirectorySeparator.
 * That way C:\a and C:\a\ compare alike, and C:\a is not taken as a prefix of C:\ab. Only
 * CanonicalizePath calls into Win32Api; the other helpers work on the strings alone without
 * touching the disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PeltaVik.Windows;

namespace PeltaVik.IO
{
    /// <summary>
    /// Summary description for PathEx.
    /// </summary>
    public class PathEx
    {
        #region methods (9)

        #region public methods (9)

        /// <summary>
        /// Creates a new directory name with a trailing directory separator.
        /// </summary>
        /// <param name="path">original directory path string</param>
        /// <returns>src with appended directory separator</returns>
        public static string AppendDirectorySeparator(string path)
        {
            if (null == path)
            {
                throw (new ArgumentNullException("path"));
            }

            // An empty path stays empty rather than becoming a lone separator.
            if (0 != path.Length)
            {
                var lastChar = path[path.Length - 1];
                // Either separator counts as already terminated. So C:\a/ is returned unchanged,
                // while on Windows C:\a becomes C:\a\.
                if (Path.DirectorySeparatorChar != lastChar && Path.AltDirectorySeparatorChar != lastChar)
                {
                    return path + Path.DirectorySeparatorChar;
                }
            }
            return path;
        }

        public static int ComparePaths(string path1, string path2)
        {
            if (null == path1)
            {
                throw (new ArgumentNullException("path1"));
            }
            if (null == path2)
            {
                throw (new ArgumentNullException("path2"));
            }
            // With both paths terminated, C:\a and c:\A\ compare as 0 under the ordinal
            // case-insensitive compare that follows.
            path1 = AppendDirectorySeparator(path1);
            path2 = AppendDirectorySeparator(path2);

            return string.Compare(path1, path2, StringComparison.OrdinalIgnoreCase);
        }

        public static string CanonicalizePath(string path)
        {
            var sb = new StringBuilder(260);
            // The call fills a 260-character buffer. When it returns false, the input path is
            // returned as it came.
            if (Win32Api.PathCanonicalize(sb, path))
            {
                path = sb.ToString();
            }
            return path;
        }

        public static string GetRelativePath(string folder, string file)
        {
            if (null == folder)
            {
                throw (new ArgumentNullException("folder"));
            }
            if (null == file)
            {
                throw (new ArgumentNullException("file"));
            }
            // Example: folder C:\a\ and file C:\a\b\c\x.txt give folder C:\a and fileDir C:\a\b\c.
            // That pair passes both checks, and the remaining \b\c is trimmed to b\c.
            folder = TrimDirectorySeparatorEnd(folder);
            var fileDir = Path.GetDirectoryName(file);
            fileDir = TrimDirectorySeparatorEnd(fileDir);
            // The prefix must end at a separator, so folder "C:\a" does not match file "C:\ab\x.txt".
            if (fileDir.Length <= folder.Length || !fileDir.StartsWith(folder, StringComparison.CurrentCultureIgnoreCase))
            {
                // A file sitting directly in folder has a fileDir the same length as folder, so it
                // also yields an empty string.
                return string.Empty;
            }
            // With an empty folder, the separator check is skipped, so any file with a directory
            // returns that whole directory with its separators trimmed.
            if (0 != folder.Length && fileDir[folder.Length] != Path.DirectorySeparatorChar && fileDir[folder.Length] != Path.AltDirectorySeparatorChar)
            {
                return string.Empty;
            }
            // -- folder begins file path
            var relativePath = fileDir.Substring(folder.Length);
            return TrimDirectorySeparator(relativePath);
        }

        public static bool GetSubDirectoryRelativeParts(string dir1, string dir2, ref string[] parts)
        {
            if (null == dir1)
            {
                throw (new ArgumentNullException("dir1"));
            }
            if (null == dir2)
            {
                throw (new ArgumentNullException("dir2"));
            }
            dir1 = AppendDirectorySeparator(dir1);
            dir2 = AppendDirectorySeparator(dir2);

            // Both paths now end in a separator, so a shorter dir2 cannot lie under dir1.
            if (dir1.Length > dir2.Length)
            {
                return (false);
            }
            var dir2Part = dir2.Substring(0, dir1.Length);
            if (string.Compare(dir1, dir2Part, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return (false);
            }
            // Equal paths return true without touching parts, so the caller keeps whatever array
            // it passed in.
            if (dir2.Length != dir1.Length)
            {
                dir2Part = dir2.Substring(dir1.Length);
                // Example: C:\a and C:\a\b\c leave the remainder b\c\, which splits into b, c and
                // a trailing empty string from the final separator.
                parts = dir2Part.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            return (true);
        }

        /// <summary>
        /// Determines if dir2 is a sub-dir of dir1.
        /// </summary>
        /// <param name="dir1">parent directory candidate name</param>
        /// <param name="dir2">sub-directory candidate name</param>
        /// <returns>true if dir2 is a sub-directory of dir1</returns>
        public static bool IsSubDirectory(string dir1, string dir2)
        {
            if (null == dir1)
            {
                throw (new ArgumentNullException("dir1"));
            }
            if (null == dir2)
            {
                throw (new ArgumentNullException("dir2"));
            }
            // Empty input counts as no relation, checked before a trailing separator could be
            // added.
            if (0 == dir1.Length || 0 == dir2.Length)
            {
                return (false);
            }

            // Normalising first lets C:/a and C:\a\b match despite mixed separators.
            dir1 = AppendDirectorySeparator(NormalizeDirectorySeparator(dir1));
            dir2 = AppendDirectorySeparator(NormalizeDirectorySeparator(dir2));

            // A directory counts as its own subdirectory, because C:\a\ starts with itself. This
            // check uses culture-aware case folding, unlike the ordinal compares above.
            return dir2.StartsWith(dir1, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool IsValidFileName(string s)
        {
            const int NOT_FOUND = -1;
            // A null s throws NullReferenceException here, not ArgumentNullException.
            return ((NOT_FOUND == s.IndexOfAny(Path.GetInvalidFileNameChars())));
        }

        public static bool IsValidFileNameChar(char c)
        {
            return Path.GetInvalidFileNameChars().All(invalidChar => (c != invalidChar));
        }

        public static bool IsValidPath(string s)
        {
            const int NOT_FOUND = -1;
            return ((NOT_FOUND == s.IndexOfAny(Path.GetInvalidPathChars())));
        }

        public static bool IsValidPathChar(char c)
        {
            return Path.GetInvalidPathChars().All(invalidChar => (c != invalidChar));
        }

        /// <summary>
        /// Changes AltDirectorySeparatorChar to DirectorySeparator char.
        /// </summary>
        /// <param name="path">path string to normalize</param>
        /// <returns>path string with characters normalized</returns>
        public static string NormalizeDirectorySeparator(string path)
        {
            if (null == path)
            {
                throw (new ArgumentNullException("path"));
            }
            return (path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar));
        }

        public static string StripExtension(string file, string ext)
        {
            if (file == null)
            {
                throw (new ArgumentNullException("file"));
            }
            // ext is compared with Path.GetExtension, which includes the dot, so ext must be given
            // as .txt. A mismatch returns file unchanged, while a null or empty ext strips any
            // extension.
            if (!string.IsNullOrEmpty(ext) && string.Compare(ext, Path.GetExtension(file), StringComparison.OrdinalIgnoreCase) != 0)
            {
                return (file);
            }
            // Example: d\f.txt becomes d\f. A bare f.txt has an empty directory, so Path.Combine
            // returns just f.
            return (Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)));
        }

        public static string TrimDirectorySeparator(string path)
        {
            if (null == path)
            {
                throw (new ArgumentNullException("path"));
            }
            return (path.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public static string TrimDirectorySeparatorEnd(string path)
        {
            if (null == path)
            {
                throw (new ArgumentNullException("path"));
            }
            return (path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public static string TrimDirectorySeparatorStart(string path)
        {
            if (null == path)
            {
                throw (new ArgumentNullException("path"));
            }
            return (path.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        #endregion public methods 

        #endregion methods
    }
}
