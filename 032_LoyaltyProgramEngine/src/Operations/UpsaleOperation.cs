using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, добавляющая предложение докупки блюд
    /// </summary>
    public sealed class UpsaleOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="UpsaleOperation"/>
        /// </summary>
        /// <param name="suggestionText">Текст предложения</param>
        /// <param name="actionId">ID действия в Runtime</param>
        /// <param name="productCodes">Коды блюд для предложения докупки</param>
        public UpsaleOperation(string suggestionText, IEnumerable<string> productCodes, Guid actionId)
            : base(actionId)
        {
            SuggestionText = suggestionText;
            // The codes are copied into a new array, so later changes to the caller's sequence do
            // not reach the operation. A null sequence throws here.
            ProductCodes = productCodes.ToArray();
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "Upsale";

        /// <summary>
        /// Комментарий операции
        /// </summary>
        public override string Comment => BillComment;

        /// <summary>
        /// Текст предложения
        /// </summary>
        public string SuggestionText { get; }

        private string suggestionTextPrepared;

        /// <summary>
        /// Only exact Environment.NewLine sequences are removed, which keeps the log entry on one
        /// line. The result is cached.
        /// </summary>
        private string SuggestionTextPrepared =>
            suggestionTextPrepared ?? (suggestionTextPrepared = SuggestionText.Replace(Environment.NewLine, string.Empty));

        /// <summary>
        /// Коды блюд для предложения докупки
        /// </summary>
        public string[] ProductCodes { get; }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            sb.Append("Offer '", SuggestionTextPrepared, "'");
            // With codes "A" and "B" the log reads "Offer '<text>': A, B". With no codes, the
            // colon is left out.
            if (ProductCodes.Length != 0)
            {
                sb.Append(": ").Join(", ", ProductCodes);
            }
            return sb;

        }
    }
}
