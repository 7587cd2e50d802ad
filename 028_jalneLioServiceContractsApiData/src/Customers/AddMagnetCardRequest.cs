/*
 * Request contract whose members serialize under camelCase names; cardTrack is mandatory and
 * cardNumber optional.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
    [DataContract]
    public class AddMagnetCardRequest
    {
        /// <summary>
        /// IsRequired makes deserialization throw when the incoming payload lacks cardTrack.
        /// </summary>
        [DataMember(Name = "cardTrack", IsRequired = true)]
        public string CardTrack { get; set; }

        [DataMember(Name = "cardNumber", IsRequired = false)]
        public string CardNumber { get; set; }
    }
}
