/*
 * Looks up certificates in the caller's NHibernate session: by number among rows not marked
 * deleted, by id only when the certificate can be used, and all certificates that have a
 * main-server guest id but no local guest id yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Criterion.Lambda;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class CertificateRepository : Repository<Certificate>, ICertificateRepository
	{
		public Certificate TryGetByNumber(NHibernate.ISession session, string number)
		{
			// No ordering is applied, so if several non-deleted certificates share a number, the
			// query does not fix which one FirstOrDefault returns.
			return session
				.QueryOver<Certificate>()
				.Where(c => c.Number == number && !c.IsDeleted)
				.List()
				.FirstOrDefault();
		}

		public Certificate TryGetUsableById(NHibernate.ISession session, Guid id)
		{
			var certificate = GetById(session, id);
			// An entity that fails CanBeUsed is reported as null, just like an absent one.
			if (!certificate.CanBeUsed)
			{
				return null;
			}
			return certificate;
		}

		public IList<Certificate> GetAllWithNotFilledLocalGuest(NHibernate.ISession session)
		{
			return session
				.QueryOver<Certificate>()
				.Where(c => c.MainServerGuestId != null && c.GuestId == null)
				.List();
		}
	}
}
