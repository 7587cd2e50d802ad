/*
 * Data for requesting a virtual card: the organization plus the guest's name, birthday, sex,
 * phone, email and promo consent.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Common.Data;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class VirtualCardRequest
    {
        /// <summary>
        /// Parameterless constructor for serializers, leaving every member at its default.
        /// </summary>
        public VirtualCardRequest()
        {
        }

        public VirtualCardRequest(Guid organizationId, string lastName, string firstName, DateTime? birthday, Sex sex, string phone, string email, bool shouldReceivePromoActionsInfo)
        {
            OrganizationId = organizationId;
            LastName = lastName;
            FirstName = firstName;
            Birthday = birthday;
            Sex = sex;
            Phone = phone;
            Email = email;
            // Unlike the guest info contract, the promo flag here is a plain bool, so it always
            // holds true or false.
            ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
        }

        /// <summary>
        /// Id has a public setter and the constructor leaves it null, so callers set it separately;
        /// every other member is set only by the constructor or a serializer.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; private set; }

        [DataMember(IsRequired = true)]
        public string LastName { get; private set; }

        [DataMember(IsRequired = true)]
        public string FirstName { get; private set; }

        [DataMember(IsRequired = true)]
        public DateTime? Birthday { get; private set; }

        [DataMember(IsRequired = true)]
        public Sex Sex { get; private set; }

        [DataMember(IsRequired = true)]
        public string Phone { get; private set; }

        [DataMember(IsRequired = true)]
        public string Email { get; private set; }

        [DataMember(IsRequired = true)]
        public bool ShouldReceivePromoActionsInfo { get; private set; }
    }
}
