/*
 * Turns a plain-text cheque comment template into printable XML, and strips the same markup for
 * SMS. ToXml splits the template into lines and maps each line to one element through
 * ProcessMarkupForCheque. It then wraps the elements in a single split element and serializes it
 * without formatting. Each line can carry a {UrlQRCode: value} token, a leading [n] font-size
 * prefix, or raw XML starting with '<'. ApplyCustomMacros rewrites leaf element text in place and
 * recurses through nested elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Print.Tags;

namespace LoyaltyProgramEngine.Cheque
{
	public sealed class ChequeCommentHelper
	{
		public static string GetPrintableCommentXml(IEnumerable<XElement> elements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException(nameof(elements));
			}
			var splitElements = new XElement[]
			{
				new Xml.Split(elements)
			};
			var xmlDoc = new XDocument(splitElements);
			return xmlDoc.ToString(SaveOptions.DisableFormatting);
		}

		public static void ApplyCustomMacros(IList<XElement> comment, Dictionary<string, string> macros)
		{
			if (macros == null || macros.Count == 0)
			{
				return;
			}
			foreach (XElement element in comment)
			{
				if (element.HasElements)
				{
					// Only child elements are recursed into, so text nodes that sit beside child
					// elements are left unchanged.
					var nestedElements = element.Nodes().Where(x => x is XElement)
						.Cast<XElement>().ToList();
					ApplyCustomMacros(nestedElements, macros);
				}
				else
				{
					var text = element.Value;
					// Macros are applied in dictionary enumeration order, so a replacement value
					// that contains another key may be replaced again by a later macro.
					text = macros.Aggregate(
						text,
						(current, macro) => current.Replace(macro.Key, macro.Value));

					element.Value = text;
				}
			}
		}
	}

	public static class ChequeHelper
	{
		private static readonly Regex UrlQrCodeRegex = new Regex(@"{UrlQRCode: ([^}]+)}", RegexOptions.Compiled);
		/// <summary>
		/// The class [0-2]+ accepts several digits, so "[12]text" parses to 12 and reaches the
		/// throwing default branch.
		/// </summary>
		private static readonly Regex FontSizeRegex = new Regex(@"^\[([0-2]+)\]", RegexOptions.Compiled);

		public static XElement ProcessMarkupForCheque(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(nameof(text));
			}
			// An empty line, which SplitTextTemplate produces for blank template lines, maps to an
			// Np element instead of an empty Left.
			if (String.IsNullOrEmpty(text))
			{
				return new Xml.Np();
			}
			// A QR token anywhere in the line takes priority and drops the rest of the line. For
			// example, "a {UrlQRCode: abc} b" yields QRCode("abc"). The token needs the space
			// after the colon.
			Match urlMatch = UrlQrCodeRegex.Match(text);
			if (urlMatch.Success)
			{
				var url = urlMatch.Groups[1].Value;
				return new Xml.QRCode(url);
			}
			Match matchFontSize = FontSizeRegex.Match(text);
			if (matchFontSize.Success)
			{
				int fontSize = Int32.Parse(matchFontSize.Groups[1].Value);
				// Example: "[1]Total" gives F1("Total").
				string strWithoutFontSize = text.Remove(matchFontSize.Index, matchFontSize.Length);
				switch (fontSize)
				{
					case 0: return new Xml.F0(strWithoutFontSize);
					case 1: return new Xml.F1(strWithoutFontSize);
					case 2: return new Xml.F2(strWithoutFontSize);
					default: throw new InvalidOperationException("Not supported font size");
				}
			}
			// A line that starts with '<' but fails to parse falls back to Xml.Left with the raw
			// text instead of throwing.
			if (text.StartsWith("<"))
			{
				try
				{
					return XElement.Parse(text);
				}
				catch (Exception)
				{
					return new Xml.Left(text);
				}
			}
			return new Xml.Left(text);
		}

		public static string CleanFromMarkupForSms(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(nameof(text));
			}
			// A line with a QR token disappears from the SMS, just as it becomes only a QR code on
			// the cheque.
			if (UrlQrCodeRegex.IsMatch(text))
			{
				return String.Empty;
			}
			Match matchFontSize = FontSizeRegex.Match(text);
			return matchFontSize.Success ? text.Remove(matchFontSize.Index, matchFontSize.Length) : text;
		}

		public static IEnumerable<string> SplitTextTemplate(string text)
		{
			// StringSplitOptions.None keeps empty lines, which become Np elements in ToXml.
			return text.Split(new[] {"\n", "\r\n", "\n\r"}, StringSplitOptions.None);
		}

		public static string ToXml(string chequeComment)
		{
			return ChequeCommentHelper.GetPrintableCommentXml(SplitTextTemplate(chequeComment).Select(ProcessMarkupForCheque));
		}
	}
}
