/*
 * Upsale product given by an optional id and a required code; the constructor throws
 * ArgumentNullException for a null code.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class UpsaleProduct
	{
		public UpsaleProduct(Guid? id, string code)
		{
			Id = id;
			Code = code ?? throw new ArgumentNullException(nameof(code));
		}

		[DataMember(Name = "id")]
		public Guid? Id { get; private set; }

		[DataMember(Name = "code")]
		public string Code { get; private set; }
	}
}
