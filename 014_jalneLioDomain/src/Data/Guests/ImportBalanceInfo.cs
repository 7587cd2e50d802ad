/*
 * Immutable entry for a balance import: the login it belongs to, an optional balance, an optional
 * delta and a phone, all set by the constructor.
 */
using jalneLio.Domain.BO;
using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Guests
{
    public class ImportBalanceInfo
    {
        public SpecificLoginInfo SpecificLoginInfo { [UsedImplicitly] get; }

        public decimal? Balance { [UsedImplicitly] get; }

        public string Phone { [UsedImplicitly] get; }

        public decimal? Delta { [UsedImplicitly] get; }

        /// <summary>
        /// Arguments arrive as balance, delta, phone, which differs from the property order.
        /// </summary>
        public ImportBalanceInfo(SpecificLoginInfo specificLoginInfo, decimal? balance, decimal? delta, string phone)
        {
            SpecificLoginInfo = specificLoginInfo;
            Balance = balance;
            Phone = phone;
            Delta = delta;
        }
    }
}
