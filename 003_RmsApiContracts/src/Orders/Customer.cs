/*
 * Customer contract that adds a Sex member to BaseCustomer; each constructor forwards to the
 * matching base constructor, and the full one then sets Sex.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class Customer : BaseCustomer
    {
        /// <summary>
        /// Relies on the base parameterless constructor, so Addresses and AdditionalPhones start as
        /// empty arrays.
        /// </summary>
        public Customer()
        {
        }

        public Customer(string phone)
            : base(phone)
        {
        }

        /// <summary>
        /// Passes the shared arguments to the base constructor in the same order, then sets Sex.
        /// </summary>
        public Customer(Guid? id, Guid? externalId, string name, string surName, string nick, string comment,
            string phone, CustomerPhone[] additionalPhones, CustomerAddress[] addresses, string cultureName,
            DateTime? birthday, string email, string middleName, bool? shouldReceivePromoActionsInfo,
            CustomerOrganizationDetailsInfoDto counteragentInfo, Sex sex)
            : base(id, externalId, name, surName, nick, comment, phone, additionalPhones, addresses, cultureName,
                birthday, email, middleName, shouldReceivePromoActionsInfo, counteragentInfo)
        {
            Sex = sex;
        }

        [DataMember(Name = "sex", IsRequired = false)]
        public Sex Sex { get; set; }
    }
}
