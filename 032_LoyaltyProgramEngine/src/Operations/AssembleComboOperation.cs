/*
 * Describes assembling a combo with its name, price and price modification type. It also holds the
 * size, external code, kitchen tag and sort order. Groups maps each combo group to the chosen item
 * id, or to null when nothing was chosen. The log text is written from scratch rather than from
 * the base text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class AssembleComboOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        public override string Code => "AssembleCombo";

        /// <summary>
        /// Comment is read from BillComment, so set BillComment to change it.
        /// </summary>
        public override string Comment => BillComment;

        /// <summary>
        /// The setter is public, and callers may replace the whole map as well as fill it.
        /// </summary>
        public Dictionary<IComboGroup, Guid?> Groups { get; set; } = new Dictionary<IComboGroup, Guid?>();

        public AssembleComboOperation(string name, ComboPriceModificationType priceType, decimal price, Guid actionId, string size, string externalCode, string kitchenTag, int sortOrder)
            : base(actionId)
        {
            Name = name;
            PriceModificationType = priceType;
            Price = price;
            Size = size;
            ExternalCode = externalCode;
            KitchenTag = kitchenTag;
            SortOrder = sortOrder;
        }

        public string Name { get; }

        public ComboPriceModificationType PriceModificationType { get; }

        public decimal Price { get; }

        public string Size { get; }

        public string ExternalCode { get; }

        public string KitchenTag { get; }
        
        public int SortOrder { get; }

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // The base text is not used, so Code and the campaign are not logged. Groups is a
            // Dictionary, so the order of entries in the log is not guaranteed. An unfilled group
            // yields a null value string instead of throwing.
            return sb.Append("Assemble combo '", Name, "' for ", Price.ToString(NumberFormatInfo.CurrentInfo), "(", PriceModificationType.ToName(), ") with ")
                .Join(", ", Groups, (builder, g) => builder.Append(g.Value?.ToString(), "(", g.Key.Name, ")"));
        }
    }
}
