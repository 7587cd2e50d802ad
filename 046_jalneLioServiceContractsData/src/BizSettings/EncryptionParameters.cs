/*
 * Groups an integer id with a salt and a password string as a data contract. The three-argument
 * constructor is its only constructor and sets all three.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BizSettings
{
    [DataContract]
    public class EncryptionParameters
    {
        public EncryptionParameters(
            int id,
            string salt,
            string password)
        {
            Id = id;
            Salt = salt;
            Password = password;
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Salt { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
