//	ConvertEx.cs


namespace PeltaVik
{
	public class ConvertEx
	{
		/// <summary>
		/// Counts decimal digits by raising a long threshold tenfold, so the threshold cannot
		/// overflow. 1234 passes 10, 100 and 1000, giving 4; zero or a negative number gives 1.
		/// </summary>
		public static int GetMaximumCharacterCount(int number)
		{
			int maxChars = 1;
			long minimum = 10;
			
			while (number >= minimum)
			{
				minimum = minimum * 10;
				maxChars ++;
			}
			
			return maxChars;
		}

		public static string ToBase16String(byte[] bytes)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(bytes.Length * 2 + 2);
			sb.Append("0x");
			for (int i=0; i<bytes.Length; i++)
			{
				sb.Append(bytes[i].ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
