using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
    /// <summary>
    /// Tops the guest's wallet up to the sum of the settings (corporate nutrition), zeroing the
    /// balance first when the settings say so.
    /// </summary>
    public class AutorechargeAction : BaseAction<CorporateNutritionAutorechargeBalanceSettings>, ITimetableAction
    {
        public bool ChangesOrderSum => false;

        /// <summary>
        /// Hour of the day for the timetable run. It is null when the settings give none.
        /// </summary>
        public int? ProcessingHour => InternalSettings.CurrentSettings.HourOfRecharge;

        public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;

        public IEnumerable<BaseOperation> GetOperations(IGuestContext context, OperationFactory factory)
        {
            var settings = InternalSettings.CurrentSettings;
            // Without a guest, a wallet or a sum above zero, nothing is recharged. A sum of 0 or
            // below is ignored.
            if (context.GuestId == null || factory.WalletId == null || settings.Sum == null || settings.Sum <= 0)
            {
                return NoOperations;
            }

            // The multiplier is off, so the wallet receives exactly the sum from the settings.
            var operation = factory.CreateAddMoneyInWalletOperation(
                settings.Sum.Value,
                null,
                settings.Notifications,
                settings.Push,
                nullifyBeforeRefill: settings.IsNullifyBalanceBeforeAutorecharge,
                useMultiplier: false);
            // The factory may return null. The action then yields nothing.
            return operation == null ? NoOperations : new BaseOperation[] { operation };
        }
    }
}
