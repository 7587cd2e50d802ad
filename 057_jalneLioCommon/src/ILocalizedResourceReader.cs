/*
 * Reads a localized resource string, picked by expression, for a culture.
 */
using System;
using System.Linq.Expressions;

namespace jalneLio.Common
{
    public interface ILocalizedResourceReader
    {
        string GetString(
            Expression<Func<string>> resourceString,
            string culture);
    }
}
