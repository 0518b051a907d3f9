namespace PeltaVik.Text.Find
{
    using System;

    /// <summary>
    /// Emcapulates a generic result.
    /// </summary>
    public class FindItemBase
    {
        /// <summary>
        /// Holds the one-based column; -1 comes from the protected constructor for items not yet
        /// filled in.
        /// </summary>
        private int character;

        private int line;

        private string text;

        /// <summary>
        /// Gets/sets the character.
        /// </summary>
        public int Character
        {
            get { return character; }
            protected set { character = value; }
        }

        /// <summary>
        /// Gets/sets the line.
        /// </summary>
        public int Line
        {
            get { return line; }
            protected set { line = value; }
        }
            
        /// <summary>
        /// Gets/sets the text.
        /// </summary>
        public string Text
        {
            get { return text; }
            // Null is stored as the empty string, the same rule as the constructor.
            protected set { text = (value != null ? value : string.Empty); }
        }
        
        /// <summary>
        /// Initializes a new instance of the FindItemBase class.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="character">The character.</param>
        /// <param name="text">The text.</param>
        public FindItemBase(int line, int character, string text)
        {
            this.character = character;
            this.line = line;
            this.text = (text != null ? text : string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the FindItemBase class.
        /// </summary>
        protected FindItemBase()
            : this(-1, -1, string.Empty)
        {
        }

        #region Object Members

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            // Shown as (line, column): text; for example a match at line 3 column 5 prints "(3,
            // 5): " and the line.
            return string.Format("({0}, {1}): {2}", Line, Character, Text);
        }
        #endregion
    }
}
