using jalneLio.Common.Json;
using Newtonsoft.Json;
using Xunit;

namespace Common.Tests
{
    public class JsonTests
    {
        [Fact]
        public void OrderedContractResolverWritesOrderedPropertiesFirstThenByName()
        {
            var json = JsonConvert.SerializeObject(new Sample { Zeta = 1, Alpha = 2, Last = 3, First = 4 },
                new JsonSerializerSettings { ContractResolver = new OrderedContractResolver() });

            // Properties with an Order come first by that Order, then the rest by name, whatever
            // their declaration order.
            Assert.Equal("{\"First\":4,\"Last\":3,\"Alpha\":2,\"Zeta\":1}", json);
        }

        public class Sample
        {
            [JsonProperty]
            public int Zeta { get; set; }

            [JsonProperty]
            public int Alpha { get; set; }

            [JsonProperty(Order = 2)]
            public int Last { get; set; }

            [JsonProperty(Order = 1)]
            public int First { get; set; }
        }
    }
}
