/*
 * Three optional contact strings (phone, location, email) under camelCase wire names; nothing
 * checks their format, and any may come back null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class ContactInfo
    {
        /// <summary>Телефон</summary>
        [DataMember(Name = "phone")]
        public string Phone { get; set; }
        /// <summary>Район/город</summary>
        [DataMember(Name = "location")]
        public string Location { get; set; }
        /// <summary>Email</summary>
        [DataMember(Name = "email")]
        public string Email { get; set; }
    }
}
