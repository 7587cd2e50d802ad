/*
 * Builds the external card data record either from a certificate, whose number and status flags
 * pass through with a caller-supplied owner name, or from a guest and a magnetic card.
 */
using System;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;

namespace Quarimex.Pos.Converters
{
	public static class CardDataExternalConverter
	{
		public static CardDataExternal ToCardDataExternalDto(this Certificate certificate, string ownerName)
		{
			if (certificate == null)
			{
				throw new ArgumentNullException("certificate");
			}

			return new CardDataExternal(
				certificate.Number,
				ownerName,
				certificate.IsDeleted,
				certificate.IsExpired,
				certificate.IsInactive,
				certificate.IsBlocked,
				certificate.BlockReason);
		}

        public static CardDataExternal ToCardDataExternalDto(this Guest guest, MagnetCard card)
        {
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }

            // The owner name is last name then first name, trimmed so an empty part leaves no edge
            // space; deleted and inactive are both set when either the guest or the card is
            // deleted, while expiry and blocking are always false.
            return new CardDataExternal(
                track: card.Track,
                ownerName: (guest.LastName + " " + guest.Name).Trim(),
                isDeleted: guest.IsDeleted || card.IsDeleted,
                isExpired: false,
                isInactive: card.IsDeleted || guest.IsDeleted,
                isBlocked: false,
                blockReasonName: null);
        }
	}
}
