/*
 * Reads and updates guest rows through NHibernate, matching guests by POS id, main-server id,
 * phone, email and category bit mask. Most queries start from CreateQueryOver, which drops dirty
 * guests. TryGetByEmail and GetGuestsWithoutMainServerId query the session directly and skip that
 * filter. The Get* lookups wrap the Try* ones and throw InvalidOperationException when nothing is
 * found. Name and category changes are written back through the inherited Update.
 */
namespace Quarimex.Pos.Dal.Hibernate
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Quarimex.Pos.Domain;
	using Quarimex.Pos.Domain.BO;
	using Quarimex.Pos.Domain.Dal;
	using jalneLio.Common;
	using jalneLio.Common.Domain;
	using jalneLio.Common.Domain.BO.DB;
	using jalneLio.Common.Hibernate;
	using jalneLio.Common.Hibernate.DAL;
	using jalneLio.Common.Logging;
	using NHibernate;
	using NHibernate.Criterion;
	using NHibernate.Dialect;
	using NHibernate.SqlCommand;
	using NHibernate.Transform;
	using Brarovo.Framework.Common;

	public class GuestRepository : SyncedEntityRepository<Guest>, IGuestRepository
	{
		#region Constants and Fields

		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(GuestRepository));

		/// <summary>
		/// Shared typed projections, so the criteria below name guest properties without string
		/// literals.
		/// </summary>
		private static readonly PropertyProjection MainServerIdProperty = Projections.Property<Guest>(g => g.MainServerId);
		private static readonly PropertyProjection PhoneProperty = Projections.Property<Guest>(g => g.Phone);
		private static readonly PropertyProjection EmailProperty = Projections.Property<Guest>(g => g.Email);
		private static readonly PropertyProjection IsDeletedProperty = Projections.Property<Guest>(g => g.IsDeleted);

		private static readonly PropertyProjection IsDirtyProperty = Projections.Property<Guest>(g => g.IsDirty);

		#endregion

		#region Public Methods

		public Guest TryGetByMainServerId(ISession session, Guid mainServerGuestId)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			// SingleOrDefault returns null when no guest matches and throws when more than one
			// non-dirty guest has this id.
			Guest result = CreateQueryOver(session)
				.Where(Restrictions.IsNotNull(MainServerIdProperty)).Where(Restrictions.Eq(MainServerIdProperty, mainServerGuestId)).SingleOrDefault();
			return result;
		}

		public IDictionary<Guid, Guest> GetByMainServerIds(ISession session, ISet<Guid> mainServerGuestIds)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			IDictionary<Guid, Guest> guests = this.TryGetByMainServerIds(session, mainServerGuestIds);
			// Any id with no matching guest makes the counts differ, and the message lists those
			// missing ids via Except.
			if (guests.Count != mainServerGuestIds.Count)
			{
				throw new InvalidOperationException(
					"Guest was not found by mainServerIds " + mainServerGuestIds.Except(guests.Keys).AsString() + ".");
			}
			return guests;
		}

		public IDictionary<Guid, Guest> TryGetByMainServerIds(ISession session, ISet<Guid> mainServerGuestIds)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			var guests = new List<Guest>(mainServerGuestIds.Count);
			const int BatchSize = 1000;
			// Queries in chunks of at most 1000 ids per IN list. For example, 2500 ids give three
			// queries of 1000, 1000 and 500. Skip/Take re-enumerates the set, so the set must not
			// change during the loop.
			for (int i = 0; i < mainServerGuestIds.Count; i += BatchSize)
			{
				var guestIdList = mainServerGuestIds.Skip(i).Take(BatchSize).ToArray();
				guests.AddRange(CreateQueryOver(session).Where(Restrictions.InG(MainServerIdProperty, guestIdList)).List());
			}
			// Each returned guest matched a non-null id, so .Value is present. Two guests with the
			// same MainServerId would make ToDictionary throw.
			Dictionary<Guid, Guest> result = guests.ToDictionary(g => g.MainServerId.Value);
			return result;
		}

		public IDictionary<string, Guid?> TryGetMainServerIdsByPhones(ISession session, ISet<string> phones)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			var result = new Dictionary<string, Guid?>();
			const int BatchSize = 1000;
			// Batches work as above. Each batch's phone-to-id pairs are merged into result, and a
			// phone shared by two non-dirty guests makes ToDictionary throw.
			for (int i = 0; i < phones.Count; i += BatchSize)
			{
				var phoneList = phones.Skip(i).Take(BatchSize).ToArray();
				result.AddRange(session.CreateCriteria<Guest>().Add(Restrictions.Eq(IsDirtyProperty, false))
					.Add(Restrictions.In(PhoneProperty, phoneList)).SetProjection(
						Projections.ProjectionList().Add(PhoneProperty).Add(MainServerIdProperty)).List<object[]>().ToDictionary(
						pair => pair[0].ToString(), pair =>
							{
								// A guest with no MainServerId, or one whose value does not parse
								// as a Guid, maps to null rather than being left out.
								if (pair[1] == null)
								{
									return default(Guid?);
								}
								Guid g;
								if (Guid.TryParse(pair[1].ToString(), out g))
								{
									return (Guid?)g;
								}
								return null;
							}));
			}
			return result;
		}

		public Guest GetByMainServerId(ISession session, Guid mainServerGuestId)
		{
			Guest guest = this.TryGetByMainServerId(session, mainServerGuestId);
			if (guest == null)
			{
				throw new InvalidOperationException(string.Format("Guest was not found by mainServerId {0}.", mainServerGuestId));
			}
			return guest;
		}

		public Guid GetMainServerId(ISession session, Guid posGuestId)
		{
			// Selects only the MainServerId column. With no matching guest, or a null id, the
			// generic SingleOrDefault yields Guid.Empty instead of throwing.
			Guid result = CreateQueryOver(session).Where(Restrictions.Eq(IdProperty, posGuestId)).Select(MainServerIdProperty).SingleOrDefault<Guid>();
			return result;
		}

		public IDictionary<Guid, Guid?> GetMainServerIds(ISession session, ISet<Guid> guestIds)
		{
			IEnumerable<Guest> entities = CreateQueryOver(session).GetEntitiesByIdSet(session, guestIds, e => e.Id, "Id");
			return entities.ToDictionary(g => g.Id, g => g.MainServerId);
		}

		public Guest TryGetByPhone(ISession session, string phone, bool includeDeleted = false)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			ICriterion byPhoneCriteria = Restrictions.Eq(PhoneProperty, phone);
			if (!includeDeleted)
			{
				ICriterion notDeletedCriteria = Restrictions.Eq(IsDeletedProperty, false);
				byPhoneCriteria = Restrictions.And(byPhoneCriteria, notDeletedCriteria);
			}
			// List().FirstOrDefault tolerates several guests sharing a phone and returns whichever
			// the database lists first, where SingleOrDefault would throw.
			Guest result = CreateQueryOver(session).Where(byPhoneCriteria).List().FirstOrDefault();
			return result;
		}

		public Guest TryGetByEmail(ISession session, string email)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			// Unlike the other lookups, this one queries the session directly, so dirty guests can
			// also match.
			return session.QueryOver<Guest>().Where(Restrictions.Eq(EmailProperty, email)).List().FirstOrDefault();
		}

		public Guest GetByPhone(ISession session, string phone)
		{
			Guest guest = this.TryGetByPhone(session, phone);
			if (guest == null)
			{
				throw new InvalidOperationException("Guest was not found by phone " + phone + ".");
			}
			return guest;
		}

		// Только имя! Более общие случаи не поддерживаем, т.к. дополнительные параметры могут быть не заполнены и возникнет путаница
		public void UpdateGuestName(ISession session, Guest guest, string name, string lastName)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (guest == null)
			{
				throw new ArgumentNullException("guest");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			// Only name is null-checked, so lastName may be stored as null.
			guest.Name = name;
			guest.LastName = lastName;
			this.Update(session, guest);
			Log.DebugFormat("Guest updated {0}.", guest);
		}

		public IList<Guid> GetAllMainServerIds(ISession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			return CreateQueryOver(session).Where(Restrictions.IsNotNull(MainServerIdProperty)).Select(MainServerIdProperty).List<Guid>();
		}

		public IList<string> GetNewGuestsPhones(ISession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			var criteria = Restrictions.And(Restrictions.IsNull(MainServerIdProperty), Restrictions.Eq(IsDeletedProperty, false));
			// Only guests not yet sent to the main server and not deleted are included.
			return CreateQueryOver(session).Where(criteria).Select(Projections.Property("Phone"))
				.TransformUsing(new DistinctRootEntityResultTransformer()).List<string>();
		}

		public IList<Guest> GetGuestsWithoutMainServerId(ISession session, int batchSize)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			var criteria = Restrictions.And(Restrictions.IsNull(MainServerIdProperty), Restrictions.Eq(IsDeletedProperty, false));
			// Queries the session directly, so dirty guests are included. Take caps the result at
			// batchSize rows.
			return session.QueryOver<Guest>().Where(criteria).Take(batchSize).List();
		}

		public IList<GuestCategory> GetCategoriesByMask(ISession session, long categoriesMask)
		{
			if (categoriesMask == 0)
			{
				// При сопоставлении с категорией по (0 & {alias}.Mask) получим true, а {alias}.Mask может тоже быть нулевым.
				// Без блока if'а с пустым возвратом это может привести к неверной работе кода.
				return new List<GuestCategory>();
			}
			string maskHackValue;
			/* Засада в том, что в запросе мы используем реальный тип (bigint). А категория в запросе передаётся как параметр типа Int32.
			 * Ну т.е. мы явно вручную боксируем к большему типу (и предотвращаем потерю точности при расчёте выражения: может быть не только побитовое И, но и +, например). 
			 * Для MS SQL достаточно использовать явное приведение типов. */
			bool isSqLite = HibernateUtil.GetDialect(session) is SQLiteDialect;
			// The doubled braces leave a literal {alias} for NHibernate to replace with the
			// category table alias. For mask 5 the non-SQLite form is ({alias}.Mask &
			// CONVERT(BIGINT, 5)). A category with Mask 4 matches (4 & 5 = 4, not 0), while one
			// with Mask 2 does not.
			maskHackValue = isSqLite ? string.Format("({{alias}}.Mask & {0})", categoriesMask) : string.Format("({{alias}}.Mask & CONVERT(BIGINT, {0}))", categoriesMask);
			var result = session.QueryOver<GuestCategory>()
				.Where(Restrictions.Not(Restrictions.Eq(Projections.SqlProjection(maskHackValue, null, null), 0)))
				.List();
			return result;
		}

		public bool AddCategoryToMask(ISession session, Guest guest, GuestCategory category)
		{
			// The guest is saved only when its mask actually changed, and the return value reports
			// that.
			bool changed = guest.TryAddCategoryToMask(category);
			if (changed)
			{
				Update(session, guest);
			}
			return changed;
		}

		public bool RemoveCategoryFromMask(ISession session, Guest guest, GuestCategory category)
		{
			// Same rule as AddCategoryToMask: persist only on change.
			bool changed = guest.TryRemoveCategoryFromMask(category);
			if (changed)
			{
				Repositories.Guest.Update(session, guest);
			}
			return changed;
		}

		#endregion

		#region Methods

		public override IQueryOver<Guest, Guest> CreateQueryOver(ISession session)
		{
			// Base query for every lookup that uses it, which hides guests whose IsDirty flag is
			// set.
			return session.QueryOver<Guest>().Where(Restrictions.Eq(IsDirtyProperty, false));
		}

		protected override AbstractCriterion EntitiesToSendDisjunctionCriteria
		{
			// Matches guests that have not yet been given a MainServerId.
			get { return Restrictions.IsNull(MainServerIdProperty); }
		}

		protected override AbstractCriterion RestrictExportToMainCriteria
		{
			// Keeps dirty guests out of export to the main server.
			get { return Restrictions.Eq(IsDirtyProperty, false); }
		}

		#endregion
	}
}
