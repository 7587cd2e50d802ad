/*
 * Serializable description of a wallet program: id, name, program type, payment limit, refill
 * settings and an optional exchange rate, all assigned by the constructor without checks.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "walletInfo")]
    public sealed class WalletInfo
    {
        public WalletInfo(Guid id, string name, ProgramType programType,
            PaymentLimit paymentLimit, Refill refill, int? exchangeRate)
        {
            Id = id;
            Name = name;
            ProgramType = programType;
            PaymentLimit = paymentLimit;
            Refill = refill;
            ExchangeRate = exchangeRate;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "programType", IsRequired = false)]
        public ProgramType ProgramType { get; set; }

        [DataMember(Name = "paymentLimit")]
        public PaymentLimit PaymentLimit { get; set; }

        /// <summary>
        /// Nullable, so a missing rate stays null instead of becoming zero.
        /// </summary>
        [DataMember(Name = "exchangeRate", IsRequired = false)]
        public int? ExchangeRate { get; set; }

        [DataMember(Name = "refill")]
        public Refill Refill { get; set; }

        /// <summary>
        /// Prints only the id, the payment limit and the refill, using those types' own ToString;
        /// the name, program type and exchange rate are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id:{0} PaymentLimit:{1}, Refill: {2}", Id, PaymentLimit, Refill);
        }
    }
}
