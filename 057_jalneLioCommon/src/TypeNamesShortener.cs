/*
 * Turns full type names into short names for diagnostics. It keeps only the part after the last
 * '.' or '+', then strips configured leading prefixes. Names for the types passed to the
 * constructor are computed up front into two lookups, one keyed by Type and one by full name. Both
 * public lookups fall back to computing a name, through GetOrAdd, for anything not in them.
 */
using System;
using System.Collections.Generic;
using Brarovo.Framework.Common;

namespace jalneLio.Common
{
	/// <summary>
	/// Предназначен для уменьшения длинны имени типа для диагностических/системных целей. Короткое имя не решает проблему идентификации типа
	/// </summary>
	public class TypeNamesShortener
	{
		private static readonly char[] Delimiters = { '.', '+' };

		private readonly ICollection<string> prefixesToRemove;
		private readonly RareChangedDictionary<Type, string> shortNamesByType;
		private readonly RareChangedDictionary<string, string> shortNamesByFullTypeName;

		public TypeNamesShortener(ICollection<Type> types, ICollection<string> prefixesToRemove)
		{
			this.prefixesToRemove = prefixesToRemove;

			shortNamesByType = new RareChangedDictionary<Type, string>(
					types.ToDictionarySafe(k => k, v => GetShortBrandFreeTypeName(v, prefixesToRemove)));

			shortNamesByFullTypeName = new RareChangedDictionary<string, string>(
					types.ToDictionarySafe(k => k.FullName ?? k.Name, v => GetShortBrandFreeTypeName(v, prefixesToRemove)));
		}

		/// <summary>
		/// Получает короткое имя типа без префиксов (${prefixesToRemove})
		/// </summary>
		/// <param name="type">Тип</param>
		public string GetTypeName(Type type)
		{
			return shortNamesByType.GetOrAdd(type, () => GetShortBrandFreeTypeName(type.FullName ?? type.Name, prefixesToRemove));
		}

		/// <summary>
		/// Получает короткое имя типа без префиксов (${prefixesToRemove})
		/// </summary>
		/// <param name="fullTypeName">Строковое представление имени типа (<see cref="Type.FullName"/>)</param>
		public string GetTypeName(string fullTypeName)
		{
			return shortNamesByFullTypeName.GetOrAdd(fullTypeName, () => GetShortBrandFreeTypeName(fullTypeName, prefixesToRemove));
		}

		private static string GetShortBrandFreeTypeName(Type type, IEnumerable<string> prefixesToRemove)
		{
			return GetShortBrandFreeTypeName(type.FullName ?? type.Name, prefixesToRemove);
		}

		private static string GetShortBrandFreeTypeName(string typeName, IEnumerable<string> prefixesToRemove)
		{
			if (typeName.Length == 0)
				return typeName;
			// '+' separates nested types in FullName, so "Ns.Outer+Inner" shortens to "Inner". A
			// delimiter as the last character, or only at index 0, leaves the whole name
			// unchanged.
			var parentTypeSpliterIndex = typeName.LastIndexOfAny(Delimiters);
			if (parentTypeSpliterIndex >= typeName.Length - 1)
				return typeName;
			if (parentTypeSpliterIndex > 0)
				typeName = typeName.Substring(parentTypeSpliterIndex + 1);

			// Prefixes are tried in order, case-insensitively, each stripped at most once, and
			// later prefixes see the already shortened name: with prefixes "My" then "Type",
			// "MyTypeInfo" becomes "Info".
			foreach (var prefix in prefixesToRemove)
			{
				if (typeName.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
					typeName = typeName.Substring(prefix.Length);
			}

			return typeName;
		}
	}
}
