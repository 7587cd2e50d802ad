/*
 * Credits a wallet with a welcome bonus, and can cut that bonus down by the welcome bonuses
 * already given. Construction rejects a negative sum.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция пополнения счета приветственным бонусом.
    /// </summary>
    public class WelcomeBonusTransaction : MoneyWalletTransaction
    {
        public override TransactionType TransactionType => TransactionType.WelcomeBonus;

        protected WelcomeBonusTransaction() { }

        /// <summary>
        /// Passes default for balanceBefore, which is null for decimal?, so no prior balance is
        /// recorded.
        /// </summary>
        public WelcomeBonusTransaction(SpecificLoginInfo sli, Guid walletId, decimal sum, DateTimeOffset? createdOn = default, Guid? terminalGroupId = null)
            : this(sli, walletId, sum, default, createdOn, terminalGroupId)
        {
        }

        public WelcomeBonusTransaction(SpecificLoginInfo sli, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset? createdOn = default, Guid? terminalGroupId = null)
            : base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            // The check runs after the base constructor has already taken the sum.
            if (sum < 0) throw new ArgumentException("Sum cannot be less than zero.");
        }

        /// <summary>
        /// Корректировка суммы транзакции, исходя из суммы предыдущих транзакций этого типа.
        /// </summary>
        /// <param name="previousWelcomeBonusSum">Сумма приветственных бонусов, начисленных ранее.</param>
        public virtual void ModifySumByPreviousTransactionsSum(decimal previousWelcomeBonusSum)
        {
            // Zero means no earlier bonus: sum and description stay as they are.
            if (previousWelcomeBonusSum == 0)
            {
                return;
            }

            // Example: Sum 100 with 100 or 150 already given leaves Sum 0.
            if (previousWelcomeBonusSum >= Sum)
            {
                Description = "Duplicate. Sum nullified";
                Sum = 0;
                return;
            }
            
            // Reached only for a negative earlier total, which leaves the sum unchanged.
            if (previousWelcomeBonusSum <= 0)
            {
                Description = "Duplicate. Sum not changed";

                return;
            }

            // Example: Sum 100 with 30 already given leaves Sum 70.
            Description = "Duplicate. Sum decreased";
            Sum -= previousWelcomeBonusSum;
        }
    }
}
