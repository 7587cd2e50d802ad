/*
 * Mutable record of a guest's optional referrer, with an id and revision for main-to-POS sync.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace jalneLio.Domain.BO.Guest
{
	public class GuestReferrerForPosV2 : IMainToPosSyncedEntity, IRevision
	{
		public Guid Id { get; set; }
		public Guid LoginEntryId { get; set; }
		public long Revision { get; set; }
		public Guid? ReferrerId { get; set; }
	}
}
