/*
 * Runs the registration campaigns for one context through a single shared engine instance.
 * GetRegistrationOperations lets the base engine check the context's bindings, keeps the satisfied
 * ones and builds their operations through a RegistrationActionManager. It then splits the
 * operations into welcome-bonus and category-change lists, while CheckCondition is the hook the
 * base engine uses to evaluate each condition.
 */
using System.Linq;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.Operations;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration
{
    public class RegistrationLoyaltyEngine :
        LoyaltyEngineBase<IRegistrationAction, IRegistrationCondition, RegistrationLoyaltyContext>
    {
        private static RegistrationLoyaltyEngine instance;

        public static RegistrationLoyaltyEngine Instance => instance ?? (instance = new RegistrationLoyaltyEngine());

        public RegistrationLoyaltyResult GetRegistrationOperations(RegistrationLoyaltyContext context)
        {
            var actionManager = new RegistrationActionManager(
                GetMarketingCampaignActionConditionBindings(context, context.Bindings).Where(b => b.IsSatisfied));

            // ToList builds the operations once, so both OfType filters below read the same list;
            // operations of any other type are left out of the result.
            var allOperations = actionManager.GetOperations(context).ToList();

            return new RegistrationLoyaltyResult(
                allOperations.OfType<WelcomeBonusOperation>(),
                allOperations.OfType<ChangeGuestCategoryOperation>()
                );
        }

        protected override IConditionCheckResult CheckCondition(IRegistrationCondition condition, RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo) =>
            condition.Check(context, campaignInfo);
    }
}
