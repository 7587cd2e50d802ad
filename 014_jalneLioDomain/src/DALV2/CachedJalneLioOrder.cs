/*
 * Holds a read-only cached slice of a JalneLioOrder row. The static constructor builds one
 * projection that selects the order's Id, close time and the Ids of its company and specific login
 * info. Each value is aliased with the name of a property here and exposed through a private
 * setter.
 */
namespace jalneLio.Domain.DALV2
{
	#region Usings

	using System;
	using System.Linq.Expressions;

	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO.JalneLioOperations;
	using jalneLio.Domain.DAL;

	using NHibernate.Criterion;
	using NHibernate.Transform;

	#endregion

	public class CachedJalneLioOrder : CachedEntity<JalneLioOrder>, IJalneLioOrder
	{
		#region Static fields

		public static readonly IProjection Projection;

		#endregion

		#region Static constructors

		static CachedJalneLioOrder()
		{
			// The Ids of Company and SpecificLoginInfo are read through association paths, so the
			// projected values must fit the short and Guid? property types below.
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add(Projections.Property<JalneLioOrder>(x => x.Id), "Id")
				.Add(Projections.Property<JalneLioOrder>(x => x.CloseTime), "CloseTime")
				.Add(Projections.Property<JalneLioOrder>(x => x.Company.Id), "CompanyId")
				.Add(Projections.Property<JalneLioOrder>(x => x.SpecificLoginInfo.Id), "SpecificLoginInfoId");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Нужен для раннего возврата при получении списка объектов из кэша
		/// </summary>
		protected CachedJalneLioOrder() { }

		#endregion

		#region Properties

		public DateTimeOffset CloseTime { get; private set; }

		public short CompanyId { get; private set; }

		/// <summary>
		/// Ссылка на аккаунт, для Ресторанов, имеющих XChains
		/// </summary>
		public Guid? SpecificLoginInfoId { get; private set; }

		#endregion
	}
}
