/*
 * Persisted news item with content, a publication window whose end may be open, and an active
 * mark.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public class News : BaseRevisionEntity
	{
        public virtual string Content { get; set; }
        public virtual DateTime BeginPublication { get; set; }
		public virtual DateTime? EndPublication { get; set; }
		public virtual bool IsActive { get; set; }
	}
}
