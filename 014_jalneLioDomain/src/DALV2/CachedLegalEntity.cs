/*
 * Keeps a flat, read-only cached view of a LegalEntity. The static constructor builds a single
 * projection of six columns whose aliases match the stored properties below. The currency object
 * and the decimal part length are not selected. They are worked out on each read from those stored
 * values through JalneLioCurrencyHelper.
 */
namespace jalneLio.Domain.DALV2
{
	#region Usings

	using Brarovo.Framework.Common.Currency;

	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO.DaldeZa;
	using jalneLio.Domain.DAL;

	using NHibernate.Criterion;
	using NHibernate.Transform;

	#endregion

	public class CachedLegalEntity : CachedEntity<LegalEntity>, ILegalEntity
	{
		#region Static fields

		public static readonly IProjection Projection;

		#endregion

		#region Static constructors

		static CachedLegalEntity()
		{
			// Each alias string is spelled exactly like the property it feeds, so renaming a
			// property means changing its alias here too.
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add(Projections.Property<LegalEntity>(x => x.Id), "Id")
				.Add(Projections.Property<LegalEntity>(x => x.CurrencyIsoName), "CurrencyIsoName")
				.Add(Projections.Property<LegalEntity>(x => x.MinimumDenomination), "MinimumDenomination")
				.Add(Projections.Property<LegalEntity>(x => x.Name), "Name")
				.Add(Projections.Property<LegalEntity>(x => x.Revision), "Revision")
				.Add(Projections.Property<LegalEntity>(x => x.UseDecimalPartLengthFromMinimumDenomination), "UseDecimalPartLengthFromMinimumDenomination");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Нужен для раннего возврата при получении списка объектов из кэша
		/// </summary>
		protected CachedLegalEntity() { }

		#endregion

		#region ILegalEntity members

		/// <summary>
		/// This is looked up again on every access from CurrencyIsoName and is never stored.
		/// </summary>
		public ICurrency Currency => JalneLioCurrencyHelper.GetCurrencyByIsoName(this.CurrencyIsoName);

		public string CurrencyIsoName { get; private set; }

		/// <summary>
		/// This is computed on each read from MinimumDenomination and the flag below, and like
		/// Currency it is not part of the projection.
		/// </summary>
		public int DecimalPartLength => JalneLioCurrencyHelper.GetDecimalPartLength(this.MinimumDenomination, this.UseDecimalPartLengthFromMinimumDenomination);

		public decimal MinimumDenomination { get; private set; }

		public string Name { get; private set; }

		public long Revision { get; private set; }

		public bool UseDecimalPartLengthFromMinimumDenomination { get; private set; }

		#endregion
	}
}
