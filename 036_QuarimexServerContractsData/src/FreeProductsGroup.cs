/*
 * Group of free products tied to a source action, with a description for the user.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "freeProductsGroup")]
	public sealed class FreeProductsGroup
	{
		[DataMember(Name = "sourceActionId", IsRequired = true)]
		public Guid SourceActionId { get; set; }

		[DataMember(Name = "descriptionForUser", IsRequired = true)]
		public string DescriptionForUser { get; set; }

		/// <summary>
		/// Kept alongside Products. Both are marked required, so both must appear in deserialized
		/// input.
		/// </summary>
		[DataMember(Name = "productCodes", IsRequired = true)]
		[Obsolete]
		public string[] ProductCodes { get; set; }

		[DataMember(Name = "products", IsRequired = true)]
		public FreeProduct[] Products { get; set; }
	}
}
