/*
 * Strips every square bracket from a name; null input returns null.
 */
namespace jalneLio.Common.Hibernate.Helpers {
    public static class MiscelaniousHelper {
	    public static string RemoveSquareBrackets(this string table) {
		    return table?.Replace("[", string.Empty).Replace("]", string.Empty);
	    }
    }
}
