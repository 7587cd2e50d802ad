/*
 * Links a licensed module number to a company and the external revision it came from;
 * CompanyIdAndModule pairs the company's Id with ModuleId as a tuple key.
 */
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Licensing
{
	public class License : BaseRevisionEntity, ICompanyEntity
	{
		protected License()
		{
		}

		public License(int moduleId, [NotNull] Company company, long externalRevision)
		{
			ModuleId = moduleId;
			Company = company;
			ExternalRevision = externalRevision;
		}

		public virtual int ModuleId { get; protected set; }

		public virtual Company Company { get; protected set; }

		public virtual short CompanyId => Company.Id;

		public virtual (short companyId, int module) CompanyIdAndModule => (CompanyId, ModuleId);

		public virtual long ExternalRevision { get; set; }
	}
}
