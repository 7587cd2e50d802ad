/*
 * Data contract with a user's profile summary for a login entry: full name, sex, birthday, visit
 * count, first visit and photo data.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioUserData", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class JalneLioUserData
    {
        [DataMember(IsRequired = true)]
        public Guid LoginEntryId { get; set; }

        [DataMember(IsRequired = true)]
        public string FullName { get; set; }

        /// <summary>
        /// Sex, Birthday, VisitsCount and FirstVisit are nullable yet required, so each must appear
        /// in the message but may carry null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public JalneLioUserSex? Sex { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime? Birthday { get; set; }

        [DataMember(IsRequired = false)]
        [Obsolete]
        public byte[] Photo { get; set; }

        /// <summary>
        /// Order = 2 places HasPhoto after the members that have no Order value, which serialize
        /// first.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public bool HasPhoto { get; set; }

        [DataMember(IsRequired = true)]
        public int? VisitsCount { get; set; }
        
        [DataMember(IsRequired = true)]
        public DateTime? FirstVisit { get; set; }
    }
}
