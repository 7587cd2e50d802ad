/*
 * Decides whether log file names belong to a date range by building regular expressions once in
 * the constructor and testing names against them. Each day in the range adds one zip pattern and
 * one plain log pattern. When the range reaches today, undated current log names are accepted too.
 * All matching ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using jalneLio.Common;

namespace midaRex.Pos.Synchronization.FileUpload
{
    internal class LogSearcher
    {
        private readonly List<string> zipRegex = new List<string>();
        private readonly List<string> filesRegex = new List<string>();

        public LogSearcher(DateTime dateStart, DateTime dateEnd)
        {
            // Undated names such as midaRex-full.log or midaRex-error.1.log are accepted only when
            // the range ends on or after SystemTime.Now.Date.
            if (dateEnd.CompareTo(SystemTime.Now.Date) >= 0)
            {
                filesRegex.Add(@"^midaRex-(full|error|loyaltyTrace)(.\d+)?.log$");
            }

            // Days not before SystemTime.Now are skipped, so a range running into the future adds
            // patterns only up to now; an end before the start adds none.
            for (var currentDate = dateStart; currentDate <= dateEnd && currentDate.CompareTo(SystemTime.Now) < 0; currentDate = currentDate.AddDays(1))
            {
                // Zip patterns are unanchored, so the dated name may appear anywhere in the file
                // name.
                zipRegex.Add(string.Format(@"midaRex-(full|error|loyaltyTrace)\.(log\.)?{0:yyyy-MM-dd}(.\d+)?(\.log)?.zip", currentDate));
                filesRegex.Add(string.Format(@"^midaRex-(full|error|loyaltyTrace)\.(log\.)?{0:yyyy-MM-dd}(.\d+)?(\.log)?$", currentDate));
            }

            filePatterns = filesRegex.Select(fr => new Regex(fr, RegexOptions.IgnoreCase | RegexOptions.Compiled)).ToArray();
            zipPatterns = zipRegex.Select(zr => new Regex(zr, RegexOptions.IgnoreCase | RegexOptions.Compiled)).ToArray();
        }

        public bool IsZip(string fileName)
        {
            return zipPatterns.Any(r => r.IsMatch(fileName));
        }

        public bool IsLogWithinDates(string fileName)
        {
            return filePatterns.Any(r => r.IsMatch(fileName));
        }

        private readonly Regex[] filePatterns;
        private readonly Regex[] zipPatterns;
    }
}
