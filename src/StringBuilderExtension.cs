using System.Text;

public static class StringBuilderExtension
{
	/// <summary>
	/// Indexed by a single digit 0 to 9.
	/// </summary>
	private static char[] digitChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

	/// <summary>
	/// Reverses the characters from startIndex to endIndex in place, both ends included. With an
	/// odd count the middle character stays put.
	/// </summary>
	public static void Swap(this StringBuilder sb, int startIndex, int endIndex)
	{
			int numSwaps = (endIndex - startIndex + 1) / 2;

			for (int i = 0; i < numSwaps; i++)
			{
					char ch = sb[startIndex + i];
					sb[startIndex + i] = sb[endIndex - i];
					sb[endIndex - i] = ch;
			}
	}

	/// Appends an integer to a <see cref="StringBuilder"/> object and optionally inserts thousands separators
	/// and/or a positive sign.
	/// <param name="sb">The object to append the string to.</param>
	/// <param name="number">The integer to append.</param>
	/// <param name="addPositiveSign">If true, the appended string is prefixed with a ‘+’ sign if it’s not negative.</param>
	/// <param name="useThousandSeparator">If true, the appended string contains thousands separators.</param>
	/// <returns>The same <see cref="StringBuilder"/> object that was passed as first parameter.</returns>
	public static StringBuilder AppendNumber(this StringBuilder sb, int number, bool addPositiveSign = false,
			bool useThousandSeparator = false)
	{
			int oldLength = sb.Length;
			bool isNegative;
			uint unumber;
			if (number < 0)
			{
					// Negating int.MinValue overflows, so it is cast directly. The bit pattern
					// gives 2147483648 as a uint.
					unumber = (uint)(number == int.MinValue ? number : -number);
					isNegative = true;
			}
			else
			{
					// The flag also stands for "append a sign", so with addPositiveSign a '+' is
					// appended for zero and positives.
					isNegative = addPositiveSign;
					unumber = (uint)number;
			}

			int count = 1;
			do
			{
					sb.Append(digitChars[unumber % 10]);
					unumber /= 10;
					// A comma goes in after every third digit only when more digits follow, so no
					// separator leads the result.
					if (useThousandSeparator && unumber > 0 && count % 3 == 0)
					{
							sb.Append(',');
					}

					count++;
			} while (unumber != 0);

			if (isNegative)
			{
					// The sign is appended last so the reversal moves it to the front.
					sb.Append(number < 0 ? '-' : '+');
			}

			// Note these are positions after sign is appended.
			sb.Swap(oldLength, sb.Length - 1);

			return sb;
	}
	public static StringBuilder AppendNumber(this StringBuilder sb, uint unumber, bool useThousandSeparator = false)
	{
			int oldLength = sb.Length;

			int count = 1;
			do
			{
					sb.Append(digitChars[unumber % 10]);
					unumber /= 10;
					if (useThousandSeparator && unumber > 0 && count % 3 == 0)
					{
							sb.Append(',');
					}

					count++;
			} while (unumber != 0);

			sb.Swap(oldLength, sb.Length - 1);

			return sb;
	}

	public static StringBuilder TrimEnd(this StringBuilder sb)
	{
			// A null builder is returned as null.
			if (sb == null || sb.Length == 0) return sb;

			int i = sb.Length - 1;

			for (; i >= 0; i--)
			{
					if (!char.IsWhiteSpace(sb[i]))
					{
							break;
					}
			}

			// All-whitespace content leaves i at -1, which empties the builder.
			if (i < sb.Length - 1) sb.Length = i + 1;

			return sb;
	}
	public static StringBuilder Trim(this StringBuilder sb)
	{
			if (sb == null || sb.Length == 0) return sb;

			int i = 0;

			int length = sb.Length;
			while (i < length)
			{
					if (!char.IsWhiteSpace(sb[i]))
					{
							break;
					}
					i++;
			}

			int endIndex = sb.Length - 1;
			for (; endIndex >= 0; endIndex--)
			{
					if (!char.IsWhiteSpace(sb[endIndex]))
					{
							break;
					}
			}

			// The end is trimmed before the start so endIndex stays valid. Removing leading
			// characters first would shift it.
			if (endIndex < sb.Length - 1) sb.Length = endIndex + 1;
			if (i > 0 && sb.Length > 0) sb = sb.Remove(0, i);

			return sb;
	}
}
