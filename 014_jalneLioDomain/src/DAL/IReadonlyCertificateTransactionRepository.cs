using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.CertificateTransaction;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Read-only access to certificate transactions.
	/// </summary>
	public interface IReadonlyCertificateTransactionRepository : IReadonlyRepository<CertificateTransaction>
	{
		/// <summary>
		/// The params collection lets callers pass ids directly; an empty collection gives nothing
		/// to match.
		/// </summary>
		IList<CertificateTransaction> GetByCertificateIds(ISession session, params ICollection<Guid> certificateIds);

		/// <summary>
		/// Filters the result to transaction subtype T.
		/// </summary>
		IList<T> GetByCertificateIds<T>(ISession session, params ICollection<Guid> certificateIds) where T : CertificateTransaction;
		
		/// <summary>
		/// HashSet overload of the generic lookup; there the ids are already free of duplicates.
		/// </summary>
		IList<T> GetByCertificateIds<T>(ISession session, params HashSet<Guid> certificateIds)
			where T : CertificateTransaction;


		/// <summary>
		/// ¬ыбрать транзакции отмен поэлементного списани€ по сертификату
		/// </summary>
		/// <param name="session">SQL-сесси€ NHibernate</param>
		/// <param name="certificateId">идентификатор сертификата</param>
		/// <returns>список транзакций</returns>
		IList<BlockCertificateTransaction> GetNotCancelledBlockTransactions(ISession session, Guid certificateId);

		/// <summary>
		/// — учетом родительских транзакций вычисл€ет сумму активированного номинала сертификата
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="certificateId">—ертификат</param>
		decimal GetNotCancelledPaymentsByCertificateId(ISession session, Guid certificateId);

		/// <summary>
		/// ѕроверка использовались ли сертификаты компании на стороне контрагента
		/// </summary>
		/// <param name="session">SQL-сесси€ NHibernate</param>
		/// <param name="company">компани€ сертификатов</param>
		/// <param name="counteragent">контрагент сертификата</param>
		/// <returns>true/false</returns>
		bool ExistsByCounteragent(ISession session, Company company, ICertificateCounteragent counteragent);

		/// <summary>
		/// Tells whether the company has certificate transactions dated before the given moment.
		/// </summary>
		bool ExistsByCompanyBeforeDate(ISession session, short companyId, DateTimeOffset before);
	}
}
