/*
 * Exposes the shared welcome-bonus action through IRegistrationAction, so the registration action
 * manager can call BuildOperations, which only forwards the context and factory to the inherited
 * GetOperations.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Actions
{
    /// <summary>
    /// Отвечает за создание и формулирование приветственного бонуса
    /// </summary>
    public class WelcomeBonusRegistrationAction : WelcomeBonusAction, IRegistrationAction
    {
        public IEnumerable<BaseOperation> BuildOperations(RegistrationLoyaltyContext context, OperationFactory factory) =>
            GetOperations(context, factory);
    }
}
