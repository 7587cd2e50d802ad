using System;
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO.Certificate;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Certificate storage. The TryGet methods return null when nothing matches.
    /// </summary>
    public interface ICertificateRepository : IRepository<Certificate, Guid>
    {
        /// <summary>
	    /// Поиск сертификата по номеру
	    /// </summary>
	    /// <param name="session">Сессия</param>
	    /// <param name="number">Номер</param>
	    Certificate TryGetByNumber(ISession session, String number);

        /// <summary>
        /// Returns a certificate by id only if it is usable.
        /// </summary>
        Certificate TryGetUsableById(ISession session, Guid id);

        /// <summary>
        /// Получить сертификаты с незаполненным локальным гостем
        /// </summary>
        IList<Certificate> GetAllWithNotFilledLocalGuest(ISession session);
    }
}
