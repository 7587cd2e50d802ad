/*
 * Links an entity, identified by id and type name, to an export id, with a flag saying whether the
 * link is confirmed.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.CompanyExport
{
	public class CompanyExportLinkedEntity : BaseEntity
	{
		public CompanyExportLinkedEntity()
		{
		}

		public CompanyExportLinkedEntity(Guid entityId, Guid exportId, string typeName, bool confirmed = false)
		{
			ExportId = exportId;
			EntityId = entityId;
			TypeName = typeName;
			IsConfirmed = confirmed;
		}


		public virtual Guid ExportId { get; protected set; }

		public virtual Guid EntityId { get; protected set; }
		public virtual string TypeName { get; protected set; }
		/// <summary>
		/// The only property with a public setter, so confirmation can change after creation. The
		/// constructor defaults it to false.
		/// </summary>
		public virtual bool IsConfirmed { get; set; }
	}
}
