/*
 * Passes when the guest, or the referrer in referrer mode, belongs to none of the configured guest
 * categories. It reads the same shared settings as the category condition and flips only the
 * outcome of the final match.
 */
using System.Linq;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Logging;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public class GuestNotInCategoryCondition: BaseGuestCategoryCondition, IAffectReferrer
    {
        public IConditionCheckResult CheckCondition(IGuestContext context, MarketingCampaignInfo campaignInfo)
        {
            if(!context.GuestId.HasValue)
            {
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            }
            var conditionCategories = settings.CurrentSettings.GuestCategoryIds;
            // A missing or empty category list excludes nobody, so the check passes.
            if(conditionCategories == null || conditionCategories.Count == 0)
            {
                return ConditionCheckResult.GetSatisfied();
            }
            // A referrer-mode check still fails when there is no referrer at all, rather than
            // treating a missing referrer as outside every category.
            if(AffectedGuest == AffectedGuest.Referrer)
            {
                if(!context.ReferrerId.HasValue)
                {
                    return ConditionCheckResult.NotSatisfied.NoReferrer;
                }
            }
            bool isSatisfied = AffectedGuest == AffectedGuest.Guest
                ? conditionCategories.Any(context.GuestHasCategory)
                : context.ReferrerId.HasValue && conditionCategories.Any(context.ReferrerHasCategory);

            // No match means the guest is outside every listed category, which is the passing
            // case: with settings {A, B}, a guest in C only passes.
            if(!isSatisfied)
            {
                return ConditionCheckResult.GetSatisfied();
            }

            return ConditionCheckResult.GetNotSatisfied("Guest has category from {0}",
                    JoinConditionCategories(conditionCategories));
        }

        public AffectedGuest AffectedGuest
        {
            get { return settings.CurrentSettings.AffectedGuest; }
        }
    }
}
