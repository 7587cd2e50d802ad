/*
 * Plain coupon record with series, number, reuse flag and optional activation time; it carries no
 * serialization attributes.
 */
using System;

namespace Quarimex.Pos.Contracts.Data
{
    public class Coupon
    {
        public Guid Id { get; set; }

        public Guid SeriesId { get; set; }

        public string SeriesName { get; set; }

        public string Number { get; set; }

        public bool Reusable { get; set; }

        public DateTime? WhenActivated { get; set; }
    }
}
