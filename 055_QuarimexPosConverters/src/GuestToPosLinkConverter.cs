namespace Quarimex.Pos.Converters
{
	using System;
	using Server.Contracts.Data.Synchronize.Guests;
	using Pos.Domain.BO;

    /// <summary>
    /// Converter for <see cref="Server.Contracts.Data.Synchronize.Guests.GuestToPosLink"/>.
    /// </summary>
    public static class GuestToPosLinkConverter
    {
        /// <summary>
        /// Converts the guest to POS link to <see cref="T:Server.Contracts.Data.Synchronize.Guests.GuestToPosLink"/>.
        /// </summary>
        /// <param name="guestToPosLink">Guest to POS link.</param>
        /// <returns>Returns object for communicate with API.</returns>
        public static Server.Contracts.Data.Synchronize.Guests.GuestToPosLink ToApiDto(this Pos.Domain.BO.GuestToPosLink guestToPosLink)
        {
            // Each check below throws ArgumentNullException with a different name: the link, its
            // guest, and the guest's server id.
            if (guestToPosLink == null)
            {
                throw new ArgumentNullException("guestToPosLink");
            }

            if (guestToPosLink.Guest == null)
            {
                throw new ArgumentNullException("Guest");
            }

            // The API identifies the guest only by the main server id, so a guest that has never
            // been synced to the server cannot be sent.
            if (!guestToPosLink.Guest.MainServerId.HasValue)
            {
                throw new ArgumentNullException("MainServerId");
            }

            // No link status marks a removed link (a removed link leaves the table), so every
            // link is sent as an active one.
            var isDeleted = false;

            return new Server.Contracts.Data.Synchronize.Guests.GuestToPosLink(guestToPosLink.Guest.MainServerId.Value, isDeleted);
        }
    }
}
