/*
 * Read-only projection of a guest for RMS. It carries identity, revision and deletion state,
 * contact and profile fields, communication preferences, personal-data consent and processing
 * periods, consent status and an anonymization flag. Every setter is private and no constructor
 * takes values, so instances are filled only by code that sets private members, such as
 * reflection-based mapping or deserialization.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using Newtonsoft.Json;

namespace jalneLio.Domain.BO.Guest
{
    public class GuestForRms : IGuestForRms
    {
        public Guid LoginEntryId { get; private set; }

        public bool IsDeleted { get; private set; }

        /// <summary>
        /// Revision of the guest data this projection reflects, which lets consumers order or
        /// compare snapshots.
        /// </summary>
        public long Revision { get; private set; }
        public bool? ShouldReceivePromoActionsInfo { get; private set; }
        public bool? ShouldReceiveOrderStatusInfo { get; private set; }
        public bool? ShouldReceiveLoyaltyInfo { get; private set; }
        /// <summary>
        /// The consent and processing periods are each given as an optional From and To pair of
        /// dates.
        /// </summary>
        public DateTime? PersonalDataConsentFrom { get; private set; }
        public DateTime? PersonalDataConsentTo { get; private set; }
        public DateTime? PersonalDataProcessingFrom { get; private set; }
        public DateTime? PersonalDataProcessingTo { get; private set; }
        public string FirstName { get; private set; }
        public string MiddleName { get; private set; }
        public string LastName { get; private set; }
        public DateTime? Birthday { get; private set; }
        public Sex Sex { get; private set; }
        public string Email { get; private set; }
        public string Phone { get; private set; }
        public string Comment { get; private set; }
        public Guid? ExternalId { get; private set; }
        public string NickName { get; private set; }
        public string FavouriteDish { get; private set; }
        public string CultureName { get; private set; }
        public PersonalDataConsentStatus ConsentStatus { get; private set; }
        public bool Anonymized { get; private set; }
    }
}
