/*
 * Pairs a guest's login entry id with a phone number.
 */
using System;

namespace jalneLio.Domain.BO.Guest
{
    public class GuestLoginEntryIdAndPhone
    {
        /// <summary>
        /// Private so that outside code must supply both values.
        /// </summary>
        private GuestLoginEntryIdAndPhone() { }

        public GuestLoginEntryIdAndPhone(Guid loginEntryId, string phone)
        {
            LoginEntryId = loginEntryId;
            Phone = phone;
        }

        public Guid LoginEntryId { get; protected set; }
        public string Phone { get; protected set; }
    }
}
