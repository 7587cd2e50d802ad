/*
 * Lists counter corruption results found in three areas: order sums, wallet payments and wallet
 * refills from orders. Each item names a company by its short id and gives a result count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public sealed class CorruptedCountersContainer
    {
        [DataMember(IsRequired = true)]
        public IList<CorruptedCounterInfo> OrderSum { get; set; } 

        [DataMember(IsRequired = true)]
        public IList<CorruptedCounterInfo> PayFromWallet { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedCounterInfo> RefillWalletFromOrder { get; set; }
    }

    [DataContract]
    public sealed class CorruptedCounterInfo
    {
        /// <summary>
        /// CompanyId is the only member here that is not required, so it reads 0 when it is
        /// missing.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public int ResultCount { get; set; } 
    }
}
