/*
 * Loyalty outcome for one campaign: its name, discounts, upsales, free product groups, combos,
 * available combos, manual conditions and a certificate flag. The obsolete ProgramId and
 * Operations are aliases that read and write MarketingCampaignId and Discounts. Each of those
 * values is therefore serialized under two names.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "loyaltyProgramResult")]
	public sealed class LoyaltyProgramResult
	{
		[DataMember(Name = "programId", IsRequired = true)]
		[Obsolete]
		public Guid ProgramId { get => MarketingCampaignId; private set => MarketingCampaignId = value; }

		[DataMember(Name = "marketingCampaignId", IsRequired = true)]
		public Guid MarketingCampaignId { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "operations", IsRequired = true)]
		[Obsolete]
		public LoyaltyOperation[] Operations { get => Discounts; set => Discounts = value;}

		[DataMember(Name = "discounts", IsRequired = true)]
		public LoyaltyOperation[] Discounts { get; set; }

		[DataMember(Name = "upsales", IsRequired = true)]
		public Upsale[] Upsales { get; set; }

		[DataMember(Name = "freeProducts", IsRequired = true)]
		public FreeProductsGroup[] FreeProducts { get; set; }

		[DataMember(Name = "combos", IsRequired = true)]
		public ComboSpecification[] Combos { get; set; }

		[DataMember(Name = "availableCombos", IsRequired = true)]
		public AvailableCombo[] AvailableCombos { get; set; }

		[DataMember(Name = "manualConditions", IsRequired = true)]
		public ManualCondition[] ManualConditions { get; set; }

		/// <summary>
		/// Required boolean telling the front whether a certificate must be activated.
		/// </summary>
		[DataMember(Name = "needToActivateCertificate", IsRequired = true)]
		public bool NeedToActivateCertificate { get; set; }
	}
}
