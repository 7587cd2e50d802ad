/*
 * Pairs an exchange type with a version string. Both members are required, so the data contract
 * serializer rejects a payload that is missing either one.
 */
using RmsApi.Contracts.RmsExchangeProtocol;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.CheckExchange
{
    [DataContract]
    public class ExchangeProtocolVersionDto
    {
        [DataMember(Name = "exchangeType", IsRequired = true)]
        public RmsExchangeType RmsExchangeType { get; set; }
        [DataMember(Name = "version", IsRequired = true)]
        public string Version { get; set; }
    }
}
