/*
 * Converts guest magnet cards between the POS domain and the server synchronization DTO. ToApiDto
 * reads identity from the card's owning guest, so that guest must be loaded. UpdatePosMagnetCard
 * copies the DTO's fields onto an existing domain card.
 */
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

namespace Quarimex.Pos.Converters.Guests
{
    public static class MagnetCardConverter
    {
        /// <summary>
        /// Both guest ids are sent, the local Id and the possibly null MainServerId, so the server
        /// can match the owner either way.
        /// </summary>
        public static MagnetCard ToApiDto(this Domain.BO.MagnetCard magnetCard)
        {
            return new MagnetCard
            {
                Id = magnetCard.Id,
                MainServerGuestId = magnetCard.Guest.MainServerId,
                PosGuestId = magnetCard.Guest.Id,
                Track = magnetCard.Track,
                Number = magnetCard.Number,
                IsDeleted = magnetCard.IsDeleted
            };
        }

        public static void UpdatePosMagnetCard(Domain.BO.MagnetCard magnetCard, MagnetCard magnetCardDto, int lastModifiedHash)
        {
            // The card's Id is replaced by the DTO's; the owning guest is left unchanged.
            magnetCard.Id = magnetCardDto.Id;
            magnetCard.Track = magnetCardDto.Track;
            magnetCard.Number = magnetCardDto.Number;
            magnetCard.LastModifiedHash = lastModifiedHash;
            magnetCard.IsDeleted = magnetCardDto.IsDeleted;
        }
    }
}
