/*
 * Registration-engine variant of the shared set-category action; BuildOperations passes the
 * registration context and operation factory unchanged to the inherited GetOperations.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Actions
{
    public class SetGuestCategoryRegistrationAction : SetGuestCategoryAction, IRegistrationAction
    {
        public IEnumerable<BaseOperation> BuildOperations(RegistrationLoyaltyContext context, OperationFactory factory) =>
            GetOperations(context, factory);
    }
}
