namespace PeltaVik.Text
{
    using System.Text;

    /// <summary>
    /// Provides UTF-16 (little endian) character encoding.
    /// </summary>
    public class UnicodeEncodingEx : UnicodeEncoding
    {
        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // Uses the base UnicodeEncoding defaults of little-endian order; its display name
            // comes from EncodingTypeEx.UnicodeLittleEndian.
            get { return EnumEx.GetDescription(EncodingTypeEx.UnicodeLittleEndian, null); }
        }
    }
}
