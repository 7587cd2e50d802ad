/*
 * Request envelope that also carries a string body. Every other argument goes to the base
 * constructor, which builds the login info and the POS id string.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Versioning;

namespace Quarimex.Server.Contracts
{
    
    [DataContract]
    public sealed class PosToServerRequestWithIncludedBody : PosToServerRequest
    {
        [DataMember(Name = "body")]
        public string Body { get; protected set; }

        public PosToServerRequestWithIncludedBody(string login, string password, MethodType type, string body, GlobalContractsVersion version, Guid posId, DateTimeOffset? responseValidTill)
            : base(login, password, type, version, posId, responseValidTill)
        {
            Body = body;
        }
    }    
}
