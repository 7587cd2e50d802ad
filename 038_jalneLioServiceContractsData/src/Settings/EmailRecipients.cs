/*
 * Selects who receives an email: the user, the administrator, a custom address, or any mix of
 * them, implementing IEmailRecipients for both serializers.
 */
using jalneLio.Service.Contracts.Data.Interfaces;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class EmailRecipients : IEmailRecipients
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public bool SendToUserEmail { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool SendToAdminEmail { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public bool SendToCustomEmail { get; set; }

        /// <summary>
        /// Marked required whether or not SendToCustomEmail is set, so the member must be present
        /// in every serialized message.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string CustomEmail { get; set; }
    }
}
