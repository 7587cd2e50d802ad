/*
 * Copies seven delivery fields (source key, marketing source, date, type, region, street and city)
 * from one Delivery onto another. Each field is written only when it differs, and the method
 * reports whether anything changed.
 */
using System;
using Quarimex.Pos.Domain.BO.Deliveries;

// ReSharper disable once CheckNamespace
namespace midaRex.Pos.Common
{
    public static class DeliveryExtensions
    {
        /// <summary>
        /// Both arguments must be non-null or ArgumentNullException is thrown before any field is
        /// touched. The result is false only when all seven compared fields already match.
        /// </summary>
        public static bool Update(this Delivery destination, Delivery source)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (destination == null) throw new ArgumentNullException("destination");

            bool hasChanges = false;

            // Assigning only on inequality leaves matching fields untouched, so hasChanges stays
            // false when nothing differs.
            if (destination.SourceKey != source.SourceKey)
            {
                destination.SourceKey = source.SourceKey;
                hasChanges = true;
            }

            if (destination.MarketingSource != source.MarketingSource)
            {
                destination.MarketingSource = source.MarketingSource;
                hasChanges = true;
            }

            if (destination.DeliveryDate != source.DeliveryDate)
            {
                destination.DeliveryDate = source.DeliveryDate;
                hasChanges = true;
            }

            if (destination.DeliveryType != source.DeliveryType)
            {
                destination.DeliveryType = source.DeliveryType;
                hasChanges = true;
            }

            if (destination.Region != source.Region)
            {
                destination.Region = source.Region;
                hasChanges = true;
            }

            if (destination.Street != source.Street)
            {
                destination.Street = source.Street;
                hasChanges = true;
            }

            if (destination.City != source.City)
            {
                destination.City = source.City;
                hasChanges = true;
            }

            // This is true as soon as any single field was copied, so a caller can skip saving a
            // delivery that did not change.
            return hasChanges;
        }
    }
}
