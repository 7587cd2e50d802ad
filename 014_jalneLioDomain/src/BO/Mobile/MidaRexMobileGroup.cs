/*
 * Persistent entity that ties a group identifier and a code to an organization; the public
 * constructor sets all three values, while the protected parameterless one leaves them unset.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Mobile
{
	public class MidaRexMobileGroup: BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
	{
		// Ctor for NH
		protected MidaRexMobileGroup()
		{
		}

		public MidaRexMobileGroup(Guid groupId, Organization organization, string code)
		{
			GroupId = groupId;
			Organization = organization;
			Code = code;
		}

		public virtual Guid GroupId { get; set; }

		public virtual Organization Organization { get; set; }

		public virtual string Code { get; set; }
	}
}
