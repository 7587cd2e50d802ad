/*
 * Placeholder source with no keys, where ContainsKey is always false and GetValue always throws.
 */
using System.Collections.Generic;
using jalneLio.Common;

namespace midaRex.Pos.Common.DI
{
	public class EmptyConfigPlaceholderSource : IPropertyPlaceholderSource
	{
		public string GetValue(string key)
		{
			throw new KeyNotFoundException();
		}

		public bool ContainsKey(string key)
		{
			return false;
		}
	}
}
