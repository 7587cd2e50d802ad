/*
 * Same as Customer, except that the Sex member is typed HttpSex instead of Sex; all other data and
 * the birthday string handling come from BaseCustomer.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class HttpCustomer : BaseCustomer
    {
        public HttpCustomer()
        {
        }

        public HttpCustomer(string phone)
            : base(phone)
        {
        }

        /// <summary>
        /// Forwards every shared argument to the base constructor in the same order, then sets Sex;
        /// the arrays are kept exactly as passed, including null.
        /// </summary>
        public HttpCustomer(Guid? id, Guid? externalId, string name, string surName, string nick, string comment,
            string phone, CustomerPhone[] additionalPhones, CustomerAddress[] addresses, string cultureName,
            DateTime? birthday, string email, string middleName, bool? shouldReceivePromoActionsInfo,
            CustomerOrganizationDetailsInfoDto counteragentInfo, HttpSex sex)
            : base(id, externalId, name, surName, nick, comment, phone, additionalPhones, addresses, cultureName,
                birthday, email, middleName, shouldReceivePromoActionsInfo, counteragentInfo)
        {
            Sex = sex;
        }

        [DataMember(Name = "sex", IsRequired = false)]
        public HttpSex Sex { get; set; }
    }
}
