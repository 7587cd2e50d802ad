using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция проверки доступности оплаты сертификатом
    /// </summary>
    internal sealed class CanPayWithCertificateOperation : BaseOperation
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="wallet">Информация о кошельке</param>
        /// <param name="certificateId">Информация о сертификате</param>
        /// <param name="realBalance">Фактический баланс</param>
        /// <param name="paymentLimit">Лимит оплаты сертификатом</param>
        /// <param name="isOffline">Признак - запрос в офлайне</param>
        /// <param name="actionId">ID акции Рантайма</param>
        public CanPayWithCertificateOperation(WalletInfo wallet, Guid certificateId, decimal realBalance, PaymentLimit paymentLimit, bool isOffline, Guid actionId) :base(actionId)
        {
            // All values are stored as given, with no checks. Unlike CanPayFromBalanceOperation,
            // the certificate id is a required Guid, and there is no minus-balance flag, paid-item
            // list or notification setting.
            CertificateId = certificateId;
            RealBalance = realBalance;
            PaymentLimit = paymentLimit;
            IsOffline = isOffline;
            Wallet = wallet;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "CanPayWithCertificate";

        /// <summary>
        /// Идентификатор сертификата
        /// </summary>
        public Guid CertificateId { get; }

        /// <summary>
        /// Информация о кошельке
        /// </summary>
        public WalletInfo Wallet { get; }

        /// <summary>
        /// Фактический баланс
        /// </summary>
        public decimal RealBalance { get; }

        /// <summary>
        /// Лимит оплаты сертификатом
        /// </summary>
        public PaymentLimit PaymentLimit { get; }

        /// <summary>
        /// Признак - запрос в офлайне
        /// </summary>
        public bool IsOffline { get; }
    }
}
