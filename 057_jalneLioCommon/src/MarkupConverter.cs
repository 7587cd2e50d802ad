/*
 * Turns a light markup, in which pairs of "**" mark bold text, either into HTML with strong and br
 * tags or into plain text with the markers removed.
 */
using System.Collections.Generic;
using System.Text;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common
{
	public static class MarkupConverter
	{
		/// <summary>
		/// Представление разметки в других форматах
		/// </summary>
		/// <param name="markupString">Строка с разметкой</param>
		/// <param name="toHtml">True - в Html</param>
		/// <returns>Текст без/с html-тегами</returns>
		private static string Convert(string markupString, bool toHtml)
		{
			if (string.IsNullOrWhiteSpace(markupString))
			{
				return string.Empty;
			}

			// Collects the start index of each "**", scanning left to right without overlap.
			var bold = new Stack<int>();

			var startPosition = 0;
			while (startPosition < markupString.Length)
			{
				var boldStart = markupString.IndexOf("**", startPosition, System.StringComparison.InvariantCultureIgnoreCase);
				if (boldStart == -1)
				{
					break;
				}

				bold.Push(boldStart);
				startPosition = boldStart + "**".Length;
			}

			// An unpaired last marker is dropped from the stack and stays in the text as a literal
			// "**".
			if (bold.Count % 2 != 0)
			{
				bold.Pop();
			}

			var isStrongStart = true;
			var stringBuilder = new StringBuilder(markupString);
			// Markers are replaced from last to first, so editing later text never shifts the
			// indexes still on the stack; this is why the first replacement is a closing tag.
			// Example: "a **b** c" has markers at 2 and 5; index 5 becomes "</strong>", then index
			// 2 becomes "<strong>", giving "a <strong>b</strong> c".
			while (bold.Count > 0)
			{
				var boldToReplace = bold.Pop();

				stringBuilder.Remove(boldToReplace, "**".Length);
				if (toHtml)
				{
					stringBuilder.Insert(boldToReplace, isStrongStart ? "</strong>" : "<strong>");
					isStrongStart = !isStrongStart;
				}
			}

			if (toHtml)
			{
				// Only "\n" is replaced, so a "\r" before it stays in the output.
				stringBuilder.Replace("\n", "<br />");
			}

			return stringBuilder.ToString();
		}

		public static string ConvertToHtml(string markupString)
		{
			return Convert(markupString, true);
		}

		public static string ConvertToPlainText(string markupString)
		{
			return Convert(markupString, false);
		}
	}
}
