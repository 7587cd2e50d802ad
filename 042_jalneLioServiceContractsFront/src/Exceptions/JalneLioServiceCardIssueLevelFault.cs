/*
 * Fault variant that adds the card issue level and the user's balance to the base message and
 * reason, serialized as CardIssueLevel and UserBalance.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Exceptions
{
    [DataContract(Name = "JalneLioServiceCardIssueLevelFault", Namespace = "Brarovo.Card.Presentation.JalneLio")]
    public sealed class JalneLioServiceCardIssueLevelFault : JalneLioServiceFault
    {
        [DataMember(Name = "CardIssueLevel")]
        public decimal CardIssueLevel { get; set; }

        [DataMember(Name = "UserBalance")]
        public decimal UserBalance { get; set; }
    }
}
