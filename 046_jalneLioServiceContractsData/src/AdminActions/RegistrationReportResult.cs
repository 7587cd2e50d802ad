/*
 * Result of a bulk report over CRM ids, split into ids that were reported and ids that failed; the
 * parameterless constructor starts both lists empty.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    public class RegistrationReportResult
    {
        public RegistrationReportResult(List<string> reportedCrmIds, List<string> failedCrmIds)
        {
            ReportedCrmIds = reportedCrmIds;
            FailedCrmIds = failedCrmIds;
        }

        public RegistrationReportResult()
            : this(new List<string>(), new List<string>())
        {
        }

        public List<string> ReportedCrmIds { get; set; }

        public List<string> FailedCrmIds { get; set; }
    }
}
