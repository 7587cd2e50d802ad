/*
 * Turns the registration bindings that have already passed their condition checks into operations:
 * the base ActionManager receives those bindings and calls the overridden BuildOperations for each
 * action, which dispatches to the action's own BuildOperations with the registration context and
 * factory.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration
{
    public class RegistrationActionManager : ActionManager<IRegistrationAction, IRegistrationCondition, RegistrationLoyaltyContext>
    {
        protected override IEnumerable<BaseOperation> BuildOperations(IRegistrationAction action, RegistrationLoyaltyContext context, OperationFactory operationFactory) =>
           action.BuildOperations(context, operationFactory);

        public RegistrationActionManager(IEnumerable<CheckedActionConditionsBinding<IRegistrationAction, IRegistrationCondition>> appliedBindings) :
            base(appliedBindings) { }
    }
}
