/*
 * Result of a bulk operation over company ids, split into two lists: ids that were blocked and ids
 * that failed.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    public class BlockCompaniesNotificationsResult
    {
        public List<short> BlockedCompanyIds { get; set; }

        public List<short> FailedCompanyIds { get; set; }

        public BlockCompaniesNotificationsResult(List<short> blockedCompanyIds, List<short> failedCompanyIds)
        {
            BlockedCompanyIds = blockedCompanyIds;
            FailedCompanyIds = failedCompanyIds;
        }

        /// <summary>
        /// Starts both lists empty so callers can Add to them without null checks.
        /// </summary>
        public BlockCompaniesNotificationsResult()
            : this(new List<short>(), new List<short>())
        {
        }
    }
}
