/*
 * Replication request carrying an SMS receiver and text, both required.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Sms
{
    [DataContract]
    public sealed class SmsSendRequest : ReplicationRequest
    {
        [DataMember(Name = "receiver", IsRequired = true)]
        public string Receiver { get; set; }

        [DataMember(Name = "text", IsRequired = true)]
        public string Text { get; set; }

        /// <summary>
        /// Adds the receiver and message text to the base line; a null value adds nothing after its
        /// label.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + " Receiver:" + Receiver + " Text:" + Text;
        }
    }
}
