using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.MidaRex;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Logins of restaurateurs.
	/// </summary>
	public interface IRestaurateurLoginRepository : ILoginRepository<RestaurateurLogin>
	{
		/// <summary>
		/// Returns MidaRexLogin items, not RestaurateurLogin.
		/// </summary>
		IList<MidaRexLogin> GetAllNotDeleted(ISession session);

		/// <summary>
		/// ¬ыборка им€ пользовател€ по идентификатору
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">»дентификатор пользовател€</param>
		string TryGetUserName(ISession session, Guid id);

		/// <summary>
		/// ¬ыборка им€ пользовател€ по идентификатору
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">»дентификатор пользовател€</param>
		string GetUserName(ISession session, Guid id);
	}
}
