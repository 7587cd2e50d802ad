/*
 * Maps a delivery contract to the domain delivery, copying its identity, date, source fields and
 * converted type, and flattening the address into region, city and street names.
 */
using System;

using ContractedDelivery = Quarimex.Pos.Contracts.Data.Deliveries.Delivery;

namespace Quarimex.Pos.Converters.Deliveries
{
 using Domain.BO.Deliveries;

 public static class DeliveryConverter
 {
  public static Quarimex.Pos.Domain.BO.Deliveries.Delivery ToBo(this ContractedDelivery dto)
  {
   // A null contract throws ArgumentNullException.
   if (dto == null)
    throw new ArgumentNullException(nameof(dto));

   var result = new Quarimex.Pos.Domain.BO.Deliveries.Delivery
   {
    Id = dto.Id,
    DeliveryDate = dto.Date,
    DeliveryType = dto.Type.ToBo(),
    SourceKey = dto.SourceKey,
    MarketingSource = dto.MarketingSource,
   };
   // Flat name fields take priority; the nested region and street objects only fill names that are
   // still null, e.g. RegionName null and Region.Name "North" gives "North".
   if (dto.Address != null)
   {
    result.Region = dto.Address.RegionName;
    result.City = dto.Address.CityName;
    result.Street = dto.Address.StreetName;
    var region = dto.Address.Region;
    if (region != null)
    {
     result.Region = result.Region ?? region.Name;
    }
    var street = dto.Address.Street;
    if (street != null)
    {
     result.City = result.City ?? street.City?.Name;
     result.Street = result.Street ?? street.Name;
    }
   }
   return result;
  }
 }
}
