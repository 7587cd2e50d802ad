/*
 * Transaction that records a closed order, with the order id and its closing sum.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CloseOrderTransaction : Transaction
    {
        /// <summary>
        /// Left null by the parameterless constructor; the full constructor always fills it from a
        /// non-null decimal.
        /// </summary>
        [DataMember(Name = "sum")]
        public decimal? Sum { get; set; }

        public CloseOrderTransaction(
            Guid id, 
            Guid orderId, 
            DateTimeOffset createdOn,
            decimal sum) : base(id, createdOn)
        {
            this.OrderId = orderId;
            this.Sum = sum;
        }

        public CloseOrderTransaction()
        {
        }
    }
}
