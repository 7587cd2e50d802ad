/*
 * Decides whether a guest, or that guest's referrer when the settings say so, belongs to at least
 * one of the configured guest categories. The category ids and the affected party both come from
 * the shared settings of the base class.
 */
using System.Linq;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Logging;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public class GuestCategoryCondition: BaseGuestCategoryCondition, IAffectReferrer
    {
        public IConditionCheckResult CheckCondition(IGuestContext context, MarketingCampaignInfo campaignInfo)
        {
            if(!context.GuestId.HasValue)
            {
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            }
            var conditionCategories = settings.CurrentSettings.GuestCategoryIds;

            // With no categories configured the condition restricts nobody, so it passes.
            if(conditionCategories == null || conditionCategories.Count == 0)
            {
                return ConditionCheckResult.GetSatisfied();
            }

            // In referrer mode a guest without a referrer fails with its own result instead of a
            // generic category failure.
            if(AffectedGuest == AffectedGuest.Referrer)
            {
                if(!context.ReferrerId.HasValue)
                {
                    return ConditionCheckResult.NotSatisfied.NoReferrer;
                }
            }

            // One matching category is enough: with settings {A, B}, a guest in B only is
            // satisfied.
            bool isSatisfied = AffectedGuest == AffectedGuest.Guest
                ? conditionCategories.Any(context.GuestHasCategory)
                : context.ReferrerId.HasValue && conditionCategories.Any(context.ReferrerHasCategory);

            if(!isSatisfied)
            {
                return ConditionCheckResult.GetNotSatisfied("Guest has no categories {0}",
                    JoinConditionCategories(conditionCategories));
            }
            return ConditionCheckResult.GetSatisfied();
        }

        /// <summary>
        /// Read from the current settings on each access, so it follows any change to them.
        /// </summary>
        public AffectedGuest AffectedGuest
        {
            get { return settings.CurrentSettings.AffectedGuest; }
        }
    }
}
