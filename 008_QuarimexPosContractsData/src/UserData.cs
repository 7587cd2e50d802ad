/*
 * Serializable user profile whose FullName is always derived from LastName and Name, with an
 * optional nested referrer profile.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "userData")]
    public sealed class UserData
    {
        [DataMember(Name = "fullName")]
        public string FullName
        {
            // The setter discards incoming values, so a deserialized fullName is replaced by the
            // computed one. With LastName null and Name "Ann", the result is " Ann", because
            // string concatenation treats null as empty.
            get { return LastName + " " + Name; }
            set { }
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "birthday")]
        public DateTime? Birthday { get; set; }

        [DataMember(Name = "sex")]
        public Sex Sex { get; set; }

        [DataMember(Name = "referrer")]
        public UserData Referrer { get; set; }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        public override string ToString()
        {
            return $"FullName:{FullName} Birthday:{Birthday} Phone:{CommonConstants.Mask(Phone)}";
        }
    }
}
