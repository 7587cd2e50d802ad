/*
 * Credits a bonus value in a given currency to a guest. The guest id text is cached for logging.
 * The log line adds the formatted bonus and the guest id to the base text.
 */
using System;
using System.Text;
using Brarovo.Framework.Common.Currency;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class AddBonusOperation : BaseOperation
    {
        private string guestIdString;

        public override string Code => "AddBonus";

        public decimal BonusValue { get; }

        public Guid GuestId { get; }

        public ICurrency Currency { get; }

        public AddBonusOperation(decimal bonusValue, Guid guestId, ICurrency currency, Guid actionId) : base(actionId)
        {
            BonusValue = bonusValue;
            GuestId = guestId;
            Currency = currency;
        }

        public string GuestIdString => guestIdString ?? (guestIdString = GuestId.ToString());

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // "N" formats the value with group separators using the current culture. For example,
            // 1500 may print as "1,500.00". The currency is not part of this text.
            return base.AppendToStringBuilder(sb).Append(",", BonusValue.ToString("N"), " to ", GuestIdString);
        }
    }
}
