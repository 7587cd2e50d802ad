/*
 * Abstract base that adds order, loyalty program code, description, source, guest ids, marketing
 * campaign and terminal group to the id and time from LightweightTransaction. Only the terminal
 * group is set by its constructor; subclasses or callers set the rest.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class Transaction : LightweightTransaction, IPosGuestLinkedEntity
	{
		protected Transaction(Guid id, DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(id, createdOn)
		{
			TerminalGroupId = terminalGroupId;
		}

		protected Transaction()
		{
		}

		[DataMember(Name = "orderId")]
		public Guid? OrderId { get; set; }

		[DataMember(Name = "loyaltyProgramCode")]
		public string LoyaltyProgramCode { get; set; }

		[DataMember(Name = "description")]
		public string Description { get; set; }

		[DataMember(Name = "source")]
		public string Source { get; set; }

		/// <summary>
		/// The wire name "guestId" holds the main server guest id.
		/// </summary>
		[DataMember(Name = "guestId")]
		public Guid? MainServerGuestId { get; set; }

		[DataMember(Name = "posGuestId")]
		public Guid? PosGuestId { get; set; }

		[DataMember(Name = "marketingCampaignId")]
		public Guid? MarketingCampaignId { get; set; }

		[DataMember(Name = "terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
	}
}
