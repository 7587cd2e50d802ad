/*
 * One POS API login as returned to clients: id, display name, key and client state, with no
 * password. Values are fixed by the constructor, and the setters are private.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class PosApiLoginEntry
    {
        public PosApiLoginEntry(Guid id, string name, string key, ApiClientState state)
        {
            Id = id;
            // A null name or key throws ArgumentNullException; Id may be Guid.Empty, and empty
            // strings pass.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            State = state;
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

        [DataMember(Name = "state")]
        public ApiClientState State { get; private set; }
    }
}
