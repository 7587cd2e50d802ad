/*
 * Guest login data with a bitmask of guest categories, used to test category membership without
 * loading the categories themselves.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO
{
	public sealed class PeriodicSpecificLoginInfo : IPeriodicSpecificLoginInfo
	{
		public Guid Id { get; set; }

		public Guid LoginEntryId { get; set; }

		public DateTime WhenCreated { get; set; }

		public DateTime? FirstOrderDate { get; set; }

		public DateTime? LastProcessedOrderDate { get; set; }

	    public SourceOfChange? RegistrationSource { get; set; }

		public long CategoriesMask { get; set; }

		/// <summary>
		/// Every bit of the category's mask must be present. For example, mask 0b0110 against
		/// 0b0111 is true, against 0b0101 false, and a zero mask always matches.
		/// </summary>
		public bool IsInCategory( IGuestCategory category ) => ( category.Mask & CategoriesMask ) == category.Mask;
	}
}
