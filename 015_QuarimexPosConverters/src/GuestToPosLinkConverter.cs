/*
 * Turns a domain guest-to-POS link into the server sync contract, keyed by the guest's main server
 * id.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

namespace Quarimex.Pos.Converters
{
	public static class GuestToPosLinkConverter
	{
		public static GuestToPosLink ToApiDto(this Pos.Domain.BO.GuestToPosLink guestToPosLink)
		{
			if (guestToPosLink == null)
			{
				throw new ArgumentNullException("guestToPosLink");
			}

			if (guestToPosLink.Guest == null)
			{
				throw new ArgumentNullException("Guest");
			}

			// The guest must already have a main server id, because its value is what the contract
			// carries.
			if (guestToPosLink.Guest.MainServerId == null)
			{
				throw new ArgumentNullException("MainServerId");
			}

			// NotActual and Error both report the loyalty settings as differing; every other
			// status reports them as matching.
			bool areLoyaltySettingsDifferent =
				guestToPosLink.Status == Pos.Domain.BO.GuestToPosLinkStatus.NotActual ||
				guestToPosLink.Status == Pos.Domain.BO.GuestToPosLinkStatus.Error;

			return new GuestToPosLink(
				guestToPosLink.Guest.MainServerId.Value,
				areLoyaltySettingsDifferent);
		}
	}
}
