/*
 * Pairs any value with a company id so that the pair can be handled as an ICompanyIdLinkedEntity.
 */
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public struct CompanyLinked<T> : ICompanyIdLinkedEntity
	{
		public CompanyLinked(T entity, short companyId)
		{
			Entity = entity;
			CompanyId = companyId;
		}

		public short CompanyId { get; private set; }

		public T Entity { get; private set; }
	}

	public static class CompanyLinkExtensions
	{
		/// <summary>
		/// Example: order.WithCompany(5) yields a struct with Entity = order and CompanyId = 5.
		/// </summary>
		public static CompanyLinked<T> WithCompany<T>(this T entity, short companyId)
		{
			return new CompanyLinked<T>(entity, companyId);
		}
	}
}
