/*
 * Entity with a Guid Id that also inherits IRevision, for main-to-POS synchronisation.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public interface IMainToPosSyncedEntity : IRevision
	{
		Guid Id { get; }
	}
}
