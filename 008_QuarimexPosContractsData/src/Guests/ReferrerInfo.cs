/*
 * Serializable referrer contact record with full name, phone and email; its only constructor takes
 * all three and stores them unchecked, and the setters allow later changes.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name = "referrerInfo")]
    public sealed class ReferrerInfo
    {
        public ReferrerInfo(string fullName, string phone, string email)
        {
            FullName = fullName;
            Phone = phone;
            Email = email;
        }

        [DataMember(Name = "fullName")]
        public string FullName { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }
    }
}
