// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the set of token types (or characters) that
// generated parsers and lexers test lookahead against.
using System.Collections.Generic;

namespace antlr.collections.impl
{
	/// <summary>
	/// A set of small non-negative numbers held as bits: number n is bit (n % 64) of word n / 64.
	/// </summary>
	public class BitSet
	{
		protected long[] dataBits;

		public BitSet(long[] bits)
		{
			this.dataBits = bits;
		}

		public virtual bool member(int el)
		{
			if (el < 0)
			{
				return false;
			}
			int word = el >> 6;
			if (word >= this.dataBits.Length)
			{
				return false;
			}
			return (this.dataBits[word] & (1L << (el & 63))) != 0;
		}

		internal int[] toArray()
		{
			List<int> result = new List<int>();
			for (int i = 0; i < this.dataBits.Length * 64; i++)
			{
				if (this.member(i))
				{
					result.Add(i);
				}
			}
			return result.ToArray();
		}
	}
}
