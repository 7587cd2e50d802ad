/*
 * Immutable pairing of a campaign with its condition bindings, which are held as a collection that
 * can be counted and enumerated repeatedly.
 */
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Пара из кампании и её изменённых периодических условий.
    /// </summary>
    public readonly struct McWithPeriodicBindings
    {
        public McWithPeriodicBindings(IMarketingCampaign campaign, IEnumerable<IMarketingCampaignActionConditionBinding> bindings)
        {
            MarketingCampaign = campaign;
            // A sequence that is already a collection is kept as is, otherwise it is copied into
            // an array once; a null sequence throws in ToArray.
            Bindings = bindings as ICollection<IMarketingCampaignActionConditionBinding> ?? bindings.ToArray();
        }

        public IMarketingCampaign MarketingCampaign { get; }
        public ICollection<IMarketingCampaignActionConditionBinding> Bindings { get; }
    }
}
