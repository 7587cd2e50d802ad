/*
 * One order line for the mobile API: id, optional parent, code, name, amount, sums before and
 * after discount, optional size, item type and optional combo details. The optional members are
 * left out of the output when they are null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "orderItem")]
    public sealed class OrderItem
    {
        public OrderItem(
            Guid id,
            Guid? parentId,
            string code,
            string name,
            decimal amount,
            decimal sum,
            decimal sumAfterDiscount,
            string size,
            OrderItemType itemType,
            ComboItemInformation comboInformation)
        {
            Id = id;
            ParentId = parentId;
            Code = code;
            Name = name;
            Amount = amount;
            Sum = sum;
            SumAfterDiscount = sumAfterDiscount;
            Size = size;
            ItemType = itemType;
            ComboInformation = comboInformation;
        }

        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null ParentId is omitted from the output instead of being
        /// written as null; Size and ComboInformation below behave the same way.
        /// </summary>
        [DataMember(Name = "parentId", IsRequired = false, EmitDefaultValue = false)]
        public Guid? ParentId { get; set; }

        [DataMember(Name = "code", IsRequired = true)]
        public string Code { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "amount", IsRequired = true)]
        public decimal Amount { get; set; }

        [DataMember(Name = "sum", IsRequired = true)]
        public decimal Sum { get; set; }

        /// <summary>
        /// Both sums are required but not compared here, so SumAfterDiscount can exceed Sum if the
        /// producer sends that.
        /// </summary>
        [DataMember(Name = "sumAfterDiscount", IsRequired = true)]
        public decimal SumAfterDiscount { get; set; }

        [DataMember(Name = "size", IsRequired = false, EmitDefaultValue = false)]
        public string Size { get; set; }

        /// <summary>
        /// Required on the wire, even though an enum always holds some value in memory.
        /// </summary>
        [DataMember(Name = "itemType", IsRequired = true)]
        public OrderItemType ItemType { get; set; }

        [DataMember(Name = "comboInformation", IsRequired = false, EmitDefaultValue = false)]
        public ComboItemInformation ComboInformation { get; set; }
    }
}
