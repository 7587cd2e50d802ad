/*
 * Builds case-insensitive regular expressions once from a date range, then classifies file names
 * as dated zip archives or as log files inside that range. The constructor fills two pattern
 * lists, one per kind, by formatting a date-stamped template for each day. IsZip and
 * IsLogWithinDates then only test names against the compiled arrays, so the range is fixed for the
 * lifetime of an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using jalneLio.Common;

namespace midaRex.Pos.Synchronization.FileUpload
{
    class LogSearcher
    {
        private readonly Regex[] filePatterns;
        private readonly Regex[] zipPatterns;
        private readonly List<string> zipRegex = new List<string>();
        private readonly List<string> filesRegex = new List<string>();

        public LogSearcher(DateTime dateStart, DateTime dateEnd)
        {
            // When the range reaches today, names with no date stamp also count as within the
            // range.
            if (dateEnd.CompareTo(SystemTime.Now.Date) >= 0)
            {
                this.filesRegex.Add(@"^LoyaltyPos-(full|error|loyaltyTrace|jobs)(.\d+)?.log$");
            }

            //1. Zip-архивы
            var zipEnd = string.Format(@"{0}-(full|error|loyaltyTrace|jobs)\.(log\.)?{1}(.\d+)?(\.log)?.zip", "LoyaltyPos", @"{0:yyyy-MM-dd}");
            //2. Лог-файлы за указанный период времени
            var fileEnd = string.Format(@"^{0}-(full|error|loyaltyTrace|jobs)\.(log\.)?{1}(.\d+)?(\.log)?$", "LoyaltyPos", @"{0:yyyy-MM-dd}");
            // Adds one pattern per day from dateStart, stopping after dateEnd or at the first day
            // not earlier than the current time. For example, a start at midnight two days ago and
            // an end tomorrow yields three days, because tomorrow's midnight is not before now.
            for (var date = dateStart; date <= dateEnd && date.CompareTo(SystemTime.Now) < 0; date = date.AddDays(1))
            {
                this.zipRegex.Add(string.Format(zipEnd, date));
                this.filesRegex.Add(string.Format(fileEnd, date));
            }

            this.filePatterns = this.filesRegex.Select(fr => 
                new Regex(fr, RegexOptions.Compiled | RegexOptions.IgnoreCase)
            ).ToArray();
            this.zipPatterns = this.zipRegex.Select(zr => 
                new Regex(zr, RegexOptions.Compiled | RegexOptions.IgnoreCase)
            ).ToArray();
        }

        public bool IsZip(string fileName)
        {
            return this.zipPatterns.Any(r => r.IsMatch(fileName));
        }

        public bool IsLogWithinDates(string fileName)
        {
            return this.filePatterns.Any(r => r.IsMatch(fileName));
        }
    }
}
