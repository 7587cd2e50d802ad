/*
 * Describes request validation failures that carry CRM id checks. An organization-level result
 * holds one split of succeeded and failed CRM ids. A company-level result holds a list of failed
 * companies, each pairing a company name with its own split.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.RequestsValidation
{
	[DataContract]
	public class CompanyFailureResult : RequestValidationResult
	{
		[DataMember]
		public List<FailedCompany> FailedCompanies { get; set; }
	}

	[DataContract]
	public class CrmIdsCheckResult
	{
		/// <summary>
		/// Stores the given list references as they are, without copying them; either may be null.
		/// </summary>
		public CrmIdsCheckResult(List<string> succeededCrmIds, List<string> failedCrmIds)
		{
			SucceededCrmIds = succeededCrmIds;
			FailedCrmIds = failedCrmIds;
		}

		[DataMember]
		public List<string> SucceededCrmIds { get; set; }

		[DataMember]
		public List<string> FailedCrmIds { get; set; }


	}

	[DataContract]
	public class FailedCompany
	{
		[DataMember]
		public string CompanyName { get; set; }

		[DataMember]
		public CrmIdsCheckResult CrmIdsCheckResult { get; set; }
	}

	[DataContract]
	public class OrganizationFailureResult : RequestValidationResult
	{
		[DataMember]
		public CrmIdsCheckResult CrmIdsCheckResult { get; set; }
	}
}
