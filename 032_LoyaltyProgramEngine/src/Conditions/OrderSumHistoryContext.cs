/*
 * Holds the inputs for a guest's order history lookup: guest, organization, start date and one
 * order ID to exclude. The constructor assigns all four.
 */
using System;

namespace LoyaltyProgramEngine.Conditions
{
    public class OrderSumHistoryContext
    {
        public Guid GuestId { get; set; }

        public DateTime DateFrom { get; set; }

        public Guid OrganizationId { get; set; }

        public Guid ExceptOrderId { get; set; }

        public OrderSumHistoryContext(Guid guestId, DateTime dateFrom, Guid organizationId, Guid exceptOrderId)
        {
            GuestId = guestId;
            DateFrom = dateFrom;
            OrganizationId = organizationId;
            ExceptOrderId = exceptOrderId;
        }
    }
}
