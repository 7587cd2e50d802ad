/*
 * Holds one row of a guest birthdays report, together with a table of per-column writers that
 * append a property to a StringBuilder for CSV output. AllCsvColumns is built once from that
 * table's keys.
 */
namespace jalneLio.Domain.BO
{
    using jalneLio.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public sealed class GuestBirthdaysReportItem
    {
        /// <summary>
        /// Dates use the current culture's short date pattern. VisitsCount is written with no
        /// decimals, so 3.0 becomes "3". A null LastVisitDate appends nothing.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, Action<StringBuilder, GuestBirthdaysReportItem>> ToCsvConverters
            = new Dictionary<string, Action<StringBuilder, GuestBirthdaysReportItem>>
            {
                { nameof(Birthday), (sb, item) => sb.Append(item.Birthday.ToString("d")) },
                { nameof(Name), (StringBuilder sb, GuestBirthdaysReportItem item) => sb.Append(item.Name) },
                { nameof(PhoneNumber), (sb, item) => sb.Append(item.PhoneNumber) },
                { nameof(Email), (sb, item) => sb.Append(item.Email) },
                { nameof(VisitsCount), (sb, item) => sb.Append(item.VisitsCount.ToString("F0")) },
                { nameof(LastVisitDate), (sb, item) => sb.Append(item.LastVisitDate?.ToString("d")) },
            };

        /// <summary>
        /// Column names match the property names because the keys come from nameof.
        /// </summary>
        public static readonly string[] AllCsvColumns = ToCsvConverters.Keys.ToArray();


        public string PhoneNumber { get; set; }

        public DateTime Birthday { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public decimal VisitsCount { get; set; }

        public DateTime? LastVisitDate { get; set; }
    }
}
