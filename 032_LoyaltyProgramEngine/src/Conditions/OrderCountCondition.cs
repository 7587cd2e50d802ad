/*
 * Compares the number of the guest's orders in a configured history period with a target number.
 * It uses one of six comparison kinds, including divisibility. For a custom period the context
 * must first report custom counters as enabled and that period's counter as ready. The count comes
 * from the context's counter for the converted period. The failure reason, also logged at debug
 * level, holds the count, the comparison and the target.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using IGuestCounterLoyaltyContext = LoyaltyProgramEngine.Context.IGuestCounterLoyaltyContext;
using LoyaltyProgramEngine.Context.Condition;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseOrdersNumberCondition : BaseCondition<OrdersNumberConditionSettings>
    {
    }
    
    /// <summary>
    /// OrdersNumber is the target, CheckedType the comparison and Period the history window over
    /// which orders are counted.
    /// </summary>
    public sealed class OrdersNumberConditionSettings: IActionConditionSettings
    {
        public int OrdersNumber;
        public CompareOperationTypeWithMultiply CheckedType;
        public OrderHistoryPeriod Period;     
    }

    public class OrdersNumberCondition : BaseOrdersNumberCondition, IGuestCounterCondition
    {
        public IConditionCheckResult CheckCondition(IGuestCounterLoyaltyContext context, MarketingCampaignInfo campaignInfo)
        {
            // A guest is required because counts are looked up per guest id.
            if(!context.GuestId.HasValue)
            {
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            }
            OrdersNumberConditionSettings setting = settings.CurrentSettings;

            var period = setting.Period;

            // Custom periods are served by separate counters, so their availability is checked
            // before any count is read.
            if(period.IsCustomPeriod())
            {
                //Проверка обратной совместимости
                if(!context.AreCustomCountersEnabled())
                {
                    return ConditionCheckResult.NotSatisfied.CustomPeriodsNotImplemented;
                }
                // Fails with the period in the message while its counter is not ready or is
                // disabled.
                if(!context.IsCustomCounterReady(period))
                {
                    return ConditionCheckResult.GetNotSatisfied(string.Format("Custom counter for {0} is not ready or disabled.", period));
                }
            }

            // Reads the count for the period converted to the counter's own period type.
            int ordersCountValue = context.GetOrdersCount(context.GuestId.Value, settings.CurrentSettings.Period.ConvertToCounterPeriod());
            var ordersNumber = settings.CurrentSettings.OrdersNumber;

            var checkResult = false;
            switch (settings.CurrentSettings.CheckedType)
            {
                case CompareOperationTypeWithMultiply.Equal:
                    checkResult = ordersCountValue == ordersNumber;
                    break;
                case CompareOperationTypeWithMultiply.Greater:
                    checkResult = ordersCountValue > ordersNumber;
                    break;
                case CompareOperationTypeWithMultiply.GreaterOrEqual:
                    checkResult = ordersCountValue >= ordersNumber;
                    break;
                case CompareOperationTypeWithMultiply.Less:
                    checkResult = ordersCountValue < ordersNumber;
                    break;
                case CompareOperationTypeWithMultiply.LessOrEqual:
                    checkResult = ordersCountValue <= ordersNumber;
                    break;
                case CompareOperationTypeWithMultiply.Multiply:
                    // Satisfied when the count is an exact multiple of the target: target 3 passes
                    // counts 0, 3 and 6 but not 7. A target of 0 never passes, which also avoids a
                    // division by zero.
                    checkResult = ordersNumber != 0 && (ordersCountValue % ordersNumber) == 0;
                    break;
                default:
                    // Any other enum value throws instead of returning a result.
                    throw new UnexpectedEnumValueException<CompareOperationTypeWithMultiply>(settings.CurrentSettings.CheckedType);
            }
            
            // The debug message is built only when debug logging is on.
            if (!checkResult && context.Log.IsDebugEnabled)
            {
                context.Log.Debug($"{nameof(OrdersNumberCondition)} is not satisfied: " +
                                  $"ordersCount={ordersCountValue}, check={settings.CurrentSettings.CheckedType}, setting={ordersNumber}");
            }

            return checkResult
                ? ConditionCheckResult.GetSatisfied()
                : ConditionCheckResult.GetNotSatisfied($"ordersCount={ordersCountValue}, check={settings.CurrentSettings.CheckedType}, setting={ordersNumber}");
        }
    }
}
