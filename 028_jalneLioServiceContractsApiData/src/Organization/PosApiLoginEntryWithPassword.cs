/*
 * Holds the same id, name and key as PosApiLoginEntry plus a password, and is used as the login
 * payload of UpdatePosLoginRequest. It has no state member.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class PosApiLoginEntryWithPassword
    {
        public PosApiLoginEntryWithPassword(Guid id, string name, string key, string password)
        {
            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            // Unlike name and key, password is not null-checked, so a null password is stored as
            // is.
            Password = password;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; private set; }

        [DataMember(Name = "name")]
        public string Name { get; private set; }

        /// <summary>
        /// Используется для авторизации в Braratro.Backend.Api
        /// (вместе с паролем)
        /// </summary>
        [DataMember(Name = "key")]
        public string Key { get; private set; }


        [DataMember(Name = "password")]
        public string Password { get; private set; }
    }
}
