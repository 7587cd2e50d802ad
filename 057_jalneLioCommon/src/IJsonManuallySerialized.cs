/*
 * Types that write their own JSON straight to a Newtonsoft writer.
 */
using Newtonsoft.Json;

namespace jalneLio.Common
{
    public interface IJsonManuallySerialized
    {
        void WriteJsonToWriter(JsonTextWriter writer);
    }
}
