/*
 * Request attaching referrers to a guest, identified by referrer auth data, by a referrer id, or
 * by both.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name="setReferrerRequest")]
    public sealed class SetReferrerRequest
    {
        /// <summary>
        /// Leaves every member null, including GuestAuthData, which the other two constructors
        /// refuse to accept as null.
        /// </summary>
        public SetReferrerRequest()
        {
        }

        /// <summary>
        /// Requires guest auth data but accepts a null referrer array; ReferrerId stays null with
        /// this overload.
        /// </summary>
        public SetReferrerRequest(AuthData guestAuthData, AuthData[] referrerAuthData)
        {
            if (guestAuthData == null) throw new ArgumentNullException("guestAuthData");
            GuestAuthData = guestAuthData;
            ReferrerAuthData = referrerAuthData;
        }

        public SetReferrerRequest(AuthData guestAuthData, AuthData[] referrerAuthData, Guid? referrerId)
        {
            if (guestAuthData == null) throw new ArgumentNullException("guestAuthData");
            GuestAuthData = guestAuthData;
            ReferrerAuthData = referrerAuthData;
            ReferrerId = referrerId;
        }

        [DataMember(Name="guestAuthData")]
        public AuthData GuestAuthData { get; set; }

        [DataMember(Name="referrerAuthData")]
        public AuthData[] ReferrerAuthData { get; set; }

        [DataMember(Name = "referrerId")]
        public Guid? ReferrerId { get; set; }
    }
}
