/*
 * Holds a company's Google Pay program settings: an optional corporate program, an active flag, a
 * choice of push over SMS, and an optional push endpoint.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.GooglePay
{
	public class GooglePayProgram : BaseRevisionEntity, IMigratableToCompanyEntity
	{
		protected GooglePayProgram()
		{
		}

		public GooglePayProgram(CorporateNutritionOrganization corporateProgram, BO.Company company, bool isActive,
			bool usePushInsteadSms, GuestChangedSubscription? pushEndpoint)
		{
			CorporateProgram = corporateProgram;
			Company = company;
			IsActive = isActive;
			UsePushInsteadSms = usePushInsteadSms;
			PushEndpoint = pushEndpoint;
		}

		public virtual CorporateNutritionOrganization? CorporateProgram { get; set; }
		/// <summary>
		/// Returns null when CorporateProgram is null instead of throwing; PushEndpointId below
		/// follows the same rule.
		/// </summary>
		public virtual Guid? CorporateProgramId => CorporateProgram?.Id;
		public virtual BO.Company Company { get; protected set; } = null!;
        /// <summary>
        /// Computed from Company on each read, so it follows MigrateToCompany at once and throws if
        /// Company is null.
        /// </summary>
        public virtual short CompanyId => Company.Id;
		public virtual bool IsActive { get; set; }
		public virtual bool UsePushInsteadSms { get; set; }
		public virtual GuestChangedSubscription? PushEndpoint { get; set; }
		public virtual Guid? PushEndpointId => PushEndpoint?.Id;

		/// <summary>
		/// Swaps only the company reference; the other settings stay as they are.
		/// </summary>
		public virtual void MigrateToCompany(BO.Company company)
		{
			Company = company;
		}
	}
}
