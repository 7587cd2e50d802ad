/*
 * Id and sum pair serialized through Newtonsoft.Json attributes rather than a data contract.
 */
using System;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
    public class TransactionInfo
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("sum")]
        public decimal Sum { get; set; }
    }
}
