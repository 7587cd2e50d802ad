/*
 * Hashes passwords into a fixed text form and checks a basic complexity rule.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace jalneLio.Common
{
	public class PasswordHelper
	{
		/// <summary>
		/// Computes SHA-1 over the UTF-16LE bytes of the password and returns 40 uppercase hex
		/// characters.
		/// </summary>
		public static string GetPasswordHash(string password)
		{
			byte[] data = Encoding.Unicode.GetBytes(password);
			byte[] hash;
			using (var sha = new SHA1Managed())
			{
				hash = sha.ComputeHash(data);
            }

			// BitConverter produces "AB-CD-..." so removing the dashes leaves plain hex; switching
			// to a different text encoding would change every stored hash.
			return BitConverter.ToString(hash).Replace("-", "");
        }

		private static readonly Regex HasNumberRegEx = new Regex("[0-9]+");
		private static readonly Regex HasUpperCharRegEx = new Regex("[A-Z]+");
		private static readonly Regex HasLowerCharRegEx = new Regex("[a-z]+");

		/// <summary>
		/// Null, empty or whitespace-only passwords fail, as do any shorter than minLength.
		/// Otherwise the password needs at least one ASCII digit, one uppercase and one lowercase
		/// Latin letter; letters outside A–Z and a–z count toward none of these.
		/// </summary>
		public static bool CheckComplexity(string password, int minLength)
		{
			if (string.IsNullOrWhiteSpace(password))
				return false;

			if (password.Length < minLength)
				return false;

			return HasNumberRegEx.IsMatch(password) && HasUpperCharRegEx.IsMatch(password) &&
				   HasLowerCharRegEx.IsMatch(password);
		}
	}
}
