/*
 * Converts magnet cards between the local business object and the server sync contract. Track and
 * number pass through TrimGarbage in both directions. The outgoing form carries both the server
 * and local guest Ids. The incoming update overwrites the local card's Id, text fields, deletion
 * flag and last-modified hash.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

using jalneLio.Common;

namespace Quarimex.Pos.Converters.Guests
{
 public static class MagnetCardConverter
 {
   public static Server.Contracts.Data.Synchronize.Guests.MagnetCard ToApiDto(this Quarimex.Pos.Domain.BO.MagnetCard magnetCard)
   {
    return new Server.Contracts.Data.Synchronize.Guests.MagnetCard
    {
     Id = magnetCard.Id,
     MainServerGuestId = magnetCard.Guest.MainServerId,
     PosGuestId = magnetCard.Guest.Id,
     Track = magnetCard.Track.TrimGarbage(),
     Number = magnetCard.Number.TrimGarbage(),
     IsDeleted = magnetCard.IsDeleted
    };
   }

  public static void UpdatePosMagnetCard(Quarimex.Pos.Domain.BO.MagnetCard magnetCard, Server.Contracts.Data.Synchronize.Guests.MagnetCard magnetCardDto, int lastModifiedHash)
   {
    // The local Id is replaced by the contract's Id.
    magnetCard.Id = magnetCardDto.Id;
    magnetCard.Track = magnetCardDto.Track.TrimGarbage();
    magnetCard.Number = magnetCardDto.Number.TrimGarbage();
    magnetCard.LastModifiedHash = lastModifiedHash;
    magnetCard.IsDeleted = magnetCardDto.IsDeleted;
   }
 }
}
