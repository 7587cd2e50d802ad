/*
 * Carries what a guest notification needs: the login entry Guid, a phone string and a nullable
 * loyalty-info flag, where null is a third state distinct from true and false.
 */
using System;

namespace jalneLio.Domain.BO.Guest
{
    public class GuestForNotification : IGuestForNotification
    {
        public GuestForNotification()
        {
        }

        /// <summary>
        /// LoginEntryId
        /// </summary>
        public Guid LoginEntryId { get; set; }

        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// ShouldReceiveLoyaltyInfo
        /// </summary>
        public bool? ShouldReceiveLoyaltyInfo { get; set; }
    }
}
