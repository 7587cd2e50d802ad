/*
 * Payment type item that adds a required Code; unlike its siblings it accepts a nullable id, so Id
 * may stay null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public class PaymentType : AbstractApiData
	{
		public PaymentType (
			string name,
			string code,
			Guid? id) : base (name, id)
		{
			Code = code;
		}

		[DataMember(IsRequired = true)]
		public string Code { get; set; }
	}
}
