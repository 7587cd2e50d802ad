using System;
using System.Text;
using jalneLio.Common;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, требующая начисления бонусов при регистрации
    /// </summary>
    public sealed class WelcomeBonusOperation : BaseOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="WelcomeBonusOperation"/>
        /// </summary>
        /// <param name="sum">Сумма приветственного бонуса</param>
        /// <param name="guestId">Идентификатор клиента</param>
        /// <param name="actionId">ID действия в Runtime</param>
        /// <param name="wallet">Информация о кошельке</param>
        public WelcomeBonusOperation(decimal sum, Guid guestId, Guid actionId, WalletInfo wallet)
            : base(actionId)
        {
            // The values are stored as given, and the sum is not checked for zero or sign. Wallet
            // must not be null when the operation is logged.
            Sum = sum;
            GuestId = guestId;
            Wallet = wallet;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "WelcomeBonus";

        /// <summary>
        /// Сумма приветственного бонуса
        /// </summary>
        public decimal Sum { get; }

        /// <summary>
        /// Информация о кошельке-источнике бонуса
        /// </summary>
        public WalletInfo Wallet { get; }

        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        public Guid GuestId { get; }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // Appended after the base text as ",<sum>,wallet <program name>(<wallet id>)". The sum
            // uses the current culture's "N" format, so 500 shows as "500.00" under an English
            // culture.
            base.AppendToStringBuilder(sb)
                .Append(",", Sum.ToString("N"), ",wallet ", Wallet.ProgramName, "(", Wallet.IdString, ")");
            return sb;
        }
    }
}
