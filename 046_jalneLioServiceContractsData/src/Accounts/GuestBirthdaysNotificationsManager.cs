/*
 * Serializable holder for a single email string, with no other members or logic.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public class GuestBirthdaysNotificationsManager
    {
        [DataMember]
        public string Email { get; set; }
    }
}
