/*
 * Wallet description with an optional Guid id and three required strings: name, type and program
 * type; a payload missing a required one fails to deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    [DataContract]
    public class WalletInfo
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid? Id { get; set; }
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }
        [DataMember(Name = "type", IsRequired = true)]
        public string Type { get; set; }
        [DataMember(Name = "programType", IsRequired = true)]
        public string ProgramType { get; set; }
    }
}
