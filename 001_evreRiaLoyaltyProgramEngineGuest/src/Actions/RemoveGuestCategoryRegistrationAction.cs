/*
 * Adapts the shared category-removal action to the registration engine: BuildOperations hands the
 * registration context and factory straight to the inherited GetOperations and adds no logic of
 * its own.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Actions
{
    /// <summary>
    /// Удаление гостя из категорий
    /// </summary>
    public class RemoveGuestCategoryRegistrationAction : RemoveGuestCategoryAction, IRegistrationAction
    {
        public IEnumerable<BaseOperation> BuildOperations(RegistrationLoyaltyContext context, OperationFactory factory) =>
            GetOperations(context, factory);
    }
}
