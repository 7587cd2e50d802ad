/*
 * Holds a read-only snapshot of a CertificateTransaction with just its Id, its company key and its
 * creation time, filled from the static projection by matching aliases to property names.
 */
using jalneLio.Domain.BO.CertificateTransaction;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;
using System;

#nullable enable
using static jalneLio.Common.Hibernate.NHibernateExtensions;

namespace jalneLio.Domain.DALV2
{
	public class CachedCertificateTransaction : CachedEntity<CertificateTransaction>, ICertificateTransaction
	{
		/// <summary>
		/// Используется при выборке с помощью NoTracking.
		/// </summary>
		public static readonly IProjection Projection = CachingProjectionList.Create()
			.Add(Projections.Property<CertificateTransaction>(x => x.Id), nameof(Id))
			.Add(Projections.Property<CertificateTransaction>(x => x.Company.Id), nameof(CompanyId))
			.Add(Projections.Property<CertificateTransaction>(x => x.CreatedOn), nameof(CreatedOn));

		protected CachedCertificateTransaction() { }

		/// <summary>
		/// Flattened from Company.Id, so this holds the company's key rather than the Company
		/// object.
		/// </summary>
		public short CompanyId { get; private set; }

		public DateTimeOffset CreatedOn { get; private set; }
	}
}
