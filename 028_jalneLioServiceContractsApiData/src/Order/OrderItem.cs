/*
 * One order line: id, code, name, amount and sum.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Order
{
    [DataContract]
    public class OrderItem
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "code", IsRequired = false)]
        public string Code { get; set; }

        /// <summary>
        /// Name and Amount are the only required members. The other members may be absent and stay
        /// at their defaults.
        /// </summary>
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "amount", IsRequired = true)]
        public decimal Amount { get; set; }

        [DataMember(Name = "sum", IsRequired = false)]
        public decimal Sum { get; set; }
    }
}
