/*
 * Serializable order snapshot with its date, identifier and product list; ProductInfo carries a
 * product's optional parent identifier and its order date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Client
{
    [DataContract]
    public sealed class OrderInfo
    {
        [DataMember]
        public DateTime OrderDate { get; set; }

        [DataMember]
        public Guid OrderId { get; set; }

        [DataMember]
        public List<ProductInfo> Products { get; set; }
    }

    public sealed class ProductInfo
    {
        public Guid? ParentId { get; set; }

        public DateTime OrderDate { get; set; }
    }
}
