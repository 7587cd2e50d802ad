/*
 * Request to attach a card, given by its track and number strings, to a customer id.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class AddMagnetCardRequest
	{
		private AddMagnetCardRequest() { }

		public AddMagnetCardRequest(Guid customerId, string cardTrack, string cardNumber)
		{
			CustomerId = customerId;
			CardTrack = cardTrack;
			CardNumber = cardNumber;
		}

		/// <summary>
		/// This member is not marked required, so a missing customerId deserializes to Guid.Empty.
		/// </summary>
		[DataMember(Name = "customerId")]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Both card strings are required, so a payload without cardTrack or cardNumber fails to
		/// deserialize.
		/// </summary>
		[DataMember(Name = "cardTrack", IsRequired = true)]
		public string CardTrack { get; set; }

		[DataMember(Name = "cardNumber", IsRequired = true)]
		public string CardNumber { get; set; }
	}
}
