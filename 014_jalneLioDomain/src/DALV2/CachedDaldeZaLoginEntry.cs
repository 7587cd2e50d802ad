/*
 * Holds a read-only snapshot of a DaldeZaLoginEntry, with its login, profile, role, password and
 * two-factor fields copied into properties that have private setters. The static constructor
 * builds one shared projection. It selects these columns from the entity and aliases each with the
 * name of the matching property here, so query code can read login rows without loading the full
 * entity. The protected constructor keeps outside code from creating instances with new.
 */
using System.Linq.Expressions;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace jalneLio.Domain.DALV2
{
	public class CachedDaldeZaLoginEntry : DeletableCachedEntity<DaldeZaLoginEntry>, IDaldeZaLoginEntry, ILogicallyDeletableReadonly
	{
		/// <summary>
		/// Built once in the static constructor and then shared by every query that uses it; it is
		/// read-only after that.
		/// </summary>
		public static readonly IProjection Projection;
		protected CachedDaldeZaLoginEntry()
		{
		}
		public string CultureName {
			get;
			private set;
		}
		public string DisplayName {
			get;
			private set;
		}
		public DaldeZaGlobalRoles GlobalRoles {
			get;
			private set;
		}
		public string IdForExternalApplications {
			get;
			private set;
		}
		public bool IsExternalUser {
			get;
			private set;
		}
		public string PasswordHash {
			get;
			private set;
		}
		public int PasswordVersion {
			get;
			private set;
		}
		public string PersonName {
			get;
			private set;
		}
		public string Phone {
			get;
			private set;
		}
		public string TimeZoneId {
			get;
			private set;
		}
		public string TwoFactorSecretCode {
			get;
			private set;
		}
		public string UserName {
			get;
			private set;
		}
		static CachedDaldeZaLoginEntry()
		{
			// Each alias string equals a property name, so renaming only a property or only its
			// alias puts the two out of step. Id and IsDeleted are selected too, though this class
			// declares neither property itself.
			Projection = NHibernateExtensions.CachingProjectionList.Create().Add(Projections.Property<DaldeZaLoginEntry>(x => x.Id), "Id").Add(Projections.Property<DaldeZaLoginEntry>(x => x.IsDeleted), "IsDeleted").Add(Projections.Property<DaldeZaLoginEntry>(x => x.CultureName), "CultureName").Add(Projections.Property<DaldeZaLoginEntry>(x => x.DisplayName), "DisplayName").Add(Projections.Property<DaldeZaLoginEntry>(x => x.GlobalRoles), "GlobalRoles").Add(Projections.Property<DaldeZaLoginEntry>(x => x.IdForExternalApplications), "IdForExternalApplications").Add(Projections.Property<DaldeZaLoginEntry>(x => x.IsExternalUser), "IsExternalUser").Add(Projections.Property<DaldeZaLoginEntry>(x => x.PasswordHash), "PasswordHash").Add(Projections.Property<DaldeZaLoginEntry>(x => x.PasswordVersion), "PasswordVersion").Add(Projections.Property<DaldeZaLoginEntry>(x => x.PersonName), "PersonName").Add(Projections.Property<DaldeZaLoginEntry>(x => x.Phone), "Phone").Add(Projections.Property<DaldeZaLoginEntry>(x => x.TimeZoneId), "TimeZoneId").Add(Projections.Property<DaldeZaLoginEntry>(x => x.TwoFactorSecretCode), "TwoFactorSecretCode").Add(Projections.Property<DaldeZaLoginEntry>(x => x.UserName), "UserName");
			
		}
	}
}
