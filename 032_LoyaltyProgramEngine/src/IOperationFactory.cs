using System;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions.Payment;

namespace LoyaltyProgramEngine
{
    /// <summary>
    /// Фабрика для создания операций
    /// </summary>
    internal interface IOperationFactory
    {
        /// <summary>
        /// Префикс к описанию операции
        /// </summary>
        string LogPrefix { get; }
    }

    /// <summary>
    /// Фабрика для создания операций по системе Оплаты
    /// </summary>
    internal interface IPaymentOperationFactory : IOperationFactory
    {
        (FailedPaymentReason FailedReason, CanPayFromBalanceOperation Operation) CreatePayFromBalanceOperation(IPaymentBalanceInfo balanceInfo, PaymentLimit limit,
            bool ignoreBalance, bool needVerifyGuest, bool sendCustomNotification, WalletNotificationType walletNotificationType, int exchangeRate, string smsTemplate, bool sendCustomPush, Guid? pushEndpointId, string pushTemplate);
    }
}
