/*
 * Product code with its list of size names, used in the available free products list; both members
 * are required on the wire.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Discounts
{
	[DataContract]
	public class FreeProductInfo
	{
		[DataMember(Name = "productCode", IsRequired = true)]
		public string ProductCode { get; set; }

		[DataMember(Name = "sizes", IsRequired = true)]
		public List<string> Sizes { get; set; }
	}
}
