/*
 * Records that an entity, identified by id and type name, was deleted for a company, stamped with
 * the UTC time at which the record is built.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.CompanyExport
{
	public class CompanyExportDeletedEntity : BaseRevisionEntity, ICompanyExportEntity
	{
		public CompanyExportDeletedEntity()
		{
		}


		/// <summary>
		/// company must be non-null because its Id is read; both the object and its Id are stored.
		/// </summary>
		public CompanyExportDeletedEntity(Guid entityId, string typeName, Company company)
		{
			EntityId = entityId;
			TypeName = typeName;
			Company = company;
			CompanyId = company.Id;
			WhenDeletedUtc = SystemTime.UtcNow;
		}


		public virtual Company Company { get; protected set; }
		public virtual short CompanyId { get; protected set; }

		public virtual Guid EntityId { get; protected set; }
		public virtual string TypeName { get; protected set; }
		public virtual DateTime WhenDeletedUtc { get; protected set; }
	}
}
