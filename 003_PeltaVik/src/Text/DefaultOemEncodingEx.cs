namespace PeltaVik.Text
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Provides native operating system encoding.
    /// </summary>
    public class DefaultOemEncodingEx : Encoding
    {
        /// <summary>
        /// Every encode and decode call is delegated to this inner encoding for the system OEM code
        /// page.
        /// </summary>
        private readonly Encoding encoding;

        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // The display name comes from the description of EncodingTypeEx.DefaultOemEncoding.
            get { return EnumEx.GetDescription(EncodingTypeEx.DefaultOemEncoding, null); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultOemEncodingEx"/> class.
        /// </summary>
        public DefaultOemEncodingEx()
            : base(GetDefaultSystemEncodingCodePage())
        {
            // The code page is looked up a second time here, so the base and the inner encoding
            // agree only while the system locale stays unchanged between the two calls.
            encoding = Encoding.GetEncoding(GetDefaultSystemEncodingCodePage());
        }

        [DllImport("kernel32.dll")]
        public static extern int GetSystemDefaultLCID();

        /// <summary>
        /// Maps the system default locale to its OEM code page; this depends on the machine
        /// settings, not on the current thread culture.
        /// </summary>
        public static int GetDefaultSystemEncodingCodePage()
        {
            int lcid;
            try
            {
                lcid = GetSystemDefaultLCID();
            }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
            {
                // Without kernel32 (Mono on Linux) the culture the system was installed with stands
                // for the system locale.
                lcid = CultureInfo.InstalledUICulture.LCID;
            }

            // Throws if the runtime does not know the locale identifier, which makes the
            // constructor fail as well.
            CultureInfo culture = CultureInfo.GetCultureInfo(lcid);

            int codepage = culture.TextInfo.OEMCodePage;

            return codepage;
        }

        /// <summary>
        /// Returns the number of bytes needed to encode a specified set of characters.
        /// </summary>
        /// <param name="chars">Char array to access other methods on.</param>
        /// <param name="index">The index of the first char to encode. </param>
        /// <param name="count">The number of chars to encode.</param>
        public override int GetByteCount(char[] chars, int index, int count)
        {
            // The index and count rules are those of the inner encoding, which raises any range
            // errors.
            return encoding.GetByteCount(chars, index, count);
        }

        /// <summary>
        /// Encodes a set of characters from the specified character array into 
        /// the specified byte array.
        /// </summary>
        /// <param name="chars">The character array containing the set of characters to encode.</param>
        /// <param name="charIndex">The index of the first character to encode.</param>
        /// <param name="charCount">The number of characters to encode.</param>
        /// <param name="bytes">The byte array to contain the resulting sequence of bytes.</param>
        /// <param name="byteIndex">The index at which to start writing the resulting sequence of bytes.</param>
        public override int GetBytes(char[] chars, int charIndex, int charCount,
            byte[] bytes, int byteIndex)
        {
            return encoding.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
        }

        /// <summary>
        /// Returns the number of bytes needed to encode a specified set of characters.
        /// </summary>
        /// <param name="bytes">The byte array containing the sequence of bytes to decode.</param>
        /// <param name="index">The index of the first byte to decode.</param>
        /// <param name="count">The number of bytes to decode.</param>
        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return encoding.GetCharCount(bytes, index, count);
        }

        /// <summary>
        /// Decodes a sequence of bytes from the specified byte array into the specified character array.
        /// </summary>
        /// <param name="bytes">The byte array containing the sequence of bytes to decode.</param>
        /// <param name="byteIndex">The index of the first byte to decode.</param>
        /// <param name="byteCount">The number of bytes to decode.</param>
        /// <param name="chars">The character array to contain the resulting set of characters.</param>
        /// <param name="charIndex">The index at which to start writing the resulting set of characters.</param>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount,
            char[] chars, int charIndex)
        {
            return encoding.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
        }

        /// <summary>
        /// Calculates the maximum number of bytes produced by encoding the specified number of characters.
        /// </summary>
        /// <param name="charCount">The number of characters to encode.</param>
        public override int GetMaxByteCount(int charCount)
        {
            // Sizes follow the inner code page, so a multibyte OEM page gives more than one byte
            // per character.
            return encoding.GetMaxByteCount(charCount);
        }

        /// <summary>
        /// Calculates the maximum number of characters produced by decoding the specified number of bytes.
        /// </summary>
        /// <param name="byteCount">The number of bytes to decode.</param>
        public override int GetMaxCharCount(int byteCount)
        {
            return encoding.GetMaxCharCount(byteCount);
        }
    }
}
