/*
 * Stores an external license revision number under a fresh random Guid Id assigned by the public
 * constructor.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Licensing
{
	public class LastExternalLicenseRevision : BaseEntity
	{
		protected LastExternalLicenseRevision()
		{
		}

		public LastExternalLicenseRevision(long externalRevision)
		{
			Id = Guid.NewGuid();
			ExternalRevision = externalRevision;
		}

		public virtual long ExternalRevision { get; set; }
	}
}
