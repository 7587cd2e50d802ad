using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Guest
{
    /// <summary>
    /// This is a guest snapshot synced from main to the till. It is ordered by Revision and carries
    /// IsDeleted so the till can drop deleted guests.
    /// </summary>
    public class GuestForPos: IRevision,  IMainToPosSyncedEntity
    {
        public GuestForPos()
        {
        }
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// LoginEntryId
        /// </summary>
        public Guid LoginEntryId { get; set; }

        /// <summary>
        /// Revision
        /// </summary>
        public long Revision { get; set; }

        /// <summary>
        /// FirstName
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// LastName
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Birthday
        /// </summary>
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// RegisteredDate
        /// </summary>
        public DateTime? RegisteredDate { get; set; }

        /// <summary>
        /// Sex
        /// </summary>
        public Sex Sex { get; set; }

        /// <summary>
        /// ReferrerId
        /// </summary>
        public Guid? ReferrerId { get; set; }

        /// <summary>
        /// IsDeleted
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// persona data consent status
        /// </summary>
        public PersonalDataConsentStatus ConsentStatus { get; set; }
    }
}
