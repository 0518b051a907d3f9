namespace PeltaVik.Text
{
    using System.Text;

    /// <summary>
    /// Provides UTF8-format character encoding without a preamble 
    /// </summary>
    public class NoPreambleUTF8EncodingEx : UTF8Encoding
    {
        /// <summary>
        /// Gets the human-readable name for the current encoding.
        /// </summary>
        public override string EncodingName
        {
            // The display name comes from the description of EncodingTypeEx.UTF8NoPreamble.
            get { return EnumEx.GetDescription(EncodingTypeEx.UTF8NoPreamble, null); }
        }

        /// <summary>
        /// Initializes a new instance of the NoPreambleUTF8EncodingEx class.
        /// </summary>
        public NoPreambleUTF8EncodingEx()
            : base(false)
        {
        }
    }
}
