namespace Quarimex.Pos.Converters
{
	using System;
	using Pos.Contracts.Data;
	using Pos.Domain.BO.Certificate;
	using Pos.Domain.BO;

    /// <summary>
    /// Converter for <see cref="CardDataExternal"/>.
    /// </summary>
    public static class CardDataExternalConverter
    {
        /// <summary>
        /// Converts the data to DTO.
        /// </summary>
        /// <param name="certificate"> The certificate.</param>
        /// <param name="ownerName"> The owner's name.</param>
        /// <returns>Returns the certificate data object to external consumption.</returns>
        public static CardDataExternal ToCardDataExternalDto(this Certificate certificate, string ownerName)
        {
            // A null certificate throws, while ownerName is passed on as given, even when null.
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            return new CardDataExternal(certificate.Number, ownerName, certificate.IsDeleted, certificate.IsExpired, certificate.IsInactive, certificate.IsBlocked, certificate.BlockReason);
        }

        /// <summary>
        /// Converts the data to DTO.
        /// </summary>
        /// <param name="guest">The guest.</param>
        /// <param name="card">The card.</param>
        /// <returns>Returns the magnet card data object to external consumption.</returns>
        public static CardDataExternal ToCardDataExternalDto(this Guest guest, MagnetCard card)
        {
            // Only guest is null-checked here. The card is dereferenced directly.
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }

            // The owner name is "LastName Name" trimmed, so one missing part leaves no stray
            // space. For example, "" and "Anna" give "Anna". Deleted and inactive are both set
            // when the guest or the card is deleted. Expired and blocked are always
            // false, and the block reason is null.
            return new CardDataExternal(card.Track, (guest.LastName + " " + guest.Name).Trim(), guest.IsDeleted || card.IsDeleted, false, card.IsDeleted || guest.IsDeleted, false, null);
        }
    }
}
