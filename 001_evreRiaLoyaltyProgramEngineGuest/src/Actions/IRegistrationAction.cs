using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Actions
{
    /// <summary>
    /// Базовый интерфейс для всех действий системы регистрации
    /// </summary>
    public interface IRegistrationAction : IAction
    {
        /// <summary>
        /// Создает список операций в зависимости от контекста и условий действия
        /// </summary>
        IEnumerable<BaseOperation> BuildOperations(RegistrationLoyaltyContext context, OperationFactory factory);


    }
}
