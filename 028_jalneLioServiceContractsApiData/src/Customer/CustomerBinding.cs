/*
 * Pairs RmsId with JalneLioId; both are required, so a payload missing either one fails to
 * deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	/// <summary>
	/// Данные для связки
	/// </summary>
	[DataContract]
	public class CustomerBinding
	{
		[DataMember(Name = "rmsId", IsRequired = true)]
		public Guid RmsId { get; set; }

		[DataMember(Name = "jalneLioId", IsRequired = true)]
		public Guid JalneLioId { get; set; }
	}
}
