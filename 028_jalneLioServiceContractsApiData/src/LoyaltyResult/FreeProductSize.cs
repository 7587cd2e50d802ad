/*
 * A size given by an optional id and a name; neither is checked, so either may be null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class FreeProductSize
    {
        public FreeProductSize(Guid? id, string name)
        {
            Id = id;
            Name = name;
        }

        [DataMember(Name = "id")]
        public Guid? Id { get; private set; }

        [DataMember(Name = "name")]
        public string Name { get; private set; }
    }
}
