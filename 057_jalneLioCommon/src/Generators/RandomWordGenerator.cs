/*
 * Generates random words from one of three fixed alphabets. Each character is drawn with a
 * cryptographic random generator, and rejection sampling makes every character equally likely.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace jalneLio.Common.Generators
{
	public class RandomWordGenerator
	{
		private static readonly char[] CharsDigits = "0123456789".ToCharArray();
		private static readonly char[] CharsLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
		private static readonly char[] CharsDigitsAndLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789".ToArray();

		private readonly char[] alphabet;
		private readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

		public RandomWordGenerator(CouponSymbolsType symbolsType)
		{
			switch (symbolsType)
			{
				case CouponSymbolsType.DigitsOnly:
					alphabet = CharsDigits;
					break;
				case CouponSymbolsType.LettersOnly:
					alphabet = CharsLetters;
					break;
				case CouponSymbolsType.DigitsAndLetters:
					alphabet = CharsDigitsAndLetters;
					break;
				default:
					throw new ArgumentOutOfRangeException(symbolsType.ToString());
			}
		}

		public int AlphabetPower => alphabet.Length;

		/// <summary>
		/// A length of zero or below yields an empty string.
		/// </summary>
		public string GetRandomWord(int length)
		{
			var stringBuilder = new StringBuilder();
			for (var i = 0; i < length; i++)
			{
				var charIndex = GetRandomIndex(alphabet.Length);
				stringBuilder.Append(alphabet[charIndex]);
			}

			return stringBuilder.ToString();
		}

		private int GetRandomIndex(int maxExclusive)
		{
			var bytes = new byte[4];
			// limit is the largest multiple of maxExclusive not above uint.MaxValue. For 10 it is
			// 4294967290, so the six values from there up are redrawn, and each remainder 0 to 9
			// covers exactly 429496729 values.
			var limit = uint.MaxValue - uint.MaxValue % (uint)maxExclusive;
			uint value;
			do
			{
				random.GetBytes(bytes);
				value = BitConverter.ToUInt32(bytes, 0);
			} while (value >= limit);

			return (int)(value % (uint)maxExclusive);
		}
	}
}
