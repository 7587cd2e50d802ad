/*
 * Holds a base entity that links a specific login info to a POS id, and a plain data carrier
 * describing one access scope with its organization, network, legal entity, external ids,
 * permissions and company.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.DaldeZa
{
	public abstract class AbstractSpecificLoginInfoToPosIdLink : BaseEntity
	{
		protected AbstractSpecificLoginInfoToPosIdLink()
		{
		}

		/// <summary>
		/// Copies sli.Id into SpecificLoginInfoId, so sli must not be null; the two values stay in
		/// step only until one of the setters is used.
		/// </summary>
		protected AbstractSpecificLoginInfoToPosIdLink(SpecificLoginInfo sli, Guid posId)
		{
			SpecificLoginInfo = sli;
			SpecificLoginInfoId = sli.Id;
			PosId = posId;
		}

		public virtual Guid PosId { get; set; }

		public virtual Guid SpecificLoginInfoId { get; set; }
		public virtual SpecificLoginInfo SpecificLoginInfo { get; set; }
	}

	/// <summary>
	/// Has no behavior or validation; every field is set freely by the caller.
	/// </summary>
	public class AccessScopeInfo
	{
		public Guid OrganizationId { get; set; }
		public Guid NetworkId { get; set; }
		public Guid LegalEntityId { get; set; }
		public string? ExternalId { get; set; }
		public string? NetworkExternalId { get; set; }
		public DaldeZaPermissions Permissions { get; set; }

		public short CompanyId { get; set; }
	}
}
