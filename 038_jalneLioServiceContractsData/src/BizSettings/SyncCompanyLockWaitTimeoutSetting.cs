/*
 * Holds a per-company lock wait timeout kept as text. TryGetTimeout parses it with the invariant
 * culture and accepts only values of at least one millisecond, so "00:00:00" returns false.
 */
using System;
using System.Globalization;

namespace jalneLio.Service.Contracts.Data.BizSettings
{
    public sealed class SyncCompanyLockWaitTimeoutSetting
    {
        public short CompanyId { get; set; }
        public string Timeout { get; set; }

        public bool TryGetTimeout(out TimeSpan timeout)
        {
            return TimeSpan.TryParse(Timeout, CultureInfo.InvariantCulture, out timeout) && timeout >= TimeSpan.FromMilliseconds(1);
        }
    }
}
