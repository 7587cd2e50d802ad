/*
 * Data contract holding a customer id and a category id, serialized under the lowercase member
 * names.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
    [DataContract]
    public class AddCategoryForCustomerRequest
    {
        /// <summary>
        /// Private, so outside code must create instances with both ids.
        /// </summary>
        private AddCategoryForCustomerRequest()
        {
        }

        public AddCategoryForCustomerRequest(Guid customerId, Guid categoryId)
        {
            CustomerId = customerId;
            CategoryId = categoryId;
        }

        /// <summary>
        /// The setters stay public, so either id can still be changed after construction.
        /// </summary>
        [DataMember(Name = "customerId")] public Guid CustomerId { get; set; }

        [DataMember(Name = "categoryId")] public Guid CategoryId { get; set; }
    }
}
