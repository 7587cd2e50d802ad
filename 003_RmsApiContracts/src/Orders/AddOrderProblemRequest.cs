/*
 * Request contract that attaches a required free-text problem to an order identified by a required
 * Guid.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class AddOrderProblemRequest
    {
        [DataMember(Name = "orderId", IsRequired = true)]
        public Guid OrderId { get; set; }

        [DataMember(Name = "problemText", IsRequired = true)]
        public string ProblemText { get; set; }
    }
}
