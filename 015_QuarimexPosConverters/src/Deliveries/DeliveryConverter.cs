/*
 * Builds a new domain Delivery from a contract Delivery. It copies the id, date, type and source
 * fields, then fills region, city and street from the address. The plain name fields on the
 * address take precedence, and the nested Region and Street objects only supply a value that is
 * still null.
 */
using System;
using Quarimex.Pos.Domain.BO.Deliveries;

namespace Quarimex.Pos.Converters.Deliveries
{
    public static class DeliveryConverter
    {
        public static Delivery ToBo(this Quarimex.Pos.Contracts.Data.Deliveries.Delivery dto)
        {
            // A null DTO is rejected before any work is done, so the result is never partly built
            // from nothing.
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }
            var result = new global::Quarimex.Pos.Domain.BO.Deliveries.Delivery()
            {
                Id = dto.Id,
                DeliveryDate = dto.Date,
                DeliveryType = dto.Type.ToBo(),
                SourceKey = dto.SourceKey,
                MarketingSource = dto.MarketingSource,
            };
            // When there is no address, Region, City and Street keep the defaults of the new
            // object.
            if (dto.Address != null) {
                result.Region = dto.Address.RegionName;
                result.City = dto.Address.CityName;
                result.Street = dto.Address.StreetName;
                var region = dto.Address.Region;
                if (region != null) {
                    result.Region = result.Region ?? region.Name;
                }
                var street = dto.Address.Street;
                if (street != null) {
                    // City is taken from the street's city only when CityName was null. The
                    // null-conditional access means a street without a city yields null instead of
                    // throwing.
                    result.City = result.City
                                  ?? street.City?.Name;
                    result.Street = result.Street ?? street.Name;
                }
            }
            return result;
        }
    }
}
