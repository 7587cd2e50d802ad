/*
 * Placeholder source that holds no keys: ContainsKey always answers false and GetValue always
 * throws KeyNotFoundException.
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
