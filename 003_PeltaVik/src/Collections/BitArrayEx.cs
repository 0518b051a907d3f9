/*
 * Stores a set of non-negative integers as a sparse bit set: each number n lives in the 64-bit
 * word keyed n / 64, at bit n % 64, so 130 is bit 2 of word 2. Or, And and Remove change the words
 * in place. The & and | operators copy the left operand through the copy constructor and then
 * apply And or Or to that copy. Every mutating call bumps a version counter that the nested
 * enumerator checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PeltaVik.Collections
{
    public class BitArrayEx : IEnumerable<int>
    {

        #region properties
        public int MaxIndex
        {
            get
            {
                return maxIndex;
            }
        }

        #endregion

        #region fields
        /// <summary>
        /// Maps a word number (bit / 64) to its 64-bit word; Remove can leave words that have
        /// become zero.
        /// </summary>
        protected Dictionary<int, Int64> bitArray = new Dictionary<int, Int64>();

        protected static readonly Int64[] bitValues;

        /// <summary>
        /// Highest word key added so far, or -1 when empty. Or raises it, And recomputes it, and
        /// Remove leaves it as it is.
        /// </summary>
        int maxIndex = -1;
        /// <summary>
        /// Bumped by every mutating call, even one that changes no bit, so any open enumerator
        /// throws on its next MoveNext or Reset.
        /// </summary>
        private int version;
        #endregion


        #region constructors

        static BitArrayEx()
        {
            bitValues = new Int64[64]; for (int i = 0; i < 64; i++) bitValues[i] = (Int64)Math.Pow(2, i);
        }

        public BitArrayEx()
		{
		}

        public BitArrayEx(params int[] bits)
        {
            Or(bits);
        }

        public BitArrayEx(BitArrayEx bits)
        {
            Or(bits);
        }

        #endregion

        #region enumeration
        public IEnumerator<int> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion


        #region operators

        public static BitArrayEx operator &(BitArrayEx left, BitArrayEx right)
        {
            var result = new BitArrayEx(left);
            result.And(right);
            return result;
        }

        public static BitArrayEx operator |(BitArrayEx left, BitArrayEx right)
        {
            var result = new BitArrayEx(left);
            result.Or(right);
            return result;
        }
        #endregion

        #region methods

        public override string ToString()
        {
            string result = "{";
            // Becomes true once an item is written, so ", " goes only between items, giving "{1,
            // 5, 130}", or "{}" when the set is empty.
            bool first = false;
            foreach (int i in this)
            {
                if (first) result += ", ";
                result += i.ToString();
                first = true;
            }
            result += "}";
            return result;
        }

        public void And(params int[] bits)
        {
            var bae = new BitArrayEx(bits);
            And(bae);
        }

        /// <summary>
        /// Works in two passes. First it drops every word key the other set lacks, collecting them
        /// in a list because removing from the dictionary while enumerating it would throw. It then
        /// ANDs the shared words and rebuilds maxIndex from them. Example: {1, 70} And {1, 200}
        /// drops word 1, keeps bit 1 in word 0 and sets maxIndex to 0.
        /// </summary>
        public void And(BitArrayEx bits)
        {
            version++;
            var remove = new List<int>();
            foreach (var bit in bitArray)
            {
                if (!bits.bitArray.ContainsKey(bit.Key))
                {
                    remove.Add(bit.Key);
                }
            }
            foreach (int bit in remove)
            {
                bitArray.Remove(bit);
            }
            maxIndex = -1;
            foreach (var bit in bits.bitArray)
            {
                if (bitArray.ContainsKey(bit.Key))
                {
                    bitArray[bit.Key] &= bit.Value;
                    if (maxIndex < bit.Key) maxIndex = bit.Key;
                }
            }
        }

        /// <summary>
        /// True only if every listed bit is set, so an empty argument list gives true; an absent
        /// word counts as unset.
        /// </summary>
        public bool Contains(params int[] bits)
        {
            foreach (int bit in bits)
            {
                var index = bit / 64;
                var mask = bitValues[bit % 64];
                if (!bitArray.ContainsKey(index)) return false;
                if ((bitArray[index] & mask) == 0) return false;
            }
            return true;
        }

        public bool ContainsAnyOf(params int[] bits)
        {
            foreach (int bit in bits)
            {
                int index = bit / 64;
                Int64 mask = bitValues[bit % 64];
                if (bitArray.ContainsKey(index) && ((bitArray[index] & mask) != 0)) return true;
            }
            return false;
        }

        /// <summary>
        /// Example: Or(3, 130) sets bit 3 of word 0 and bit 2 of word 2, creating word 2 if it is
        /// absent and raising maxIndex to 2.
        /// </summary>
        public void Or(params int[] bits)
        {
            version++;
            foreach (int bit in bits)
            {
                // Bits must be non-negative, because a negative bit % 64 would index bitValues out
                // of range.
                var index = bit / 64;
                var mask = bitValues[bit % 64];
                if (!bitArray.ContainsKey(index)) bitArray.Add(index, mask);
                else bitArray[index] |= mask;
                if (maxIndex < index) maxIndex = index;
            }
        }

        /// <summary>
        /// Merges word by word and adds words this set lacks with the other set's value, which is
        /// how the copy constructor duplicates a set.
        /// </summary>
        public void Or(BitArrayEx bits)
        {
            version++;
            foreach (var bit in bits.bitArray)
            {
                if (!bitArray.ContainsKey(bit.Key)) bitArray.Add(bit.Key, bit.Value);
                else bitArray[bit.Key] |= bit.Value;
                if (maxIndex < bit.Key) maxIndex = bit.Key;
            }
        }

        /// <summary>
        /// Clears bits but keeps their words even when they become zero, so later enumeration still
        /// scans them; bits in absent words are ignored.
        /// </summary>
        public void Remove(params int[] bits)
        {
            version++;
            foreach (int bit in bits)
            {
                var index = bit / 64;
                Int64 mask = bitValues[bit % 64];
                if (bitArray.ContainsKey(index)) bitArray[index] &= ~mask;
            }
        }

        #endregion

        private class Enumerator : IEnumerator<int>
        {
            private readonly BitArrayEx bitArrayEx;
            private int index;

            public int Current
            {
                get
                {
                    // Word number times 64 plus the position within the word, so word 2 at
                    // position 3 yields 131.
                    return index * 64 + position;
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            private int position = -1;

            private readonly int version;

            internal Enumerator(BitArrayEx bitArrayEx)
            {
                this.bitArrayEx = bitArrayEx;
                version = bitArrayEx.version;
            }
            public void Dispose() { }

            /// <summary>
            /// Steps one bit at a time, rolling position 64 over to the next word, and stops once
            /// index passes maxIndex. Each candidate is tested with Contains, so gaps and zero
            /// words are scanned bit by bit.
            /// </summary>
            public bool MoveNext()
            {
                if (version != bitArrayEx.version)
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                while (true)
                {
                    position++;
                    if (position == 64)
                    {
                        index++;
                        position = 0;
                    }
                    if (index > bitArrayEx.maxIndex) break;
                    if (bitArrayEx.Contains(index * 64 + position)) return true;
                }
                return false;
            }

            public void Reset()
            {
                if (version != bitArrayEx.version)
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                index = 0;
                position = -1;
            }
        }

    }
}
