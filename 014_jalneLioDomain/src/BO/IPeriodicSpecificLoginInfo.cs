/*
 * Per-guest login info with its creation date, first and last processed order dates, an optional
 * registration source and a long category mask; IsInCategory tests whether the guest belongs to a
 * category.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO
{
	public interface IPeriodicSpecificLoginInfo
	{
		Guid Id { get; }

		Guid LoginEntryId { get; }

		DateTime WhenCreated { get; }

		DateTime? FirstOrderDate { get; }

		DateTime? LastProcessedOrderDate { get; }

		SourceOfChange? RegistrationSource { get; }

		long CategoriesMask { get; }

		bool IsInCategory(IGuestCategory category);
	}
}
