/*
 * Result of a bulk operation over CRM ids, split into ids that were renamed and ids that failed.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    public class MarkOrganizationsAsDeletedResult
    {
        public List<string> RenamedCrmIds { get; set; }

        public List<string> FailedCrmIds { get; set; }

        public MarkOrganizationsAsDeletedResult(List<string> renamedCrmIds, List<string> failedCrmIds)
        {
            RenamedCrmIds = renamedCrmIds;
            FailedCrmIds = failedCrmIds;
        }

        /// <summary>
        /// Starts both lists empty rather than null.
        /// </summary>
        public MarkOrganizationsAsDeletedResult()
            : this(new List<string>(), new List<string>())
        {
        }
    }
}
