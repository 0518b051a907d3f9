namespace PeltaVik.UI.Editor.IntelliPrompt
{
    #region Using Directives
    using System;
    using antlr;
    #endregion

    /// <summary>
    /// CharacterPosition represents the position of a tokenized piece
    /// of text within a document.  The arcane business of column and
    /// line numbering and TextPosition concepts within the OM are 
    /// exlcuded here, allowing clients to deal with ascii-based locations
    /// of tokens as they logically understand them.
    /// </summary>
    public class CharacterPosition
    {
        #region Constants

        /// <summary>
        /// A default-initialized CharacterPosition.
        /// </summary>
        public static readonly CharacterPosition Empty = new CharacterPosition();

        /// <summary>
        /// A CharacterPosition with the largest possible line and column.
        /// </summary>
        public static readonly CharacterPosition MaxValue = new CharacterPosition(int.MaxValue, int.MaxValue);
        
        /// <summary>
        /// A CharacterPosition with the smallest possible line and column.
        /// </summary>
        public static readonly CharacterPosition MinValue = new CharacterPosition(int.MinValue, int.MinValue);

        #endregion Constants


        #region Properties


        /// <summary>
        /// tag
        /// </summary>
        /// <exclude/>
        public object Tag { get; set; }

        ///<summary>
        /// The column where the associated element was encountered.
        ///</summary>
        public virtual int Column { get; set; } = -1;

        ///<summary>
        /// The line number where the associated element was encountered.
        ///</summary>
        public virtual int Line { get; set; } = -1;

        #endregion Properties


        #region  Constructors & Destructor

        ///<summary>
        /// Default constructor
        ///</summary>
        public CharacterPosition()
        { }

        ///<summary>
        /// Constructor that initializes this class from the given parameters.
        ///</summary>
        ///<param name="line">The line number for this position.</param>
        ///<param name="column">The column number for this position.</param>
        public CharacterPosition(int line, int column)
        {
            this.Column = column;
            this.Line = line;
        }

        ///<summary>
        /// Constructor that initializes this class from the given parameters.
        ///</summary>
        ///<param name="token">Location that will be copied as this position.</param>
        public CharacterPosition(IToken token) : this(token, false)
        {}

        ///<summary>
        /// Constructor that initializes this class from the given parameters.
        ///</summary>
        ///<param name="token">Location that will be copied as this position.</param>
        ///<param name="setToEndOfToken">Sets the column number to be the 
        ///last character of the given token.  Useful determining range end character positions.</param>
        public CharacterPosition(IToken token, bool setToEndOfToken)
        {
            // A null token leaves Line and Column at their defaults of -1, so the result equals
            // Empty and IsNullOrEmpty reports it as empty.
            if (null != token)
            {
                this.Column = token.getColumn();
                this.Line = token.getLine();
                if(setToEndOfToken)
                {
                    // Only the column moves; the line stays the token's start line even if the
                    // text spans several lines. For example, a token at column 5 with text
                    // "SELECT" gives an end column of 11.
                    string text = token.getText();
                    // A token with no text keeps its start column.
                    if (null != text)
                    {
                        this.Column += text.Length;
                    }
                }
            }
        }

        ///<summary>
        /// Constructor that initializes this class from the given parameters.
        ///</summary>
        ///<param name="position">Location that will be copied as this position.</param>
        public CharacterPosition(CharacterPosition position)
        {
            // A null token is taken as empty, but a null position is rejected.
            if(null == position)
            {
                throw new ArgumentNullException("position");
            }

            this.Column = position.Column;
            this.Line = position.Line;
        }

        #endregion  Constructors & Destructor


        #region  Public Members

        /// <summary>
        /// Determines if the given position is empty; i.e. equal to <see cref="Empty"/>
        /// or null.
        /// </summary>
        /// <param name="position">source</param>
        /// <returns>True if the source parameter is considered empty.</returns>
        public static bool IsNullOrEmpty(CharacterPosition position)
        {
            // Empty is (-1, -1), the default values of Line and Column, so any position set to
            // line -1 and column -1 also counts as empty.
            return((null == position) || 
                position.Equals(CharacterPosition.Empty));
        }


        /// <summary>
        /// Determines if the contents of the given CharacterPositions are equal.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if their contents are the same</returns>
        public static bool operator ==(CharacterPosition left , CharacterPosition right)
        {
            // are they identical?
            if((object)left == (object)right)
            {
                // The casts compare references, so this operator does not call itself. Two null
                // operands land here and are equal.
                return true;
            }

            // is one null?
            if(null == left || null == right)
            {
                return false;
            }

            // Equals compares Line and Column, so two separate instances at the same spot are
            // equal.
            return(left.Equals(right));
        }


        /// <summary>
        /// Determines if the contents of the given CharacterPositions are equal.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if their contents are the same</returns>
        public static bool operator !=(CharacterPosition left , CharacterPosition right)
        {
            return(!(left == right));
        }


        /// <summary>
        /// Determines if the contents of the left CharacterPosition are greater than the right.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if the source parameter is greater than the argument</returns>
        public static bool operator >(CharacterPosition left , CharacterPosition right)
        {
            // This uses the overloaded ==, so two nulls or equal values are never greater.
            if(left == right)
            {
                return false;
            }

            // is one null?
            if(null == left || null == right)
            {
                // A null position is neither greater nor less than anything. So with exactly one
                // null operand, >= and <= are false too.
                return false;
            }

            // Positions order by line first, then by column. For example, (3, 50) is less than (4,
            // 1).
            return(    ((left.Line > right.Line)) || 
                    (  (left.Line == right.Line) && (left.Column > right.Column)  )   );
        }


        /// <summary>
        /// Determines if the contents of the left CharacterPosition are less than the right.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if the source parameter is less than the argument</returns>
        public static bool operator <(CharacterPosition left , CharacterPosition right)
        {
            if(left == right)
            {
                return false;
            }

            // is one null?
            if(null == left || null == right)
            {
                return false;
            }

            return(    ((left.Line < right.Line)) || 
                    (  (left.Line == right.Line) && (left.Column < right.Column)  )   );
        }


        /// <summary>
        /// Determines if the contents of the left CharacterPosition are greater than or equal to the right.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if the source parameter is greater than or equal to the argument</returns>
        public static bool operator >=(CharacterPosition left , CharacterPosition right)
        {
            // Both parts treat null the same way, so the result is true only for equal values or
            // two nulls.
            return( (left == right) || (left > right));
        }


        /// <summary>
        /// Determines if the contents of the left CharacterPosition are less than or equal to the right.
        /// </summary>
        /// <param name="left">source</param>
        /// <param name="right">source</param>
        /// <returns>true if the source parameter is less than or equal to the argument</returns>
        public static bool operator <=(CharacterPosition left , CharacterPosition right)
        {
            return( (left == right) || (left < right));
        }


        /// <summary>
        /// Determines if the contents of the given CharacterPositions are equal.
        /// </summary>
        /// <param name="obj">source</param>
        /// <returns>true if the contents of the given parameter and the CharacterPosition are the same</returns>
        public override bool Equals(object obj)
        {
            if(null == obj)
            {
                return false;
            }

            // Any object that is not a CharacterPosition, including a CharacterRange, is never
            // equal.
            CharacterPosition data = (obj as CharacterPosition);
            if(null == data)
            {
                return false;
            }

            return ((this.Column == data.Column)   &&
                    (this.Line == data.Line));
        }


        /// <summary>
        /// Hash code generator.
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            // Equal positions always hash alike. Line and column are settable, so a position must
            // not change while it is a key in a hashed collection. Swapped values share a hash:
            // (2, 3) and (3, 2) both give 1, and Empty gives 0.
            return Line^Column;
        }


        /// <summary>
        /// Gets a string of information about this position.
        /// </summary>
        /// <returns>the contents of the object as a string</returns>
        public override string ToString()
        {
            return(string.Format("Line {0}, Column {1}", Line, Column));
        }

        #endregion  // Public Members

    }
}
