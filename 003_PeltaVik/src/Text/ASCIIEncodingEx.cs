namespace PeltaVik.Text
{
    using System.Text;

    /// <summary>
    /// Provides 7-bit character encoding.
    /// </summary>
    public class ASCIIEncodingEx : ASCIIEncoding
    {
        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // The display name comes from the description of the matching EncodingTypeEx value, so
            // the names in EncodingEx.EncodingNames follow those descriptions.
            get { return EnumEx.GetDescription(EncodingTypeEx.ASCII, null); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ASCIIEncodingEx"/> class.
        /// </summary>
        public ASCIIEncodingEx()
            : base()
        {
        }
    }
}
