/*
 * Orders serialized JSON properties by their explicit Order, puts properties without one last, and
 * breaks ties by name. For example, x with Order 2 and unordered b and a serialize as x, a, b.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace jalneLio.Common.Json
{
	public class OrderedContractResolver : DefaultContractResolver
	{
		protected override IList<JsonProperty> CreateProperties(System.Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
		{
			return base.CreateProperties(type, memberSerialization)
				.OrderBy(p => p.Order ?? int.MaxValue)
				.ThenBy(p => p.PropertyName)
				.ToList();
		}
	}
}
