using System;
using System.Text;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, разрешающая минусовой баланс гостя.
    /// </summary>
    public sealed class EnableOverdraftOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="EnableOverdraftOperation"/>.
        /// </summary>
        /// <param name="sum">Сумма разрешенного овердрафта. Если sum == null, то овердрафт не ограничен.</param>
        /// <param name="actionId">ID действия в Runtime</param>
        public EnableOverdraftOperation(decimal? sum, Guid actionId)
            : base(actionId)
        {
            // Null means the overdraft is unlimited. Sum is a public field, so it can still be
            // changed after construction.
            Sum = sum;
        }

        /// <summary>
        /// Сумма разрешенного овердрафта. Если sum == null, то овердрафт не ограничен.
        /// </summary>
        public decimal? Sum;

        /// <summary>
        /// Код операции. Уникальный для каждой операции.
        /// </summary>
        public override string Code => "Overdraft";

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // Unlike most operations, the base description is not included. A null Sum prints
            // nothing after the colon.
            return sb.Append("Overdraft enabled for sum: ")
                     .Append(Sum.ToString());
        }
    }
}
