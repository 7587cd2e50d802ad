/*
 * Adjusts the loyalty engine builder's discount-mode flags from two inputs: the mode stored on the
 * existing order and the mode in the incoming request. Each contracts flag is mapped by hand to
 * the engine's own DiscountsMode flag.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.Loyalty
{
    internal static class DiscountsModeHelper
    {
        public static void SetBuilderDiscountsMode(PosOrder existingOrder, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode, LoyaltyEngineContextBuilder builder)
        {
            // Transit is only ever cleared when the stored order is UnconfirmedOnly. In every
            // branch the builder's other flags survive, because the code only ORs flags in or
            // masks one flag out.
            if (existingOrder.DiscountsMode == Quarimex.Pos.Domain.BO.DiscountsMode.UnconfirmedOnly)
            {
                // Если при транзитгет приходит дискаунт мод и только для подтверждения, то 
                // снимаем флаг транзит -> чтобы дискаунты не применялись целиком, а сохранились только транзакции для подтверждения
                if (requestDiscountsMode.HasFlag(Quarimex.Pos.Contracts.Data.DiscountsMode.Transit))
                {
                    builder.DiscountsMode &= ~LoyaltyProgramEngine.Context.DiscountsMode.Transit;
                }
                else
                {
                    // If the request has no Transit flag, the stored unconfirmed-only state
                    // carries over to the engine context.
                    builder.DiscountsMode |= LoyaltyProgramEngine.Context.DiscountsMode.UnconfirmedOnly;
                }
            }
            else
            {
                if (requestDiscountsMode.HasFlag(Quarimex.Pos.Contracts.Data.DiscountsMode.Transit))
                {
                    builder.DiscountsMode |= LoyaltyProgramEngine.Context.DiscountsMode.Transit;
                }
            }
        }
    }
}
