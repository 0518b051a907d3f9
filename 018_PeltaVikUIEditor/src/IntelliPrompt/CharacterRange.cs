namespace PeltaVik.UI.Editor.IntelliPrompt
{
    #region Using Directives
    using System;
    using antlr;
	#endregion

    /// <summary>
    /// CharacterRange represents the range of a tokenized piece
    /// of text within a document.  The arcane business of column and
    /// line numbering and TextPosition concepts within the OM are 
    /// exlcuded here, allowing clients to deal with ascii-based locations
    /// of tokens as they logically understand them.
    /// </summary>
	public class CharacterRange
	{
        #region Properties

		/// <summary>
		/// tag
		/// </summary>
        /// <exclude/>
		public object Tag { get; set; }


        /// <summary>
        /// The end position of the token.  
        /// By default, this is set to an empty position, thus this will have to be updated
        /// by clients who wish to receive accurate data.
        /// </summary>
        public CharacterPosition EndPosition { get; set; } = new CharacterPosition(CharacterPosition.Empty);


        /// <summary>
        /// The start position of the token
        /// </summary>
        public CharacterPosition StartPosition { get; set; } = new CharacterPosition(CharacterPosition.Empty);

        #endregion Properties
    

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CharacterRange()
		{}


        /// <summary>
        /// Constructor which initializes class with the given parameters.
        /// </summary>
        /// <param name="startPosition">the start position</param>
        /// <param name="endPosition">the end position</param>
        public CharacterRange(CharacterPosition startPosition, CharacterPosition endPosition)
        {
            // Both positions are stored as given, not copied, so later changes to them show
            // through this range. Null is accepted here, but GetHashCode, ToString and Contains
            // read both ends.
            this.StartPosition = startPosition;
            this.EndPosition = endPosition;
        }


        /// <summary>
        /// Constructor which initializes class with the given parameters.
        /// </summary>
        /// <param name="startToken">the start position</param>
        /// <param name="endToken">the end position</param>
        public CharacterRange(IToken startToken, IToken endToken)
        {
            // Both ends use the token's start column; the end token's length is not added. A null
            // token gives an end equal to CharacterPosition.Empty.
            this.StartPosition = new CharacterPosition(startToken);
            this.EndPosition = new CharacterPosition(endToken);
        }

        ///<summary>
        /// Constructor which copies CharacterRange.
        ///</summary>
        ///<param name="range">source range</param>
        public CharacterRange(CharacterRange range)
        {
            if(null == range)
            {
                throw new ArgumentNullException("range");
            }

            // Each end is copied so this range shares no position instance with the source. A null
            // end in the source makes the CharacterPosition copy constructor throw.
            StartPosition = new CharacterPosition(range.StartPosition);
            EndPosition = new CharacterPosition(range.EndPosition);
        }

        #endregion  Constructors & Destructor
        
        
        #region Constants

        /// <summary>
        /// A CharacterRange which contains empty data.
        /// </summary>
        public static readonly CharacterRange Empty = new CharacterRange();

        #endregion Constants


        #region  Methods

        /// <summary>
        /// Empty has both ends at (-1, -1). A range built from two null tokens therefore also
        /// counts as empty.
        /// </summary>
        public static bool IsNullOrEmpty(CharacterRange range)
        {
            if(null == range)
            {
                return true;
            }

            return range.Equals(CharacterRange.Empty);
        }


        /// <summary>
        /// Determines if the contents of the given CharacterRanges are equal.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if their contents are the same</returns>
        public static bool operator ==(CharacterRange left , CharacterRange right)
        {
            // are they identical?
            if((object)left == (object)right)
            {
                // The casts compare references, so this operator does not call itself. Two nulls
                // are equal.
                return true;
            }

            // is one null?
            if(null == left || null == right)
            {
                return false;
            }

            return(left.Equals(right));
        }


        /// <summary>
        /// Determines if the contents of the given CharacterRanges are equal.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if their contents are the same</returns>
        public static bool operator !=(CharacterRange left , CharacterRange right)
        {
            return(!(left == right));
        }


        /// <summary>
        /// Determines if the contents of the given CharacterRange are equal.
        /// </summary>
        /// <param name="obj">source</param>
        /// <returns>true if the contents of the given parameter and the CharacterRange is the same</returns>
        public override bool Equals(object obj)
        {
            if(null == obj)
            {
                return false;
            }

            CharacterRange data = (obj as CharacterRange);
            if(null == data)
            {
                return false;
            }

            // This uses CharacterPosition's ==, which compares by value and lets two null ends
            // match.
            return((this.StartPosition == data.StartPosition)   &&
                    (this.EndPosition == data.EndPosition));
        }


        /// <summary>
        /// Hash code generator.
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            // For example, a range whose start and end are the same spot hashes to 0, since any
            // value XORed with itself is 0.
            return(StartPosition.GetHashCode()^EndPosition.GetHashCode());
        }


        /// <summary>
        /// Gets a string of information about this range.
        /// </summary>
        /// <returns>the contents of the object as a string</returns>
        public override string ToString()
        {
            return(string.Format("StartPosition: Line {0}, Column {1}  EndPosition: Line {2}, Column {3}",
                this.StartPosition.Line, this.StartPosition.Column, this.EndPosition.Line, this.EndPosition.Column));
        }


        ///<summary>
        /// Determines if an item's range falls between the endpoints of 
        /// this CharacterRange
        ///</summary>
        ///<param name="position">The position to test.</param>
        ///<returns>true if this CharacterRange contains the specified <see cref="CharacterPosition"/>.</returns>
        public bool Contains(CharacterPosition position)
        {
            // Both ends are inclusive. For example, for the range (2, 5) to (4, 3), the positions
            // (2, 5), (3, 0) and (4, 3) are inside, while (2, 4) and (4, 4) are not.
            if (null == position)
            {
                throw new ArgumentNullException("position");
            }

            // The same-line case must be tested first. When start and end share a line, both
            // column bounds apply; the start-line branch alone would accept columns past the end.
            if(position.Line == this.StartPosition.Line && position.Line == this.EndPosition.Line)
            {
                // on the same line
                if(position.Column >= this.StartPosition.Column && position.Column <= this.EndPosition.Column)
                {
                    return true;
                }
            }
            else if(position.Line == this.StartPosition.Line)
            {
                // on the start line
                if(position.Column >= this.StartPosition.Column)
                {
                    return true;
                }
            }
            else if(position.Line == this.EndPosition.Line)
            {
                // on the end line
                if(position.Column <= this.EndPosition.Column)
                {
                    return true;
                }
            }
            else if(position.Line > this.StartPosition.Line && position.Line < this.EndPosition.Line)
            {
                return true;
            }

            return false;
        }

        #endregion  Methods

    }
}
