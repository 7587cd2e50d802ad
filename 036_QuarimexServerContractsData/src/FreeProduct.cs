/*
 * Data contract for a free product, given by code, with a list of size strings.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "freeProduct")]
	public sealed class FreeProduct
	{
		[DataMember(Name = "code")]
		public string Code { get; set; }

		[DataMember(Name = "sizes")]
		public List<string> Sizes { get; set; }
	}
}
