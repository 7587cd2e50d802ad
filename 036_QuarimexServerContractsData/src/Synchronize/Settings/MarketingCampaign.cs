/*
 * Holds a marketing campaign's settings: identity, active flag, validity period, display texts,
 * the program it belongs to, money-holding options and three lists of action-condition bindings.
 * Each binding list has the same element type, MarketingCampaignActionConditionBinding, so the
 * list a binding sits in is what separates regular, overdraft and registration rules. Members are
 * numbered 0 to 12 for MessagePack; a new member needs the next free index so existing arrays keep
 * their layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract, MessagePackObject]
	public class MarketingCampaign
	{
		[Key(0), DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[Key(1), DataMember(Name = "isActive", IsRequired = true)]
		public bool IsActive { get; set; }

		[Key(2), DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[Key(3), DataMember(Name = "periodFrom", IsRequired = true)]
		public DateTime PeriodFrom { get; set; }

		/// <summary>
		/// Not required and nullable: a missing or null value leaves the campaign without an end
		/// date, while PeriodFrom must always be sent.
		/// </summary>
		[Key(4), DataMember(Name = "periodTo", IsRequired = false)]
		public DateTime? PeriodTo { get; set; }

		[Key(5), DataMember(Name = "nameForUser", IsRequired = true)]
		public string NameForUser { get; set; }

        [Key(6), DataMember(Name = "billComment", IsRequired = true)]
        public string BillComment { get; set; }
        
		[Key(7), DataMember(Name = "bindings", IsRequired = true)]
		public IList<MarketingCampaignActionConditionBinding> Bindings { get; set; }

        /// <summary>
        /// Same element type as Bindings; only its list position tells the two rule sets apart.
        /// </summary>
        [Key(8), DataMember(Name = "overdraftBindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> OverdraftBindings { get; set; }

        [Key(9), DataMember(Name = "programId", IsRequired = true)]
        public Guid ProgramId { get; set; }

        [Key(10), DataMember(Name = "canHoldMoney", IsRequired = true)]
        public bool CanHoldMoney { get; set; }

        /// <summary>
        /// The contract name "holdMoneyId" differs from the property name, so payloads must use
        /// "holdMoneyId" for this value.
        /// </summary>
        [Key(11), DataMember(Name = "holdMoneyId", IsRequired = false)]
        public Guid? HoldCampaignId { get; set; }

        [Key(12), DataMember(Name = "registrationBindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> RegistrationBindings { get; set; }

    }
}
