namespace PeltaVik.Text
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Holds one shared instance of each supported encoding and lists them in a fixed order used by
    /// index-based lookup and the name list.
    /// </summary>
    public class EncodingEx
    {
        private static readonly Encoding ascii = new ASCIIEncodingEx();

        private static readonly Encoding bigEndianUnicode = new BigEndianUnicodeEncodingEx();

        private static readonly Encoding noPreambleUTF8 = new NoPreambleUTF8EncodingEx();

        /// <summary>
        /// Set once in the static constructor and handed out as read-only wrappers.
        /// </summary>
        private static IList<Encoding> encodings;

        private static IList<string> encodingNames;

        private static readonly Encoding unicode = new UnicodeEncodingEx();

        private static readonly Encoding utf8 = new UTF8EncodingEx();

        /// <summary>
        /// Creating this instance calls into the operating system, so a failure there makes the
        /// whole type fail to initialise.
        /// </summary>
        private static readonly Encoding defaultOem = new DefaultOemEncodingEx();

        /// <summary>
        /// Gets the encoding for the 7-bit ASCII character set.
        /// </summary>
        public static Encoding ASCII
        {
            get { return ascii; }
        }

        /// <summary>
        /// Gets an encoding for the Unicode character set defined by ISO/IEC 10646, 
        /// in big-endian byte order, that allows the presence of byte order marks.
        /// </summary>
        public static Encoding BigEndianUnicode
        {
            get { return bigEndianUnicode; }
        }

        /// <summary>
        /// Gets an encoding for the Utf8 character set, in that it supports all
        /// Unicode character values in strings, but does not have a byte order
        /// marks.
        /// </summary>
        public static Encoding NoPreambleUTF8
        {
            get { return noPreambleUTF8; }
        }
        
        /// <summary>
        /// Gets the list of encodings.
        /// </summary>
        public static IList<Encoding> Encodings
        {
            get { return encodings; }
        }

        /// <summary>
        /// Gets the list of encoding names.
        /// </summary>
        public static IList<string> EncodingNames
        {
            get { return encodingNames; }
        }

        /// <summary>
        /// Gets an encoding for the UTF-16 format using the little endian byte order.
        /// </summary>
        public static Encoding Unicode
        {
            get { return unicode; }
        }
        
        /// <summary>
        /// Gets an encoding for the UTF-8 format.
        /// </summary>
        /// <remarks>
        /// The Encoding.UTF8 property returns an encoding that requires a byte order mark (BOM) 
        /// prepended to a file for proper Unicode detection. Therefore, 
        /// Visual Stuido and possibly other applications may prepend the preamble
        /// automatically. Therefore, it is necessary to use NoPreambleUTF8 to
        /// avoid this behavior.
        /// </remarks>
        public static Encoding UTF8
        {
            get { return utf8; }
        }
        
        /// <summary>
        /// Gets the current default OEM encoding.
        /// </summary>
        public static Encoding DefaultOEM
        {
            get { return defaultOem; }
        }

        static EncodingEx()
        {
            // This order defines the indexes accepted by GetEncoding(int); EncodingNames uses the
            // same order, so the two lists must stay in step.
            List<Encoding> encodingsList = new List<Encoding>();
            encodingsList.Add(ascii);
            encodingsList.Add(noPreambleUTF8);
            encodingsList.Add(utf8);
            encodingsList.Add(unicode);
            encodingsList.Add(bigEndianUnicode);
            encodingsList.Add(defaultOem);

            encodings = encodingsList.AsReadOnly();

            // Names are read once here; a later change to the descriptions does not update this
            // list.
            List<string> encodingNamesList = new List<string>();
            encodingNamesList.Add(ascii.EncodingName);
            encodingNamesList.Add(noPreambleUTF8.EncodingName);
            encodingNamesList.Add(utf8.EncodingName);
            encodingNamesList.Add(unicode.EncodingName);
            encodingNamesList.Add(bigEndianUnicode.EncodingName);
            encodingNamesList.Add(defaultOem.EncodingName);

            encodingNames = encodingNamesList.AsReadOnly();
        }

        /// <summary>
        /// Find the type of encoding.
        /// </summary>
        /// <param name="name">The encoding name.</param>
        public static Encoding GetEncoding(string name)
        {
            foreach (Encoding current in Encodings)
            {
                // Case-insensitive match on display name; returns the first match, so two
                // encodings with the same description would hide the second.
                if (string.Compare(current.EncodingName, name, true) == 0)
                {
                    return current;
                }
            }

            return null;
        }

        /// <summary>
        /// Find the type of encoding.
        /// </summary>
        /// <param name="index">The index in the list of encodings.</param>
        public static Encoding GetEncoding(int index)
        {
            // An index out of range gives null instead of throwing.
            if (index < 0 || index >= Encodings.Count)
            {
                return null;
            }

            return Encodings[index];
        }

        /// <summary>
        /// Finds the corresponding encoding for the given encoding type.
        /// </summary>
        /// <param name="type"></param>
        public static Encoding GetEncoding(EncodingTypeEx type)
        {
            switch (type)
            {
                case EncodingTypeEx.ASCII:
                    return ASCII;

                case EncodingTypeEx.DefaultOemEncoding:
                    return DefaultOEM;

                case EncodingTypeEx.UnicodeLittleEndian:
                    return Unicode;

                case EncodingTypeEx.UnicodeBigEndian:
                    return BigEndianUnicode;

                case EncodingTypeEx.UTF8NoPreamble:
                    return NoPreambleUTF8;

                case EncodingTypeEx.UTF8WithPreamble:
                    return UTF8;
            }

            // Any value not handled above gives null.
            return null;
        }

        /// <summary>
        /// Finds the corresponding encoding type for the given encoding.
        /// </summary>
        /// <param name="encoding"></param>
        public static EncodingTypeEx GetEncodingType(Encoding encoding)
        {
            // ASCIIEncoding is tested by base type, so any ASCII encoding maps here, not only
            // ASCIIEncodingEx.
            if (encoding is ASCIIEncoding)
            {
                return EncodingTypeEx.ASCII;
            }
            else if (encoding is UTF8EncodingEx)
            {
                return EncodingTypeEx.UTF8WithPreamble;
            }
            else if (encoding is NoPreambleUTF8EncodingEx)
            {
                return EncodingTypeEx.UTF8NoPreamble;
            }
            else if (encoding is UnicodeEncodingEx)
            {
                return EncodingTypeEx.UnicodeLittleEndian;
            }
            else if (encoding is DefaultOemEncodingEx)
            {
                return EncodingTypeEx.DefaultOemEncoding;
            }
            else if (encoding != null && encoding.CodePage == Encoding.Unicode.CodePage)
            {
                return EncodingTypeEx.UnicodeLittleEndian;
            }
            else if (encoding != null && encoding.CodePage == Encoding.UTF8.CodePage)
            {
                // The framework's own UTF-8 (as a reader detects it) is told apart by its preamble.
                return (encoding.GetPreamble().Length > 0) ? EncodingTypeEx.UTF8WithPreamble : EncodingTypeEx.UTF8NoPreamble;
            }

            // Any encoding not matched above, including null or the framework's big-endian UTF-16,
            // is reported as big-endian Unicode.
            return EncodingTypeEx.UnicodeBigEndian;
        }
    }
}
