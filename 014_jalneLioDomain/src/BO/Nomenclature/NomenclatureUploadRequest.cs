/*
 * Received upload request that stores a CRM id, the time it arrived and the raw JSON payload.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Nomenclature
{
	public class NomenclatureUploadRequest : BaseEntity
	{
		public virtual string CrmId { get; set; }
		public virtual DateTimeOffset WhenReceived { get; set; }
		public virtual string Json { get; set; }
	}
}
