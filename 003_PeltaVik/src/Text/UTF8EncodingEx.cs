namespace PeltaVik.Text
{
    using System.Text;

    /// <summary>
    /// Provides UTF8-format character encoding with a preamble identifying the use of UTF-8.
    /// </summary>
    public class UTF8EncodingEx : UTF8Encoding
    {
        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // The display name comes from the description of EncodingTypeEx.UTF8WithPreamble.
            get { return EnumEx.GetDescription(EncodingTypeEx.UTF8WithPreamble, null); }
        }

        /// <summary>
        /// Initializes a new instance of the UTF8EncodingEx class.
        /// </summary>
        public UTF8EncodingEx()
            : base(true)
        {
        }
    }
}
