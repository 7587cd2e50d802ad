/*
 * Looks up placeholder values by key and checks whether a key is present.
 */
namespace  jalneLio.Common.Spring
{
  public interface IPropertyPlaceholderSource
  {
    string GetValue(string key);
    bool ContainsKey(string key);
  }
}
