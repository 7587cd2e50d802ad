using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Создание объекта счёта
    /// </summary>
    public static class PaymentBalanceInfoHelper
    {
        /// <summary>
        /// Создаёт объект счёта
        /// </summary>
        /// <param name="id">Идентификатор счёта</param>
        /// <param name="wallet">Параметры счёта</param>
        /// <param name="balance">Баланс</param>
        /// <returns>Объект счёта</returns>
        /// <exception cref="ArgumentNullException">Если не указаны параметры</exception>
        public static IPaymentBalanceInfo CreateBalanceInfo(Guid id, WalletInfo wallet, decimal balance)
        {
            // The check runs before ProgramType is read, so a null wallet fails with
            // ArgumentNullException instead of NullReferenceException.
            if (wallet == null) throw new ArgumentNullException(nameof(wallet));

            // Only CurrencyCertificateProgram yields a CertificateInfo. Every other program type,
            // integer bonus programs included, becomes a UserWalletInfo.
            if (wallet.ProgramType == ProgramType.Certificate)
            {
                return new CertificateInfo(id, wallet, balance);
            }

            return new UserWalletInfo(id, wallet, balance);
        }
    }
}
