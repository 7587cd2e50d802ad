/*
 * Copies seven delivery fields from one Delivery onto another in place and reports whether
 * anything changed, so the caller can tell whether the destination needs saving. Each field is
 * compared first and written only when it differs.
 */
using System;

using Quarimex.Pos.Domain.BO.Deliveries;

namespace Quarimex.Pos.Host.Extensions
{
    public static class DeliveryExtensions
    {
        /// <summary>
        /// Returns true if at least one of the seven fields differed and was overwritten; false
        /// means the destination already matched and nothing was written. Any other properties of
        /// the destination are left as they were.
        /// </summary>
        public static bool Update(this Delivery destination, Delivery source)
        {
            // source is checked before destination, so when both are null the exception names
            // source.
            if (source == null) throw new ArgumentNullException("source");
            if (destination == null) throw new ArgumentNullException("destination");

            var isModified = false;

            if (destination.SourceKey != source.SourceKey)
            {
                destination.SourceKey = source.SourceKey;
                isModified = true;
            }

            if (destination.MarketingSource != source.MarketingSource)
            {
                destination.MarketingSource = source.MarketingSource;
                isModified = true;
            }

            if (destination.DeliveryDate != source.DeliveryDate)
            {
                destination.DeliveryDate = source.DeliveryDate;
                isModified = true;
            }

            if (destination.DeliveryType != source.DeliveryType)
            {
                destination.DeliveryType = source.DeliveryType;
                isModified = true;
            }

            if (destination.Region != source.Region)
            {
                destination.Region = source.Region;
                isModified = true;
            }

            if (destination.Street != source.Street)
            {
                destination.Street = source.Street;
                isModified = true;
            }

            if (destination.City != source.City)
            {
                destination.City = source.City;
                isModified = true;
            }

            return isModified;
        }
    }
}
