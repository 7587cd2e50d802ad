/*
 * Holds one marketing campaign's loyalty outcome as a data contract. The constructor fills every
 * property, and the discounts, upsales, free products, combos, available combos, manual conditions
 * and external discount codes travel as arrays under fixed wire names. Two obsolete members repeat
 * newer ones under older names: programId mirrors marketingCampaignId and operations mirrors
 * discounts.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "loyaltyProgramResult")]
    public sealed class LoyaltyProgramResult
    {
        public LoyaltyProgramResult(
            Guid marketingCampaignId,
            string name,
            [NotNull] LoyaltyOperation[] discounts,
            [NotNull] Upsale[] upsales,
            [NotNull] FreeProductsGroup[] freeProducts,
            [NotNull] ComboSpecification[] combos,
            [NotNull] AvailableCombo[] availableCombos,
            [NotNull] ManualCondition[] manualConditions,
            [NotNull] string[] externalDiscountCodes,
            bool needActivateCertificate = false)
        {
            // The array references are stored as given, so later changes to a caller's array show
            // through this object; the [NotNull] marks are annotations only and are not checked at
            // run time.
            MarketingCampaignId = marketingCampaignId;
            Name = name;
            Discounts = discounts;
            Upsales = upsales;
            FreeProducts = freeProducts;
            Combos = combos;
            AvailableCombos = availableCombos;
            ManualConditions = manualConditions;
            ExternalDiscountCodes = externalDiscountCodes;
            NeedActivateCertificate = needActivateCertificate;
        }

        [DataMember(Name = "programId", IsRequired = true)]
        [Obsolete]
        public Guid ProgramId
        {
            // Reading returns MarketingCampaignId and the setter discards its value, so output
            // writes the same id under both names while an incoming programId is ignored.
            get { return MarketingCampaignId; }
            private set { }
        }

        [DataMember(Name = "marketingCampaignId", IsRequired = true)]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "operations", IsRequired = true)]
        [Obsolete]
        public LoyaltyOperation[] Operations
        {
            // Same mirroring as ProgramId: serialized output carries Discounts twice, and a
            // received operations array never replaces Discounts.
            get { return Discounts; }
            private set { }
        }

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
        /// Required on the wire even though constructor callers may omit it, in which case false is
        /// written.
        /// </summary>
        [DataMember(Name = "needActivateCertificate", IsRequired = true)]
        public bool NeedActivateCertificate { get; set; }

        [DataMember(Name = "externalDiscountCodes", IsRequired = true)]
        public string[] ExternalDiscountCodes { get; set; }
    }
}
