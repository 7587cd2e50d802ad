using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Shared base for synchronized transactions: order link, loyalty program, description, source
	/// and guest ids.
	/// </summary>
	[DataContract]
	public abstract class Transaction : LightweightTransaction, IPosGuestLinkedEntity
	{
		/// <summary>
		/// Счет, к которому привязана транзакция
		/// </summary>
		[DataMember(Name = "orderId")]
		public Guid? OrderId { get; set; }

		/// <summary>
		/// Код программы лояльности, с которой связана транзакция
		/// </summary>
		[DataMember(Name = "loyaltyProgramCode")]
		public string LoyaltyProgramCode { get; set; }

		/// <summary>
		/// Описание транзакции
		/// </summary>
		[DataMember(Name = "description")]
		public string Description { get; set; }

		/// <summary>
		/// Источник транзакции (для управления начислениями бонусов с определенных источников)
		/// </summary>
		[DataMember(Name = "source")]
		public string Source { get; set; }

		/// <summary>
		/// ID гостя на внешнем сервере (если не задано - берется значение из PosGuestId)
		/// </summary>
		[DataMember(Name = "guestId")]
		public Guid? MainServerGuestId { get; set; }

		/// <summary>
		/// ID гостя на braratroFront
		/// </summary>
		[DataMember(Name = "posGuestId")]
		public Guid? PosGuestId { get; set; }

        /// <summary>
        /// Virtual so derived transactions can override how the campaign id is supplied.
        /// </summary>
        [DataMember(Name = "marketingCampaignId")]
        public virtual Guid?  MarketingCampaignId { get; set; }

        /// <summary>
        /// Other fields are left at defaults and set by property assignment.
        /// </summary>
        protected Transaction(Guid id, DateTimeOffset createdOn) : base(id, createdOn)
		{
		}

		protected Transaction()
		{
		}
	}
}
