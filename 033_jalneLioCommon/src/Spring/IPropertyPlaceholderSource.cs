/*
 * Lookup contract for placeholder values, queried by key.
 */
namespace jalneLio.Common.Spring {
	public interface IPropertyPlaceholderSource {
		string GetValue(string key);
		bool ContainsKey(string key);
	}
}
