/*
 * Pairs an order with its customer for load testing; both are required on the wire.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Customers;
using jalneLio.Service.Contracts.Api.Data.Order;

namespace jalneLio.Service.Contracts.Api.Data.Testing
{
    using Customer = jalneLio.Service.Contracts.Api.Data.Customers.Customer;

    [DataContract]
    public class LoadTestingOrder
    {
        /// <summary>
        /// Order.Order is the Order type inside the Order namespace.
        /// </summary>
        [DataMember(Name = "order", IsRequired = true)]
        public Order.Order Order { get; set; }

        /// <summary>
        /// The Customer alias above makes this the type from the Customers namespace.
        /// </summary>
        [DataMember(Name = "customer", IsRequired = true)]
        public Customer Customer { get; set; }

        private LoadTestingOrder()
        {
        }

        public LoadTestingOrder(Order.Order order, Customer customer)
        {
            Order = order;
            Customer = customer;
        }
    }
}
