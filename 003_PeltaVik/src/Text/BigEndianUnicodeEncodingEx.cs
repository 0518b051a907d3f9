namespace PeltaVik.Text
{
    using System.Text;

    /// <summary>
    /// Provides character encoding that is not supported by the operating system.
    /// </summary>
    public class BigEndianUnicodeEncodingEx : UnicodeEncoding
    {
        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // The display name comes from the description of EncodingTypeEx.UnicodeBigEndian.
            get { return EnumEx.GetDescription(EncodingTypeEx.UnicodeBigEndian, null); }
        }

        /// <summary>
        /// Initializes a new instance of the BigEndianUnicodeEncodingEx class.
        /// Specifies the big-endian byte order and whether the data stream uses 
        /// a special byte order mark.
        /// </summary>
        public BigEndianUnicodeEncodingEx()
            : base(true, true)
        {
        }
    }
}
