/*
 * Operation that offers a guest a choice of free products. It holds the full PresentItem list and
 * also an array of just their codes, which is kept for older consumers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LoyaltyProgramEngine.Actions;
using System;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая предложение бесплатного блюда
    /// </summary>
    public sealed class OfferFreeProductOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        public string Name { get; private set; }

        public override string Code => "OfferFreeProduct";

        public override string Comment => BillComment;

        [Obsolete("Используйте полноценный FreeProducts")]
        public string[] FreeProductCodes { get; private set; }

        public List<PresentItem> FreeProducts { get; }

        public OfferFreeProductOperation(string name, List<PresentItem> freeProducts, Guid actionId)
            : base(actionId)
        {
            Name = name;
            // The codes are copied once at construction, so later changes to the FreeProducts list
            // do not show up here. A null list makes Select throw.
            FreeProductCodes = freeProducts.Select(i => i.Code).ToArray();
            FreeProducts = freeProducts;
        }

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            base.AppendToStringBuilder(sb).Append(", offer ");
            // Writes each present item through its own AppendToStringBuilder, with ", " between
            // items.
            return sb.Join(", ", FreeProducts, (builder, item) => item.AppendToStringBuilder(builder));
        }
    }
}
