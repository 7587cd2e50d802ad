/*
 * Pairs a card id with a company id, and neither member is marked required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class ExpiredMagnetCard
	{
		[DataMember]
		public Guid CardId { get; set; }

		[DataMember]
		public short CompanyId { get; set; }
	}

}
