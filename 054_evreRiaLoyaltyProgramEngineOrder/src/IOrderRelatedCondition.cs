/*
 * Contract for a condition that can be checked against an order context for one marketing
 * campaign.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
	using global::LoyaltyProgramEngine;
	using global::LoyaltyProgramEngine.Conditions;
	using global::LoyaltyProgramEngine.Context.Condition;

	/// <summary>Условия которое может быть использовано для фильтрации оплаты заказа.</summary>
	public interface IOrderRelatedCondition : ICondition
    {
        #region Public methods and operators

        /// <summary>
        /// Returns the check result for this campaign in the given order context.
        /// </summary>
        IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo);

        #endregion
    }
}
