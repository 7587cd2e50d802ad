namespace jalneLio.Common {
	using System;
	using System.Text;

	public partial class ConfigHelper {
		private static readonly char[] DefaultValueDelimiters = { ';' };

		/// <summary>
		/// Masks what follows each of the keys up to the next delimiter, so a text such as a connection
		/// string can be logged: "Server=db;Password=secret;" with key "Password=" gives
		/// "Server=db;Password=*****;". Keys match case-insensitively.
		/// </summary>
		public static string WipeValues(string text, string[] keys, char[] valueDelimiters = null) {
			if (string.IsNullOrEmpty(text) || keys == null) {
				return text;
			}

			var delimiters = valueDelimiters ?? DefaultValueDelimiters;
			var result = new StringBuilder(text);

			foreach (var key in keys) {
				var position = 0;

				while ((position = result.ToString().IndexOf(key, position, StringComparison.OrdinalIgnoreCase)) >= 0) {
					var valueStart = position + key.Length;
					var valueEnd = result.ToString().IndexOfAny(delimiters, valueStart);

					if (valueEnd < 0) {
						valueEnd = result.Length;
					}

					result.Remove(valueStart, valueEnd - valueStart).Insert(valueStart, "*****");
					position = valueStart + 5;
				}
			}

			return result.ToString();
		}
	}
}
